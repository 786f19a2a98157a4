/*
 * Reads a ResetTrouble from compiled content. It has no fields of its own, so only the shared
 * action handler fields are read, into a supplied instance or a new one.
 */
using CloverLibrary.Actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers {
    public class ResetTroubleContentReader : ContentTypeReader<ResetTrouble> {
        protected override ResetTrouble Read(ContentReader input, ResetTrouble existingInstance)
        {
            if(existingInstance == null)
            {
                existingInstance = new ResetTrouble();
            }
            
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            
            return existingInstance;
        }
    }
}
