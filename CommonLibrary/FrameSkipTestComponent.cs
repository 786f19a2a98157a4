/*
 * Bounces a sprite left and right across the viewport at 300 pixels per second, moving it by
 * elapsed seconds so its speed on screen stays the same whatever the frame rate.
 */
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary {
	public class FrameSkipTestComponent : DrawableGameComponent {
		private SpriteBatch spriteBatch;
		private Texture2D   sprite;
		private Vector2     spritePos;
		private float       horizontalVelocity = 300f;
	
		public FrameSkipTestComponent (Game game) : base(game) {
		}
		
		public override void Initialize() {
			base.Initialize();
			this.spriteBatch = (SpriteBatch) Game.Services.GetService (typeof (SpriteBatch));
		}
		
		protected override void LoadContent () {
			this.sprite = Game.Content.Load<Texture2D> ("graphics/Clover1UP");
		}
		
		public override void Update (GameTime gameTime) {
			// Update sprite
			if (this.spritePos.X < 0 || this.spritePos.X + this.sprite.Width > Game.GraphicsDevice.Viewport.Width) {
				this.horizontalVelocity = -this.horizontalVelocity;
			}
			
			this.spritePos.X = (float)(this.spritePos.X + gameTime.ElapsedGameTime.TotalSeconds * this.horizontalVelocity);
			
			base.Update(gameTime);
		}
		
		public override void Draw (GameTime gameTime) {
			base.Draw (gameTime);
			
			// Ends the shared SpriteBatch, which CloverGame begins with the camera matrix before
			// drawing components, then draws the sprite in its own batch with no transform.
			this.spriteBatch.End();
			
			this.spriteBatch.Begin();
			this.spriteBatch.Draw (this.sprite, this.spritePos, Color.White);
			this.spriteBatch.End();
		}
	}
}
