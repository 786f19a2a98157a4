using CommonLibrary.actors;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// A fixed thing on a map that the player can meet but not carry, such as a door or a sign. It reacts
	/// through the handler lists every actor has.
	/// </summary>
	public class TerrainFeature : Actor
	{
		public TerrainFeature() : base()
		{
		}
	}
}
