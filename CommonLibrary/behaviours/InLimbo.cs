using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// The behaviour of an actor out of the world, such as an item held in the bag: nothing moves
	/// it.
	/// </summary>
	public class InLimbo : Behaviour
	{
		protected override void doActualUpdate(GameTime gameTime)
		{
		}
	}
}
