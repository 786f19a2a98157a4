using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CommonLibrary.actors
{
	/// <summary>
	/// How one part of a multipart actor moves: for each frame of its MultipartAnimation, its turn
	/// in degrees and its offset. A frame past the end of a list leaves the part unturned or in
	/// place.
	/// </summary>
	public class PartAnimation
	{
		/// <summary>
		/// The name of the part it moves.
		/// </summary>
		public string Name { get; set; }

		public List<float> Rotations { get; set; }

		public List<Vector2> Offsets { get; set; }
	}
}
