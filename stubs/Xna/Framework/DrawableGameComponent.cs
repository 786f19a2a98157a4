// Stand-in for XNA 3.1: Microsoft.Xna.Framework.DrawableGameComponent.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Component the game also draws each frame while Visible, lowest DrawOrder first; it loads its content when first initialized.
	/// </summary>
	public class DrawableGameComponent : GameComponent
	{
		private bool initialized;

		public DrawableGameComponent(Game game) : base(game)
		{
			Visible = true;
		}

		public GraphicsDevice GraphicsDevice
		{
			get { return Game.GraphicsDevice; }
		}

		/// <summary>Whether the game calls Draw.</summary>
		public bool Visible { get; set; }

		/// <summary>Components draw in this order, ties in the order they were added.</summary>
		public int DrawOrder { get; set; }

		/// <summary>Calls LoadContent the first time only, as XNA does.</summary>
		public override void Initialize()
		{
			base.Initialize();
			if (!initialized)
			{
				initialized = true;
				LoadContent();
			}
		}

		/// <summary>By default, hands over to the XNA 1.x LoadGraphicsContent(true).</summary>
		protected virtual void LoadContent()
		{
			LoadGraphicsContent(true);
		}

		/// <summary>XNA 1.x hook, kept for old components.</summary>
		protected virtual void LoadGraphicsContent(bool loadAllContent)
		{
		}

		/// <summary>XNA 1.x hook, kept for old components; nothing calls it.</summary>
		protected virtual void UnloadGraphicsContent(bool unloadAllContent)
		{
		}

		public virtual void Draw(GameTime gameTime)
		{
		}
	}
}
