using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// ContentReader to assist in the reading of IncreaseBagSize objects from .xnb files.
    /// </summary>
    public class IncreaseBagSizeContentReader : ContentTypeReader<IncreaseBagSize>
    {
        //Properties.


        //Methods.
        protected override IncreaseBagSize Read(ContentReader input, IncreaseBagSize existingInstance)
        {
            // Create the object, if we were not handed an existing one.
            if (existingInstance == null)
            {
                // The content pipeline may pass in an instance to fill. A new one is made only
                // when none is given.
                existingInstance = new IncreaseBagSize();
            }
            
            // Base fields are read first. NewSize follows as an Int32.
            ActionHandlerContentReader.populateInstance(input, existingInstance);

            existingInstance.NewSize = input.ReadInt32();

            return existingInstance;
        }
    }
}
