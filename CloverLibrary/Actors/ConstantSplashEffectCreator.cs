/*
 * Emits drop sprites at a steady rate by overriding hooks of SpotEffectCreator. Update adds each
 * frame's elapsed milliseconds to an accumulator. shouldAddSprite reports true once the
 * accumulator reaches CreateDropEvery, and doAfterAddSprite takes one interval back off. Each new
 * DropEffectSprite starts at the creator's Position, aimed at a random angle between AngleMin and
 * AngleMax, and is given a Y limit just above the bottom of the camera's view.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CloverLibrary.Actors {
    public class ConstantSplashEffectCreator : SpotEffectCreator
    {
        private readonly Random randomiser;
        private double timeSinceLastDrop;
        public ConstantSplashEffectCreator()
        {
            randomiser = new Random();
        }
        public override void Update(GameTime gameTime)
        {
            // Time is added before base.Update runs, so anything base.Update checks already
            // includes this frame.
            timeSinceLastDrop += gameTime.ElapsedGameTime.TotalMilliseconds;
            base.Update(gameTime);
        }
        protected override bool shouldAddSprite()
        {
            return (timeSinceLastDrop >= CreateDropEvery);
        }
        protected override void doAfterAddSprite()
        {
            // Subtracting one interval, rather than resetting to zero, keeps the leftover time:
            // with CreateDropEvery 100 and 130 ms accumulated, 30 ms carry into the next interval.
            timeSinceLastDrop -= CreateDropEvery;
        }

        protected override EffectSprite getNewSprite()
        {
            var sprite = new DropEffectSprite(Game) {Texture = texture, TextureName = TextureName};
            sprite.Initialize();
            return sprite;
        }

        protected override void setupSprite(EffectSprite sprite)
        {
            float angle = MathHelper.ToRadians(getRandomAngle());

            // Horizontal speed is half of StartSpeed, using integer division, so StartSpeed 5
            // gives 2. Vertical speed is the full StartSpeed, negated. At 90 degrees this gives
            // roughly (0, -StartSpeed); at 0 degrees it gives (StartSpeed/2, 0).
            Vector2 velocity = new Vector2 {X = (float) Math.Cos(angle) * (StartSpeed / 2), Y = (float) Math.Sin(angle) * -StartSpeed};

            sprite.Started = true;
            ((DropEffectSprite) sprite).EndYPoint = (camera.getViewableArea().Bottom - 50);
            sprite.Position = Position;
            sprite.Rotation = angle;
            sprite.Scale = 1.0f;
            sprite.Velocity = velocity;
        }

        protected int getRandomAngle()
        {
            // Random.Next excludes the upper bound, so AngleMax itself is never returned. Equal
            // bounds return AngleMin, and AngleMin greater than AngleMax throws
            // ArgumentOutOfRangeException.
            return randomiser.Next(AngleMin, AngleMax);
        }

        public int AngleMin { get; set; }

        public int AngleMax { get; set; }

        public int CreateDropEvery { get; set; }

        public int StartSpeed { get; set; }
    }
}
