/*
 * Terrain feature whose parallax bounds match the base ones except that the width is always 400.
 */
using Microsoft.Xna.Framework;

namespace CloverLibrary.Terrain
{
    public class SunrayTerrainFeature : CloverTerrainFeature
    {
        public override Rectangle getParallaxBounds()
        {
            Rectangle result = base.getParallaxBounds();
            result.Width = 400;

            return result;
        }
    }
}
