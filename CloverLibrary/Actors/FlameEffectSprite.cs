/*
 * Draws a flickering light texture behind an animated flame sprite. Update repeatedly picks a
 * random duration and random target green and alpha values, then blends the colour linearly from
 * the previous targets toward the new ones over that duration. It also centres the light texture
 * on the current animation frame. Draw issues the tinted light before the base sprite's draw.
 * LightingEffect must be set before the first Update, because Update reads its size.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using CommonLibrary.actors;

namespace CloverLibrary.Actors
{
    public class FlameEffectSprite : InterminableEffectSprite
    {
        public const int DURATION_MIN = 62;  // just over 16 frames per second.
        public const int DURATION_MAX = 248; // just over 4 frames per second.
        public const int GREEN_MIN    = 113;
        public const int GREEN_MAX    = 255;

        /// <summary>
        /// Each constructor call seeds its Random with the current value and then increments it, so
        /// sprites created together flicker out of step, and the same creation order gives the same
        /// flicker.
        /// </summary>
        public static int SEED = 0;

        private Vector2 backgroundPosition;
        
        private byte    currentAlpha;
        private int     currentDuration;
        private byte    currentGreen;
        private Color   flameColour;

        public  Texture2D LightingEffect
        { get; set; }
        private byte    nextAlpha;
        private byte    nextGreen;

        private readonly Random randomiser;
        private double  timeElapsed;

        public FlameEffectSprite(Game game) : base(game)
        {
            this.currentAlpha = GREEN_MIN;
            this.nextAlpha    = GREEN_MAX;
            this.currentGreen = GREEN_MIN;
            this.nextGreen    = GREEN_MAX;
            this.flameColour  = new Color(GREEN_MAX, GREEN_MIN, 63, (byte)255);

            this.randomiser   = new Random(SEED++);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            this.timeElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;

            // currentDuration starts at 0, so the first Update always takes this branch: the
            // constructor's 255 targets become the starting values, and fresh targets are drawn.
            if (this.timeElapsed >= this.currentDuration)
            {
                this.timeElapsed         = this.timeElapsed - this.currentDuration;
                // Random.Next excludes its upper bound, so durations fall in 62–247 ms and the
                // green and alpha targets below fall in 113–254.
                this.currentDuration     = this.randomiser.Next(DURATION_MIN, DURATION_MAX);

                this.currentGreen        = this.nextGreen;
                this.currentAlpha        = this.nextAlpha;

                this.nextGreen           = (byte)this.randomiser.Next(GREEN_MIN, GREEN_MAX);
                this.nextAlpha           = (byte)this.randomiser.Next(GREEN_MIN, GREEN_MAX);
            }

            // This is a linear blend by the fraction of the duration that has passed: with current
            // 200, next 150 and 50 of 100 ms gone, the result is 200 + (−50 × 0.5) = 175.
            this.flameColour.A = (byte)(this.currentAlpha + (int)((this.nextAlpha - this.currentAlpha) * (this.timeElapsed / this.currentDuration)));
            this.flameColour.G = (byte)(this.currentGreen + (int)((this.nextGreen - this.currentGreen) * (this.timeElapsed / this.currentDuration)));

            this.backgroundPosition = this.Position;
            // Shifts the light so its centre lines up with the frame's centre: a 32-pixel frame
            // with a 128-pixel light at Scale 1 moves it by (32 − 128) / 2 = −48.
            this.backgroundPosition.X += (this.Animation.CurrentFrame.Width - this.LightingEffect.Width) * this.Scale / 2;
            this.backgroundPosition.Y += (this.Animation.CurrentFrame.Height - this.LightingEffect.Height) * this.Scale / 2;
        }

        public override void Draw(GameTime gameTime)
        {
            this.spriteBatch.Draw(this.LightingEffect, this.backgroundPosition + this.Origin * this.Scale, null, this.flameColour, MathHelper.ToRadians(this.Rotation), this.Origin, this.Scale, this.SpriteEffect, 0);
            base.Draw(gameTime);
        }
    }
}
