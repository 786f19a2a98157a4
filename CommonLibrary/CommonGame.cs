using CommonLibrary.common;
using Microsoft.Xna.Framework;

namespace CommonLibrary
{
	/// <summary>
	/// Base of the game root. The subclass sets the factory first thing in its constructor
	/// (instantiateFactory); it is kept statically so that singletons with no Game reference, such
	/// as Settings, can build the game's own types through it.
	/// </summary>
	public abstract class CommonGame : Game
	{
		/// <summary>
		/// The game's factory, set by instantiateFactory.
		/// </summary>
		protected static AbstractFactory factory;

		/// <summary>
		/// Sets factory to the game's concrete factory.
		/// </summary>
		protected abstract void instantiateFactory();

		/// <summary>
		/// The factory set by the running game, or null before instantiateFactory has run.
		/// </summary>
		public static AbstractFactory getFactory()
		{
			return factory;
		}
	}
}
