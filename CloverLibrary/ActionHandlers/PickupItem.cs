/*
 * Puts a named collectable into the player's bag as a scripted action. The reader appends the
 * Identifier string after the shared handler fields. handleEvent resolves that identifier through
 * ObjectIndex and picks the item up only when it is not already in the bag and is an actor on the
 * active map. The handler finishes on success and fails in every other case.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CommonLibrary.actionhandlers;
using CommonLibrary.items;
using CloverLibrary.Actors;

namespace CloverLibrary.ActionHandlers
{
    public class PickupItemContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<PickupItem>
    {
        protected override PickupItem Read( Microsoft.Xna.Framework.Content.ContentReader input, PickupItem existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new PickupItem();
            }
            ActionHandlerContentReader.populateInstance( input, existingInstance );
            existingInstance.Identifier = input.ReadString();
            return existingInstance;
        }
    }

    public class PickupItem : ActionHandler
    {
        private String identifier;
        public String Identifier
        {
            get { return this.identifier; }
            set { this.identifier = value; }
        }

        public override void update( GameTime gameTime ) { }

        public override void handleEvent( Object instigator, Object actedUpon )
        {
            bool success = false;
            // The active map's player is cast to CloverPlayer, and the cast throws if the player
            // is any other type.
            CloverPlayer player = ( CloverPlayer ) MapManager.getInstance().ActiveMap.Player;
            if( ObjectIndex.getInstance().containsObject( Identifier ) )
            {
                Collectable collectable = ( Collectable ) ObjectIndex.getInstance().getObject( Identifier );
                // containsItem returns -1 when the item is not found. An item already held, or one
                // not present on the active map, therefore leaves success false and the handler
                // FAILED.
                if( player.Bag.containsItem( collectable ) == -1
                    && MapManager.getInstance().ActiveMap.containsActor( collectable ) )
                {
                    // The item goes into the first empty slot reported by the player's bag state,
                    // and consolidate is then called on the bag's state.
                    player.Bag.pickUp( player.BagState.getFirstEmptySlot(), collectable );
                    player.Bag.BagState.consolidate();
                    success = true;
                }
            }

            if( success )
            {
                this.state = HandlerState.FINISHED;
            }
            else
            {
                this.state = HandlerState.FAILED;
            }
        }
    }
}
