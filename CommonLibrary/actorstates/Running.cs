using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Walking at up to RUN_FACTOR times the walk speed. It is a Walking, so letting go of the
	/// direction stops a run as it stops a walk.
	/// </summary>
	public abstract class Running : Walking
	{
		public const float RUN_FACTOR = 2f;

		protected Running(Actor actor, float magnitude, int direction, float initialSpeed)
			: base(actor, magnitude, direction, initialSpeed)
		{
		}

		protected override float getTopSpeed()
		{
			return RUN_FACTOR * base.getTopSpeed();
		}
	}
}
