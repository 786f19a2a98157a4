/*
 * A spot effect emitter that releases cloud sprites from its position, one per CreateCloudEvery
 * milliseconds, each with a random drift velocity and a lifetime of CloudLife. Update adds elapsed
 * time to a counter; shouldAddSprite compares the counter with the interval, and doAfterAddSprite
 * subtracts one interval from it. initialize works out a fixed rectangle large enough for the
 * furthest drift plus growth room. That rectangle serves as the parallax bounds, and its size is
 * the reported width and height.
 */
namespace CloverLibrary.Actors
{
    using System;
    using CommonLibrary.actors;
    using CommonLibrary.common;
    using Microsoft.Xna.Framework;

    public class CloudEffectCreator : SpotEffectCreator
    {
        public const int VELOCITY_X_MIN = 5;
        public const int VELOCITY_X_MAX = 20;
        public const int VELOCITY_Y_MIN = 8;
        public const int VELOCITY_Y_MAX = 15;

        private readonly Random randomiser;
        private Rectangle fixedBounds;
        private int maxWidth, maxHeight;
        /// <summary>
        /// Milliseconds built up toward the next cloud. After a cloud is added the overshoot is
        /// kept, not cleared.
        /// </summary>
        private double timeSinceLastCloud = 0;

        public CloudEffectCreator()
        {
            // The seed is constant, so every creator draws the same sequence of cloud velocities.
            this.randomiser = new Random(AbstractFlameEffectCreator.SEED);
        }

        /**
         * GETTERS & SETTERS
         */
        public int CloudLife { get; set; }
        public int CreateCloudEvery { get; set; } // create a cloud effect every (ms)
        public int VelocityXMin { get; set; }
        public int VelocityXMax { get; set; }
        public int VelocityYMin { get; set; }
        public int VelocityYMax { get; set; }

        /**
         * PUBLIC METHODS
         */
        public override void Update(GameTime gameTime)
        {
            this.timeSinceLastCloud += gameTime.ElapsedGameTime.TotalMilliseconds;

            base.Update(gameTime);
        }

        public override void initialize(Game game)
        {
            base.initialize(game);

            var boundsX = (int)this.Position.X;
            var boundsY = (int)this.Position.Y;
            // CloudLife in seconds: 2500 ms with VelocityXMax 20 gives 20 * 2.5 = 50.
            maxWidth = (int)(VelocityXMax * (CloudLife / 1000f));
            // This is the vertical counterpart: 15 * 2.5 = 37.5, truncated to 37.
            maxHeight = (int)(VelocityYMax * (CloudLife / 1000f));

            // A negative velocity bound gives a negative extent. The extent is made positive and
            // the origin is moved back by it, so the rectangle still covers the drift. For
            // example, -20 with 2500 ms gives -50, which becomes width 50 with X shifted by -50.
            if (this.maxWidth < 0)
            {
                // Squaring and then taking the root gives the absolute value.
                this.maxWidth = (int)Math.Sqrt(this.maxWidth * this.maxWidth);
                boundsX -= this.maxWidth;
            }
            if (this.maxHeight < 0)
            {
                this.maxHeight = (int)Math.Sqrt(this.maxHeight * this.maxHeight);
                boundsY -= this.maxHeight;
            }

            // Center of cloud post is centered at scale = 1, so it will appear to grow larger in both directions. This adds the extra width/height we need for the full cloud to be visible.
            this.maxWidth += 60;
            this.maxHeight += 60;

            // The rectangle is set only here, so later changes to Position do not move the bounds.
            this.fixedBounds = new Rectangle(boundsX, boundsY, this.maxWidth, this.maxHeight);
        }

        public override Rectangle getParallaxBounds()
        {
            return this.fixedBounds;
        }

        public override int getWidth()
        {
            return this.maxWidth;
        }

        public override int getHeight()
        {
            return this.maxHeight;
        }

        /**
         * PROTECTED METHODS
         */
        protected override bool shouldAddSprite()
        {
            // The comparison is strict. With a 500 ms interval, exactly 500 ms adds no cloud yet.
            return this.timeSinceLastCloud > CreateCloudEvery;
        }

        protected override EffectSprite getNewSprite()
        {
            // Each cloud shares the creator's loaded texture.
            var newSprite = new CloudEffectSprite(Game);

            newSprite.Texture = texture;
            newSprite.TextureName = this.TextureName;
            newSprite.Initialize();

            return newSprite;
        }

        protected override void setupSprite(EffectSprite sprite)
        {
            // The cast requires the sprite to be a TimeExpiringEffectSprite; Duration takes
            // CloudLife in milliseconds.
            sprite.Started = true;
            ((TimeExpiringEffectSprite)sprite).Duration = CloudLife;
            // A centred origin makes scaling and placement work about the middle of the texture.
            sprite.Origin = new Vector2(texture.Width / 2, texture.Height / 2);

            sprite.Position = Position;
            sprite.Rotation = 0;
            // The cloud starts invisible at scale zero and grows. The 60 pixel margin in
            // initialize allows for this growth.
            sprite.Scale = 0;

            // Random.Next excludes its upper bound, so X falls in [VelocityXMin, VelocityXMax -
            // 1]. Y is negated so clouds move up the screen, where Y grows downward.
            sprite.Velocity = new Vector2(randomiser.Next(VelocityXMin, VelocityXMax),
                -randomiser.Next(VelocityYMin, VelocityYMax));
        }

        protected override void doAfterAddSprite()
        {
            // Subtracting keeps the remainder. For example, 520 ms against a 500 ms interval
            // leaves 20 ms toward the next cloud.
            this.timeSinceLastCloud -= CreateCloudEvery;
        }
    }
}
