using System;
using Microsoft.Xna.Framework;
using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// In the air: the actor keeps its horizontal speed. inertia is the steering push, in pixels
	/// per second per second, that the player's input builds up (the movement scheme adds to it
	/// every frame a direction is held and clears it on release); it changes the horizontal
	/// speed within plus or minus MaxXSpeed. Gravity and landing are the behaviour's.
	/// </summary>
	public abstract class MovesWithInertia : ActorState
	{
		public Vector2 inertia;

		protected MovesWithInertia(Actor actor) : base(actor)
		{
			MaxXSpeed = Math.Max(actor.WalkSpeed, Math.Abs(actor.Velocity.X));
		}

		/// <summary>
		/// The fastest the actor may move sideways in the air; by default its walk speed, or its
		/// speed when it left the ground if that was faster.
		/// </summary>
		public float MaxXSpeed { get; set; }

		public override void update(GameTime gameTime)
		{
			float vx = Actor.Velocity.X + inertia.X * (float)gameTime.ElapsedGameTime.TotalSeconds;
			Actor.Velocity = new Vector2(MathHelper.Clamp(vx, -MaxXSpeed, MaxXSpeed), Actor.Velocity.Y);
		}
	}
}
