/*
 * Modal loading screen shown while a background thread task runs: it plays a short flip animation
 * of a book icon, then pulses a candle icon sideways with a small flame effect riding on it. The
 * task is fetched from SceneManager by the ObservableTasks key given to the constructor, so a task
 * must already be registered under that key. doBeforeShow fixes positions from the camera, Update
 * advances the animation and the pulse, and doBeforeHide calls the supplied handler. The flame
 * creator is static and shared by every instance.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.threadtasks;
using CommonLibrary.common;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using CloverLibrary.Actors;
using Microsoft.Xna.Framework.Storage;
using CommonLibrary.behaviours;
using CommonLibrary.actors;

namespace CommonLibrary.scenes
{
    public class GenericLoadingScene : ModalThreadScene
    {
        Vector2 bookDimensions = new Vector2(FRAME_WIDTH, FRAME_HEIGHT);
        Texture2D book;
        Vector2 bookPosition;

        /// <summary>
        /// Source rectangle into the book sheet; frames are 89 by 78, stacked vertically with a
        /// one-pixel border, starting at (1, 1).
        /// </summary>
        Rectangle currentFrame = new Rectangle(1, 1, FRAME_WIDTH, FRAME_HEIGHT);
        int currentFrameIndex;
        /// <summary>
        /// Static: the first constructed scene configures it and the first Initialize loads it,
        /// after which every later instance reuses it and overwrites its Position.
        /// </summary>
        public static SmallFlameEffectCreator flameCreator;
        double elapsedTime;
        public const int FRAME_COUNT = 7;
        public const int FRAME_WIDTH = 89;
        public const int FRAME_HEIGHT = 78;
        public const double FRAME_DURATION = 66.0;

        Texture2D candle;
        Vector2 candleOffset;
        Vector2 candleStartPos;
        SinePulser candlePulser;

        ObservableTasks taskType;
        EventHandler onBeforeHideHandler;

        public GenericLoadingScene(Game game, ObservableTasks theTask, EventHandler theOnBeforeHideHandler)
            : base(game)
        {
            this.candlePulser = new SinePulser(game, 4000, 0.75f);
            // The first Update replaces X from the pulser; until then doBeforeShow places the
            // flame with this 1280 offset.
            this.candleOffset = new Vector2(1280, 0);
            this.elapsedTime = 0;
            this.taskType = theTask;
            this.onBeforeHideHandler = theOnBeforeHideHandler;

            // Configured only while null, so the settings here are applied once and later
            // instances keep what the first one set.
            if (GenericLoadingScene.flameCreator == null)
            {
                GenericLoadingScene.flameCreator = new SmallFlameEffectCreator();
                GenericLoadingScene.flameCreator.Behaviour = new Inert();
                GenericLoadingScene.flameCreator.DrawStrategy = new SimpleActorDrawStrategy();
                GenericLoadingScene.flameCreator.Identifier = "Loading Flame Effect";
                GenericLoadingScene.flameCreator.ParallaxDepth = 0.0f;
                GenericLoadingScene.flameCreator.TextureName = "particles/Small Flame";
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            this.book = base.Game.Content.Load<Texture2D>("graphics/ui/Icon Load");
            this.candle = base.Game.Content.Load<Texture2D>("graphics/ui/Icon Load Candle");

            // isInitialized guards loading, so the flame content is loaded once across all
            // instances.
            if (!GenericLoadingScene.flameCreator.isInitialized())
            {
                GenericLoadingScene.flameCreator.initialize(base.Game);
                GenericLoadingScene.flameCreator.loadContent(base.Game.Content);
            }
        }

        public override void Update(GameTime gameTime)
        {
            this.elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;

            // The candle swings left by a quarter of the book width scaled by the pulser: 89 / 4 =
            // 22.25, so a pulser value of 0.5 moves it 11.125 pixels left.
            this.candleOffset.X = (-1) * (this.bookDimensions.X / 4) * this.candlePulser.getValue();

            if (this.currentFrameIndex < FRAME_COUNT)
            {
                if (this.elapsedTime > FRAME_DURATION)
                {
                    // Subtracting rather than zeroing keeps the remainder: at 70 elapsed the frame
                    // advances and 4 carries into the next frame; at most one frame advances per
                    // Update.
                    this.elapsedTime -= GenericLoadingScene.FRAME_DURATION;
                    this.advanceAnimation();
                }
            }
            else
            {
                // The pulser advances only after the book has run its seven frames, so the
                // candle's offset holds still until then.
                this.candlePulser.Update(gameTime);
            }

            // The flame is re-placed every frame at the candle's position plus a fixed (12, -15),
            // so it follows the pulsing candle.
            GenericLoadingScene.flameCreator.Position = this.candleStartPos + this.candleOffset + new Vector2(12, -15);
            GenericLoadingScene.flameCreator.Update(gameTime);

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // The book position is recomputed from the camera every frame rather than read from
            // bookPosition.
            base.getSpriteBatch().Draw(this.book, this.getLoadingPromptPosition(ref this.bookDimensions), this.currentFrame, Color.White);

            base.getSpriteBatch().Draw(this.candle, this.candleStartPos + this.candleOffset, Color.White);

            GenericLoadingScene.flameCreator.Draw(gameTime);
        }

        protected void advanceAnimation()
        {
            if (this.currentFrameIndex < GenericLoadingScene.FRAME_COUNT)
            {
                // Steps down one frame height plus the one-pixel gap, 79 pixels.
                this.currentFrame.Y += GenericLoadingScene.FRAME_HEIGHT + 1;
                this.currentFrameIndex++;
            }
        }

        /// <summary>
        /// Virtual so a subclass can place the prompt elsewhere; the default centres
        /// promptDimensions on the camera.
        /// </summary>
        protected virtual Vector2 getLoadingPromptPosition(ref Vector2 promptDimensions)
        {
            return this.camera.getTopLeftIfICentreThis(promptDimensions);
        }

        /// <summary>
        /// The key must match the one used with SceneManager.addThreadTask, as PressStartScenePC
        /// does with AsynchronousLoad.
        /// </summary>
        protected override ObservableThreadTask getTask()
        {
            return SceneManager.getInstance().getThreadTask(this.taskType);
        }

        public override void doOnRequestHide()
        {
            //Nothing.
        }

        protected override void doBeforeShow()
        {
            this.bookPosition = this.getLoadingPromptPosition(ref this.bookDimensions);

            // The candle anchors two thirds across and one third down the book: 89 / 1.5 ≈ 59.3
            // and 78 / 3 = 26 pixels from the book's top-left.
            this.candleStartPos = new Vector2(this.bookPosition.X + this.bookDimensions.X / 1.5f, this.bookPosition.Y + this.bookDimensions.Y / 3);

            GenericLoadingScene.flameCreator.Position = this.candleStartPos + this.candleOffset + new Vector2(12, -15);
        }

        protected override void doBeforeHide()
        {
            // A null handler would throw here, so callers must pass one; it receives this scene
            // and null arguments.
            this.onBeforeHideHandler(this, null);
        }
    }
}
