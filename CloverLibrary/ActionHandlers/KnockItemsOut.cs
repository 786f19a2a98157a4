/*
 * Empties the player's bag when triggered, throwing each carried item out as a bouncing object.
 * The content reader builds the handler through the shared action-handler population. handleEvent
 * does all the work in one call and sets DONE at once, so update has nothing to do.
 */
using System;
using CommonLibrary.actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using CommonLibrary.behaviours;
using Microsoft.Xna.Framework.Content;
using CloverLibrary.Actors;

namespace CloverLibrary.ActionHandlers
{
    public class KnockItemsOutContentReader : ContentTypeReader<KnockItemsOut>
    {
        protected override KnockItemsOut Read(ContentReader input, KnockItemsOut existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new KnockItemsOut();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }

    public class KnockItemsOut : ActionHandler
    {
        private Random randomiser;

        public KnockItemsOut()
        {
            // Seeded from the millisecond part of the clock, so there are at most 1000 distinct
            // seeds.
            randomiser = new Random(DateTime.Now.Millisecond);
        }

        public override void update( Microsoft.Xna.Framework.GameTime gameTime )
        {
        }

        public override void handleEvent( Object instigator, Object actedUpon )
        {
            CloverPlayer player = (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
            int numItems = player.Bag.getMaxSize();

            bool flipFlop = false;

            // Runs over the bag's maximum size, not its item count, so empty slots are visited and
            // skipped by the null check.
            for ( int i = 0; i < numItems; i++ )
            {
                Collectable item = player.Bag.getItem( i );
                if ( item != null )
                {
                    float speedFactor = (float)randomiser.NextDouble();
                    player.Bag.drop( i );
                    // Each dropped item starts at the player's X, offset by 82 on Y.
                    item.Position = new Vector2( player.Position.X, player.Position.Y + 82 );

                    BouncedOff bounce = new BouncedOff();
                    // Directions alternate across non-empty slots. The first item gets the
                    // player's velocity scaled by a random factor in [0,1), the next gets the
                    // negated scaled velocity, and so on. Example: velocity (200,0) with factor
                    // 0.5 gives (100,0), then (-200·f,0) for the next item.
                    if ( flipFlop )
                    {
                        bounce.Velocity = -( player.Velocity * speedFactor );
                    }
                    else
                    {
                        bounce.Velocity = (player.Velocity * speedFactor);
                    }
                    item.Behaviour = bounce;

                    flipFlop = !flipFlop;
                }
            }

            state = HandlerState.DONE;
        }
    }
}
