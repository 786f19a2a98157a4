using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using CloverLibrary.ThreadTasks;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CommonLibrary.threadtasks;

namespace CloverLibrary.Scenes
{
	/// <summary>
	/// The intro scene that's shown when the game first loads.
	/// </summary>
	public class GarviZaSplashScene : ModalThreadScene
	{

		/// The theme to use as game intro music.
		public const string INTRO_THEME = "Title Theme";

		/// The time (in milliseconds) to display the splash logo for
		public const int DISPLAY_DURATION = 16000;

		/// The time to fade in/out the tweed logo (in milliseconds)
		public const int TWEED_FADE_DURATION = 2500;

		/// The time to fade in/out the 1up logo (in milliseconds)
		public const int ONEUP_FADE_DURATION = 2500;

		/// The time to fade in/out the clover animation (in milliseconds)
		public const int FADE_DURATION = 3000;

		/// The time to start showing the garviza logo
		public const int START_TWEED_SHOW = 0;

		/// The time to start fading out the garviza logo
		public const int START_TWEED_HIDE = 2000;

		/// The time to start showing the 1up logo
		public const int START_1UP_SHOW = 5000;

		/// The time to start fading out the 1up logo
		public const int START_1UP_HIDE = 7500;

		/// The time to start showing the clover animation
		public const int START_CLOVER_SHOW = 10000;

		/// The time to start hiding the clover animation
		public const int START_CLOVER_HIDE = 13000;

		/// The opaqueness for rendering assets
		private Color fadeColour;

		/// The 1up logo
		private Texture2D oneup;

		/// The garviza logo
		private Texture2D logo;

		/// The clover logo
		private Texture2D clover;

		/// The elapsed time of this scene
		private double elapsedTime;

		/// Content manager for loading and unloading our textures
		/// We use our own because the shows the splash logo right
		/// after the game loads and is unloaded when the game is saved.
		private readonly ContentManager splashContent;

		/// Transitioning in
		private FadeInTransition hideTransition = new FadeInTransition(false);

		/// Transitioning out
		private FadeOutTransition showTransition = new FadeOutTransition(false);

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="game">The Microsoft Game object</param>
		/// <param name="theTask">The task to run in the background</param>
		public GarviZaSplashScene(Game game, ObservableThreadTask theTask)
			: base(game, theTask)
		{
			// The scene clock starts at zero here and only Update advances it, so every START_
			// time below is measured from the first update.
			this.elapsedTime = 0;
			// A private content manager lets the splash textures be unloaded on their own by
			// disposing it, without touching anything the game's shared manager has loaded.
			this.splashContent = new ContentManager(game.Content.ServiceProvider, game.Content.RootDirectory);
		}

		#region Initialisation
		public override void Initialize ()
		{
			base.Initialize ();
			// The camera is needed by every draw method to centre the logos, so Initialize must
			// run before the first Draw.
			this.camera = (Camera) this.Game.Services.GetService(typeof(Camera));
			this.oneup = this.splashContent.Load<Texture2D>( "graphics/Clover1UP" );
			this.logo = this.splashContent.Load<Texture2D>( "graphics/Splash Logo" );
			this.clover = this.splashContent.Load<Texture2D>( "graphics/ui/New Logo" );
			// The cue is only fetched here; it starts playing in handleAudioOnShow.
			this.Music = XACTSoundManager.getInstance().GetCue(INTRO_THEME);
			this.fadeColour = Color.White;
		}

	   /// <summary>
	   /// The music keeps playing when the scene hides.
	   /// </summary>
	   public override void handleAudioOnHide() {
	   }

		#endregion

		#region Updating

