/*
 * Content reader for CombineInventoryItems. After the shared handler fields from populateInstance,
 * it reads three strings in a fixed order: first item, second item, then resulting item. The
 * content must be written in that order, and an existing instance is refilled rather than
 * replaced.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class CombineInventoryItemsContentReader : ContentTypeReader<CombineInventoryItems>
    {
        protected override CombineInventoryItems Read(ContentReader input, CombineInventoryItems existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new CombineInventoryItems();
            }
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            existingInstance.FirstItemName = input.ReadString();
            existingInstance.SecondItemName = input.ReadString();
            existingInstance.ResultingItemName = input.ReadString();
            return existingInstance;
        }
    }
}
