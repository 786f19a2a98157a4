/*
 * Reads a CloverCollectable from compiled content into a new or reused instance. The actor fields
 * come first, then the collectable fields, and this order must match how the stream was written.
 */
namespace CloverLibrary.Terrain
{
    using Microsoft.Xna.Framework.Content;
    using CommonLibrary.actors;
    using CommonLibrary.terrain;

    public class CloverCollectableContentReader : ContentTypeReader<CloverCollectable>
    {
        protected override CloverCollectable Read(ContentReader input, CloverCollectable existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new CloverCollectable();
            }

            // Actor and TimeExpiringActor
            ActorContentReader.populateInstance(input, existingInstance);

            // Collectable
            CollectableContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
}
