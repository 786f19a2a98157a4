/*
 * Runs on a worker thread to prepare gameplay: it initialises the preloaded movement scene, saves
 * the game to memory, points the sound-effect player at the game's content manager, then
 * initialises the preloaded dialogue scene. Each phase is timed with its own stopwatch, and the
 * movement and dialogue timings are appended to the movement scene's static debug message before
 * finished is raised.
 */
namespace CloverLibrary.ThreadTasks {
	using System;
	using System.Diagnostics;
	using Microsoft.Xna.Framework;
	using CommonLibrary.common;
	using CommonLibrary.scenes;
	using CommonLibrary.threadtasks;
	using CloverLibrary.Scenes;
	using CommonLibrary.actionhandlers;
	using CloverLibrary.Save;

	public class InitialiseMovementSceneTask : ObservableThreadTask {
		protected override void doTask() {
			base.doTask();

			#region Movement Initialization
			Stopwatch clock = new Stopwatch();
			clock.Start();
			// Both scenes must already be registered in the preloaded table; the dictionary
			// indexer is used, so a missing entry throws instead of being created.
			SceneManager.getInstance().PreloadedScenes[typeof(MovementScene)].Initialize();
			clock.Stop();
			TimeSpan movementInit = clock.Elapsed;

			//Update our debug message
			MovementScene.errmsg = MovementScene.errmsg + "Init time: " + clock.Elapsed + "ms\n\n";
			#endregion

			#region General Overhead
			clock = new Stopwatch();
			clock.Start();
			SaveManagerAbstract.getInstance().saveGameToRAM();
			clock.Stop();
			#endregion

			PlaySoundEffect.ContentManager = SceneManager.getInstance().Game.Content;

			#region Dialogue Scene Initialization
			clock = new Stopwatch();
			clock.Start();
			SceneManager.getInstance().PreloadedScenes[typeof(DialogueScene)].Initialize();
			clock.Stop();
			TimeSpan secondThreadInit = clock.Elapsed;
			#endregion
			
			MovementScene.errmsg = MovementScene.errmsg + "Loaded in: Total [" + (movementInit + secondThreadInit) + "], Movement [" + movementInit + "], Other [" + secondThreadInit + "]";
			// finished is set after the last message is appended, so an observer sees the totals.
			finished = true;



		}

		public override void kill() {
		}
	}
}
