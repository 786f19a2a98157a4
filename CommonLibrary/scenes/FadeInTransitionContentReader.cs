using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// Reads a FadeInTransition: its Duration in milliseconds (int).
	/// </summary>
	public class FadeInTransitionContentReader : ContentTypeReader<FadeInTransition>
	{
		protected override FadeInTransition Read(ContentReader input, FadeInTransition existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new FadeInTransition();
			}

			existingInstance.Duration = input.ReadInt32();
			return existingInstance;
		}
	}
}
