/*
 * Reads a CloudEffectCreator from compiled content. The shared actor fields come first, then six
 * 32-bit integers.
 */
namespace CloverLibrary.Actors
{
    using Microsoft.Xna.Framework.Content;
    using CommonLibrary.actors;

    public class CloudEffectCreatorContentReader : ContentTypeReader<CloudEffectCreator>
    {
        protected override CloudEffectCreator Read(ContentReader input, CloudEffectCreator existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new CloudEffectCreator();
            }

            ActorContentReader.populateInstance(input, existingInstance);

            // The read order must match the written order: lifetime and interval in milliseconds,
            // then X min/max, then Y min/max velocities.
            existingInstance.CloudLife = input.ReadInt32();
            existingInstance.CreateCloudEvery = input.ReadInt32();
            existingInstance.VelocityXMin = input.ReadInt32();
            existingInstance.VelocityXMax = input.ReadInt32();
            existingInstance.VelocityYMin = input.ReadInt32();
            existingInstance.VelocityYMax = input.ReadInt32();

            return existingInstance;
        }
    }
}
