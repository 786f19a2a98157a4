namespace CommonLibrary.common
{
	/// <summary>
	/// Something the ObjectIndex can find by its identifier.
	/// </summary>
	public interface IndexableObject
	{
		string Identifier { get; }
	}
}
