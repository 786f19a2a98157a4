/*
 * Shows a pulsing art-unlocked icon near the top-right of the camera's view while
 * ArtUnlockProgress reports a pending prompt request. While the request stands, Update advances
 * both a 1000 ms pulse and a 3000 ms timer. When the timer fires, handleOnFinish reports the
 * prompt as shown, restarts the timer and hides the icon. The SpriteBatch and Camera services must
 * be registered before Initialize, which fetches them.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CloverLibrary.Common;
using CommonLibrary.common;

namespace CloverLibrary.Scenes
{
    public class ArtUnlockedPrompt : DrawableGameComponent
    {
        public const int TOTAL_DURATION = 3000;
        public const int PULSE_DURATION = 1000;

        private Camera camera;
        private bool contentLoaded;
        private Color drawColour;
        private SinePulser pulser;
        private bool shouldDraw;
        private SpriteBatch spriteBatch;
        private Texture2D texture;
        private Timer timer;

        public ArtUnlockedPrompt(Game game) : base(game)
        {
            contentLoaded = false;
            drawColour = Color.White;
            pulser = new SinePulser(game, PULSE_DURATION);
            shouldDraw = false;
            // The timer advances only inside Update while a prompt is requested, so the 3000 ms
            // count covers only time on screen.
            timer = new Timer(TOTAL_DURATION, null, handleOnFinish, game);
            timer.Start();
        }

        public override void Initialize()
        {
            base.Initialize();

            spriteBatch = (SpriteBatch)Game.Services.GetService(typeof(SpriteBatch));
            camera = (Camera)Game.Services.GetService(typeof(Camera));

            // If base.Initialize has already run LoadContent, contentLoaded is set and the texture
            // is not loaded a second time.
            if (contentLoaded == false)
            {
                LoadContent();
            }
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            texture = Game.Content.Load<Texture2D>("graphics/ui/Icon Art Unlocked");

            contentLoaded = true;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (ArtUnlockProgress.getInstance().wasPromptRequested() == true)
            {
                timer.Update(gameTime);
                pulser.Update(gameTime);

                // A pulser value of 0.5 gives alpha 64, and a value of 1 gives 128.
                drawColour.A = (byte)(128f * pulser.getValue());

                shouldDraw = true;
            }
            else
            {
                shouldDraw = false;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (shouldDraw == true)
            {
                int left, top;

                // Worked example: a 1280 × 720 view at the origin with a 100-pixel texture gives
                // left 1280 − 128 − 100 = 1052 and top 72 + 50 − 50 = 72. Both are then offset by
                // a further 2 pixels when drawn.
                left = camera.getViewableArea().Right - camera.getViewableArea().Width / 10 - texture.Width;
                top = camera.getViewableArea().Top + camera.getViewableArea().Height / 10;

                top += 50 - texture.Height / 2;

                spriteBatch.Draw(texture, new Vector2(left + 2, top + 2), drawColour);
            }
        }

        public void handleOnFinish(object sender, EventArgs args)
        {
            ArtUnlockProgress.getInstance().reportPromptShown();

            // Restarting here gives the next request a full 3000 ms.
            timer.Reset();
            timer.Start();
            shouldDraw = false;
        }
    }
}
