using Microsoft.Xna.Framework;
using CommonLibrary.actors;
using CommonLibrary.common;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// The actor uses something and stands still meanwhile. A Using that ends by itself goes
	/// back to Standing when its time is up: the given duration, else the length of the actor's
	/// Using animation (DEFAULT_DURATION without one). One that does not end by itself lasts
	/// until another state replaces it.
	/// </summary>
	public class Using : ActorState
	{
		public const int DEFAULT_DURATION = 500;

		private readonly bool endsByItself;
		private double duration = -1;
		private double elapsed;

		public Using(Actor actor) : this(actor, true)
		{
		}

		public Using(Actor actor, bool endsByItself) : base(actor)
		{
			this.endsByItself = endsByItself;
		}

		/// <param name="duration">Milliseconds until the actor goes back to Standing.</param>
		public Using(Actor actor, int duration) : this(actor, true)
		{
			this.duration = duration;
		}

		public override void update(GameTime gameTime)
		{
			slowDown(gameTime);
			if (!endsByItself)
			{
				return;
			}

			if (duration < 0)
			{
				duration = 0;
				Animation animation = Actor.getCurrentAnimation();
				if (animation != null && animation.FrameDurations != null)
				{
					foreach (long frameDuration in animation.FrameDurations)
					{
						duration += frameDuration;
					}
				}
				if (duration == 0)
				{
					duration = DEFAULT_DURATION;
				}
			}

			elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
			if (elapsed >= duration)
			{
				Actor.State = new Standing(Actor);
			}
		}
	}
}
