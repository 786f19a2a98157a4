/*
 * A menu scene base whose horizontal item offsets are all zero, so items stack in one column
 * instead of stepping sideways.
 */
namespace CloverLibrary.Scenes
{
    using Microsoft.Xna.Framework;

    public abstract class CentredCloverMenuScene : CloverMenuScene
    {
        protected CentredCloverMenuScene(Game game)
            : base(game)
        {
        }

        protected override float getStartingHorizontalItemOffset()
        {
            return 0;
        }

        protected override float getHorizontalItemOffset(float previousOffset)
        {
            return 0;
        }
    }
}
