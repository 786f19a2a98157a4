/*
 * Runs a picture gallery of 30 artworks pinned to a rope over a slowly cross-fading, zooming
 * scenery background, with a sheet of commentary beside each piece and a button bar below. Left or
 * right input starts moveTimer, whose update callback drives horizontalOffset so the board slides
 * off one side. Its finish callback then renders the new piece onto paper in an off-screen render
 * target, rebuilds the wrapped commentary and slides the board back in from the other side. Locked
 * pieces show a lock image and a numbered label, and refuse fullscreen. uiTimer fades the button
 * bar's alpha on show, on hide and when fullscreen toggles; Initialize must load content and
 * create the render target before doBeforeShow resets to the first piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CloverLibrary.Common;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CloverLibrary.Scenes
{
    /// <summary>
    /// The draw methods here call getSpriteBatch().Draw without calling Begin, except
    /// renderAssetOnPaper and the batch switch inside drawAssetFullscreen.
    /// </summary>
    public class GalleryScene: GameScenePopup
    {
        // Constants ********************************************

        public const string COMMENTARY_TRANSLATION_PREFIX = "ui.commentary.";

        /// <summary>
        /// Combined with the elapsed fraction of CHANGE_BACKGROUND_EVERY: halfway through, the zoom
        /// added is 0.5 * 0.5 = 0.25.
        /// </summary>
        public const float BACKGROUND_ZOOM_FACTOR = 0.5f;    // Amount to zoom (%) while fading.
        /// <summary>
        /// Compared with elapsedTime, and also the divisor for the fade alpha and zoom ratios.
        /// </summary>
        public const int CHANGE_BACKGROUND_EVERY = 20000;   // Change background every X millis, fading one into the other.
        /// <summary>
        /// Shared by the moveTimer slide, the uiTimer fade and the scene fade transitions.
        /// </summary>
        public const int FADE_DURATION = 1000; // Duration of fade transitions

        // Constants for UI stuff
        public const int UI_HEIGHT = 107;

        /// <summary>
        /// Size of the off-screen paper image; getPositionOnPaper centres pieces on (320, 180), the
        /// middle of this area.
        /// </summary>
        public const int ASSET_RENDERTARGET_WIDTH = 640;
        public const int ASSET_RENDERTARGET_HEIGHT = 360;
        /// <summary>
        /// Top-left of the pinned piece relative to the camera view, before horizontalOffset is
        /// added.
        /// </summary>
        public const int ASSET_OFFSET_FROM_CAMERA_LEFT = 540;
        public const int ASSET_OFFSET_FROM_CAMERA_TOP = 100;

        /// <summary>
        /// Also the vertical anchor of the rope, and pegs are drawn 72 pixels above it.
        /// </summary>
        public const int TEXT_PAPER_OFFSET_FROM_CAMERA_LEFT = 100;
        public const int TEXT_PAPER_OFFSET_FROM_CAMERA_TOP = 100;
        /// <summary>
        /// Offset from the commentary paper's location to the text box handed to DrawWrappedLines.
        /// </summary>
        public const int TEXT_BOUNDS_OFFSET_FROM_PAPER_LEFT = 20;
        public const int TEXT_BOUNDS_OFFSET_FROM_PAPER_TOP = 85;

        // Fields ***********************************************

        private List<Texture2D> assets;
        private readonly List<Texture2D> backgrounds;
        private Texture2D backgroundUI;
        private Texture2D buttonAffirm;
        private Texture2D buttonNegate;
        private Texture2D buttonNavigate;
        private int currentPosition;
        private SpriteFont fontSmall;
        /// <summary>
        /// True while an unlocked piece is shown on its own; it blocks left and right navigation.
        /// </summary>
        private bool fullscreen;
        private Texture2D hillCliff;
        private Texture2D hillWittersham;
        private bool isContentLoaded;
        private Texture2D locked;
        private Texture2D paper;
        private Texture2D paperMask;
        private Texture2D paperOverlay;
        /// <summary>
        /// Indices into pegs for the four pegs; doAfterMoveOffToLeft re-picks them at random.
        /// </summary>
        private int peg1;
        private int peg2;
        private int peg3;
        private int peg4;
        private List<Texture2D> pegs;
        private Texture2D rope;
        /// <summary>
        /// Kept as the opposite of fullscreen, apart from doBeforeShow, which sets the two
        /// directly.
        /// </summary>
        private bool showCommentary;
        /// <summary>
        /// Tint for most board draws; Update copies the base scene's FadeColour alpha into it, so
        /// the board fades with the scene transition.
        /// </summary>
        private Color white;
        /// <summary>
        /// Tint for the button bar; only its alpha is changed, by fadeUIIn and fadeUIOut.
        /// </summary>
        private Color uiColour;

        private string currentCommentary;
        /// <summary>
        /// A single timer drives every slide; its OnUpdate and OnFinish callbacks are swapped for
        /// each direction.
        /// </summary>
        private Timer moveTimer;
        private Timer uiTimer;
        /// <summary>
        /// Horizontal shift added to the rope, pegs, pinned piece and commentary; 0 while the board
        /// is at rest.
        /// </summary>
        private float horizontalOffset;

        /// <summary>
        /// Milliseconds since the last background swap; drives both the fade alpha and the zoom.
        /// </summary>
        private double elapsedTime;
        private readonly Random randomizer;

        /// <summary>
        /// White whose alpha fades out the outgoing background drawn over the incoming one.
        /// </summary>
        private Color backgroundFadeColour;
        /// <summary>
        /// Background indices start equal, so the first cycle draws one background over itself.
        /// </summary>
        private int fadingBackgroundIndex;
        private int solidBackgroundIndex;
        private float solidBackgroundScale = 1.0f;
        private float fadingBackgroundScale = 1.0f;

        private RenderTarget2D assetRenderTarget;
        /// <summary>
        /// Holds the last image resolved from assetRenderTarget; drawAssetOnPaper draws only this
        /// cached image.
        /// </summary>
        private Texture2D assetOnPaper;

        private List<string> commentaryLines;
        /// <summary>
        /// Written by WrapLines through its out parameter and passed back to DrawWrappedLines.
        /// </summary>
        private Rectangle commentaryBounds = new Rectangle(0, 0, 320, 470);
        /// <summary>
        /// Passed to WrapLines for wrapping; drawCommentary replaces it each frame with the
        /// on-screen box, keeping the 320 by 470 size.
        /// </summary>
        private Rectangle textRectangle = new Rectangle(0, 0, 320, 470);

        // Constructors *****************************************

        public GalleryScene(Game game): base(game)
        {
            isContentLoaded = false;
            showCommentary = false;

            white = Color.White;
            uiColour = Color.White;

            backgrounds = new List<Texture2D>();
            pegs = new List<Texture2D>();

            fadingBackgroundIndex = 0;
            solidBackgroundIndex = 0;
            backgroundFadeColour = Color.White;
            // Seeds the generator used for both peg choice and background choice.
            randomizer = new Random(DateTime.Now.Millisecond);

            // At first the move timer is wired for a slide in from the right that ends in
            // doOnTimerFinish.
            moveTimer = new Timer(FADE_DURATION, updateHorizontalOffsetOnFromRight, doOnTimerFinish, game);
            // Without a finish callback, the bar simply keeps the alpha of the final update.
            uiTimer = new Timer(FADE_DURATION, fadeUIIn, null, game);
        }

        // Methods (Events) *************************************

        public void updateHorizontalOffsetOnFromRight(object sender, EventArgs args)
        {
            // Slide in from the right: if the inverse progress runs from 1 to 0, the offset goes
            // from 1280 to 0, and is 640 halfway.
            horizontalOffset = 1280f * moveTimer.PercentCompleteInverse();
        }

        public void updateHorizontalOffsetOffToLeft(object sender, EventArgs args)
        {
            // Slide off to the left: the offset goes from 0 toward -1280 as progress rises.
            horizontalOffset = -1280f * moveTimer.PercentComplete();
        }

        public void updateHorizontalOffsetOnFromLeft(object sender, EventArgs args)
        {
            // Slide in from the left: the offset goes from -1280 back to 0.
            horizontalOffset = -1280f * moveTimer.PercentCompleteInverse();
        }

        public void updateHorizontalOffsetOffToRight(object sender, EventArgs args)
        {
            // Slide off to the right: the offset goes from 0 toward 1280.
            horizontalOffset = 1280f * moveTimer.PercentComplete();
        }

        /// <summary>
        /// Finish callback of nextAsset's slide-off, also called directly by doBeforeShow;
        /// currentPosition already points at the new piece.
        /// </summary>
        public void doAfterMoveOffToLeft(object sender, EventArgs args)
        {
            moveTimer.Stop();
            // Reset before Start, so the slide-in begins from zero progress, not from where the
            // slide-off ended.
            moveTimer.Reset();
            moveTimer.OnUpdate = updateHorizontalOffsetOnFromRight;
            moveTimer.OnFinish = doOnTimerFinish;
            moveTimer.Start();
            // The paper image must be rebuilt before the board slides back, because drawing only
            // reuses assetOnPaper.
            renderAssetOnPaper(assets[currentPosition]);
            // pegs holds six textures after LoadContent, so each index falls in 0 to 5, and
            // repeats are allowed.
            peg1 = randomizer.Next(pegs.Count);
            peg2 = randomizer.Next(pegs.Count);
            peg3 = randomizer.Next(pegs.Count);
            peg4 = randomizer.Next(pegs.Count);

            if(ArtUnlockProgress.getInstance().isUnlocked(currentPosition))
            {
                currentCommentary = TranslationManager.CurrentTranslation().Translations[COMMENTARY_TRANSLATION_PREFIX + currentPosition];
                // Translation text stores the two characters backslash and n; turning them into
                // real newlines lets WrapLines break there.
                currentCommentary = currentCommentary.Replace("\\n", "\n");
                // WrapLines returns the lines and fills commentaryBounds; both are read by
                // drawCommentary.
                commentaryLines = DialogueScene.WrapLines(fontSmall, textRectangle, currentCommentary, out commentaryBounds);
            }
            else
            {
                // The label numbers pieces from 1, so position 4 shows "5: " followed by the
                // locked label.
                currentCommentary = (1 + currentPosition) +": " + TranslationManager.CurrentTranslation().Translations["ui.label.locked"];
                commentaryLines = DialogueScene.WrapLines(fontSmall, textRectangle, currentCommentary, out commentaryBounds);
            }
        }

        /// <summary>
        /// Finish callback of previousAsset's slide-off; it mirrors doAfterMoveOffToLeft but slides
        /// in from the left and keeps the current pegs.
        /// </summary>
        public void doAfterMoveOffToRight(object sender, EventArgs args)
        {
            moveTimer.Stop();
            moveTimer.Reset();
            moveTimer.OnUpdate = updateHorizontalOffsetOnFromLeft;
            moveTimer.OnFinish = doOnTimerFinish;
            moveTimer.Start();
            renderAssetOnPaper(assets[currentPosition]);

            if(ArtUnlockProgress.getInstance().isUnlocked(currentPosition))
            {
                currentCommentary = TranslationManager.CurrentTranslation().Translations[COMMENTARY_TRANSLATION_PREFIX + currentPosition];
                currentCommentary = currentCommentary.Replace("\\n", "\n");
                commentaryLines = DialogueScene.WrapLines(fontSmall, textRectangle, currentCommentary, out commentaryBounds);
            }
            else
            {
                currentCommentary = (1 + currentPosition) +": " + TranslationManager.CurrentTranslation().Translations["ui.label.locked"];
                commentaryLines = DialogueScene.WrapLines(fontSmall, textRectangle, currentCommentary, out commentaryBounds);
            }
        }

        /// <summary>
        /// Ends every slide-in; pinning the offset to 0 places the board exactly at rest, and the
        /// stopped timer lets handleInput accept navigation again.
        /// </summary>
        public void doOnTimerFinish(object sender, EventArgs args)
        {
            moveTimer.Stop();
            horizontalOffset = 0;
        }

        public void fadeUIOut(object sender, EventArgs args)
        {
            // Alpha falls from 255 toward 0 as the inverse progress drops; halfway it is about
            // 127.
            uiColour.A = (byte) (uiTimer.PercentCompleteInverse() * 255);
        }

        public void fadeUIIn(object sender, EventArgs args)
        {
            // Alpha rises from 0 to 255 with progress; when the timer ends on full progress, the
            // bar is fully opaque.
            uiColour.A = (byte) (uiTimer.PercentComplete() * 255);
        }

        /// <summary>
        /// Called from Initialize after content loads; the render target must exist before
        /// renderAssetOnPaper runs.
        /// </summary>
        private void initialiseRenderStuff()
        {
            // A 640 by 360 target with a single level and Color format, using the back buffer's
            // multisample settings.
            assetRenderTarget = new RenderTarget2D(GraphicsDevice, ASSET_RENDERTARGET_WIDTH,
                                                   ASSET_RENDERTARGET_HEIGHT, 1, SurfaceFormat.Color,
                                                   GraphicsDevice.PresentationParameters.MultiSampleType,
                                                   GraphicsDevice.PresentationParameters.MultiSampleQuality);

            // A blank texture of the same size and format; it stands until the first
            // renderAssetOnPaper replaces it.
            assetOnPaper = new Texture2D(Game.GraphicsDevice, assetRenderTarget.Width, assetRenderTarget.Height, 1, TextureUsage.None,
                                    assetRenderTarget.Format);
        }

        /// <summary>
        /// Attached to DeviceReset only while the scene is shown; it redraws the current piece into
        /// the render target, and does nothing when no assets are loaded.
        /// </summary>
        public void resetHandler(object sender, EventArgs args)
        {
            if(assets.Count > 0)
            {
                renderAssetOnPaper(assets[currentPosition]);
            }
        }

        /// <summary>
        /// Order matters: content loads once, then the render target that depends on GraphicsDevice
        /// is built.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            currentPosition = 0;
            if (!isContentLoaded)   LoadContent();
            initialiseRenderStuff();
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            // Sets the base scene's Music cue for this popup.
            Music = XACTSoundManager.getInstance().GetCue("Castle Theme");

            LoadBackgrounds();
            backgroundUI = getContentManager().Load<Texture2D>(@"graphics/ui/Dialogue Background New");
            hillCliff = getContentManager().Load<Texture2D>(@"graphics/scenery/Hill Cliff");
            hillWittersham = getContentManager().Load<Texture2D>(@"graphics/scenery/Wittersham Hills");
            locked = getContentManager().Load<Texture2D>(@"graphics/gallery/Artwork Locked");

            paper = getContentManager().Load<Texture2D>(@"graphics/ui/Rice Paper No Outline");
            paperMask = getContentManager().Load<Texture2D>(@"graphics/ui/Art Gallery Squiggles");
            paperOverlay = getContentManager().Load<Texture2D>(@"graphics/ui/Rice Paper No Outline Transparent");

            pegs.Add(getContentManager().Load<Texture2D>(@"graphics/ui/NoticeboardPeg1"));
            pegs.Add(getContentManager().Load<Texture2D>(@"graphics/ui/NoticeboardPeg2"));
            pegs.Add(getContentManager().Load<Texture2D>(@"graphics/ui/NoticeboardPeg3"));
            pegs.Add(getContentManager().Load<Texture2D>(@"graphics/ui/NoticeboardPeg4"));
            pegs.Add(getContentManager().Load<Texture2D>(@"graphics/ui/NoticeboardPeg5"));
            pegs.Add(getContentManager().Load<Texture2D>(@"graphics/ui/NoticeboardPeg6"));

            rope = getContentManager().Load<Texture2D>(@"graphics/ui/Noticeboard Rope");
            fontSmall = getContentManager().Load<SpriteFont>("Booter - Zero Zero (Small)");
            // A line spacing of 28 sets the wrapped commentary spacing and, through drawUI, the
            // height of the button icons.
            fontSmall.LineSpacing = 28;

            // Inserting at an index equal to the current count acts like Add, so the listing order
            // fixes each piece's index, unlock slot and commentary key.
            assets = new List<Texture2D>(30);
            assets.Insert(0, getContentManager().Load<Texture2D>(@"graphics/gallery/Wittersham Hill"));
            assets.Insert(1, getContentManager().Load<Texture2D>(@"graphics/gallery/Chilly"));
            assets.Insert(2, getContentManager().Load<Texture2D>(@"graphics/gallery/Clover Sketches"));
            assets.Insert(3, getContentManager().Load<Texture2D>(@"graphics/gallery/Terrain With Wall Bitmap"));
            assets.Insert(4, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Alpha"));
            assets.Insert(5, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Bravo"));
            assets.Insert(6, getContentManager().Load<Texture2D>(@"graphics/gallery/Roseau Sunset"));
            assets.Insert(7, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Charlie"));
            assets.Insert(8, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Delta Old House"));
            assets.Insert(9, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Echo"));
            assets.Insert(10, getContentManager().Load<Texture2D>(@"graphics/gallery/Clover Ruin"));
            assets.Insert(11, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Foxtrot"));
            assets.Insert(12, getContentManager().Load<Texture2D>(@"graphics/gallery/Sauda"));
            assets.Insert(13, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Golf"));
            assets.Insert(14, getContentManager().Load<Texture2D>(@"graphics/gallery/Cloud Land"));
            assets.Insert(15, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Hotel"));
            assets.Insert(16, getContentManager().Load<Texture2D>(@"graphics/gallery/Map"));
            assets.Insert(17, getContentManager().Load<Texture2D>(@"graphics/gallery/VO Credits 1"));
            assets.Insert(18, getContentManager().Load<Texture2D>(@"graphics/gallery/Mountains3 Coloured 1280x720"));
            assets.Insert(19, getContentManager().Load<Texture2D>(@"graphics/gallery/VO Credits 2"));
            assets.Insert(20, getContentManager().Load<Texture2D>(@"graphics/gallery/Beach Sunset"));
            assets.Insert(21, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist India"));
            assets.Insert(22, getContentManager().Load<Texture2D>(@"graphics/gallery/Dominica Palm"));
            assets.Insert(23, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Juliet"));
            assets.Insert(24, getContentManager().Load<Texture2D>(@"graphics/gallery/Artist Kilo"));
            assets.Insert(25, getContentManager().Load<Texture2D>(@"graphics/gallery/Sewer"));
            assets.Insert(26, getContentManager().Load<Texture2D>(@"graphics/gallery/Dominica Tree"));
            assets.Insert(27, getContentManager().Load<Texture2D>(@"graphics/gallery/Engine Test"));
            assets.Insert(28, getContentManager().Load<Texture2D>(@"graphics/gallery/Tacky Map"));
            assets.Insert(29, getContentManager().Load<Texture2D>(@"graphics/gallery/VO Credits 3"));
            isContentLoaded = true;
        }

        private void LoadBackgrounds()
        {
            // A content-built list of names; each is loaded as a texture under "graphics/" through
            // Game.Content, not getContentManager.
            List<string> bgNames = Game.Content.Load<List<string>>("maps/VillageBackgrounds");
            foreach(string bgName in bgNames)
            {
                backgrounds.Add(Game.Content.Load<Texture2D>(@"graphics/" + bgName));
            }
        }

        /// <summary>
        /// The timers update before the backgrounds; the last step ties the board's alpha to the
        /// transition's FadeColour.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            moveTimer.Update(gameTime);
            uiTimer.Update(gameTime);
            updateBackgrounds(gameTime);
            white.A = FadeColour.A;
        }

        /// <summary>
        /// Painter's order: background, hills, back peg halves, rope, paper and commentary, front
        /// peg halves, then the button bar on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            drawBackground(gameTime);
            drawHills(gameTime);
            drawPegsBackground(gameTime);
            drawRope(gameTime);
            drawAsset(gameTime);
            drawPegsForeground(gameTime);
            drawUI();
        }

        /// <summary>
        /// Left and right work only when the slide has finished and the view is not fullscreen;
        /// affirm needs only a finished slide.
        /// </summary>
        public override void handleInput(ControllerChange controllers)
        {
            ControlScheme scheme = ControlScheme.getPreferredScheme();

            if(scheme.menuRight(controllers) && moveTimer.Finished() && !fullscreen)
            {
                nextAsset();
            }
            else if(scheme.menuLeft(controllers) && moveTimer.Finished() && !fullscreen)
            {
                previousAsset();
            }
            else if(scheme.affirm(controllers) && moveTimer.Finished())
            {
                if(ArtUnlockProgress.getInstance().isUnlocked(currentPosition))
                {
                    // Both flags flip together, and uiTimer restarts so the bar fades out when
                    // entering fullscreen and fades in when leaving it.
                    fullscreen = !fullscreen;
                    showCommentary = !fullscreen;
                    uiTimer.Reset();

                    if(fullscreen)
                    {
                        uiTimer.OnUpdate = fadeUIOut;
                    }
                    else
                    {
                        uiTimer.OnUpdate = fadeUIIn;
                    }

                    uiTimer.Start();
                }
                else
                {
                    // A locked piece gives audible feedback instead of going fullscreen; the cue
                    // volume follows the effects volume setting.
                    Cue clonk = XACTSoundManager.getInstance().PlayCue("Clonk Bad");
                    clonk.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
                }
            }
            // A separate if, not part of the chain above, so negate is checked on every call even
            // after another branch ran.
            if(scheme.negate(controllers))
            {
                if(fullscreen)
                {
                    fullscreen = !fullscreen;
                    showCommentary = !fullscreen;
                    uiTimer.Reset();
                    uiTimer.OnUpdate = fadeUIIn;
                    uiTimer.Start();
                }
                else
                {
                    // Outside fullscreen, negate asks the scene manager to hide the popup, which
                    // leads to doOnRequestHide.
                    SceneManager.getInstance().requestHide(this);
                }
            }
        }

        /// <summary>
        /// Starts the fade transition, slides the board off to the left and fades the button bar
        /// out, all over FADE_DURATION.
        /// </summary>
        public override void doOnRequestHide()
        {
            Transition = new FadeInTransition(false);
            Transition.Duration = FADE_DURATION;
            Transition.start();
            moveTimer.OnUpdate = updateHorizontalOffsetOffToLeft;
            // With no finish callback, the board slides off without loading another piece.
            moveTimer.OnFinish = null;
            moveTimer.Reset();
            moveTimer.Start();
            uiTimer.Reset();
            uiTimer.OnUpdate = fadeUIOut;
            uiTimer.Start();
        }

        protected override void doBeforeHide()
        {
            // Detaches the reset handler attached in doBeforeShow, so a hidden gallery does not
            // re-render on device reset.
            GraphicsDevice.DeviceReset -= resetHandler;
        }

        protected override void doBeforeShow()
        {
            GraphicsDevice.DeviceReset += resetHandler;
            buttonAffirm = ControlScheme.getPreferredScheme().getAffirm();
            buttonNegate = ControlScheme.getPreferredScheme().getNegate();
            // The cast needs the preferred scheme to be a CloverControlScheme, or an
            // InvalidCastException is thrown.
            buttonNavigate = ((CloverControlScheme) ControlScheme.getPreferredScheme()).getMoveImage();
            Transition = new FadeOutTransition(false);
            Transition.Duration = FADE_DURATION;
            Transition.start();
            fullscreen = false;
            showCommentary = true;
            uiTimer.Reset();
            uiTimer.OnUpdate = fadeUIIn;
            uiTimer.Start();
            // Each showing starts at the first piece and reuses the slide-in path to render it,
            // pick pegs and build its commentary.
            currentPosition = 0;
            doAfterMoveOffToLeft(null, null);
        }

        /// <summary>
        /// With one background, elapsedTime never grows and no swap happens; drawBackground then
        /// draws that one stretched over the view.
        /// </summary>
        private void updateBackgrounds(GameTime gameTime)
        {
            if(backgrounds.Count > 1)
            {
                elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;
                if(elapsedTime > CHANGE_BACKGROUND_EVERY)
                {
                    nextBackground();
                }
            }
        }

        private void updateBackgroundFade()
        {
            // At 5000 ms the alpha is 255 * 0.75, cast to 191; since updateBackgrounds resets
            // elapsedTime once it passes the interval, the value stays between 0 and 255.
            backgroundFadeColour.A = (byte)(255.0d * (1.0d - (elapsedTime/CHANGE_BACKGROUND_EVERY)));
        }

        private void updateBackgroundScale()
        {
            // At 10000 ms, amountToZoom is 0.25, so the solid background scales 1.25 and the
            // fading one 1.75.
            float amountToZoom = (float)((elapsedTime/CHANGE_BACKGROUND_EVERY) * BACKGROUND_ZOOM_FACTOR);
            solidBackgroundScale = 1.0f + amountToZoom;
            fadingBackgroundScale = 1.0f + (0.5f + amountToZoom);
        }

        private void nextBackground()
        {
            // The outgoing background becomes the fading one, and a different random index becomes
            // solid; this needs at least two backgrounds, or the loop never ends, which
            // updateBackgrounds ensures.
            fadingBackgroundIndex = solidBackgroundIndex;
            while(solidBackgroundIndex == fadingBackgroundIndex)
            {
                solidBackgroundIndex = randomizer.Next(0, backgrounds.Count);
            }
            elapsedTime = 0;
        }

        /// <summary>
        /// The hills sit at fixed offsets from the camera and ignore horizontalOffset, so they stay
        /// put while the board slides.
        /// </summary>
        private void drawHills(GameTime gameTime)
        {
            getSpriteBatch().Draw(hillCliff, new Vector2(camera.getViewableArea().Left + 449, camera.getViewableArea().Top + 502),
                                  white);
            getSpriteBatch().Draw(hillWittersham, new Vector2(camera.getViewableArea().Left, camera.getViewableArea().Top + 494),
                                  white);
        }

        /// <summary>
        /// Each peg uses the 22 by 162 strip at x 22 of its texture, drawn mirrored here, before
        /// the rope and paper.
        /// </summary>
        private void drawPegsBackground(GameTime gameTime)
        {
            //Peg 1
            Vector2 peg1Pos = new Vector2(horizontalOffset + camera.getViewableArea().Left + TEXT_PAPER_OFFSET_FROM_CAMERA_LEFT + 25, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
            getSpriteBatch().Draw(pegs[peg1], peg1Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0);
            //Peg 2
            Vector2 peg2Pos = new Vector2(horizontalOffset + camera.getViewableArea().Left + 360 + TEXT_PAPER_OFFSET_FROM_CAMERA_LEFT - 87, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
            getSpriteBatch().Draw(pegs[peg2], peg2Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0);
            //Peg 3
            Vector2 peg3Pos = new Vector2(horizontalOffset + camera.getViewableArea().Left + ASSET_OFFSET_FROM_CAMERA_LEFT + 42, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
            getSpriteBatch().Draw(pegs[peg3], peg3Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0);
            //Peg 4
            Vector2 peg4Pos = new Vector2(horizontalOffset + camera.getViewableArea().Left + ASSET_RENDERTARGET_WIDTH + ASSET_OFFSET_FROM_CAMERA_LEFT - 80, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
            getSpriteBatch().Draw(pegs[peg4], peg4Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0);
        }

        /// <summary>
        /// The same strip drawn unmirrored 22 pixels further right, over the rope and paper; it is
        /// skipped in fullscreen.
        /// </summary>
        private void drawPegsForeground(GameTime gameTime)
        {
            if(!fullscreen)
            {
                //Peg 1
                Vector2 peg1Pos = new Vector2(22 + horizontalOffset + camera.getViewableArea().Left + TEXT_PAPER_OFFSET_FROM_CAMERA_LEFT + 25, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
                getSpriteBatch().Draw(pegs[peg1], peg1Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                //Peg 2
                Vector2 peg2Pos = new Vector2(22 + horizontalOffset + camera.getViewableArea().Left + 360 + TEXT_PAPER_OFFSET_FROM_CAMERA_LEFT - 87, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
                getSpriteBatch().Draw(pegs[peg2], peg2Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                //Peg 3
                Vector2 peg3Pos = new Vector2(22 + horizontalOffset + camera.getViewableArea().Left + ASSET_OFFSET_FROM_CAMERA_LEFT + 42, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
                getSpriteBatch().Draw(pegs[peg3], peg3Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
                //Peg 4
                Vector2 peg4Pos = new Vector2(22 + horizontalOffset + camera.getViewableArea().Left + ASSET_RENDERTARGET_WIDTH + ASSET_OFFSET_FROM_CAMERA_LEFT - 80, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP - 72);
                getSpriteBatch().Draw(pegs[peg4], peg4Pos, new Rectangle(22, 0, 22, 162), white, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0);
            }
        }

        private void drawRope(GameTime gameTime)
        {
            // Copies are spaced 3 pixels less than the rope width, so neighbours overlap; with a
            // 400-pixel texture, the five copies start at -794, -397, 0, 397 and 794 from the
            // view's left edge, plus horizontalOffset.
            float ropeOffset = rope.Width - 3;
            Vector2 ropeL2 = new Vector2(camera.getViewableArea().Left + horizontalOffset - ropeOffset - ropeOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP);
            Vector2 ropeL1 = new Vector2(camera.getViewableArea().Left + horizontalOffset - ropeOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP);
            Vector2 ropeMiddle = new Vector2(camera.getViewableArea().Left + horizontalOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP);
            Vector2 ropeR1 = new Vector2(camera.getViewableArea().Left + horizontalOffset + ropeOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP);
            Vector2 ropeR2 = new Vector2(camera.getViewableArea().Left + horizontalOffset + ropeOffset + ropeOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP);

            getSpriteBatch().Draw(rope, ropeL2, white);
            getSpriteBatch().Draw(rope, ropeL1, white);
            getSpriteBatch().Draw(rope, ropeMiddle, white);
            getSpriteBatch().Draw(rope, ropeR1, white);
            getSpriteBatch().Draw(rope, ropeR2, white);
        }

        private void drawAsset(GameTime gameTime)
        {
            // Fullscreen draws only when the current piece is unlocked; the commentary call below
            // runs either way, but showCommentary hides it in fullscreen.
            if(fullscreen && ArtUnlockProgress.getInstance().isUnlocked(currentPosition))
            {
                drawAssetFullscreen(gameTime);
            }
            else
            {
                drawAssetOnPaper(gameTime);
            }
            drawCommentary(gameTime);
        }

        private void drawAssetFullscreen(GameTime gameTime)
        {
            // Ends the batch already in progress so its draws are flushed, then clears the device
            // to white, wiping everything drawn so far this frame, and reopens the batch with the
            // camera matrix.
            Texture2D current = assets[currentPosition];
            getSpriteBatch().End();
            getSpriteBatch().Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
            GraphicsDevice.Clear(Color.White);
            getSpriteBatch().End();
            getSpriteBatch().Begin(SpriteBlendMode.AlphaBlend,
                                       SpriteSortMode.Deferred,
                                       SaveStateMode.None,
                                       camera.getMatrix());

            // The piece is drawn at its own size, centred on the camera.
            getSpriteBatch().Draw(current, camera.getTopLeftIfICentreThis(new Vector2(current.Width, current.Height)),
                                  white);
        }

        private void drawAssetOnPaper(GameTime gameTime)
        {
            // Rotating by -2 degrees about (630, 0), near the image's top-right corner; adding the
            // same vector to the location keeps the unrotated top-left at the asset offset.
            Vector2 rotationCentre = new Vector2(630, 0);
            Vector2 onPaperLocation = new Vector2( camera.getViewableArea().Left + ASSET_OFFSET_FROM_CAMERA_LEFT + horizontalOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP) + rotationCentre;

            getSpriteBatch().Draw(assetOnPaper, onPaperLocation, null, white, MathHelper.ToRadians(-2), rotationCentre, 1.0f, SpriteEffects.None, 0);
            getSpriteBatch().Draw(assetOnPaper, onPaperLocation, null, white, MathHelper.ToRadians(-2), rotationCentre, 1.0f, SpriteEffects.None, 0);
            getSpriteBatch().Draw(assetOnPaper, onPaperLocation, null, white, MathHelper.ToRadians(-2), rotationCentre, 1.0f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// The unlock check uses currentPosition, so the texture passed must be
        /// assets[currentPosition], as every caller here passes.
        /// </summary>
        private void renderAssetOnPaper(Texture2D asset)
        {
            // Set the render target
            GraphicsDevice.SetRenderTarget(0, assetRenderTarget);

            // Draw the scene to the render target
            GraphicsDevice.Clear(Color.TransparentWhite);
            // Its own Begin and End, separate from the scene batch, since the render target is
            // bound.
            getSpriteBatch().Begin();

            //Draw rice paper
            getSpriteBatch().Draw(paper, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.FlipHorizontally, 0f);
            // The paper layers are drawn at 0.5 scale and mirrored; the piece at 0.45, or the lock
            // at full size, goes between paper and overlay.
            if(ArtUnlockProgress.getInstance().isUnlocked(currentPosition))
            {
                //Resize and centre asset
                Vector2 drawPosition = getPositionOnPaper(asset);
                getSpriteBatch().Draw(asset, drawPosition, null, Color.White, 0.0f, Vector2.Zero, 0.45f, SpriteEffects.None, 0f);

                //Apply a mask around the edges
                getSpriteBatch().Draw(paperMask, new Rectangle(32, 18, 576, 324), null, Color.White);
            }
            else
            {
                //Draw lock
                Vector2 drawPosition = getPositionOnPaper(locked);
                getSpriteBatch().Draw(locked, drawPosition, null, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0);

                //Apply a mask around the edges
                getSpriteBatch().Draw(paperMask, new Rectangle(32, 18, 576, 324), null, Color.White);
            }

            //Apply white overlay on top
            getSpriteBatch().Draw(paperOverlay, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.FlipHorizontally, 0f);

            getSpriteBatch().End();

            // Restores the back buffer before the texture is read.
            GraphicsDevice.SetRenderTarget(0, null);

            // The render target has been resolved, assign it as a texture resource.
            assetOnPaper = assetRenderTarget.GetTexture();
        }

        public void drawBackground(GameTime gameTime)
        {
            if(backgrounds.Count == 1)
            {
                getSpriteBatch().Draw(backgrounds[0], camera.getViewableArea(), Color.White);
                return;
            }

            updateBackgroundFade();
            updateBackgroundScale();

            // Each background is centred on the camera at its current scale, so it zooms about the
            // middle of the view.
            var solidSize = new Rectangle(0, 0, backgrounds[solidBackgroundIndex].Width, backgrounds[solidBackgroundIndex].Height);
            var solidScaled = new Vector2(backgrounds[solidBackgroundIndex].Width, backgrounds[solidBackgroundIndex].Height) *
                              solidBackgroundScale;
            var solidLocation = camera.getTopLeftIfICentreThis(solidScaled);
            var fadeSize = new Rectangle(0, 0, backgrounds[fadingBackgroundIndex].Width, backgrounds[fadingBackgroundIndex].Height);
            var fadeScaled = new Vector2(backgrounds[fadingBackgroundIndex].Width, backgrounds[fadingBackgroundIndex].Height) *
                               fadingBackgroundScale;
            var fadeLocation = camera.getTopLeftIfICentreThis(fadeScaled);

            getSpriteBatch().Draw(backgrounds[solidBackgroundIndex], solidLocation, solidSize, Color.White, 0.0f, Vector2.Zero,
                                  solidBackgroundScale, SpriteEffects.None, 0.0f);
            // Drawn last with the fading alpha, so the outgoing background covers the solid one
            // and slowly reveals it.
            getSpriteBatch().Draw(backgrounds[fadingBackgroundIndex], fadeLocation, fadeSize, backgroundFadeColour, 0.0f,
                                  Vector2.Zero, fadingBackgroundScale, SpriteEffects.None, 0.0f);
        }

        private void drawCommentary(GameTime gameTime)
        {
            if(showCommentary)
            {
                Vector2 paperLocation = new Vector2(camera.getViewableArea().Left + TEXT_PAPER_OFFSET_FROM_CAMERA_LEFT + horizontalOffset, camera.getViewableArea().Top + TEXT_PAPER_OFFSET_FROM_CAMERA_TOP);
                // The paper is rotated 93 degrees about its bottom-left corner and scaled 0.4 by
                // 0.5, drawn under its white overlay.
                getSpriteBatch().Draw(paper, paperLocation, null, white, MathHelper.ToRadians(93),
                                new Vector2(0, paper.Height), new Vector2(0.4f, 0.5f), SpriteEffects.None, 0);
                getSpriteBatch().Draw(paperOverlay, paperLocation, null, white, MathHelper.ToRadians(93),
                                    new Vector2(0, paper.Height), new Vector2(0.4f, 0.5f), SpriteEffects.None, 0);
                // The text box follows the paper, so commentary slides with horizontalOffset.
                textRectangle = new Rectangle((int)paperLocation.X + TEXT_BOUNDS_OFFSET_FROM_PAPER_LEFT, (int)paperLocation.Y + TEXT_BOUNDS_OFFSET_FROM_PAPER_TOP, 320, 470);
                // The lines are drawn rotated 4 degrees, tinted with white, so they fade with the
                // transition.
                DialogueScene.DrawWrappedLines(commentaryLines, fontSmall,textRectangle, DialogueScene.TextAlignment.TopLeft , commentaryBounds, getSpriteBatch(), Vector2.Zero, white, MathHelper.ToRadians(4));
            }
        }

        private void drawUI()
        {
            // The bar spans from 404 pixels right of the view's left edge to 64 pixels short of
            // its right edge; the labels sit 53 pixels below the bar's top.
            int left = camera.getViewableArea().Left + 404;
            int right = camera.getViewableArea().Right - 64;
            int width = right - left;
            int top = camera.getViewableArea().Bottom - UI_HEIGHT;
            float textTop = top + 53;
            // Scales the icons to one text line: a 56-pixel-high navigate icon gives 28 / 56 =
            // 0.5.
            float buttonScale = (float)fontSmall.LineSpacing/(float)buttonNavigate.Height;
            Rectangle uiArea = new Rectangle(left, (int) textTop, width, UI_HEIGHT);
            getSpriteBatch().Draw(backgroundUI, new Vector2(camera.getViewableArea().Left + 340, top), uiColour);
            drawButton(buttonAffirm, TranslationManager.CurrentTranslation().Translations["ui.label.fullscreen"], buttonScale, uiArea, ButtonAlignment.Left);
            drawButton(buttonNavigate, TranslationManager.CurrentTranslation().Translations["ui.label.navigate"], buttonScale, uiArea, ButtonAlignment.Centre);
            drawButton(buttonNegate, TranslationManager.CurrentTranslation().Translations["ui.label.back"], buttonScale, uiArea, ButtonAlignment.Right);
        }

        /// <summary>
        /// Lays an icon and its label in a row, aligned left, centred or right in the area.
        /// </summary>
        private void drawButton(Texture2D texture, string label, float buttonScale, Rectangle area, ButtonAlignment align)
        {
            Vector2 scaledButton = buttonScale * new Vector2(texture.Width, texture.Height);
            Vector2 labelSize = fontSmall.MeasureString(label);
            // Width is icon plus label; height is the taller of the two, used for alignment.
            Vector2 buttonSize = new Vector2(scaledButton.X + labelSize.X, Math.Max(scaledButton.Y, labelSize.Y));
            Vector2 location = new Vector2();
            if(align == ButtonAlignment.Left)
            {
                location = new Vector2(area.Left, area.Top);
            }
            else if(align == ButtonAlignment.Centre)
            {
                location = new Vector2(area.Left + (area.Width / 2) - (buttonSize.X / 2), area.Top);
            }
            else
            {
                location = new Vector2(area.Right - buttonSize.X, area.Top);
            }
            // The label starts a quarter of its height past the icon and is centred vertically on
            // it: a 28-high icon with a 28-high label gives a vertical offset of 0.
            Vector2 textLocation = location + new Vector2(scaledButton.X + (labelSize.Y / 4), (scaledButton.Y - labelSize.Y) / 2 );
            getSpriteBatch().Draw(texture, location, null, uiColour, 0f, Vector2.Zero, buttonScale, SpriteEffects.None, 0f);
            getSpriteBatch().DrawString(fontSmall, label, textLocation, uiColour);
        }

        /// <summary>
        /// Returns the top-left that centres a texture on (320, 180); a 1280 by 720 piece is taller
        /// than 324, so it is treated as 576 by 324 and placed at (32, 18), matching the mask.
        /// </summary>
        private Vector2 getPositionOnPaper(Texture2D asset)
        {
            var position = new Vector2();   // Position to draw

            Vector2 drawDimensions = new Vector2(asset.Width, asset.Height);
            if(asset.Height > 324) drawDimensions *= 0.45f;

            position.X = 320 - (drawDimensions.X / 2);
            position.Y = 180 - (drawDimensions.Y / 2);

            return position;
        }

        /// <summary>
        /// Wraps past the end: from 29 it goes to 0. The board slides off left, and
        /// doAfterMoveOffToLeft brings the new piece in from the right.
        /// </summary>
        private void nextAsset()
        {
            currentPosition++;
            if(currentPosition >= assets.Count)
            {
                currentPosition = 0;
            }
            moveTimer.OnUpdate = updateHorizontalOffsetOffToLeft;
            moveTimer.OnFinish = doAfterMoveOffToLeft;
            moveTimer.Reset();
            moveTimer.Start();
            Cue peg = XACTSoundManager.getInstance().PlayCue("Artwork2");
            peg.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
        }

        /// <summary>
        /// Wraps below zero to the last index: from 0 it goes to 29. The board slides off right,
        /// and doAfterMoveOffToRight brings the new piece in from the left.
        /// </summary>
        private void previousAsset()
        {
            currentPosition--;
            if(currentPosition < 0)
            {
                currentPosition = assets.Count - 1;
            }
            moveTimer.OnUpdate = updateHorizontalOffsetOffToRight;
            moveTimer.OnFinish = doAfterMoveOffToRight;
            moveTimer.Reset();
            moveTimer.Start();
            Cue peg = XACTSoundManager.getInstance().PlayCue("Artwork2");
            peg.SetVariable("Volume", Settings.getInstance().State.EffectsVolume);
        }

        private enum ButtonAlignment
        {
            Left,
            Centre,
            Right
        }
    }
}
