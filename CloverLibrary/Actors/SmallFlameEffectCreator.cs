/*
 * Defines a small flame effect that gives a background texture path and a 9-by-20 flame size to
 * the abstract flame creator, which does the remaining work. It also defines a reader that fills
 * the effect from compiled content using only the shared actor fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using CommonLibrary.common;

namespace CloverLibrary.Actors
{
    public class SmallFlameEffectCreatorContentReader : ContentTypeReader<SmallFlameEffectCreator>
    {
        protected override SmallFlameEffectCreator Read(ContentReader input, SmallFlameEffectCreator existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new SmallFlameEffectCreator();
            }

            // No flame-specific data follows the actor fields, so the width and height come only
            // from the constants below.
            CommonLibrary.actors.ActorContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }

    public class SmallFlameEffectCreator : AbstractFlameEffectCreator
    {
        public const int FLAME_WIDTH = 9;
        public const int FLAME_HEIGHT = 20;

        protected override string getBackgroundTextureName()
        {
            return "graphics/particles/White Radial Gradient";
        }

        protected override int getFlameWidth() { return SmallFlameEffectCreator.FLAME_WIDTH; }
        protected override int getFlameHeight() { return SmallFlameEffectCreator.FLAME_HEIGHT; }
    }
}
