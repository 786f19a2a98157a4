namespace CommonLibrary.common
{
	/// <summary>
	/// Named by a using alias of the pause scene, which uses nothing of it.
	/// </summary>
	public class Path
	{
	}
}
