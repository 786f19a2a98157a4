namespace CommonLibrary.actors
{
	/// <summary>
	/// The actor the player controls; a map holds at most one, as its Player.
	/// </summary>
	public abstract class AbstractPlayer : Actor
	{
		public AbstractPlayer() : base()
		{
		}
	}
}
