/*
 * Builds a PromptsDisable handler from compiled content. It reuses the instance the content
 * pipeline passes in, or makes a new one, and fills it with the shared action handler fields.
 */
namespace CloverLibrary.ActionHandlers
{
    using Microsoft.Xna.Framework.Content;
    using CommonLibrary.actionhandlers;

    public class PromptsDisableContentReader : ContentTypeReader<PromptsDisable>
    {
        protected override PromptsDisable Read(ContentReader input, PromptsDisable existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new PromptsDisable();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
