/*
 * Content reader that creates a CloverNonPlayerCharacter when none is supplied and fills it
 * entirely through ActorContentReader.populateInstance. It reads no fields of its own, so the
 * content holds only common actor data.
 */
using CommonLibrary.actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Actors
{
    public class NonPlayerCharacterContentReader : ContentTypeReader<CloverNonPlayerCharacter>
    {
        protected override CloverNonPlayerCharacter Read(ContentReader input,
            CloverNonPlayerCharacter existingInstance) {
            if(existingInstance == null) {
                existingInstance = new CloverNonPlayerCharacter();
            }
            ActorContentReader.populateInstance(input, existingInstance);
            return existingInstance;
        }
    }
}
