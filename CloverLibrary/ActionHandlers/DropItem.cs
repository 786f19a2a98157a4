using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CloverLibrary.Actors;
using CloverLibrary.ThreadTasks;
using Microsoft.Xna.Framework;
using System.Linq;
using CommonLibrary.common;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// Asks the CloverPlayer to drop a collectable from their bag at the player's feet.
    /// Fails if the collectable doesn't exist or isn't in the bag.
    /// </summary>
    public class DropItem : ActionHandler
    {
        private string identifier;

        public DropItem()
        {
        }

        public override void update(GameTime gameTime)
        { }

        public override void handleEvent(object instigator, object actedUpon)
        {
            bool success = false;
            // Uses the active map's player rather than the instigator.
            CloverPlayer player = (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
            //If the item doesn't exist, or the player doesn't have it, there's nothing to do.
            if (ObjectIndex.getInstance().containsObject(Identifier)) {
                Collectable collectable = (Collectable)ObjectIndex.getInstance().getObject(Identifier);
                int index = player.Bag.containsItem(collectable);
                if (index != -1) {
                    player.Bag.drop(collectable);
                    // Places the item half the player's height below the player's position, at the
                    // feet.
                    collectable.Position = new Vector2(player.Position.X, player.Position.Y + player.getHeight() / 2);
                    // Consolidates the bag after removing the item.
                    player.Bag.BagState.consolidate();
                    success = true;
                }
            }
            // Fails when the item is unknown or not in the bag, with nothing changed.
            if(success) {
                state = HandlerState.COMPLETE;
            }
            else {
                state = HandlerState.FAILED;
            }
        }

        public string Identifier {
            get {
                return identifier;
            }

            set {
                identifier = value;
            }
        }
    }
}
