/*
 * Animates a saving-book icon near the top-left of the camera's view while a save is requested or
 * ForceShow is set. Update pulses the alpha and steps through a 10 × 7 sprite sheet, advancing one
 * frame per 33 ms. After the first pass it loops frames 9–68 and counts the loops; once saving has
 * stopped after at least two loops, it reports the save to SaveManagerAbstract. When nothing is
 * requested, the frame index and timer reset and nothing is drawn. SpriteBatch and Camera come
 * from game services in Initialize.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CloverLibrary.Save;
using CommonLibrary.common;

namespace CloverLibrary.Scenes
{
    public class SavingPrompt : DrawableGameComponent
    {
        public const int COLUMNS           = 10;
        public const int ROWS              = 7;
        public const int FRAME_DURATION    = 33;
        public const int FRAME_WIDTH       = 120;
        public const int FRAME_HEIGHT      = 134;
        public const int MIN_ITERATIONS_PER_SHOW = 2;
        public const int PULSE_DURATION    = 1000;

        public const int SQUIGGLE_HEIGHT   = 100;

        private Camera        camera;
        private bool          contentLoaded;
        private int           currentFrameIndex;
        private TimeSpan      elapsedTime;
        private Color         drawColour;
        private bool          forceShow;
        private int           iterations;

        public  Vector2       Offset
        { get; set; }
        private SinePulser    pulser;
        private bool          shouldDraw;
        private SpriteBatch   spriteBatch;
        private Texture2D     spriteSheet;
        /// <summary>
        /// Source rectangle on the sheet. Cells are 120 × 134 with a 1-pixel border, so frame 0
        /// starts at 1, 1.
        /// </summary>
        private Rectangle     currentFrame = new Rectangle(1, 1, FRAME_WIDTH, FRAME_HEIGHT);

        public SavingPrompt(Game game) : base(game)
        {
            contentLoaded     = false;
            currentFrameIndex = 0;
            drawColour        = new Color(255, 255, 255, 128);
            // Draw adds Offset to the top-left of the viewable area.
            this.Offset       = new Vector2(135, 25);
            pulser            = new SinePulser(game, PULSE_DURATION);
            shouldDraw        = false;
            iterations        = 0;
        }

        /// <summary>
        /// Keeps the prompt animating without a save request, and reportSave can still run once
        /// saving is idle and two loops are done.
        /// </summary>
        public bool  ForceShow
        {
            get { return forceShow; }
            set { forceShow = value; }
        }

        public override void Initialize()
        {
            base.Initialize();

            spriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            camera = (Camera)Game.Services.GetService(typeof(Camera));

            if (contentLoaded == false)
            {
                LoadContent();
            }
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            spriteSheet = Game.Content.Load<Texture2D>("graphics/ui/Icon Save Book");

            contentLoaded = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (SaveManagerAbstract.getInstance().wasSaveRequested() == true  || this.ForceShow == true)
            {
                this.elapsedTime  += gameTime.ElapsedGameTime;
                pulser.Update(gameTime);

                // A pulse value of 0 gives alpha 32, 0.5 gives 80 and 1 gives 128.
                drawColour.A       = (byte)(32 + 96 * pulser.getValue());

                // At most one frame advances per Update, and the leftover time carries over
                // instead of being dropped.
                if (elapsedTime > TimeSpan.FromMilliseconds(FRAME_DURATION))
                {
                    elapsedTime -= TimeSpan.FromMilliseconds(FRAME_DURATION);
                    advanceAnimation();
                    
                    // Once saving has stopped and the book has looped MIN_ITERATIONS_PER_SHOW times,
                    // the save is reported and the loop count is reset.
                    if (SaveManagerAbstract.getInstance().isSaving() == false && iterations >= MIN_ITERATIONS_PER_SHOW)
                    {
                        SaveManagerAbstract.getInstance().reportSave();
                        iterations = 0;
                    }
                }
                
                shouldDraw = true;
            }
            else
            {
                // iterations is not cleared here but only after reportSave, so loops from an
                // earlier showing still count.
                this.currentFrameIndex = 0;
                this.elapsedTime       = TimeSpan.Zero;
                shouldDraw             = false;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (shouldDraw == true)
            {
                int left, top;

                left = camera.getViewableArea().Left   + (int)this.Offset.X;
                top  = camera.getViewableArea().Top    + (int)this.Offset.Y;

                spriteBatch.Draw(spriteSheet, new Rectangle(left, top, FRAME_WIDTH, FRAME_HEIGHT), currentFrame, drawColour);
            }
        }

        protected void advanceAnimation()
        {
            this.currentFrameIndex++;

            // Only frames 0–68 of the 70 cells are used, and wrapping to 9 skips the opening
            // frames on later loops. Starting from index 0, the first wrap takes 69 steps and each
            // later one takes 60, so reporting needs at least about 129 × 33 ms ≈ 4.3 s.
            if (this.currentFrameIndex >= 69)
            {
                this.currentFrameIndex = 9;
                this.iterations++;
            }

            int column, row;

            // Index 23 gives row 2, column 3, so the source rectangle starts at X = 1 + 121 × 3 =
            // 364 and Y = 1 + 135 × 2 = 271.
            row    = this.currentFrameIndex / COLUMNS;
            column = this.currentFrameIndex % COLUMNS;

            currentFrame.X = 1 + (FRAME_WIDTH + 1) * column;
            currentFrame.Y = 1 + (FRAME_HEIGHT + 1) * row;
        }
    }
}
