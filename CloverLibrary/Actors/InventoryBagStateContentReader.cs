/*
 * Fills an InventoryBagState from compiled content: first the slot list, then MaxSize, then
 * SelectedIndex. This order must match the order in which the content was written. When no
 * instance is supplied, it builds one with the parameterless constructor.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.terrain;

namespace CloverLibrary.Actors
{
    public class InventoryBagStateContentReader : ContentTypeReader<InventoryBagState> {
        protected override InventoryBagState Read(ContentReader input, InventoryBagState existingInstance) {
            if (existingInstance == null)
            {
                existingInstance = new InventoryBagState();
            }

            // A null list read here leaves the constructor's empty list in place, because the
            // Items setter ignores null.
            existingInstance.Items = input.ReadObject<List<Collectable>>();
            existingInstance.MaxSize = input.ReadInt32();
            existingInstance.SelectedIndex = input.ReadInt32();

            return existingInstance;
        }
    }
}
