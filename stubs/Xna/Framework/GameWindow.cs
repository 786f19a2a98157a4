// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameWindow.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The window the game would show: as large as the back buffer, and never resized by a user.
	/// </summary>
	public class GameWindow
	{
		private readonly Game game;

		internal GameWindow(Game game)
		{
			this.game = game;
		}

		/// <summary>The back buffer's size (800x600 while the game has no device).</summary>
		public Rectangle ClientBounds
		{
			get
			{
				GraphicsDevice device = game.GraphicsDevice;
				return device == null ? new Rectangle(0, 0, 800, 600) : new Rectangle(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
			}
		}

		/// <summary>Never raised: nobody resizes the stand-in's window.</summary>
		public event EventHandler ClientSizeChanged { add { } remove { } }
	}
}
