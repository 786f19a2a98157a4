using System;
using Microsoft.Xna.Framework;
using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Moving along the ground in one direction. The speed starts at the initial speed and rises
	/// by ACCELERATION to the top speed, the actor's WalkSpeed times the magnitude the player
	/// gives (a stick's tilt, or 1 for a key).
	/// </summary>
	public abstract class Walking : ActorState
	{
		public const float ACCELERATION = 1500f;

		private readonly int direction;
		private float speed;

		/// <param name="direction">-1 for left, 1 for right.</param>
		protected Walking(Actor actor, float magnitude, int direction, float initialSpeed) : base(actor)
		{
			Magnitude = magnitude;
			this.direction = direction;
			speed = initialSpeed;
		}

		/// <summary>
		/// The player's horizontal input, -1 to 1; only its size counts.
		/// </summary>
		public float Magnitude { get; set; }

		public bool isAtTopSpeed()
		{
			return speed >= getTopSpeed();
		}

		protected virtual float getTopSpeed()
		{
			return Actor.WalkSpeed * Math.Abs(Magnitude);
		}

		public override void update(GameTime gameTime)
		{
			float top = getTopSpeed();
			speed = speed < top ? Math.Min(speed + ACCELERATION * (float)gameTime.ElapsedGameTime.TotalSeconds, top) : top;
			Actor.Velocity = new Vector2(direction * speed, Actor.Velocity.Y);
		}
	}
}
