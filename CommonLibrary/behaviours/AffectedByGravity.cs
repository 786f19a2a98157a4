using Microsoft.Xna.Framework;
using CommonLibrary.actorstates;
using CommonLibrary.common;
using CommonLibrary.terrain;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// Moves the actor by its velocity under GRAVITY, against the active map's terrain: terrain
	/// in the way stops it sideways or on its way up, and ground under it stops its fall. On the
	/// ground it also follows steps up and down of up to Map.STEP_HEIGHT. An actor with a state
	/// lands into Standing from Jumping or Falling, and starts Falling from any other state when
	/// nothing holds it up; one without a state simply stops where it lands.
	/// </summary>
	public class AffectedByGravity : Behaviour
	{
		/// <summary>
		/// Pixels per second per second.
		/// </summary>
		public const float GRAVITY = 1350f;

		private bool onGround;

		protected override void doActualUpdate(GameTime gameTime)
		{
			float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
			Map map = MapManager.getInstance().ActiveMap;
			Vector2 velocity = Actor.Velocity + new Vector2(0, GRAVITY * seconds);
			Rectangle bounds = Actor.getUnParallaxedBounds();
			float x = Actor.Position.X + velocity.X * seconds;
			float y = Actor.Position.Y + velocity.Y * seconds;
			bool wasOnGround = onGround;
			onGround = false;

			if (map != null)
			{
				if (map.isBlocked(new Rectangle((int)x, bounds.Y, bounds.Width, bounds.Height)))
				{
					x = Actor.Position.X;
					velocity.X = 0;
				}

				if (velocity.Y < 0)
				{
					if (map.isBlocked(new Rectangle((int)x, (int)y, bounds.Width, bounds.Height)))
					{
						y = Actor.Position.Y;
						velocity.Y = 0;
					}
				}
				else
				{
					int ground = map.getGroundHeight(new Rectangle((int)x, bounds.Y, bounds.Width, bounds.Height));
					float gap = ground - (y + bounds.Height);
					if (gap <= 0 || (wasOnGround && gap <= Map.STEP_HEIGHT))
					{
						y = ground - bounds.Height;
						velocity.Y = 0;
						onGround = true;
					}
				}
			}

			Actor.Position = new Vector2(x, y);
			if (Actor.State == null)
			{
				Actor.Velocity = onGround ? Vector2.Zero : velocity;
				return;
			}

			Actor.Velocity = velocity;
			if (onGround && Actor.State is MovesWithInertia)
			{
				Actor.State = new Standing(Actor);
			}
			else if (!onGround && !(Actor.State is MovesWithInertia))
			{
				Actor.State = new Falling(Actor);
			}
		}
	}
}
