/*
 * Builds or refills a CloverBaddie from content using only the common actor fields read by
 * ActorContentReader.populateInstance; the stream carries nothing else for this type.
 */
using CommonLibrary.actors;

namespace CloverLibrary.Actors
{
    public class CloverBaddieContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<CloverBaddie>
    {
        protected override CloverBaddie Read( Microsoft.Xna.Framework.Content.ContentReader input, CloverBaddie existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new CloverBaddie();
            }
            ActorContentReader.populateInstance( input, existingInstance );
            return existingInstance;
        }
    }
}
