/*
 * Reads an InventoryEnable from compiled content, creating a new one only when the pipeline passes
 * none, and fills the fields common to all action handlers from the stream.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class InventoryEnableContentReader : ContentTypeReader<InventoryEnable>
    {
        protected override InventoryEnable Read(ContentReader input, InventoryEnable existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new InventoryEnable();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
