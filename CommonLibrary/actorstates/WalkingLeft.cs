using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Walking to the left.
	/// </summary>
	public class WalkingLeft : Walking
	{
		public WalkingLeft(Actor actor, float magnitude) : base(actor, magnitude, -1, 0)
		{
		}
	}
}
