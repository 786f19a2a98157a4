/*
 * Reads a ConstantSplashEffectCreator from compiled content: first the common actor fields, then
 * four 32-bit integers in fixed order (angle minimum, angle maximum, drop interval, start speed).
 * This order must match the order the content was written in.
 */
using CommonLibrary.actors;
using CommonLibrary.behaviours;
using CommonLibrary.actorstates;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Actors
{
    public class ConstantSplashEffectCreatorContentReader : ContentTypeReader<ConstantSplashEffectCreator>
    {
        protected override ConstantSplashEffectCreator Read(ContentReader input, ConstantSplashEffectCreator existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ConstantSplashEffectCreator();
            }

            ActorContentReader.populateInstance(input, existingInstance);

            existingInstance.AngleMin = input.ReadInt32();
            existingInstance.AngleMax = input.ReadInt32();
            existingInstance.CreateDropEvery = input.ReadInt32();
            existingInstance.StartSpeed = input.ReadInt32();

            return existingInstance;
        }
    }
}
