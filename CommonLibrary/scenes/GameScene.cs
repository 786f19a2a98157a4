using System.Collections.Generic;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// One screen of the game, shown and hidden through the SceneManager. A scene is Enabled and
	/// Visible only while shown; the manager initializes it on its first show if nothing did
	/// before, passes it input while it is on top, and updates it then and while it is hiding.
	/// Its components (addComponent) are updated and drawn with it, in the order added. Draw is
	/// called inside the game's already begun SpriteBatch (getSpriteBatch), which it must leave
	/// begun.
	/// </summary>
	public abstract class GameScene : DrawableGameComponent
	{
		/// <summary>
		/// The game's camera, taken from the game services.
		/// </summary>
		protected Camera camera;

		/// <summary>
		/// Turns input into actions, for scenes that use one.
		/// </summary>
		protected InteractionScheme interactionScheme;

		/// <summary>
		/// This scene's pad vibrations, advanced by Update.
		/// </summary>
		protected Rumbler rumbler;

		private readonly List<GameComponent> components = new List<GameComponent>();

		private SceneTransition transition;

		private Color fadeColour = Color.White;

		private bool initialized;

		/// <summary>
		/// Set by the SceneManager while another scene is above this one.
		/// </summary>
		internal bool sleeping;

		/// <summary>
		/// Set by the SceneManager from requestHide until the scene is removed.
		/// </summary>
		internal bool hiding;

		protected GameScene(Game game)
			: base(game)
		{
			this.Enabled = false;
			this.Visible = false;
			this.camera = (Camera)game.Services.GetService(typeof(Camera));
			this.rumbler = new Rumbler(game);
		}

		/// <summary>
		/// Initializes the components added so far; later ones are initialized as they are added.
		/// Subclasses call this first.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			if (!this.initialized)
			{
				this.initialized = true;
				foreach (GameComponent component in this.components)
				{
					component.Initialize();
				}
			}
		}

		internal bool isInitialized()
		{
			return this.initialized;
		}

		/// <summary>
		/// Called by the SceneManager when it puts the scene on top.
		/// </summary>
		internal void show()
		{
			this.hiding = false;
			this.sleeping = false;
			this.Enabled = true;
			this.Visible = true;
			this.doBeforeShow();
			this.handleAudioOnShow();
		}

		/// <summary>
		/// Called by the SceneManager when it removes the scene; hooks false skips doBeforeHide.
		/// </summary>
		internal void hide(bool hooks)
		{
			if (hooks)
			{
				this.doBeforeHide();
			}

			this.handleAudioOnHide();
			this.hiding = false;
			this.sleeping = false;
			this.Enabled = false;
			this.Visible = false;
		}

		/// <summary>
		/// Advances the transition, the rumbler and the enabled components.
		/// </summary>
		public override void Update(GameTime gameTime)
		{
			if (this.transition != null)
			{
				this.transition.update(gameTime);
			}

			this.rumbler.Update(gameTime);
			foreach (GameComponent component in this.components.ToArray())
			{
				if (component.Enabled)
				{
					component.Update(gameTime);
				}
			}
		}

		/// <summary>
		/// Draws the visible drawable components.
		/// </summary>
		public override void Draw(GameTime gameTime)
		{
			foreach (GameComponent component in this.components)
			{
				DrawableGameComponent drawable = component as DrawableGameComponent;
				if (drawable != null && drawable.Visible)
				{
					drawable.Draw(gameTime);
				}
			}
		}

		/// <summary>
		/// Adds a component that lives with this scene.
		/// </summary>
		public void addComponent(GameComponent component)
		{
			this.components.Add(component);
			if (this.initialized)
			{
				component.Initialize();
			}
		}

		/// <summary>
		/// Called when the scene is shown (or brought back to the top by requestShow).
		/// </summary>
		protected abstract void doBeforeShow();

		/// <summary>
		/// Called when the scene is removed, after its hide transition.
		/// </summary>
		protected abstract void doBeforeHide();

		/// <summary>
		/// Called once a frame while the scene is on top.
		/// </summary>
		public abstract void handleInput(ControllerChange controllers);

		/// <summary>
		/// Called as soon as a hide is requested; a hide transition is started here. Does nothing
		/// by default.
		/// </summary>
		public virtual void doOnRequestHide()
		{
		}

		/// <summary>
		/// Called after doBeforeShow. Plays Music by default.
		/// </summary>
		public virtual void handleAudioOnShow()
		{
			if (this.Music != null)
			{
				this.Music = XACTSoundManager.getInstance().PlayMusic(this.Music);
			}
		}

		/// <summary>
		/// Called after doBeforeHide. Stops Music by default.
		/// </summary>
		public virtual void handleAudioOnHide()
		{
			if (this.Music != null)
			{
				this.Music.Stop(AudioStopOptions.AsAuthored);
			}
		}

		/// <summary>
		/// Called when another scene is shown above this one.
		/// </summary>
		public virtual void doBeforeSleep()
		{
		}

		/// <summary>
		/// Called when the scene above this one is removed and this one is on top again.
		/// </summary>
		public virtual void doBeforeWake()
		{
		}

		public ContentManager getContentManager()
		{
			return this.Game.Content;
		}

		/// <summary>
		/// The game's shared SpriteBatch, already begun while scenes draw.
		/// </summary>
		public SpriteBatch getSpriteBatch()
		{
			return (SpriteBatch)this.Game.Services.GetService(typeof(SpriteBatch));
		}

		public SceneManager getSceneManager()
		{
			return SceneManager.getInstance();
		}

		public Rumbler getRumbler()
		{
			return this.rumbler;
		}

		/// <summary>
		/// The music cue of this scene, if any.
		/// </summary>
		public Cue Music { get; set; }

		/// <summary>
		/// The running or last transition. Giving one to a scene makes it act on that scene.
		/// </summary>
		public SceneTransition Transition
		{
			get
			{
				return this.transition;
			}

			set
			{
				this.transition = value;
				if (value != null)
				{
					value.setScene(this);
				}
			}
		}

		/// <summary>
		/// White, with the alpha the fade transitions give the scene (255 when it has not faded).
		/// Scenes draw with its alpha so they fade with it.
		/// </summary>
		public Color FadeColour
		{
			get
			{
				return this.fadeColour;
			}
		}

		/// <summary>
		/// Set by the fade transitions: level 1 shows this scene fully and fades the world fully
		/// (SceneManager.fadeLevel), level 0 the reverse.
		/// </summary>
		internal void setFadeLevel(float level)
		{
			this.fadeColour = new Color((byte)255, (byte)255, (byte)255, (byte)(level * 255));
			SceneManager.fadeLevel = level;
		}

		public bool isSleeping()
		{
			return this.sleeping;
		}

		public bool isTransitioning()
		{
			return this.transition != null && this.transition.Started && !this.transition.Finished;
		}

		public bool isVisible()
		{
			return this.Visible;
		}
	}
}
