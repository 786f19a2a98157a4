/*
 * Slides a plank-backed text banner down from above, holds it, then slides it back up whenever the
 * active player's bag raises FirstTimePromptRequested. Update starts the in timer on the first
 * frame of a request. Three chained timers then drive yOffset: the end of the in timer starts the
 * show timer, whose end starts the out timer, whose end hides the banner, clears the flag and
 * resets all three.
 */
using CommonLibrary.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CloverLibrary.Actors;

namespace CloverLibrary.Scenes
{
    public class FirstTimeCollectedPrompt : DrawableGameComponent
    {
        /// <summary>
        /// Text shown on the banner; Draw measures it with the current translation font, so it must
        /// be set before the banner is drawn.
        /// </summary>
        public string Handle { get; set; }

        public const int PROMPT_TOP_OFFSET = 209;
        public const int PROMPT_DURATION = 3000;
        public const int PROMPT_FADE = 200;

        private Texture2D background;
        private Texture2D backgroundShadow;
        
        private float yOffset;
        private bool contentLoaded;
        private bool shouldDraw;

        /// <summary>
        /// Spritebatch is cached between updates
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Camera is cached between updates
        /// </summary>
        private Camera camera;

        private readonly Timer timerTransitionIn;
        private readonly Timer timerTransitionOut;
        private readonly Timer timerShow;

        public FirstTimeCollectedPrompt(Game game) : base(game)
        {
            // The two slide timers get per-update callbacks that move yOffset, while the show
            // timer needs only its end callback.
            timerTransitionIn = new Timer(PROMPT_FADE, TimerInUpdate, DoAfterTimerIn, game);
            timerShow = new Timer(PROMPT_DURATION, null, DoAfterTimerShow, game);
            timerTransitionOut = new Timer(PROMPT_FADE, TimerOutUpdate, DoAfterTimerOut, game);
        }

        public override void Initialize()
        {
            base.Initialize();
            spriteBatch = (SpriteBatch)this.Game.Services.GetService(typeof(SpriteBatch));
            camera = (Camera)this.Game.Services.GetService(typeof(Camera));

            if (!contentLoaded)
                this.LoadContent();
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            background = this.Game.Content.Load<Texture2D>(@"graphics/ui/Large Plank 1");
            backgroundShadow = this.Game.Content.Load<Texture2D>(@"graphics/ui/Plank Shadow");
            contentLoaded = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if ((MapManager.getInstance().ActiveMap.Player as CloverPlayer).Bag.FirstTimePromptRequested)
            {
                // shouldDraw is false only before a request starts or after one ends, so the in
                // timer is started once per request.
                if (this.firstTimeRun())
                {
                    timerTransitionIn.Start();
                    shouldDraw = true;
                }

                timerTransitionIn.Update(gameTime);
                timerShow.Update(gameTime);
                timerTransitionOut.Update(gameTime);
            }
        }

        public void TimerInUpdate(object sender, System.EventArgs arguments)
        {
            // yOffset is the inverse completion fraction times this distance; with a 100-pixel
            // plank the distance is -309, and a fraction of 0.5 gives -154.5.
            float totalOffset = -(PROMPT_TOP_OFFSET + background.Height);
            yOffset = (timerTransitionIn.PercentCompleteInverse() * totalOffset);
        }

        public void DoAfterTimerIn(object sender, System.EventArgs arguments)
        {
            yOffset = 0;
            timerShow.Start();
        }

        public void DoAfterTimerShow(object sender, System.EventArgs arguments)
        {
            timerTransitionOut.Start();
        }

        public void TimerOutUpdate(object sender, System.EventArgs arguments)
        {
            float totalOffset = -(PROMPT_TOP_OFFSET + background.Height);
            // Mirror of the slide in, using the forward completion fraction to move the banner
            // back up by the same distance.
            yOffset = (timerTransitionOut.PercentComplete() * totalOffset);
        }

        public void DoAfterTimerOut(object sender, System.EventArgs arguments)
        {
            // Clearing the request flag stops Update from advancing the timers until the next
            // request, and resetting them readies the chain for it.
            shouldDraw = false;
            (MapManager.getInstance().ActiveMap.Player as CloverPlayer).Bag.FirstTimePromptRequested = false;

            timerTransitionIn.Reset();
            timerShow.Reset();
            timerTransitionOut.Reset();
        }

        private bool firstTimeRun()
        {
            return !shouldDraw;
        }

        public override void Draw(GameTime gameTime)
        {
            if (shouldDraw)
            {
                base.Draw(gameTime);

                // Grab position, always centre.
                Vector2 backgroundSize = new Vector2(background.Width, background.Height);
                Vector2 titleSize = TranslationManager.CurrentTranslation().Font.MeasureString(Handle);
                Vector2 textPosition = camera.getTopLeftIfICentreThis(titleSize);
                // Vertical placement is the camera focus Y minus 360 plus PROMPT_TOP_OFFSET,
                // shifted by yOffset during the slides.
                Vector2 position = new Vector2(textPosition.X, camera.getFocusPoint().Y - 360 + PROMPT_TOP_OFFSET + yOffset);
                // Centres the plank on the text: text position plus half the text size minus half
                // the plank size.
                Vector2 backgroundPosition = position + (titleSize / 2) - (backgroundSize / 2);

                // Background shadow
                Vector2 shadowPosition = new Vector2(backgroundPosition.X + 16, backgroundPosition.Y + 16);
                // The shadow is drawn first, 16 pixels right and down, so the plank drawn next
                // covers most of it.
                spriteBatch.Draw(backgroundShadow, shadowPosition, Color.White);

                // Background
                spriteBatch.Draw(background, backgroundPosition, Color.White);

                // Text
                spriteBatch.DrawString(TranslationManager.CurrentTranslation().Font, Handle, position, Color.White);
            }
        }
    }
}
