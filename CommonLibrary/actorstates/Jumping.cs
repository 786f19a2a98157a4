using Microsoft.Xna.Framework;
using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Rising from a jump: the actor leaves the ground at JUMP_SPEED and, once gravity has
	/// stopped its rise, falls with the same steering and speed limit.
	/// </summary>
	public class Jumping : MovesWithInertia
	{
		public const float JUMP_SPEED = 700f;

		public Jumping(Actor actor) : base(actor)
		{
			actor.Velocity = new Vector2(actor.Velocity.X, -JUMP_SPEED);
		}

		public override void update(GameTime gameTime)
		{
			base.update(gameTime);
			if (Actor.Velocity.Y >= 0)
			{
				Actor.State = new Falling(Actor) { MaxXSpeed = MaxXSpeed, inertia = inertia };
			}
		}
	}
}
