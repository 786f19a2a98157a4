/*
 * Reads a CloverPlayer from compiled content. It reuses the supplied instance or creates a new
 * one, then leaves all field reading to ActorContentReader.populateInstance, so the read order is
 * whatever that shared method follows.
 */
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;

namespace CloverLibrary.Actors {
    public class PlayerContentReader : ContentTypeReader<CloverPlayer> {
        protected override CloverPlayer Read(ContentReader input, CloverPlayer existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new CloverPlayer();   
            }

            ActorContentReader.populateInstance(input, existingInstance);
            
            return existingInstance;
        }
    }
}
