/*
 * Emits sprites from a fixed point at a steady rate. After the shared actor fields, the reader
 * fills six integers in this order: Life, CreateEvery, then the X minimum and maximum and the Y
 * minimum and maximum. Each Update adds elapsed milliseconds to a timer, recomputes every live
 * sprite's parallax draw position, and then runs the base update. A sprite is due once the timer
 * passes CreateEvery, and adding one subtracts CreateEvery from the timer. The bounds are a fixed
 * 200 by 100 box built in initialize.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.actors;

namespace CloverLibrary.Actors
{
    public class SleepEffectCreatorContentReader: Microsoft.Xna.Framework.Content.ContentTypeReader<SleepEffectCreator>
    {
        protected override SleepEffectCreator Read( Microsoft.Xna.Framework.Content.ContentReader input, SleepEffectCreator existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new SleepEffectCreator();
            }
            ActorContentReader.populateInstance( input, existingInstance );

            existingInstance.Life = input.ReadInt32();
            existingInstance.CreateEvery = input.ReadInt32();
            existingInstance.VelocityXMin = input.ReadInt32();
            existingInstance.VelocityXMax = input.ReadInt32();
            existingInstance.VelocityYMin = input.ReadInt32();
            existingInstance.VelocityYMax = input.ReadInt32();
            return existingInstance;
        }
    }

    public class SleepEffectCreator: SpotEffectCreator
    {
        public const int VELOCITY_X_MIN = 5;
        public const int VELOCITY_X_MAX = 20;
        public const int VELOCITY_Y_MIN = 8;
        public const int VELOCITY_Y_MAX = 15;

        private Random randomiser;
        private int createEvery;
        private double timeSinceLast;
        private int life;
        private Rectangle fixedBounds;

		public int Life
        {
            get { return this.life; }
            set { this.life = value; }
        }

        public int CreateEvery
        {
            get { return this.createEvery; }
            set { this.createEvery = value; }
        }

        public int VelocityXMin
        {
            get;
            set;
        }

        public int VelocityXMax
        {
            get;
            set;
        }

        public int VelocityYMin
        {
            get;
            set;
        }

        public int VelocityYMax
        {
            get;
            set;
        }

        public SleepEffectCreator() : base()
        {
            randomiser = new Random();
        }

        public override void Update( GameTime gameTime )
        {
            timeSinceLast += gameTime.ElapsedGameTime.TotalMilliseconds;
            for( int i = 0; i < activeSprites.Count; i++ )
            {
                SleepEffectSprite sprite = ( SleepEffectSprite ) activeSprites[i];
                // X is shifted by ParallaxDepth times the sprite's distance from the camera focus,
                // and Y is left as is. Example: depth 0.5, X 400 and focus X 300 give a draw X of
                // 450.
                sprite.DrawPosition = new Vector2( sprite.Position.X + ( ParallaxDepth * ( sprite.Position.X - camera.getFocusPoint().X ) ), sprite.Position.Y );
            }

            base.Update( gameTime );
        }

        public override void initialize( Game game )
        {
            base.initialize( game );

            // The box is 200 wide, centred on Position.X, and 100 tall, starting at Position.Y. It
            // is computed once here, so it does not follow later changes to Position.
            this.fixedBounds = new Rectangle( ( int ) ( this.Position.X - 100 ), ( int ) this.Position.Y, 200, 100 );
        }

        public override Rectangle getParallaxBounds()
        {
            return this.fixedBounds;
        }

        protected override bool shouldAddSprite()
        {
            // The test is strictly greater than, so with CreateEvery 500 a sprite is due only
            // after more than 500 ms have built up.
            return this.timeSinceLast > this.createEvery;
        }

        protected override EffectSprite getNewSprite()
        {
            SleepEffectSprite sprite = new SleepEffectSprite( Game );
            sprite.Texture = texture;
            sprite.TextureName = TextureName;
            sprite.Initialize();
            return sprite;
        }

        protected override void setupSprite( EffectSprite sprite )
        {
            sprite.Started = true;
            ( ( TimeExpiringEffectSprite ) sprite ).Duration = life;
            sprite.Origin = new Vector2( texture.Width / 2, texture.Height / 2 );
            sprite.Position = this.Position;
            sprite.Rotation = 0.0f;
            sprite.Scale = 0.0f;
            // Min and Max let each bound pair arrive in either order. Random.Next excludes its
            // upper bound, so 5 and 20 give X values from 5 to 19. Y is negated, which makes the
            // sprite move up the screen.
            sprite.Velocity = new Vector2( randomiser.Next( Math.Min( VelocityXMin, VelocityXMax ), Math.Max( VelocityXMin, VelocityXMax ) ), -randomiser.Next( Math.Min( VelocityYMin, VelocityYMax ), Math.Max( VelocityYMin, VelocityYMax ) ) );
        }

        protected override void doAfterAddSprite()
        {
            // Subtracting keeps any leftover time instead of resetting: with CreateEvery 500 and
            // 620 ms built up, 120 ms carries into the next interval.
            this.timeSinceLast -= createEvery;
        }
    }
}
