using Microsoft.Xna.Framework.Content;
using CommonLibrary.items;
using Microsoft.Xna.Framework;
using CommonLibrary.terrain;
using CommonLibrary.common;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// A class that reads the ActionHandler from the Loader content, registering it as a PassIfCarrying handler for the mapManager to handle.
    /// </summary>
    public class PassIfCarryingContentReader : ContentTypeReader<PassIfCarrying>
    {
        /// <summary>
        /// The base fields come first, then the identifier string; this order must match how the
        /// content was written.
        /// </summary>
        protected override PassIfCarrying Read(ContentReader input, PassIfCarrying existingInstance)
        {
            if (existingInstance == null)
            {
                // Makes a new instance when the pipeline supplies none.
                existingInstance = new PassIfCarrying();
            }

            //Read farther up the chain
            CommonLibrary.actionhandlers.ActionHandlerContentReader.populateInstance(input, existingInstance);

            //Now read my own data
            existingInstance.Identifier = input.ReadString();

            // Returns the filled instance for the map manager to use.
            return existingInstance;
        }
    }
}
