/*
 * Sets up and runs the game: the constructor creates the graphics device manager, controller and
 * translation components and configures the scene and save singletons, then Initialize builds the
 * sprite batch and camera, registers components and services, preloads the scenes and shows the
 * press-start scene. LoadContent loads a one-pixel texture and the newspaper dictionary,
 * publishing the dictionary as a service. The three window handlers change the back-buffer size or
 * fullscreen state and then refresh the scene bounds and camera scale through changeWindowSize.
 * Each frame is drawn in two sprite batches: one with the camera matrix around every component's
 * Draw, then one with the scale matrix for black bars above and below the 1280x720 area.
 */
using System;
using System.Collections.Generic;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using CommonLibrary.common.factory;
using CommonLibrary.scenes;
using CommonLibrary.threadtasks;
using CloverLibrary.Common;
using CloverLibrary.Newspapers;
using CloverLibrary.Save;
using CloverLibrary.Scenes;
using CloverLibrary.ThreadTasks;

namespace CommonLibrary {

	public class CloverGame : CommonGame {
		private Camera                                                    camera;
		
		private readonly GraphicsDeviceManager                            graphics;
		private SpriteBatch                                               spriteBatch;
		
		private readonly ControllerChange                                 controllers;
		private Dictionary<string, Newspaper>                             newspapers;

		private Texture2D                                                 pixel;

		private readonly SaveManagerAbstract                              saveManager;
		private readonly SceneManager                                     sceneManager;
		private CommonLibrary.common.TranslationManager                   translations;

		
		public CloverGame () {
			// Runs before anything else in the constructor, so the inherited factory field already
			// holds a CloverFactory when the scene manager and save manager singletons are fetched
			// below.
			instantiateFactory();

			// Set up graphics
			this.graphics                          = new GraphicsDeviceManager (this);
			// 1280x720 is the design resolution; the bar rectangles in drawMostStuff, the 0.5625
			// ratio in handleFitWindow and handleDefaultWindow all use these same numbers.
			this.graphics.PreferredBackBufferWidth = 1280;
			this.graphics.PreferredBackBufferHeight= 720;
			// Any resize of the window reruns changeWindowSize, which hands the new client bounds
			// to the scene manager and recalculates the camera's scale matrix.
			this.Window.ClientSizeChanged         += this.changeWindowSize;
			this.Content.RootDirectory             = "Content";

			
			// Prepare overall game components
			this.controllers = new ControllerChange(this);
			this.translations = new CommonLibrary.common.TranslationManager(this);

			this.sceneManager = CloverSceneManager.getInstance();
			this.sceneManager.setup(this.controllers, this.Window.ClientBounds);

			// The save manager singleton is given the game and the file name "Clover" here, before
			// any load or save can be requested.
			this.saveManager = SaveManagerAbstract.getInstance();
			this.saveManager.Game = this;
			this.saveManager.Filename = "Clover";

			// With vertical sync on and a variable time step, frames are paced by the display's
			// retrace instead of a fixed tick, so gameTime.ElapsedGameTime differs from frame to
			// frame and movement code must scale by it.
			this.graphics.SynchronizeWithVerticalRetrace = true;
			this.IsFixedTimeStep                         = false;
			
			// Instantiate the settings state
			CommonLibrary.common.Settings.getInstance();

			// Adjust music
			XACTSoundManager.getInstance().SetMusicVolume( CommonLibrary.common.Settings.getInstance().State.MusicVolume );
		}

		protected override void instantiateFactory() {
			// Supplies the game-specific factory in place of whatever CommonGame would create.
			factory = new CloverFactory();
		}

