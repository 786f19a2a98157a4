using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// A class that reads the ActionHandler from the Loader content, registering it as a UnlockHandler for the mapManager to handle.
    /// </summary>
    public class UnlockAssetContentReader : ContentTypeReader<UnlockAsset>
    {
        /// <summary>
        /// Content reader for UnlockAsset. The base handler fields must be read before the asset
        /// int, because the content stream is read in order.
        /// </summary>
        protected override UnlockAsset Read(ContentReader input, UnlockAsset existingInstance)
        {
            if (existingInstance == null)
            {
                // When the pipeline passes no instance, a new one is made so the fields below have
                // a target.
                existingInstance = new UnlockAsset();
            }
            //Read farther up the inheritance tree
            CommonLibrary.actionhandlers.ActionHandlerContentReader.populateInstance(input, existingInstance);

            //Read my content
            existingInstance.Asset = input.ReadInt32();

            // Returns the same object that was filled, whether it was given or newly made.
            return existingInstance;
        }
    }
}
