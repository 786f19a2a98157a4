using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actionhandlers;
using CloverLibrary.ActionHandlers;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// ContentReader to assist in the reading of Limbofy from .xnb files.
    /// </summary>
    public class LimbofyContentReader : ContentTypeReader<Limbofy>
    {
        //Properties.


        //Methods.
        protected override Limbofy Read(ContentReader input, Limbofy existingInstance)
        {
            // Create the object, if we were not handed an existing one.
            if (existingInstance == null)
            {
                // The content pipeline may pass in an instance to fill. A new one is made only
                // when none is given.
                existingInstance = new Limbofy();
            }

            // Base fields come first. Then the Identifier string and then the PurgeHandlers
            // boolean, in that order.
            ActionHandlerContentReader.populateInstance(input, existingInstance);

            existingInstance.Identifier = input.ReadString();
            existingInstance.PurgeHandlers = input.ReadBoolean();
            
            return existingInstance;
        }
    }
}
