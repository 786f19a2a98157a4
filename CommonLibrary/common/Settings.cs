namespace CommonLibrary.common
{
	/// <summary>
	/// The game's settings. The first getInstance builds the settings state through the game's
	/// factory, so State is the game's own kind of state; loading saved settings replaces it.
	/// </summary>
	public class Settings
	{
		private static Settings instance;

		private Settings()
		{
			this.State = CommonGame.getFactory().newSettingsState();
		}

		public static Settings getInstance()
		{
			if (instance == null)
			{
				instance = new Settings();
			}

			return instance;
		}

		public AbstractSettingsState State { get; set; }
	}
}
