using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Falling, after a jump or off an edge, until the actor's behaviour lands it on terrain and
	/// puts it back to Standing.
	/// </summary>
	public class Falling : MovesWithInertia
	{
		public Falling(Actor actor) : base(actor)
		{
		}
	}
}
