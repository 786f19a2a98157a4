using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary.content
{
	/// <summary>
	/// One piece of a map's static scenery: the texture "graphics/" + Name drawn with its top left
	/// at Position, shifted sideways by parallax. A map keeps its tiles in three layers by ParallaxDepthX:
	/// background (below 0), zero depth (0) and foreground (above 0). Read by SceneryTileContentReader.
	/// </summary>
	public class SceneryTile
	{
		/// <summary>
		/// Whether the tile lay near the camera's view at the map's last scenery update; only such tiles
		/// are drawn.
		/// </summary>
		internal bool InView;

		/// <summary>
		/// The tile's name, which is also its texture's name under "graphics/" (e.g. "scenery/Hill Cliff").
		/// </summary>
		public string Name { get; set; }

		public Vector2 Position { get; set; }

		/// <summary>
		/// Horizontal parallax, as for actors: the tile is drawn at X + ParallaxDepthX * (X - focus X). A
		/// negative depth moves slower than the world (far away), a positive one faster (close to the eye).
		/// </summary>
		public double ParallaxDepthX { get; set; }

		public Texture2D Texture { get; set; }

		/// <summary>
		/// Where the tile is drawn while the camera focuses on <paramref name="focus"/>.
		/// </summary>
		public Rectangle getParallaxBounds(Vector2 focus)
		{
			float x = Position.X + (float)(ParallaxDepthX * (Position.X - focus.X));
			return new Rectangle((int)x, (int)Position.Y, Texture.Width, Texture.Height);
		}
	}
}
