using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// Reads a MultipartAnimation: the Animation fields (AnimationContentReader), the number of
	/// part animations, then for each its part's Name (string), Rotations by ReadObject (a List of
	/// float) and Offsets by ReadObject (a List of Vector2).
	/// </summary>
	public class MultipartAnimationContentReader : ContentTypeReader<MultipartAnimation>
	{
		protected override MultipartAnimation Read(ContentReader input, MultipartAnimation existingInstance)
		{
			if (existingInstance == null)
			{
				existingInstance = new MultipartAnimation();
			}

			AnimationContentReader.populateInstance(input, existingInstance);
			for (int i = input.ReadInt32(); i > 0; i--)
			{
				PartAnimation part = new PartAnimation();
				part.Name = input.ReadString();
				part.Rotations = input.ReadObject<List<float>>();
				part.Offsets = input.ReadObject<List<Vector2>>();
				existingInstance.PartAnimations[part.Name] = part;
			}

			return existingInstance;
		}
	}
}
