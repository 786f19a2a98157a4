/*
 * Reads a SunrayTerrainFeature from compiled content by filling its actor fields and then its
 * terrain-feature fields on one instance.
 */
using CommonLibrary.terrain;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.actors;

namespace CloverLibrary.Terrain
{
    public class SunrayTerrainFeatureContentReader : ContentTypeReader<SunrayTerrainFeature>
    {
        protected override SunrayTerrainFeature Read(ContentReader input, SunrayTerrainFeature existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new SunrayTerrainFeature();
            }

            // The two readers consume the stream in sequence, so this order must match the order
            // in which the data was written.
            ActorContentReader.populateInstance(input, existingInstance);
            TerrainFeatureContentReader.populateFeature(input, existingInstance);

            return existingInstance;
        }
    }
}
