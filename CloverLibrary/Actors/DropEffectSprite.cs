using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CommonLibrary.common;
using System;

namespace CloverLibrary.Actors
{
	/// <summary>
	/// A sprite for falling effects.
	/// </summary>
	public class DropEffectSprite : EffectSprite
	{
	   /// <summary>
		/// It accelerates downwards at 1350 pixels per second per second
		/// </summary>
		public const float GRAVITY = 1350f;

		/// <summary>
		/// Initialises a new DropEffectSprite object.
		/// </summary>
		/// <param name="game">The game object</param>
		public DropEffectSprite(Game game)
			  : base(game)
		 {
			  // Every falling sprite starts flipped horizontally.
			  this.SpriteEffect = SpriteEffects.FlipHorizontally;
		 }

		/// <summary>
		/// Updates this sprite.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		public override void Update(GameTime gameTime)
		{
		 base.Update(gameTime);
		 // Gravity is added per second of game time; in a 1/60 s frame the downward speed grows by
		 // 22.5 pixels per second.
		 this.Velocity = new Vector2(this.Velocity.X, this.Velocity.Y + (DropEffectSprite.GRAVITY * (float)gameTime.ElapsedGameTime.TotalSeconds));
		 // Turns the sprite to face along its velocity; a sprite falling straight down gives
		 // Atan2(0, v) = 0 degrees.
		 this.Rotation = MathHelper.ToDegrees((float)Math.Atan2(-this.Velocity.X, this.Velocity.Y));
		}

		/// <summary>
		/// Given the current position this returns if the animation has finished or not.
		/// This is only valid for the current frame, so must be called before the position is updated.
		/// An interesting example is AttackSprites, which are alive until they finish their
		/// animation, travel to much or hit a wall.
		/// </summary>
		/// <returns>True if the thing has finished, false otherwise</returns>
		protected override bool isFinished()
		{
		 // The sprite ends once it passes EndYPoint; with screen y growing downwards that means
		 // once it falls below that line.
		 return (this.Position.Y > this.EndYPoint);
		}

		/// <summary>
		/// Gets or sets the y co-ordinate at which to stop rendering this sprite.
		/// </summary>
		public float EndYPoint { get; set; }
	}
}
