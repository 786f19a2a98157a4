using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Running to the right, from rest or from the given speed.
	/// </summary>
	public class RunningRight : Running
	{
		public RunningRight(Actor actor, float magnitude) : this(actor, magnitude, 0)
		{
		}

		public RunningRight(Actor actor, float magnitude, float initialSpeed) : base(actor, magnitude, 1, initialSpeed)
		{
		}
	}
}
