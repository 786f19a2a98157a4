using Microsoft.Xna.Framework;
using CommonLibrary.actors;

namespace CommonLibrary.actorstates
{
	/// <summary>
	/// Standing still: the actor comes to rest. Landing from a jump or a fall ends here.
	/// </summary>
	public class Standing : ActorState
	{
		public Standing(Actor actor) : base(actor)
		{
		}

		public override void update(GameTime gameTime)
		{
			slowDown(gameTime);
		}
	}
}