		protected override void Initialize () {
			this.spriteBatch = new SpriteBatch (this.GraphicsDevice);
			// The camera receives both the design size (the preferred back buffer) and the actual
			// viewport size, which is what it needs to build the scale matrix between the two.
			this.camera      = new Camera (this, this.graphics.PreferredBackBufferWidth, this.graphics.PreferredBackBufferHeight, this.GraphicsDevice.Viewport.Width, this.GraphicsDevice.Viewport.Height);

			// Settings and initialisation of the camera MUST happen before anything else, because
			// some of the other game components will use it in their initialisation.
			this.camera.UpdateOrder = Int32.MaxValue;
			this.camera.getViewableArea();

			// Components with equal UpdateOrder are updated and drawn in the order they are added;
			// the camera's Int32.MaxValue UpdateOrder puts it after the others in Update.
			this.Components.Add       (new GamerServicesComponent (this));
			this.Components.Add       (this.camera);
			this.Components.Add       (this.controllers);
			this.Components.Add       (new SceneManagerWrapper (this));
			this.Components.Add       (new SoundManagerWrapper (this));

			this.translations.Initialize();

			// Set up services.
			this.Services.AddService (typeof (GraphicsDeviceManager), this.graphics);
			this.Services.AddService (typeof (Camera),                this.camera);
			this.Services.AddService (typeof (ContentManager),        this.Content);
			this.Services.AddService (typeof (ControllerChange),      this.controllers);
			this.Services.AddService (typeof (SpriteBatch),           this.spriteBatch);
			this.Services.AddService (typeof (CommonLibrary.common.TranslationManager), this.translations);
			
			// Bounds are sent again now that the window and device exist, replacing those given to
			// setup in the constructor.
			this.sceneManager.setClientBounds (this.Window.ClientBounds);
			
			// Instantiate scenes
			((CloverSceneManager) this.sceneManager).setPaperScene (new PaperScene (this));
			this.sceneManager.PreloadedScenes.Add (typeof (MovementScene),   new MovementScene (this));
			this.sceneManager.PreloadedScenes.Add (typeof (InventoryScene),  new InventoryScene (this));
			this.sceneManager.PreloadedScenes.Add (typeof (DialogueScene),   new DialogueScene (this));
			this.sceneManager.PreloadedScenes.Add (typeof (GalleryScene),    new GalleryScene (this));
			this.sceneManager.PreloadedScenes.Add (typeof (OptionsScene),    new OptionsScene (this));
			this.sceneManager.PreloadedScenes.Add (typeof (PauseScene),      new PauseScene (this));
			// The console press-start scene is stored under the abstract type key; handleSignOut
			// and requestFirstScene360 look it up with that same key.
			this.sceneManager.PreloadedScenes.Add (typeof (PressStartSceneAbstract), new PressStartScene360 (this));

			// This event handler will trigger when the player signs out.
			SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>( handleSignOut );	

			// Initialises all added components and then calls LoadContent, so the pixel texture
			// and newspapers are loaded before the first scene is requested.
			base.Initialize();
			
			this.requestFirstScene360();
		}
		
		protected override void LoadContent () {
			base.LoadContent();
			// This 1x1 texture is stretched into the black letterbox bars in drawMostStuff.
			pixel = Content.Load<Texture2D> ("graphics/pixel");

			// The null check loads the newspapers only once; a second LoadContent neither reloads
			// them nor calls AddService again, which would throw for a type already registered.
			if (newspapers == null) {
				newspapers = Content.Load<Dictionary<string, Newspaper>> ("Newspapers");
				Services.AddService( typeof(Dictionary<string, Newspaper>), newspapers );
			}
		}
		
		/// <summary>
		/// Sizes the back buffer to the desktop's current display mode and toggles fullscreen, so a
		/// second call switches back to windowed at that same size; the final call refreshes scene
		/// bounds and camera scale.
		/// </summary>
		public void handleFullscreen (Object sender, EventArgs args) {
			DisplayMode dm = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
			
			this.graphics.PreferredBackBufferWidth  = dm.Width;
			this.graphics.PreferredBackBufferHeight = dm.Height;
			
			this.graphics.ToggleFullScreen ();
			this.graphics.ApplyChanges ();

			this.changeWindowSize (null, null);
		}
		
		/// <summary>
		/// Leaves fullscreen and keeps 16:9 at the display width, truncating the height: 1920 gives
		/// 1080, 1366 gives 768.375, stored as 768.
		/// </summary>
		public void handleFitWindow (Object sender, EventArgs args) {
			if (this.graphics.IsFullScreen) {
				this.graphics.ToggleFullScreen ();
			}
			
			// 720 / 1280 == 0.5625
			this.graphics.PreferredBackBufferWidth  = this.graphics.GraphicsDevice.DisplayMode.Width;
			this.graphics.PreferredBackBufferHeight = (int)(this.graphics.PreferredBackBufferWidth * 0.5625f);
			
			this.graphics.ApplyChanges();

			this.changeWindowSize (null, null);
		}
		
		/// <summary>
		/// Returns to a windowed 1280x720 back buffer, the same size the constructor requests.
		/// </summary>
		public void handleDefaultWindow (Object sender, EventArgs args) {
			if (this.graphics.IsFullScreen) {
				this.graphics.ToggleFullScreen ();
			}
			
			this.graphics.PreferredBackBufferWidth = 1280;
			this.graphics.PreferredBackBufferHeight = 720;
			
			this.graphics.ApplyChanges();

			this.changeWindowSize (null, null);
		}
		
