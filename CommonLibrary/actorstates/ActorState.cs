using System;
using Microsoft.Xna.Framework;
using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// What an actor is doing: standing, walking, jumping and so on. The actor updates its state
	/// every frame before its behaviour; the state sets the actor's horizontal velocity and hands
	/// over to the next state itself. The class name (GetType().Name) is the key of the actor's
	/// animation and sound effect creator for the state. States are not saved.
	/// </summary>
	public abstract class ActorState
	{
		/// <summary>
		/// How fast, in pixels per second per second, an actor that is not walking comes to rest.
		/// </summary>
		public const float FRICTION = 2000f;

		protected ActorState(Actor actor)
		{
			Actor = actor;
		}

		public Actor Actor { get; set; }

		public abstract void update(GameTime gameTime);

		/// <summary>
		/// Slows the actor's horizontal velocity towards zero by FRICTION.
		/// </summary>
		protected void slowDown(GameTime gameTime)
		{
			float vx = Actor.Velocity.X;
			float step = FRICTION * (float)gameTime.ElapsedGameTime.TotalSeconds;
			vx = Math.Abs(vx) <= step ? 0 : vx - Math.Sign(vx) * step;
			Actor.Velocity = new Vector2(vx, Actor.Velocity.Y);
		}
	}
}
