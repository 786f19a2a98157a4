/*
 * Reads a LeafEffectCreator from compiled content using only the shared actor fields, filling a
 * supplied instance or creating a new one.
 */
using CommonLibrary.actors;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Actors {
    public class LeafEffectCreatorContentReader : ContentTypeReader<LeafEffectCreator> {
        protected override LeafEffectCreator Read(ContentReader input, LeafEffectCreator existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new LeafEffectCreator();
            }

            ActorContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