	   /// <summary>
	   /// Transitions from one logo to the next over the course of the splash screen
	   /// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		/// <see cref="FadeOutTransition"/>
		/// <see cref="FadeInTransition"/>
		/// <see cref="DISPLAY_DURATION"/>
		/// <see cref="TWEED_FADE_DURATION"/>
		/// <see cref="ONEUP_FADE_DURATION"/>
		/// <see cref="FADE_DURATION"/>
		/// <see cref="START_TWEED_SHOW"/>
		/// <see cref="START_TWEED_HIDE"/>
		/// <see cref="START_1UP_SHOW"/>
		/// <see cref="START_1UP_HIDE"/>
		/// <see cref="START_CLOVER_SHOW"/>
		/// <see cref="START_CLOVER_HIDE"/>
	   public override void Update(GameTime gameTime)
		{
		 // Milliseconds accumulate across frames; at 60 frames per second each update adds about
		 // 16.7.
		 this.elapsedTime	+= gameTime.ElapsedGameTime.TotalMilliseconds ;

			// Fade in tweed logo
			// We need to stop fading in after the transition finishes or we'll never move on from the tweed logo
		 if ( elapsedTime > START_TWEED_HIDE && elapsedTime < START_CLOVER_SHOW &&
				this.showTransition.Finished && !hideTransition.Started)
			{
				 // A fresh transition is created each time because a finished one reports Finished
				 // and would never start again.
				 this.hideTransition = new FadeInTransition(false);
				 this.hideTransition.Duration = TWEED_FADE_DURATION;
				 this.Transition = this.hideTransition;
				 this.Transition.start();
			}

			// Fade out tweed logo
			// We need to stop fading out after the transition finishes or we'll flicker until we start fading in again
			else
			if ( elapsedTime > START_1UP_SHOW && elapsedTime < START_1UP_HIDE &&
				this.showTransition.Finished && this.hideTransition.Finished)
			{
				 // This branch is an else of the one above, so at most one of these two can start
				 // a transition in a single update.
				 this.showTransition = new FadeOutTransition(false);
				 this.showTransition.Duration = ONEUP_FADE_DURATION;
				 this.Transition = this.showTransition;
				 this.Transition.start();
			}

			// Fade in 1up logo
			// We need to stop fading in after the transition finishes or we'll never move on from the tweed logo
			if ( elapsedTime > START_1UP_HIDE && elapsedTime < START_CLOVER_SHOW &&
				this.showTransition.Finished && this.hideTransition.Finished)
			{
				 // Between 7500 and 10000 ms this fades out the 1up logo once the fade in started
				 // at 5000 ms has finished.
				 this.hideTransition = new FadeInTransition(false);
				 this.hideTransition.Duration = ONEUP_FADE_DURATION;
				 this.Transition = this.hideTransition;
				 this.Transition.start();
			}

			// Fade out 1up logo
			// We need to stop fading out after the transition finishes or we'll flicker until we start fading in again
			else
			if ( elapsedTime > START_CLOVER_SHOW && elapsedTime < START_CLOVER_HIDE &&
				this.showTransition.Finished )
			{
				 // From 10000 to 13000 ms the clover logo fades in over FADE_DURATION; the fade
				 // back out is prepared here but not started.
				 this.showTransition = new FadeOutTransition(false);
				 this.showTransition.Duration = FADE_DURATION;
				 this.Transition = this.showTransition;
				 this.Transition.start();

				// Start fading in logo someone whilst we fade out
				this.hideTransition = new FadeInTransition(false);
				// The prepared fade keeps Started false, which is what lets the last branch start
				// it once after 13000 ms.
				this.hideTransition.Duration = FADE_DURATION;
			}

			// Fade in clover animation
			// We need to stop fading in after the transition finishes or we'll never move on from the tweed logo
			else
			if ( elapsedTime > START_CLOVER_HIDE &&
				this.showTransition.Finished && !this.hideTransition.Started)
			{
				// Reuses the transition prepared in the branch above; this relies on that branch
				// having run first to replace the finished one.
				this.Transition = this.hideTransition;
				this.Transition.start();
			}
			// The base update runs after the transitions are chosen so it sees the transition
			// picked this frame.
			base.Update(gameTime);
		}

	   /// <summary>
		/// Draws the current logo.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
	   public override void Draw(GameTime gameTime)
		{
		 // Copies only the alpha from the current transition, so the logos fade while their RGB
		 // stays white.
		 this.fadeColour.A = this.FadeColour.A;

		 // The logo switches on elapsed time alone: the first logo up to 5000 ms, the 1up logo up
		 // to 10000 ms, then the clover logo.
		 if (this.elapsedTime < START_1UP_SHOW)
			this.drawGarviZaLogo();
		 else
		 if (this.elapsedTime >= START_1UP_SHOW && this.elapsedTime < START_CLOVER_SHOW)
			this.draw1UPLogo();
		 else
			this.drawCloverAnimation( gameTime );
		}

