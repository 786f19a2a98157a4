namespace CommonLibrary.common
{
	/// <summary>
	/// The settings every game has. The game's subclass adds its own; the whole state is saved and
	/// loaded with XmlSerializer, so every setting is a public read/write property.
	/// </summary>
	public abstract class AbstractSettingsState
	{
		/// <summary>
		/// Music volume, 0 to 1.
		/// </summary>
		public float MusicVolume { get; set; }

		/// <summary>
		/// Sound effects volume, 0 to 1. Callers give it to each effect cue as its "Volume" variable.
		/// </summary>
		public float EffectsVolume { get; set; }

		/// <summary>
		/// Whether the pad vibrates.
		/// </summary>
		public bool Rumble { get; set; }
	}
}
