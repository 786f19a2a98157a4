using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// Reads the fields a TerrainFeature adds to an actor, after ActorContentReader has read the actor's.
	/// A feature adds none, so nothing follows the actor's fields.
	/// </summary>
	public static class TerrainFeatureContentReader
	{
		public static void populateFeature(ContentReader input, TerrainFeature feature)
		{
		}
	}
}
