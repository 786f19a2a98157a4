using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.actors
{
	/// <summary>
	/// Reads a MultipartActorDrawStrategy: the number of parts, then for each its Name (string),
	/// Source by ReadObject (a Rectangle), Origin (Vector2) and Position (Vector2), in drawing
	/// order.
	/// </summary>
	public class MultipartActorDrawStrategyContentReader : ContentTypeReader<MultipartActorDrawStrategy>
	{
		protected override MultipartActorDrawStrategy Read(ContentReader input, MultipartActorDrawStrategy existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new MultipartActorDrawStrategy();
			}

			for (int i = input.ReadInt32(); i > 0; i--)
			{
				ActorPart part = new ActorPart();
				part.Name = input.ReadString();
				part.Source = input.ReadObject<Rectangle>();
				part.Origin = input.ReadVector2();
				part.Position = input.ReadVector2();
				existingInstance.Parts[part.Name] = part;
			}

			return existingInstance;
		}
	}
}
