using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// Reads a FadeOutTransition: its Duration in milliseconds (int).
	/// </summary>
	public class FadeOutTransitionContentReader : ContentTypeReader<FadeOutTransition>
	{
		protected override FadeOutTransition Read(ContentReader input, FadeOutTransition existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new FadeOutTransition();
			}

			existingInstance.Duration = input.ReadInt32();
			return existingInstance;
		}
	}
}
