/*
 * Leaf sprite whose drift and tilt follow a 4000 ms sine pulser, and which finishes once it falls
 * below the camera's view.
 */
using CommonLibrary.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CloverLibrary.Actors
{
	public class LeafEffectSprite : EffectSprite
	{
		public const float ROTATION_MAX = 30;
		public const float VELOCITY_MAX = 100;

		private readonly SinePulser pulser;

		public LeafEffectSprite( Game game)
			: base( game)
		{
			this.pulser = new SinePulser(game, 4000, 0.5f);
		}


		public override void Update(GameTime gameTime)
		{
			this.pulser.Update(gameTime);

			// A pulser value of 0.5 gives a velocity of (50, 75) and a rotation of 0; each unit of
			// the value adds 200 to X and 60 to rotation.
			this.Velocity = new Vector2(
				(this.pulser.getValue() * 200) -50, 75);
			this.Rotation = this.pulser.getValue() * 60 - ROTATION_MAX;
			
			base.Update(gameTime);
		}

		protected override bool isFinished()
		{
			return (this.Position.Y > this.camera.getViewableArea().Bottom);
		}
	}
}
