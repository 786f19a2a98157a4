using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CloverLibrary.Actors
{
	/// <summary>
	/// A sprite for Swift movement.
	/// </summary>
	public class SwiftEffectSprite : EffectSprite
	{
		/// <summary>
		/// Pulser.
		/// </summary>
		private readonly SinePulser pulser;

		/// <summary>
		/// Initialises a new SwiftEffectSprite object.
		/// </summary>
		/// <param name="game">The game object</param>
		public SwiftEffectSprite(Game game)
			  : base(game)
		 {
		 // The pulser gives the vertical sway; its value is used as if it stays between 0 and 1.
		 pulser = new SinePulser(game, 5000, 0.5f);

		 // The same two frames repeat three times with different hold times, so the pause between
		 // flaps changes over one cycle.
		 List<Rectangle> frames = new List<Rectangle>();
			frames.Add(new Rectangle(1, 1, 21, 36));
			frames.Add(new Rectangle(22, 1, 20, 36));

			frames.Add(new Rectangle(1, 1, 21, 36));
			frames.Add(new Rectangle(22, 1, 20, 36));

			frames.Add(new Rectangle(1, 1, 21, 36));
			frames.Add(new Rectangle(22, 1, 20, 36));

			List<long> durations = new List<long>();
			// Each duration is in the same order as the frames above; the two lists must stay the
			// same length.
			durations.Add(50);
			durations.Add(1000);

			durations.Add(50);
			durations.Add(250);

			durations.Add(50);
			durations.Add(3000);

		 this.Animation = new Animation();
		 this.Animation.FlipForLeft = true;
		 this.Animation.FrameDurations = durations;
		 this.Animation.Frames = frames;
		 this.Animation.StateName = "Default";
		 }

		/// <summary>
		/// It moves at 400 pixels per second
		/// </summary>
		public const float VELOCITY_MAX = 400f;

		/// <summary>
		/// Going left
		/// </summary>
		public bool GoingLeft { get; set; }

		/// <summary>
		/// Updates this sprite.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		public override void Update(GameTime gameTime)
		{
			this.pulser.Update(gameTime);

			float maxVelocity = SwiftEffectSprite.VELOCITY_MAX;
			if (this.GoingLeft)
			{
				maxVelocity = -maxVelocity;
			}

			// Vertical speed is (0.5 - pulse) * 200, so a pulse from 0 to 1 sweeps it between +100
			// and -100 pixels per second.
			this.Velocity = new Vector2(maxVelocity, (float)((1f-this.pulser.getValue()-0.5)*SwiftEffectSprite.VELOCITY_MAX*0.5));
			// The extra 90 degrees turns the sprite to face its horizontal flight rather than
			// straight down.
			this.Rotation = MathHelper.ToDegrees((float)Math.Atan2(-this.Velocity.X, this.Velocity.Y)) + 90;
			// The velocity is set before the base update so the base update moves the sprite with
			// this frame's values.
			base.Update( gameTime);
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
			bool isFinished = false;
			if (this.GoingLeft)
			{
				// When going left the sprite ends only once its whole texture width is past the
				// left edge, so it does not vanish while part of it is still on screen.
				isFinished = this.Position.X < this.camera.getViewableArea().Left - this.Texture.Width;
			}
			else
			{
				isFinished = this.Position.X > this.camera.getViewableArea().Right;
			}
			return isFinished;
		}
	}
}