		/// <summary>
		/// Draws the clover animation.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		private void drawCloverAnimation( GameTime gameTime ) {
			// Centres the texture on the camera; for a 400 by 200 texture the top left sits 200
			// and 100 pixels before the centre.
			Vector2 frameLocation = camera.getTopLeftIfICentreThis(new Vector2(clover.Width, clover.Height));
			this.getSpriteBatch().Draw(clover, frameLocation, this.fadeColour);
		}

		/// <summary>
		/// Draws the garviza logo.
		/// </summary>
		private void drawGarviZaLogo(){
			Vector2 frameLocation = camera.getTopLeftIfICentreThis(new Vector2(this.logo.Width, this.logo.Height));
			this.getSpriteBatch().Draw(this.logo, frameLocation, this.fadeColour);
		}

		/// <summary>
		/// Draws the 1up logo.
		/// </summary>
		private void draw1UPLogo(){
			Vector2 frameLocation = camera.getTopLeftIfICentreThis(new Vector2(this.oneup.Width, this.oneup.Height));
			this.getSpriteBatch().Draw(this.oneup, frameLocation, this.fadeColour);
		}

		/// <summary>
		/// Returns true if the scene has has finished.
		/// </summary>
		/// <returns>True if the scene has finished, else false.</returns>
		protected override bool isSceneFinished()
		{
		 // The scene ends at 16000 ms, 3000 ms after the last fade starts at 13000 ms, which
		 // leaves room for that fade.
		 return this.elapsedTime >= DISPLAY_DURATION;
		}
		#endregion

		#region Handlers
		public override void handleAudioOnShow() {
				if (this.Music != null)
				{
				 // Restarts the cue only when it is stopped or paused, so showing the scene again
				 // does not play the theme twice.
				 if (!this.Music.IsPlaying || (this.Music.IsPlaying && this.Music.IsPaused))
				 {
					// PlayMusic returns the cue that is actually playing, and that cue replaces
					// the stored one.
					this.Music = XACTSoundManager.getInstance().PlayMusic(this.Music);
				 }
				}
		 }

	   /// <summary>
	   /// Ignore this. We need to load our maps before continuing.
	   /// </summary>
	   public override void doOnRequestHide() {
		}

		#endregion

		#region Event Processing

		/// <summary>
		/// Do stuff immediately before the scene shows. E.g. override doBeforeLoading() and do stuff in there.
		/// </summary>
		protected override void doBeforeShow()
		{
		 // Start fading in logo someone
		 this.showTransition			= new FadeOutTransition(false);
		 // The first fade uses the first logo's duration and starts at 0 ms, matching
		 // START_TWEED_SHOW.
		 this.showTransition.Duration  = TWEED_FADE_DURATION;
		 this.Transition				= this.showTransition;
		 this.Transition.start();
		}

		/// <summary>
		/// Do stuff immediately before the scene hides.
		/// </summary>
		protected override void doBeforeHide()
		{
			// If the background task already finished, the game moves straight on; otherwise a
			// loading scene waits for it and calls doAfterLoad when it is done.
			if (this.getTask().isFinished())
			{
				this.doAfterLoad(this, null);
			}
			else
			{
				// The task is registered under MapLoad so the loading scene can watch it by that
				// key.
				SceneManager.getInstance().addThreadTask(ObservableTasks.MapLoad, this.getTask());
				SceneManager.getInstance().requestShow(new LoadingHelpScene(SceneManager.getInstance().Game, ObservableTasks.MapLoad, this.doAfterLoad));
			}
		}

		/// <summary>
		/// Runs all post-load functions.
		/// 
		/// This is the default "click - show title bar" behaviour.
		/// </summary>
		/// <param name="sender">The object requesting last preparation</param>
		/// <param name="args">The arguments to this request</param>
		public void doAfterLoad(object sender, EventArgs args)
		{
			// The title screen is requested before the textures are released; the scene must not
			// draw after this runs.
			SceneManager.getInstance().requestShow(typeof(PressStartSceneAbstract));
			this.logo.Dispose();
			this.clover.Dispose();
		 // Disposing the private content manager unloads everything it loaded, including the oneup
		 // texture that is not disposed directly above.
		 this.splashContent.Dispose();
		}
		#endregion
	}
}
