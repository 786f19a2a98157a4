/*
 * Builds a ShowGallery handler from compiled content. It reuses a passed-in instance or makes a
 * new one, then fills in the shared action handler fields.
 */
namespace CloverLibrary.ActionHandlers
{
    using Microsoft.Xna.Framework.Content;
    using CommonLibrary.actionhandlers;

    public class ShowGalleryContentReader : ContentTypeReader<ShowGallery>
    {
        protected override ShowGallery Read(ContentReader input, ShowGallery existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ShowGallery();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
