using Microsoft.Xna.Framework;
using CommonLibrary.actors;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// The scene component through which the world takes part in a scene: it updates and draws the
	/// MapManager's active map, and runs the handler queues of the actors in limbo.
	/// </summary>
	public class MapManagerWrapper : DrawableGameComponent
	{
		public MapManagerWrapper(Game game) : base(game)
		{
		}

		public override void Update(GameTime gameTime)
		{
			MapManager.getInstance().ActiveMap.Update(gameTime);
			foreach (Actor actor in MapManager.getInstance().Limbo.ToArray())
			{
				actor.updateHandlerQueue(gameTime);
			}
		}

		public override void Draw(GameTime gameTime)
		{
			MapManager.getInstance().ActiveMap.Draw(gameTime);
		}
	}
}
