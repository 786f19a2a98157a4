using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace CommonLibrary.actors
{
	/// <summary>
	/// One piece of a multipart actor: the Source rectangle of the texture, drawn with its Origin
	/// at Position (from the actor's top-left corner), turned about the Origin.
	/// </summary>
	public class ActorPart
	{
		public string Name { get; set; }

		public Rectangle Source { get; set; }

		public Vector2 Origin { get; set; }

		public Vector2 Position { get; set; }

		/// <summary>
		/// The turn, in degrees, it was last drawn with.
		/// </summary>
		[XmlIgnore]
		public float CurrentRotation { get; set; }
	}
}
