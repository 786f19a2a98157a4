/*
 * Reads a PassIfInLimbo from compiled content. It reads the shared action handler fields through
 * ActionHandlerContentReader and then the Identifier string, in that order. A new instance is
 * created only when none is supplied.
 */
using CloverLibrary.Dialogue;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers {
    public class PassIfInLimboContentReader : ContentTypeReader<PassIfInLimbo> {
        protected override PassIfInLimbo Read(ContentReader input, PassIfInLimbo existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new PassIfInLimbo();
            }
            
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            
            existingInstance.Identifier = input.ReadString();

            return existingInstance;
        }
    }
}
