namespace CommonLibrary.actors
{
	/// <summary>
	/// A character on a map that the player can meet, such as a villager or a guard.
	/// </summary>
	public abstract class AbstractNonPlayerCharacter : Actor
	{
		public AbstractNonPlayerCharacter() : base()
		{
		}
	}
}
