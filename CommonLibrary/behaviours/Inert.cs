using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CommonLibrary.behaviours
{
	/// <summary>
	/// Keeps the actor where it is: nothing moves it, not even gravity. The player is neither
	/// drawn nor steered while inert.
	/// </summary>
	public class Inert : Behaviour
	{
		protected override void doActualUpdate(GameTime gameTime)
		{
		}
	}
}
