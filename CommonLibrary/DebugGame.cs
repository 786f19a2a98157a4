/*
 * Minimal standalone game that shows an exception's message and stack trace in white on a black
 * 1280x720 screen, loading only the "score" font; pressing Back on the first gamepad exits.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CommonLibrary {
	public class DebugGame : Game {
		private Exception exception;
		
		private GraphicsDeviceManager graphics;
		private SpriteBatch spriteBatch;
		private SpriteFont font;
		
		public DebugGame (Exception exception) {
		    this.exception = exception;

			graphics = new GraphicsDeviceManager (this);
			graphics.PreferredBackBufferWidth = 1280;
			graphics.PreferredBackBufferHeight = 720;
			Content.RootDirectory = "Content";
		}
		
		protected override void Initialize () {
		    spriteBatch = new SpriteBatch (GraphicsDevice);
		    // Registers the content manager as a service, mirroring the main game, although this
		    // class loads its font directly.
		    Services.AddService (typeof (ContentManager), Content);
			base.Initialize ();
		}
		
		protected override void LoadContent () {
			font = Content.Load<SpriteFont> ("score");
		}
		
		protected override void UnloadContent () {
		}
		
		protected override void Update (GameTime gameTime) {
			// Allows the game to exit
			if (GamePad.GetState (PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
				this.Exit ();

			base.Update (gameTime);
		}
		
		protected override void Draw (GameTime gameTime) {
			graphics.GraphicsDevice.Clear (Color.Black);
			
			this.spriteBatch.Begin();
			// The message sits at (64, 36) and the trace starts one font line lower; DrawString
			// honours the newlines in the trace, so a long trace runs further down the screen.
			this.spriteBatch.DrawString (this.font, "Exception :" + exception.Message, new Vector2(64, 36), Color.White);
			this.spriteBatch.DrawString (this.font, "Trace:\n" + exception.StackTrace, new Vector2(64, 36 + font.LineSpacing), Color.White);
			this.spriteBatch.End();
		}
	}
}
