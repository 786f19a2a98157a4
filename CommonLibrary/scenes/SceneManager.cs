using System;
using System.Collections.Generic;
using CommonLibrary.common;
using CommonLibrary.threadtasks;
using Microsoft.Xna.Framework;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// Keeps the shown scenes, bottom to top, and the thread tasks scenes watch. Each frame the top
	/// scene gets the input, then it and any scenes that are hiding are updated, then the hiding
	/// scenes whose transition is over are removed. requestShow puts a scene on top at once;
	/// requestHide starts its hide (doOnRequestHide), and the scene stays until its transition
	/// ends. The scene covered by a show sleeps (doBeforeSleep) and wakes (doBeforeWake) when the
	/// scene above it is removed. Shared instance: getInstance.
	/// </summary>
	public class SceneManager
	{
		protected static SceneManager instance;

		/// <summary>
		/// How far the world is faded, 0 (untouched) to 1 (fully); written by fade transitions.
		/// </summary>
		public static float fadeLevel;

		/// <summary>
		/// The shown scenes, bottom to top.
		/// </summary>
		protected List<GameScene> scenes = new List<GameScene>();

		private readonly Dictionary<ObservableTasks, ObservableThreadTask> threadTasks = new Dictionary<ObservableTasks, ObservableThreadTask>();

		private ControllerChange controllers;

		public SceneManager()
		{
			this.PreloadedScenes = new Dictionary<Type, GameScene>();
		}

		/// <summary>
		/// Lazily creates the shared instance; a subclass's getInstance may create it first.
		/// </summary>
		public static SceneManager getInstance()
		{
			if (instance == null)
			{
				instance = new SceneManager();
			}

			return instance;
		}

		/// <summary>
		/// The game, taken from the controllers given to setup.
		/// </summary>
		public Game Game { get; private set; }

		/// <summary>
		/// Scenes made once and shown by type with requestShow(Type).
		/// </summary>
		public Dictionary<Type, GameScene> PreloadedScenes { get; private set; }

		/// <summary>
		/// Takes the controllers whose input goes to the top scene, and the window bounds.
		/// </summary>
		public void setup(ControllerChange controllers, Rectangle clientBounds)
		{
			this.controllers = controllers;
			this.Game = controllers.Game;
			this.setClientBounds(clientBounds);
		}

		/// <summary>
		/// The window's bounds, as last given.
		/// </summary>
		public Rectangle ClientBounds { get; private set; }

		public void setClientBounds(Rectangle clientBounds)
		{
			this.ClientBounds = clientBounds;
		}

		/// <summary>
		/// Puts the scene on top, initializing it first if nothing has. A scene already below is
		/// moved up; one already on top is left alone unless it was hiding.
		/// </summary>
		public void requestShow(GameScene scene)
		{
			GameScene top = this.getTopScene();
			if (scene == top && !scene.hiding)
			{
				return;
			}

			if (!scene.isInitialized())
			{
				scene.Initialize();
			}

			this.scenes.Remove(scene);
			if (top != null && top != scene && !top.hiding)
			{
				top.sleeping = true;
				top.doBeforeSleep();
			}

			this.scenes.Add(scene);
			scene.show();
		}

		/// <summary>
		/// Shows the preloaded scene of that type.
		/// </summary>
		public void requestShow(Type sceneType)
		{
			this.requestShow(this.PreloadedScenes[sceneType]);
		}

		/// <summary>
		/// Starts hiding a shown scene; repeated requests are ignored.
		/// </summary>
		public void requestHide(GameScene scene)
		{
			if (!this.scenes.Contains(scene) || scene.hiding)
			{
				return;
			}

			scene.hiding = true;
			scene.doOnRequestHide();
		}

		/// <summary>
		/// The scene on top, or null when none is shown.
		/// </summary>
		public GameScene getTopScene()
		{
			return this.scenes.Count > 0 ? this.scenes[this.scenes.Count - 1] : null;
		}

		/// <summary>
		/// Keeps a task under the key, replacing any earlier one. It need not be started.
		/// </summary>
		public void addThreadTask(ObservableTasks key, ObservableThreadTask task)
		{
			this.threadTasks[key] = task;
		}

		/// <summary>
		/// The task under the key, or null.
		/// </summary>
		public ObservableThreadTask getThreadTask(ObservableTasks key)
		{
			ObservableThreadTask task;
			this.threadTasks.TryGetValue(key, out task);
			return task;
		}

		public bool threadTaskExists(ObservableTasks key)
		{
			return this.threadTasks.ContainsKey(key);
		}

		/// <summary>
		/// Kills every kept task and forgets them all.
		/// </summary>
		public void killAllThreadTasks()
		{
			foreach (ObservableThreadTask task in this.threadTasks.Values)
			{
				task.kill();
			}

			this.threadTasks.Clear();
		}

		/// <summary>
		/// Removes every scene at once, with no transitions and no doBeforeHide (whose follow-ups
		/// would show further scenes); only their audio is stopped (handleAudioOnHide).
		/// </summary>
		public void hideAllScenesImmediate()
		{
			foreach (GameScene scene in this.scenes.ToArray())
			{
				scene.hide(false);
			}

			this.scenes.Clear();
		}

		/// <summary>
		/// Passes input to the top scene, updates it and the hiding scenes, then removes the hiding
		/// scenes whose transition is over.
		/// </summary>
		public virtual void Update(GameTime gameTime)
		{
			GameScene top = this.getTopScene();
			if (top != null && !top.hiding)
			{
				top.handleInput(this.controllers);
			}

			top = this.getTopScene();
			foreach (GameScene scene in this.scenes.ToArray())
			{
				if (scene == top || scene.hiding)
				{
					scene.Update(gameTime);
				}
			}

			foreach (GameScene scene in this.scenes.ToArray())
			{
				if (scene.hiding && !scene.isTransitioning())
				{
					this.remove(scene);
				}
			}
		}

		/// <summary>
		/// Draws the visible scenes, bottom to top.
		/// </summary>
		public virtual void Draw(GameTime gameTime)
		{
			foreach (GameScene scene in this.scenes)
			{
				if (scene.isVisible())
				{
					scene.Draw(gameTime);
				}
			}
		}

		private void remove(GameScene scene)
		{
			bool wasTop = scene == this.getTopScene();
			scene.hide(true);
			this.scenes.Remove(scene);

			GameScene top = this.getTopScene();
			if (wasTop && top != null && top.sleeping)
			{
				top.sleeping = false;
				top.doBeforeWake();
			}
		}
	}
}
