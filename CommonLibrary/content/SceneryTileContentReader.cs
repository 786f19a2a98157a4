using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.content
{
	/// <summary>
	/// Reads a SceneryTile: Name (string), Position (Vector2), ParallaxDepthX (double). The texture is
	/// loaded by the map that holds the tile.
	/// </summary>
	public class SceneryTileContentReader : ContentTypeReader<SceneryTile>
	{
		protected override SceneryTile Read(ContentReader input, SceneryTile existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new SceneryTile();
			}

			existingInstance.Name = input.ReadString();
			existingInstance.Position = input.ReadVector2();
			existingInstance.ParallaxDepthX = input.ReadDouble();

			return existingInstance;
		}
	}
}
