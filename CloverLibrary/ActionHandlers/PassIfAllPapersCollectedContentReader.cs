using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// ContentReader to assist in the reading of PassIfAllPapersCollected from .xnb files.
    /// </summary>
    public class PassIfAllPapersCollectedContentReader : ContentTypeReader<PassIfAllPapersCollected>
    {
        //Properties.


        //Methods.
        protected override PassIfAllPapersCollected Read(ContentReader input, PassIfAllPapersCollected existingInstance)
        {
            // Create the object, if we were not handed an existing one.
            if (existingInstance == null)
            {
                // The content pipeline may pass in an instance to fill. A new one is made only
                // when none is given.
                existingInstance = new PassIfAllPapersCollected();
            }
            
            // This handler has no fields of its own, so only the base data is read.
            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