		/// <summary>
		/// Order matters: running tasks are stopped and every scene hidden before the primary
		/// controller is reset, and the press-start scene's state is reset before it is shown, so
		/// it starts fresh for the next player.
		/// </summary>
		public void handleSignOut (Object sender, SignedOutEventArgs args) {
			this.sceneManager.killAllThreadTasks();
			this.sceneManager.hideAllScenesImmediate();
			this.controllers.resetPrimaryIndex();

			((PressStartSceneAbstract) this.sceneManager.PreloadedScenes[typeof(PressStartSceneAbstract)]).resetState();

			this.sceneManager.requestShow (this.sceneManager.PreloadedScenes[typeof(PressStartSceneAbstract)]);
		}
		
		protected override void Draw (GameTime gameTime) {
			GraphicsDevice.Clear (Color.White);
			
			this.drawMostStuff (gameTime);
		}
		
		private void drawMostStuff (GameTime gameTime) {
			// Every drawable component draws inside this batch through base.Draw, using the shared
			// SpriteBatch service with the camera matrix already applied, so components draw
			// without calling Begin themselves.
			this.spriteBatch.Begin (SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
			                        SaveStateMode.None, this.camera.getMatrix());
			
			base.Draw (gameTime);
			
			this.spriteBatch.End();
			
			// The second batch uses only the scale matrix, so the bars are placed in 1280x720
			// design coordinates: with a bar height of 60 they are (0,-60,1280,60) above the play
			// area and (0,720,1280,60) below it.
			this.spriteBatch.Begin (SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
			                        SaveStateMode.None, this.camera.getScaleMatrix());
			
			if (this.camera.getBarsHeight() > 0) {
			    this.spriteBatch.Draw (this.pixel, new Rectangle (0, -this.camera.getBarsHeight(), 1280, this.camera.getBarsHeight()), Color.Black);
			    this.spriteBatch.Draw (this.pixel, new Rectangle (0, 720, 1280, this.camera.getBarsHeight()), Color.Black);
			}
			
			this.spriteBatch.End();
		}
		
		/// <summary>
		/// Both parameters are ignored, which lets the window handlers call this with null
		/// arguments.
		/// </summary>
		private void changeWindowSize (Object observable, EventArgs e) {
			this.sceneManager.setClientBounds (this.Window.ClientBounds);
			
			this.camera.calculateScaleMatrix();
		}

		/// <summary>
		/// With saving enabled and a settings file present, loads settings, applies the stored
		/// language and display mode ("Fit", "1:1" or "Fullscreen"; any other value leaves the
		/// window as it is) and shows the splash scene; without a file it goes fullscreen and shows
		/// language selection; with saving disabled no scene is requested.
		/// </summary>
		private void requestFirstScenePC () {
			if (SaveManagerAbstract.getInstance().SaveEnabled) {
				if (this.saveManager.settingsFileExists()) {
					this.saveManager.loadSettingsFromDisk();
					
					CommonLibrary.common.TranslationManager.SetCurrentTranslation( this.translations.getTranslation( ((CloverSettingsState) CommonLibrary.common.Settings.getInstance().State).LanguageKey ) );						
						
					if (((CloverSettingsState) CommonLibrary.common.Settings.getInstance().State).DisplayMode == "Fit") {
						this.handleFitWindow(this, null);
					} else if (((CloverSettingsState) CommonLibrary.common.Settings.getInstance().State).DisplayMode == "1:1") {
						this.handleDefaultWindow(this, null);
					} else if (((CloverSettingsState) CommonLibrary.common.Settings.getInstance().State).DisplayMode == "Fullscreen") {
						this.handleFullscreen(this, null);
					}
					
					this.sceneManager.requestShow( new GarviZaSplashScene (this, new InitialiseMovementSceneTask()) );
				} else {
					this.handleFullscreen(this, null);
					this.sceneManager.requestShow( new LanguageSelectScene (this) );
				}
			}
		}
		
		/// <summary>
		/// Shows the scene registered under the abstract press-start key as the first scene.
		/// </summary>
		private void requestFirstScene360 () {
			this.sceneManager.requestShow( this.sceneManager.PreloadedScenes[typeof(PressStartSceneAbstract)] );
		}

	}

}
