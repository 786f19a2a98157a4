namespace CommonLibrary.actions.details
{
	/// <summary>
	/// Placeholder: the game imports this namespace but uses no type from it.
	/// </summary>
	public class DetailsPlaceholder
	{
	}
}
