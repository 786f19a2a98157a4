using Microsoft.Xna.Framework;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// The scene component through which the world takes part in a scene: it updates and draws the
	/// MapManager's active map.
	/// </summary>
	public class MapManagerWrapper : DrawableGameComponent
	{
		public MapManagerWrapper(Game game) : base(game)
		{
		}

		public override void Update(GameTime gameTime)
		{
			MapManager.getInstance().ActiveMap.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			MapManager.getInstance().ActiveMap.Draw(gameTime);
		}
	}
}
