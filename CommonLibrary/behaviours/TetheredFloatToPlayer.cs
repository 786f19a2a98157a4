using Microsoft.Xna.Framework;
using CommonLibrary.actors;
using CommonLibrary.common;
using CommonLibrary.terrain;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// Floats the actor, free of gravity, by its velocity. While the player is within TetherBounds
	/// and not yet met, the actor floats towards the player at its WalkSpeed; otherwise the
	/// subclass moves it about its tether in doIdle.
	/// </summary>
	public abstract class TetheredFloatToPlayer : Behaviour
	{
		/// <summary>
		/// The idle way on, for doIdle to set; its size is a share of the WalkSpeed.
		/// </summary>
		protected Vector2 direction;

		public TetheredFloatToPlayer()
		{
		}

		/// <summary>
		/// The area, in world pixels, the actor keeps to.
		/// </summary>
		public Rectangle TetherBounds { get; set; }

		protected override void doActualUpdate(GameTime gameTime)
		{
			Map map = MapManager.getInstance().ActiveMap;
			Actor player = map == null ? null : map.Player;
			if (player != null && player.getIntersectionBounds().Intersects(TetherBounds)
				&& !player.getIntersectionBounds().Intersects(Actor.getIntersectionBounds()))
			{
				Vector2 toPlayer = player.getCentrePoint() - Actor.getCentrePoint();
				toPlayer.Normalize();
				Actor.Velocity = toPlayer * Actor.WalkSpeed;
			}
			else
			{
				doIdle(gameTime);
			}

			Actor.Position += Actor.Velocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
		}

		/// <summary>
		/// Moves the actor while the player is not being followed.
		/// </summary>
		protected abstract void doIdle(GameTime gameTime);
	}
}
