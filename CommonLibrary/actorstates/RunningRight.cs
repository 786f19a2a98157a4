using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Running to the right, from the actor's speed (that of the walk it follows) or from the given speed.
	/// </summary>
	public class RunningRight : Running
	{
		public RunningRight(Actor actor, float magnitude) : this(actor, magnitude, System.Math.Abs(actor.Velocity.X))
		{
		}

		public RunningRight(Actor actor, float magnitude, float initialSpeed) : base(actor, magnitude, 1, initialSpeed)
		{
		}
	}
}
