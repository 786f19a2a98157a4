using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.terrain
{
	/// <summary>
	/// Reads the fields a Collectable adds to an actor, after ActorContentReader has read the actor's:
	/// PickupSound (string), DropSound (string), each a cue name or an empty line for none.
	/// </summary>
	public static class CollectableContentReader
	{
		public static void populateInstance(ContentReader input, Collectable collectable)
		{
			collectable.PickupSound = input.ReadString();
			collectable.DropSound = input.ReadString();
		}
	}
}
