/*
 * Holds the bag's slots, where null means an empty slot, along with the selected slot and the
 * identifiers of every item ever collected. pickUp and drop move a Collectable between the bag and
 * the active map through MapManager, switching its behaviour between InLimbo and
 * AffectedByGravity. Several methods index items up to MaxSize, so the list must hold at least
 * MaxSize entries; increaseSize grows the list and MaxSize together.
 */
using System.Collections.Generic;
using CommonLibrary.behaviours;
using CommonLibrary.terrain;

namespace CloverLibrary.Actors
{
    public class InventoryBagState {
        private List<string> collectedItems;
        private List<Collectable> items;
        private int maxSize;
        private int selectedIndex;

        public InventoryBagState() {
            CollectedItems = new List<string>();
            items = new List<Collectable>();
            maxSize = 2;
            selectedIndex = 0;
        }

        /// <summary>
        /// The argument only picks this overload, which starts with two empty slots. The
        /// parameterless constructor leaves the list empty for a content reader to fill.
        /// </summary>
        public InventoryBagState(object dummy) {
            CollectedItems = new List<string>();
            items = new List<Collectable>();
            items.Add(null);
            items.Add(null);
            maxSize = 2;
            selectedIndex = 0;
        }
        public int containsItem(Collectable item) {
            int retVal = -1;

            // Items are matched by Identifier, not by reference. The first matching slot is
            // returned, or -1 if there is none.
            for (int i = 0; i < MaxSize; i++) {
                if (items[i] != null && items[i].Identifier == item.Identifier) {
                    retVal = i;
                    break;
                }
            }

            return retVal;
        }

        public bool isSlotOccupied(int slotIndex) {
            return !(items[slotIndex] == null);
        }

        public bool isSlotOccupied() {
            return (isSlotOccupied(selectedIndex));
        }

        public void pickUp(int slotIndex, Collectable item) {
            if (item != null) {
                // An item already in the target slot goes back onto the map before the new one
                // replaces it.
                if (items[slotIndex] != null) {
                    // drop this item first
                    drop(slotIndex);
                }

                items[slotIndex] = item;
                item.Behaviour = new InLimbo();
                MapManager.getInstance().ActiveMap.removeItem(item);

                // Adding only on first collection keeps CollectedItems free of duplicate
                // identifiers.
                if (isFirstTimeCollected(item)) {
                    CollectedItems.Add(item.Identifier);
                }

                if (item.ParallaxDepth != 0) {
                    item.ParallaxDepth = 0;
                }
            }
        }

        public void pickUp(Collectable item) {
            pickUp(selectedIndex, item);
        }

        public Collectable drop(int slotIndex) {
            // The slot must be occupied, because the item taken from it is dereferenced straight
            // away. Callers can check isSlotOccupied first.
            Collectable dropped = items[slotIndex];
            items[slotIndex] = null;
            dropped.Behaviour = new AffectedByGravity();
            MapManager.getInstance().ActiveMap.addItem(dropped);
            dropped.onBeenDropped(MapManager.getInstance().ActiveMap.Player);
            return dropped;
        }

        public Collectable drop() {
            return drop(selectedIndex);
        }

        public Collectable drop(Collectable item) {
            Collectable retVal = null;
            // Every slot whose Identifier matches is dropped; the last one dropped is returned, or
            // null if nothing matched.
            for (int i = 0; i < items.Count; i++) {
                if (items[i] != null && items[i].Identifier == item.Identifier) {
                    retVal = drop(i);
                }
            }

            return retVal;
        }

        /// <summary>
        /// A single pass pulls the right-hand neighbour into each empty slot: with MaxSize 3,
        /// [null, A, B] becomes [A, null, B] at i = 0 and then [A, B, null] at i = 1.
        /// </summary>
        public void consolidate() {
            for (int i = 0; i < MaxSize; i++) {
                if (Items[i] == null) {
                    if (i + 1 < MaxSize) {
                        Items[i] = Items[i + 1];
                        Items[i + 1] = null;
                    }
                }
            }
        }

        public bool isFirstTimeCollected(Collectable item) {
            return (!CollectedItems.Contains(item.Identifier));
        }

        public bool isEmpty() {
            bool retVal = true;
            for (int i = 0; i < MaxSize; i++) {
                if (Items[i] != null) {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        public bool isFull() {
            bool retVal = true;
            for (int i = 0; i < MaxSize; i++) {
                if (Items[i] == null) {
                    retVal = false;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// This reads the active map player's bag rather than this instance, and that player must
        /// be a CloverPlayer for the cast to succeed. It returns -1 when every slot is occupied.
        /// </summary>
        public int getFirstEmptySlot() {
            int retVal = -1;
            CloverPlayer player = (CloverPlayer) MapManager.getInstance().ActiveMap.Player;
            for (int i = 0; i < player.Bag.BagState.MaxSize; i++) {
                if (!player.Bag.BagState.isSlotOccupied(i)) {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        public void increaseSize(int newSize) {
            // The bag only grows; a size at or below the current one is ignored. Going from 2 to 4
            // appends two null slots.
            if (newSize > maxSize) {
                int slotsToAdd = newSize - maxSize;

                for (int i = 0; i < slotsToAdd; i++) {
                    items.Add(null);
                }

                maxSize = newSize;
            }
        }

        public Collectable getItem(int slotIndex) {
            return items[slotIndex];
        }

        public Collectable getItem() {
            return getItem(selectedIndex);
        }

        public void selectNext() {
            // Selection wraps over Items.Count, so with two slots selectNext moves index 1 to 0
            // and selectPrevious moves 0 to 1.
            selectedIndex++;
            if (selectedIndex >= Items.Count) {
                selectedIndex = 0;
            }
        }

        public void selectPrevious() {
            selectedIndex--;
            if (selectedIndex < 0) {
                selectedIndex = Items.Count - 1;
            }
        }

        public List<string> CollectedItems {
            get { return collectedItems; }
            // A null value is ignored, so the list is never null once constructed.
            set {
                if (value != null) {
                    collectedItems = value;
                }
            }
        }

        public List<Collectable> Items {
            get { return items; }
            set {
                if (value != null) {
                    items = value;
                }
            }
        }

        public int MaxSize {
            get { return maxSize; }
            // No check ties this value to Items.Count; content loading sets the two separately.
            set { maxSize = value; }
        }

        public int SelectedIndex {
            get { return selectedIndex; }
            set { selectedIndex = value; }
        }
    }
}
