using Microsoft.Xna.Framework;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// Sends the actor off at Velocity, after which it falls under gravity and stops where it
	/// lands.
	/// </summary>
	public class BouncedOff : AffectedByGravity
	{
		/// <summary>
		/// The velocity, in pixels per second, given to the actor at its next update; zero once
		/// given.
		/// </summary>
		public Vector2 Velocity { get; set; }

		protected override void doActualUpdate(GameTime gameTime)
		{
			if (Velocity != Vector2.Zero)
			{
				Actor.Velocity = Velocity;
				Velocity = Vector2.Zero;
			}

			base.doActualUpdate(gameTime);
		}
	}
}
