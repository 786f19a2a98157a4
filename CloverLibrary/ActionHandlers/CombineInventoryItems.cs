/*
 * Handler fired from an InventoryBag that merges two named collectables into a third. Items are
 * looked up by name in the ObjectIndex, and each input must either lie under the player on the
 * active map or already be in the bag. When both qualify, limbofyItem sends both inputs to limbo,
 * the result is brought out of limbo at the player's position and picked up into the bag, and the
 * handler completes. Otherwise it fails and changes nothing.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CommonLibrary.common;
using CommonLibrary;
using CloverLibrary.Actors;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// Combines two collectables, each either in the instigating bag or under the player,
    /// into the resulting item, which is placed in the bag.
    /// </summary>
    public class CombineInventoryItems : ActionHandler
    {
        private string firstItemName;
        private string secondItemName;
        private string resultingItemName;
        public CombineInventoryItems() {}
        public override void update(GameTime gameTime) { }
        public override void handleEvent(object instigator, object actedUpon) {
            bool success = false;
            InventoryBag bag = (InventoryBag)instigator;
            // Only the two input names are checked here. The resulting item is fetched by name
            // without this test.
            if (ObjectIndex.getInstance().containsObject(FirstItemName) &&
                ObjectIndex.getInstance().containsObject(SecondItemName)) {
                Map parentMap = MapManager.getInstance().ActiveMap;
                CloverPlayer player = (CloverPlayer)parentMap.Player;
                Collectable first = (Collectable)ObjectIndex.getInstance().getObject(FirstItemName);
                Collectable second = (Collectable)ObjectIndex.getInstance().getObject(SecondItemName);
                Collectable result = (Collectable)ObjectIndex.getInstance().getObject(ResultingItemName);
                // containsItem gives the slot index, or -1 when the item is not in the bag.
                int firstItemInBagIndex = bag.containsItem(first);
                int secondItemInBagIndex = bag.containsItem(second);
                // The first input qualifies if it is the item under the player's intersection
                // bounds or is in the bag. The line below applies the same test to the second
                // input.
                if (parentMap.getItemAt(player.getIntersectionBounds()) == first || firstItemInBagIndex != -1) {
                    if (parentMap.getItemAt(player.getIntersectionBounds()) == second || secondItemInBagIndex != -1) {
                        limbofyItem(first);
                        limbofyItem(second);
                        // The result goes into the higher of the two slot indices. For example,
                        // with the first input in slot 2 and the second on the floor (-1), the
                        // index is 2.
                        int index = System.Math.Max(firstItemInBagIndex, secondItemInBagIndex);
                        MapManager.getInstance().unlimbofy(ResultingItemName, MapManager.getInstance().ActiveMap.Name,
                            MapManager.getInstance().ActiveMap.Player.Position);
                        // The bag is consolidated once after both inputs have left it, and again
                        // after the result is picked up.
                        bag.BagState.consolidate();
                        bag.pickUp(index, result);
                        success = true;
                        bag.BagState.consolidate();
                    }
                }
            }
            if(success) {
                state = HandlerState.COMPLETE;
            }
            else {
                state = HandlerState.FAILED;
            }
        }

        /// <summary>
        /// Removes the item from the player's bag when it is there, then hands it to
        /// MapManager.limbofy whether it came from the bag or from the map. This uses player.Bag,
        /// not the instigating bag.
        /// </summary>
        private void limbofyItem(Collectable item) {
            CloverPlayer player = (CloverPlayer)MapManager.getInstance().ActiveMap.Player;
            if (player.Bag.containsItem(item) != -1) {
                player.Bag.drop(item);
            }
            MapManager.getInstance().limbofy(item);
        }

        public string FirstItemName {
            get {
                return firstItemName;
            }

            set {
                firstItemName = value;
            }
        }

        public string SecondItemName {
            get {
                return secondItemName;
            }

            set {
                secondItemName = value;
            }
        }

        public string ResultingItemName {
            get {
                return resultingItemName;
            }

            set {
                resultingItemName = value;
            }
        }
    }
}
