using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using CommonLibrary.items;
using CloverLibrary.Actors;
using CommonLibrary.terrain;
using CommonLibrary.common;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// An ActionHandler that passes if the player is carrying a given item.
    /// </summary>
    public class PassIfCarrying : ActionHandler
    {
        /// <summary>
        /// The identifier of the item to carry.
        /// </summary>
        private string identifier;

        /// <summary>
        /// Build a new PassIfCarrying with nothing.
        /// </summary>
        public PassIfCarrying() : base()
        {

        }

        /// <summary>
        /// Does nothing per frame; the check runs only when the event fires.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            //Do nothing.
        }

        /// <summary>
        /// Jump to the final state if the identified item is in the active map's player's backpack,
        /// otherwise fail.
        /// </summary>
        /// <param name="instigator">The object that triggered the event.</param>
        /// <param name="actedUpon">The object that was triggered.</param>
        public override void handleEvent(object instigator, object actedUpon)
        {
            bool carrying = false;
            // This cast assumes the active map's player is a CloverPlayer; any other player type
            // throws InvalidCastException.
            CloverPlayer player = (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
                
            // An identifier that is not in ObjectIndex leaves carrying false, so the handler fails
            // instead of throwing.
            if (ObjectIndex.getInstance().containsObject(Identifier))
            {
                // The indexed object must be a Collectable, or the cast throws.
                Collectable item = (Collectable)ObjectIndex.getInstance().getObject(Identifier);
                // containsItem returns -1 when the item is not found; any other value counts as
                // carrying.
                if (player.Bag.containsItem(item) != -1)
                {
                    carrying = true;
                }
            }

            // Only one state is set per call, either IsFinal or Failed.
            if (carrying)
            {
                state = HandlerState.IsFinal;
                return;
            }

            // Failure is set again on every trigger while the item is missing, so a later trigger
            // can still pass.
            state = HandlerState.Failed;
        }

        /// <summary>
        /// The identifier of the object to trigger.
        /// </summary>
        public string Identifier
        {
            // This is the key looked up in ObjectIndex, not the item's display name.
            get { return identifier; }
            set { identifier = value; }
        }

    }
}
