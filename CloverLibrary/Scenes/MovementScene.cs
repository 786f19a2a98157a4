using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CommonLibrary.actors;
using CommonLibrary.behaviours;
using CommonLibrary.soundeffectstrategies;
using CloverLibrary.Common;
using Microsoft.Xna.Framework.Content;
using CloverLibrary.Actors;
using CloverLibrary.Terrain;
using Microsoft.Xna.Framework.Input;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework.Audio;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// The main running scene of the game, when the player is walking around and running through the various locations is when this scene is active.
    /// </summary>
    public class MovementScene : GameScene
    {
        /// <summary>
        /// Gravitational constant.
        /// </summary>
        public const float GRAVITY = 10.0f;

        /// <summary>
        /// The minimum level to which colours on the map will be desaturated.
        /// </summary>
        public const float MIN_SATURATION = 0.3f;

        /// <summary>
        /// The maximum level to which colours on the map will be desaturated (i.e. this helps do away with weird colour skewing during transitions etc.)
        /// </summary>
        public const float MAX_SATURATION = 1.0f;

        /// <summary>
        /// The prefix for game-breaking exceptions encountered during this scene.
        /// </summary>
        public static string errmsg = "";

        /// <summary>
        /// The control scheme for the game.
        /// </summary>
        protected ControlScheme controlScheme;

        /// <summary>
        /// The name of the music to be played for the game's ending.
        /// </summary>
        private string endMusic;

        /// <summary>
        /// If set to true, the end music will be played.
        /// </summary>
        private bool playEndMusic;

        /// <summary>
        /// The core platform on which the player initially starts the game.
        /// </summary>
        protected TerrainFeature platform;

        /// <summary>
        /// The map manager for the game.
        /// </summary>
        protected MapManager mapManager;

        /// <summary>
        /// The font used by this scene.
        /// </summary>
        protected SpriteFont font;

        /// <summary>
        /// List of lengths of the various sentences of vibrations for the controller.
        /// </summary>
        private List<Int64> rumbleDurations;

        /// <summary>
        /// List of intensities for the various vibrations.
        /// </summary>
        private List<float> rumbles;

        /// <summary>
        /// The save prompt to be used when saving the game.
        /// </summary>
        protected SavingPrompt savePrompt;

        /// <summary>
        /// The prompt shown when art is unlocked.
        /// </summary>
        protected ArtUnlockedPrompt unlockPrompt;

        /// <summary>
        /// The texture everything is drawn to for processing by shaders.
        /// </summary>
        private RenderTarget2D renderTarget;

        /// <summary>
        /// The texture with everything on it before shaders are applied in this scene.
        /// </summary>
        private Texture2D preShaderScene;

        /// <summary>
        /// The shader processing colours for this scene.
        /// </summary>
        private Effect effect;

        /// <summary>
        /// How 'troubled' the player was at the end of the last update loop.
        /// </summary>
        private float oldTrouble;

        /// <summary>
        /// A measurement of how 'desaturated' the colours are in this scene (0f -> MIN_SATURATION, 1f == no effect).
        /// </summary>
        private float inverseColourSaturation;

        /// <summary>
        /// Allows brightness to be dimmed while saving.
        /// </summary>
        private float brightness = 1.0f;

        /// <summary>
        /// Constructs a new instance of this scene.
        /// </summary>
        /// <param name="game">The game to which this scene belongs.</param>
        public MovementScene(Game game)
            : base(game)
        {
            mapManager = CloverMapManager.getInstance();

            // Creates a save prompt for use when saving.
            savePrompt = new SavingPrompt(game);
            unlockPrompt = new ArtUnlockedPrompt(game);

            // The two lists are read in step: entry i gives the intensity and duration of segment
            // i. Here that makes two 150 ms pulses at full strength split by 200 ms of stillness,
            // then a 500 ms rest, 1000 ms in all.
            rumbleDurations = new List<long>();
            rumbles = new List<float>();
            rumbles.Add(1.0f);
            rumbleDurations.Add(150);
            rumbles.Add(0.0f);
            rumbleDurations.Add(200);
            rumbles.Add(1.0f);
            rumbleDurations.Add(150);
            rumbles.Add(0.0f);
            rumbleDurations.Add(500);

            addComponent(new MapManagerWrapper(Game));
            addComponent(new CloverLibrary.Save.StorageMonitor(Game));
        }

        /// <summary>
        /// Initializes this scene's children.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Constructs the save and load prompt.
            mapManager.reset();
            mapManager.setup(Game);
            savePrompt.Initialize();
            unlockPrompt.Initialize();

            font = getContentManager().Load<SpriteFont>("score");
            effect = getContentManager().Load<Effect>("shaders/TestEffect");

            endMusic = "Ending Theme";
            playEndMusic = false;

            CloverPlayer player = new CloverPlayer();
            player.TextureName = "people/Sam";
            player.initialize(Game);
            player.loadContent(Game.Content);
            player.Behaviour = new AffectedByGravity();
            Dictionary<string, SoundEffectStrategyCreator> effects = new Dictionary<string, SoundEffectStrategyCreator>();
            PlayOnceSoundEffectCreator bounce = new PlayOnceSoundEffectCreator();
            bounce.StateName = "Jumping";
            bounce.EffectName = "Bounce";
            bounce.Actor = player;
            effects.Add("Jumping", bounce);

            controlScheme = ControlScheme.getPreferredScheme();
            interactionScheme = new CloverMovementInteractionScheme(controlScheme);

            mapManager.addMap(new CloverMap(Game, "Andala") { ShowPendantLeaves = true, PendantLeavesPoint = new Vector2(-3830, 475), MapBounds = new Rectangle(-3840, -1993, 16760, 3433) });
            mapManager.addMap(new CloverMap(Game, "ArmsDealersBack") { ShowPendantLeaves = false, MapBounds = new Rectangle(-1500, 0, 3300, 1002) });
            mapManager.addMap(new CloverMap(Game, "ArmsDealersHouse") { ShowPendantLeaves = false, MapBounds = new Rectangle(-1500, 0, 3300, 1002) });
            mapManager.addMap(new CloverMap(Game, "Cave") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 2560, 720) });
            mapManager.addMap(new CloverMap(Game, "CastleGround") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 4320, 720) });
            mapManager.addMap(new CloverMap(Game, "CastleFirst") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 4320, 720) });
            mapManager.addMap(new CloverMap(Game, "CastleSecond") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1450, 720) });
            mapManager.addMap(new CloverMap(Game, "Church") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 2880, 720) });
            mapManager.addMap(new CloverMap(Game, "CledwinsHouse") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, -900, 1800, 1085) });
            mapManager.addMap(new CloverMap(Game, "Dream") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1800, 30) });
            mapManager.addMap(new CloverMap(Game, "Gaol") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 2880, 720) });
            mapManager.addMap(new CloverMap(Game, "GaolOffice") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1440, 720) });
            mapManager.addMap(new CloverMap(Game, "GarysHouse") { ShowPendantLeaves = false, MapBounds = new Rectangle(-699, -1377, 2100, 1607) });
            mapManager.addMap(new CloverMap(Game, "MarksHouse") { ShowPendantLeaves = false, MapBounds = new Rectangle(-298, -408, 1500, 553) });
            mapManager.addMap(new CloverMap(Game, "NoannahRoom") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1440, 720) });
            mapManager.addMap(new CloverMap(Game, "Oubliette") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1280, 720) });
            mapManager.addMap(new CloverMap(Game, "Pub") { ShowPendantLeaves = false, MapBounds = new Rectangle(-300, -680, 1742, 1388) });
            mapManager.addMap(new CloverMap(Game, "PubBasement") { ShowPendantLeaves = false, MapBounds = new Rectangle(-290, 0, 1678, 735) });
            mapManager.addMap(new CloverMap(Game, "Ruins") { ShowPendantLeaves = true, PendantLeavesPoint = new Vector2(-2200, -325), MapBounds = new Rectangle(-4800, -760, 6000, 1364) });
            mapManager.addMap(new CloverMap(Game, "SamsHouse") { ShowPendantLeaves = false, MapBounds = new Rectangle(-569, -1515, 1510, 1780) });
            mapManager.addMap(new CloverMap(Game, "ShipBuildersHouse") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1200, 717) });
            mapManager.addMap(new CloverMap(Game, "TopRoom") { ShowPendantLeaves = false, MapBounds = new Rectangle(0, 0, 1440, 720) });
            mapManager.addMap(new CloverMap(Game, "Town") { ShowPendantLeaves = true, PendantLeavesPoint = new Vector2(0, 0), MapBounds = new Rectangle(-10800, -1340, 10800, 1915) });
            // The offsets are kept as sums: the leaves point's y works out to -2050 + 400 = -1650,
            // and the bounds' top to -2347 + 600 = -1747.
            mapManager.addMap(new CloverMap(Game, "Village") { ShowPendantLeaves = true, PendantLeavesPoint = new Vector2(-13900f, -2050f + 400), MapBounds = new Rectangle(-14000, -2347 + 600, 27020, 2424) });

            // Only the Dream map changes its background, once every 4000 units of that map's
            // interval.
            mapManager.getMap("Dream").BackgroundChangeInterval = 4000;

            // The player is attached to the starting map before the move, because the move and the
            // later per-frame reads of ActiveMap.Player depend on it being there.
            mapManager.getMap("SamsHouse").Player = player;
            
            (mapManager as CloverMapManager).movePlayerToMapNoCamera("SamsHouse", new Vector2(475, -178));

            // The target copies the back buffer's size, the display format and the multisample
            // settings, so the captured scene maps one to one onto the screen.
            renderTarget = CloneRenderTarget(Game.GraphicsDevice, 1);
            preShaderScene = new Texture2D(Game.GraphicsDevice, renderTarget.Width, renderTarget.Height, 1, TextureUsage.None, renderTarget.Format);

            // A device reset loses render targets, so both the target and its matching texture are
            // rebuilt by resetHandler.
            GraphicsDevice.DeviceReset += resetHandler;
        }

        /// <summary>
        /// Handler to recreate cloned render target.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Passed args.</param>
        public void resetHandler(object sender, EventArgs args)
        {
            renderTarget.Dispose();
            preShaderScene.Dispose();
            renderTarget = CloneRenderTarget(Game.GraphicsDevice, 1);
            preShaderScene = new Texture2D(Game.GraphicsDevice, renderTarget.Width, renderTarget.Height, 1, TextureUsage.None, renderTarget.Format);
        }

        /// <summary>
        /// Clone the current device's back buffer into a RenderTarget2D object.
        /// </summary>
        /// <param name="device">The graphics device to use to create the streams, buffers, and target.</param>
        /// <param name="numberLevels">The number of MIP map surfaces to create for this RenderTarget2D.</param>
        /// <returns>A new RenderTarget2D object containing a clone of the device's current back buffer.</returns>
        public static RenderTarget2D CloneRenderTarget(GraphicsDevice device, int numberLevels)
        {          
            return new RenderTarget2D(
                device,
                device.PresentationParameters.BackBufferWidth,
                device.PresentationParameters.BackBufferHeight,
                numberLevels,
                device.DisplayMode.Format,
                device.PresentationParameters.MultiSampleType,
                device.PresentationParameters.MultiSampleQuality);
        }

        /// <summary>
        /// Updates the scene.
        /// </summary>
        /// <param name="gameTime">Snapshot of the current game time.</param>
        public override void Update(GameTime gameTime)
        {
            // When the window loses focus the scene stops updating and shows the pause scene
            // instead, unless a transition is still running.
            if (Game.IsActive)
            {
                savePrompt.Update(gameTime);
                unlockPrompt.Update(gameTime);

                updateSaturation();
                updateMusic();

                // While a save is running, the prompts, saturation and music still update, but the
                // base update, including the world, stays frozen.
                if (!CloverLibrary.Save.SaveManagerAbstract.getInstance().isSaving())
                {
                    base.Update(gameTime);
                }
            }
            else
            {
                if (!isTransitioning())
                {
                    SceneManager.getInstance().requestShow(SceneManager.getInstance().PreloadedScenes[typeof(PauseScene)]);
                }
            }
        }

        /// <summary>
        /// Updates whatever our soundtrack is supposed to be playing.
        /// </summary>
        private void updateMusic()
        {
            // The end music overrides map music. The check on the cue's name keeps the cue from
            // being fetched again every frame once it is playing.
            if (playEndMusic && (Music == null || Music.Name != endMusic))
            {
                Music = XACTSoundManager.getInstance().GetCue(endMusic);
                handleAudioOnShow();
            }
            else if (!playEndMusic)
            {
                Map currentMap = mapManager.ActiveMap;

                if (Music == null)
                {
                    if (currentMap.getMusic() != null)
                    {
                        Music = mapManager.ActiveMap.getMusic();
                        handleAudioOnShow();
                    }
                }
                else if (Music.Name != mapManager.ActiveMap.SongName)
                {
                    // The current cue is paused only when the new map has no music. Otherwise it
                    // is simply replaced, and PlayMusic in handleAudioOnShow stops the old map's
                    // cue.
                    if (mapManager.ActiveMap.getMusic() == null)
                    {
                        Music.Pause();
                    }

                    Music = mapManager.ActiveMap.getMusic();
                    handleAudioOnShow();
                }
            }
        }

        /// <summary>
        /// Updates how desaturated the scene's effects will be for the next draw call.
        /// </summary>
        private void updateSaturation()
        {
            float newSaturation = MIN_SATURATION;
            // The Dream map always gets full saturation, whatever the trouble level.
            if (MapManager.getInstance().ActiveMap.Name == "Dream")
            {
                newSaturation = MAX_SATURATION;
            }
            else
            {
                float trouble = (MapManager.getInstance().ActiveMap.Player as CloverPlayer).TroubleLevel;
                // Trouble is read on a 0..100 scale. For example, trouble 50 gives 0.5, while
                // trouble 10 gives 0.1, which is raised to the 0.3 floor.
                newSaturation = MathHelper.Clamp(trouble / 100f, MIN_SATURATION, MAX_SATURATION);
            }

            setInverseColourSaturationLevel(newSaturation);
        }

        /// <summary>
        /// Draws the scene.
        /// </summary>
        /// <param name="gameTime">Snapshot of the current game time.</param>
        public override void Draw(GameTime gameTime)
        {
            brightness = 1.0f;
            if (CloverLibrary.Save.SaveManagerAbstract.getInstance().isSaving())
            {
                brightness = 0.5f;
            }

            RenderTarget2D oldTarget = (RenderTarget2D)GraphicsDevice.GetRenderTarget(0);
            GraphicsDevice.SetRenderTarget(0, renderTarget);
            // The sprite batch was begun by the caller before Draw; ending it here flushes
            // anything queued for the back buffer before the scene is drawn into the render target
            // instead.
            getSpriteBatch().End();

            // The camera matrix applies only to this world pass; the shader pass below draws the
            // captured texture in screen space so it lines up at the origin.
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, camera.getMatrix());
            base.Draw(gameTime);
            getSpriteBatch().End();

            // The target must be restored before GetTexture is read, because XNA 3.1 resolves a
            // render target's contents only once it is no longer bound.
            GraphicsDevice.SetRenderTarget(0, oldTarget);
            GraphicsDevice.Clear(Color.Black);
            preShaderScene = renderTarget.GetTexture();
            
            // Immediate, so each sprite is drawn inside the effect's passes below rather than at End.
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            // fadeLevel is clamped in place here, so every later reader sees a value in 0..1; the
            // shader then gets 1 - fadeLevel, so 0 leaves the image untouched and 1 fades it
            // fully.
            SceneManager.fadeLevel = MathHelper.Clamp(SceneManager.fadeLevel, 0f, 1f);
            effect.Parameters["saturationModifier"].SetValue(getInverseColourSaturationLevel());
            effect.Parameters["brightnessModifier"].SetValue(brightness);
            effect.Parameters["fadeModifier"].SetValue(1f - SceneManager.fadeLevel);
            effect.Begin();
            // Every pass of the current technique redraws the same captured texture, so a
            // technique with several passes layers its results on one another.
            for (int i = 0; i < effect.CurrentTechnique.Passes.Count; i++)
            {
                EffectPass pass = effect.CurrentTechnique.Passes[i];
                pass.Begin();
                getSpriteBatch().Draw(preShaderScene, Vector2.Zero, Color.White);
                pass.End();
            }
            effect.End();
            getSpriteBatch().End();

            // This batch is left open on purpose: the prompts draw into it with the camera matrix,
            // and the caller is expected to end it after Draw returns.
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, camera.getMatrix());
            savePrompt.Draw(gameTime);
            unlockPrompt.Draw(gameTime);
        }

        /// <summary>
        /// Takes things back to their non-audio states upon hiding - for instance we need to stop music and so forth.
        /// </summary>
        public override void handleAudioOnHide()
        {
            ICollection<Map> maps = MapManager.getInstance().getMaps().Values;

            foreach (Map m in maps)
            {
                if (m != null)
                {
                    if (m.getMusic() != null)
                    {
                        m.getMusic().Stop(AudioStopOptions.Immediate);
                    }
                }
            }

            // Music is cleared so that updateMusic starts the active map's cue again on the next
            // update after the scene is shown.
            Music = null;
        }

        /// <summary>
        /// Stops all audio before we hide the scene to prevent leakage for transitions.
        /// </summary>
        protected override void doBeforeHide()
        {
            // Rumbles and all XACT sounds are stopped before hiding, so nothing keeps playing
            // during the transition to the next scene.
            rumbler.stopAll();
            XACTSoundManager.getInstance().stopAll();
        }

        /// <summary>
        /// Do anything before sleeping.
        /// </summary>
        public override void doBeforeSleep()
        {
            rumbler.pause();
            // Sleeping only pauses the player's active sound strategies, and waking resumes the
            // same ones; if the active map changes while asleep, a different set is resumed.
            foreach (SoundEffectStrategy ses in mapManager.ActiveMap.Player.activeEffectStrategies)
            {
                ses.pause();
            }
        }

        /// <summary>
        /// Do anything before waking.
        /// </summary>
        public override void doBeforeWake()
        {
            rumbler.resume();
            foreach (SoundEffectStrategy ses in mapManager.ActiveMap.Player.activeEffectStrategies)
            {
                ses.resume();
            }
        }

        /// <summary>
        /// Do anything before showing.
        /// </summary>
        protected override void doBeforeShow()
        {
            // Each time the scene is shown, the end music flag is cleared, so enableEndMusic has
            // to be called again after the scene is shown.
            playEndMusic = false;
            Transition = new FadeInTransition(false) { Duration = 2000 };
            Transition.start();
        }

        /// <summary>
        /// Handles all input.
        /// </summary>
        /// <param name="controllers">The active controllers.</param>
        public override void handleInput(ControllerChange controllers)
        {
            interactionScheme.update(ControlScheme.getPreferredScheme(), controllers);

            handleRumble(controllers);

            // Pausing with the pause control works only while the movement interaction scheme is
            // enabled.
            if (CloverMovementInteractionScheme.isEnabled() && (ControlScheme.getPreferredScheme() as CloverControlScheme).pauseInstigated(controllers))
            {
                Cue soundEffect = XACTSoundManager.getInstance().PlayCue("Clonk Good");          
                soundEffect.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);

                SceneManager.getInstance().requestShow(SceneManager.getInstance().PreloadedScenes[typeof(PauseScene)]);
            }
        }

        /// <summary>
        /// Enables playing of the end music.
        /// </summary>
        public void enableEndMusic()
        {
            playEndMusic = true;
        }

        /// <summary>
        /// Handles rumbling the controller for changes in trouble levels.
        /// </summary>
        /// <param name="controllers">Active controllers.</param>
        private void handleRumble(ControllerChange controllers)
        {
            CloverPlayer player = mapManager.ActiveMap.Player as CloverPlayer;

            float newTrouble = player.TroubleLevel;

            // The rumble fires only on the change from no trouble to some trouble. Rises that
            // start above zero do not set it off again.
            if (oldTrouble == 0.0f && newTrouble > 0.0f)
            {
                rumbler.addEvent(new TroubleRumblation(rumbles, rumbles, rumbleDurations));
            }

            // The stored value is updated every frame, so the trouble level has to drop back to
            // exactly 0 before a new rumble can fire.
            oldTrouble = newTrouble;
        }

        /// <summary>
        /// Returns what colour saturation should be applied next draw call.
        /// </summary>
        /// <returns>Colour saturation level.</returns>
        private float getInverseColourSaturationLevel()
        {
            return inverseColourSaturation;
        }

        /// <summary>
        /// Sets the new saturation level of colours to be applied the next time the scene draws.
        /// </summary>
        /// <param name="newLevel">Saturation new level.</param>
        public void setInverseColourSaturationLevel(float newLevel)
        {
            // The level is clamped to 0.3..1.0 here, so callers may pass any value.
            inverseColourSaturation = MathHelper.Clamp(newLevel, MIN_SATURATION, MAX_SATURATION);
        }
    }
}
