/*
 * Rebuilds a SplashEffectCreator from compiled content, reusing an instance if one is supplied.
 * The shared actor fields are read first, then Width and Height as two Int32 values, and this
 * order must match the stored data.
 */
using CommonLibrary.actors;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.Actors
{
	public class SplashEffectCreatorContentReader : ContentTypeReader<SplashEffectCreator>
	{
		protected override SplashEffectCreator Read(ContentReader input, SplashEffectCreator existingInstance)
		{
			// If no existing instance has been provided, create a new one.
			if(existingInstance == null)
			{
				existingInstance = new SplashEffectCreator();
			}
			ActorContentReader.populateInstance(input, existingInstance);
			existingInstance.Width = input.ReadInt32();
			existingInstance.Height = input.ReadInt32();
			return existingInstance;
		}
	}
}
