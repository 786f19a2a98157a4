// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GraphicsDeviceManager.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Gives its game a graphics device; the preferred back buffer size takes effect when the game runs or on ApplyChanges.
	/// </summary>
	public class GraphicsDeviceManager
	{
		public GraphicsDeviceManager(Game game)
		{
			PreferredBackBufferWidth = 800;
			PreferredBackBufferHeight = 600;
			GraphicsDevice = new GraphicsDevice(800, 600);
			game.graphicsManager = this;
		}

		public GraphicsDevice GraphicsDevice { get; private set; }

		public int PreferredBackBufferWidth { get; set; }

		public int PreferredBackBufferHeight { get; set; }

		public bool SynchronizeWithVerticalRetrace { get; set; }

		public bool IsFullScreen { get; private set; }

		public void ToggleFullScreen()
		{
			IsFullScreen = !IsFullScreen;
		}

		/// <summary>Resizes the back buffer to the preferred size.</summary>
		public void ApplyChanges()
		{
			GraphicsDevice.PresentationParameters.BackBufferWidth = PreferredBackBufferWidth;
			GraphicsDevice.PresentationParameters.BackBufferHeight = PreferredBackBufferHeight;
		}
	}
}
