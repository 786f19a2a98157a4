using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CloverLibrary.Dialogue;
using CommonLibrary.actionhandlers;
using CloverLibrary.ActionHandlers;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// ContentReader to assist in the reading of IncrementPlayerTrouble from .xnb files.
    /// </summary>
    public class IncrementPlayerTroubleContentReader : ContentTypeReader<IncrementPlayerTrouble>
    {
        //Properties.


        //Methods.
        protected override IncrementPlayerTrouble Read(ContentReader input, IncrementPlayerTrouble existingInstance)
        {
            // Create the object, if we were not handed an existing one.
            if (existingInstance == null)
            {
                // The content pipeline may pass in an instance to fill. A new one is made only
                // when none is given.
                existingInstance = new IncrementPlayerTrouble();
            }
            
            // Base fields come first. Then a Script object and then a float modifier, in that
            // stream order.
            ActionHandlerContentReader.populateInstance(input, existingInstance);

            existingInstance.Script = input.ReadObject<Script>();
            existingInstance.TroubleIncrementModifier = input.ReadSingle();
            
            return existingInstance;
        }
    }
}
