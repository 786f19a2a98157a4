/*
 * Fills a PlayOnceSoundEffectCreator from content, reusing the instance it is given or making a
 * new one, then sets its two strings.
 */
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.soundeffectstrategies
{
	/// <summary>
	/// Reads a PlayOnceSoundEffectCreator: StateName (string), EffectName (string, a cue name).
	/// </summary>
	public class PlayOnceSoundEffectCreatorContentReader : ContentTypeReader<PlayOnceSoundEffectCreator>
	{
		protected override PlayOnceSoundEffectCreator Read(ContentReader input, PlayOnceSoundEffectCreator existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new PlayOnceSoundEffectCreator();
			}

			// The two strings come in this order; swapping these reads would put each string in
			// the other property.
			existingInstance.StateName = input.ReadString();
			existingInstance.EffectName = input.ReadString();

			return existingInstance;
		}
	}
}
