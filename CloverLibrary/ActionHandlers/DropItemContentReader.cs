/*
 * Content reader for DropItem. It fills the shared handler fields through populateInstance, then
 * reads one string: the identifier of the collectable to drop. It reuses the existing instance
 * when one is given.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class DropItemContentReader : ContentTypeReader<DropItem>
    {
        protected override DropItem Read(ContentReader input, DropItem existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new DropItem();
            }
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            existingInstance.Identifier = input.ReadString();
            return existingInstance;
        }
    }
}
