using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CommonLibrary.common
{
	/// <summary>
	/// Reads an Animation: StateName (a string line), FlipForLeft (true or false), then Frames by
	/// ReadObject (a List of Rectangle) and FrameDurations by ReadObject (a List of long).
	/// </summary>
	public class AnimationContentReader : ContentTypeReader<Animation>
	{
		protected override Animation Read(ContentReader input, Animation existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new Animation();
			}

			populateInstance(input, existingInstance);
			return existingInstance;
		}

		/// <summary>
		/// Reads the Animation fields, for the readers of Animation's subclasses too.
		/// </summary>
		public static void populateInstance(ContentReader input, Animation animation)
		{
			animation.StateName = input.ReadString();
			animation.FlipForLeft = input.ReadBoolean();
			animation.Frames = input.ReadObject<List<Rectangle>>();
			animation.FrameDurations = input.ReadObject<List<long>>();
		}
	}
}
