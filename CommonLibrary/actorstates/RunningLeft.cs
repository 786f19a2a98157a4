using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Running to the left, from the actor's speed (that of the walk it follows) or from the given speed.
	/// </summary>
	public class RunningLeft : Running
	{
		public RunningLeft(Actor actor, float magnitude) : this(actor, magnitude, System.Math.Abs(actor.Velocity.X))
		{
		}

		public RunningLeft(Actor actor, float magnitude, float initialSpeed) : base(actor, magnitude, -1, initialSpeed)
		{
		}
	}
}
