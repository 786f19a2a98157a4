using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Running to the left, from rest or from the given speed.
	/// </summary>
	public class RunningLeft : Running
	{
		public RunningLeft(Actor actor, float magnitude) : this(actor, magnitude, 0)
		{
		}

		public RunningLeft(Actor actor, float magnitude, float initialSpeed) : base(actor, magnitude, -1, initialSpeed)
		{
		}
	}
}
