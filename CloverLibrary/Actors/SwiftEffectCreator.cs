/*
 * Sends at most one bird across the top of the camera view at random intervals. A random wait is
 * drawn at construction and again after each bird. Update accumulates elapsed milliseconds before
 * running the base update, and a bird is allowed once the wait has passed and no bird is active.
 * Each bird gets a random tint with full blue and starts just outside the left or right edge of
 * the view. Bounds follow the live bird, falling back to the base bounds when no bird is active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;
using CommonLibrary.actors;

namespace CloverLibrary.Actors
{
    public class SwiftEffectCreatorContentReader: Microsoft.Xna.Framework.Content.ContentTypeReader<SwiftEffectCreator>
    {
        protected override SwiftEffectCreator Read( Microsoft.Xna.Framework.Content.ContentReader input, SwiftEffectCreator existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new SwiftEffectCreator();
            }
            ActorContentReader.populateInstance( input, existingInstance );
            return existingInstance;
        }
    }

    public class SwiftEffectCreator: SpotEffectCreator
    {
        public const int BIRDS_MAX = 1;
        public const int WAIT_MIN = 15000;
        public const int WAIT_MAX = 30000;

        private int currentWait;
        private Random randomiser;
        private double timeSinceLastBird;

        public SwiftEffectCreator() : base()
        {
            randomiser = new Random();
            timeSinceLastBird = 0;
            currentWait = getWaitTime();
        }

        public override void Update( GameTime gameTime )
        {
            timeSinceLastBird += gameTime.ElapsedGameTime.TotalMilliseconds;
            base.Update( gameTime );
        }

        public override Rectangle getParallaxBounds()
        {
            Rectangle result;

            if( this.activeSprites != null && this.activeSprites.Count > 0 )
            {
                // calculateDrawBounds runs before getDrawBounds so that the rectangle returned is
                // worked out during this call.
                this.activeSprites[ 0 ].calculateDrawBounds();
                result = this.activeSprites[ 0 ].getDrawBounds();
            }
            else
            {
                result = base.getParallaxBounds();
            }

            return result;
        }

        public override Rectangle getUnParallaxedBounds()
        {
            // Unparallaxed bounds are the same rectangle as the parallaxed ones, so both follow
            // the bird.
            return getParallaxBounds();
        }

        protected int getWaitTime()
        {
            // Random.Next excludes its upper bound, so waits run from 15000 to 29999 ms.
            return this.randomiser.Next( WAIT_MIN, WAIT_MAX );
        }

        protected override bool shouldAddSprite()
        {
            // BIRDS_MAX of 1 means a new bird waits until the current one has gone.
            return this.timeSinceLastBird > currentWait && this.activeSprites.Count < BIRDS_MAX;
        }

        protected override void doAfterAddSprite()
        {
            // The timer keeps running while a bird is on screen. If the wait has already passed by
            // the time the bird leaves, the next bird can start straight away. Example: a 20000 ms
            // wait reached at 20400 ms leaves 400 ms on the timer.
            this.timeSinceLastBird -= currentWait;
            this.currentWait = getWaitTime();
        }

        protected override EffectSprite getNewSprite()
        {
            SwiftEffectSprite bird = new SwiftEffectSprite( Game );
            bird.Texture = texture;
            bird.TextureName = TextureName;
            bird.Initialize();
            return bird;
        }

        protected override void setupSprite( EffectSprite sprite )
        {
            sprite.Started = true;
            // Red and green are each drawn from 64 to 254; blue is fixed at 255.
            sprite.Colour = new Color( ( byte ) randomiser.Next( 64, 255 ), ( byte ) randomiser.Next( 64, 255 ), 255 );
            sprite.Origin = Vector2.Zero;
            sprite.Rotation = 0.0f;
            sprite.Scale = 1.0f;
            
            // A bird starting right of the view goes left, and one starting left goes right. The
            // texture-width offset places it fully outside the view, one texture height below the
            // view's top.
            if( randomiser.NextDouble() > 0.5 )
            {
                ( ( SwiftEffectSprite ) sprite ).GoingLeft = true;
                sprite.Position = new Vector2( camera.getViewableArea().Right + texture.Width, camera.getViewableArea().Top + texture.Height );
            }
            else
            {
                ( ( SwiftEffectSprite ) sprite ).GoingLeft = false;
                sprite.Position = new Vector2( camera.getViewableArea().Left - texture.Width, camera.getViewableArea().Top + texture.Height );
            }
        }

    }
}
