namespace CommonLibrary.common
{
	/// <summary>
	/// Makes an actor's sound effect strategy for one state; an actor's creators are keyed by the
	/// state's class name (e.g. "Jumping") and loaded from content, read by each subclass's reader.
	/// </summary>
	public abstract class SoundEffectStrategyCreator
	{
		public abstract SoundEffectStrategy newInstance();
	}
}
