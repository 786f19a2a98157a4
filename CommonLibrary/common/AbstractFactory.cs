namespace CommonLibrary.common
{
	/// <summary>
	/// Builds the game's own kinds of the engine's types. The game sets its factory first thing
	/// (CommonGame.instantiateFactory), so the engine's singletons can use it.
	/// </summary>
	public abstract class AbstractFactory
	{
		/// <summary>
		/// A new settings state of the game's own kind, holding its defaults.
		/// </summary>
		public abstract AbstractSettingsState newSettingsState();
	}
}
