/*
 * Counts Draw calls per second of game time and shows the last full second's count as text with a
 * one-pixel shadow at the top-left of the camera's viewable area. Draw calls DrawString on the
 * shared SpriteBatch service without Begin or End, so it depends on the game having begun that
 * batch around component drawing.
 */
using System;
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CommonLibrary {
	public class FrameRateCounter : DrawableGameComponent {
		private Camera         camera;
        private ContentManager content;
		private SpriteBatch    spriteBatch;
		private SpriteFont     spriteFont;

		/// <summary>
		/// frameRate is the count shown, frameCounter counts draws in the current second, and
		/// elapsedTime accumulates game time towards that second.
		/// </summary>
		int frameRate = 0;
		int frameCounter = 0;
		TimeSpan elapsedTime = TimeSpan.Zero;
		
		public FrameRateCounter(Game game) : base(game){
			this.content = game.Content;
			// Highest draw order, so the counter is drawn after every other component and appears
			// on top.
			DrawOrder = Int32.MaxValue;
		}
		
		public override void Initialize(){
			base.Initialize();
			this.camera = (Camera) Game.Services.GetService (typeof (Camera));
		}

		protected override void LoadGraphicsContent(bool loadAllContent){
		    if(loadAllContent){
		        this.spriteBatch = (SpriteBatch    ) Game.Services.GetService (typeof (SpriteBatch));
		        this.spriteFont  = content.Load<SpriteFont>("score");
		    }
		}
		
		protected override void UnloadGraphicsContent(bool unloadAllContent){
		    if(unloadAllContent)
		        this.content.Unload();
		}
		
		public override void Update(GameTime gameTime){
			elapsedTime += gameTime.ElapsedGameTime;

			// Subtracting one second instead of resetting keeps the overshoot: an accumulated 1.01
			// s publishes the count and carries 0.01 s into the next second.
			if (elapsedTime > TimeSpan.FromSeconds(1)){
				elapsedTime -= TimeSpan.FromSeconds(1);
				frameRate = frameCounter;
				frameCounter = 0;
			}
		}
		
		public override void Draw(GameTime gameTime){
			frameCounter++;
			
		    // The leading newlines and spaces push the text down and to the right from the
		    // viewable area's corner.
		    string fps = string.Format("\n\n\n\n\n                                                            fps: {0}", frameRate);
		    Vector2 pos1, pos2;
			pos1 = new Vector2(this.camera.getViewableArea().Left, this.camera.getViewableArea().Top);
			pos2 = new Vector2(this.camera.getViewableArea().Left + 1, this.camera.getViewableArea().Top + 1);
			
			// The black copy at the corner is drawn first and the white copy one pixel down and
			// right over it, which leaves a dark shadow edge.
			this.spriteBatch.DrawString(this.spriteFont, fps, pos1, Color.Black);
			this.spriteBatch.DrawString(this.spriteFont, fps, pos2, Color.White);
		}
	}
}
