using CommonLibrary.scenes;
using Microsoft.Xna.Framework;

namespace CommonLibrary
{
	/// <summary>
	/// Runs the scene manager as a game component. Draw is called inside the SpriteBatch the game
	/// has already begun with the camera matrix, so the scenes draw straight into it.
	/// </summary>
	public class SceneManagerWrapper : DrawableGameComponent
	{
		public SceneManagerWrapper(Game game)
			: base(game)
		{
		}

		public override void Update(GameTime gameTime)
		{
			SceneManager.getInstance().Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			SceneManager.getInstance().Draw(gameTime);
		}
	}
}
