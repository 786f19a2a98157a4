namespace CommonLibrary.scenes
{
	/// <summary>
	/// Marks a scene that is drawn above the paper layer rather than below it.
	/// </summary>
	public interface DrawAbovePaper
	{
	}
}
