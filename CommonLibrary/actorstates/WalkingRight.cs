using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Walking to the right.
	/// </summary>
	public class WalkingRight : Walking
	{
		public WalkingRight(Actor actor, float magnitude) : base(actor, magnitude, 1, 0)
		{
		}
	}
}
