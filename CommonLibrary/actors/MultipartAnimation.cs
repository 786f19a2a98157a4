using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using CommonLibrary.common;

namespace CommonLibrary.actors
{
	/// <summary>
	/// An animation of the parts of a multipart actor: its frames are FrameDurations long, and in
	/// each the parts are turned and moved as their PartAnimations say. It keeps its own frame,
	/// as its Frames (source rectangles) are not used; like every animation it loops, and a frame
	/// without a duration stays.
	/// </summary>
	public class MultipartAnimation : Animation
	{
		private int frameIndex;
		private double frameElapsed;

		public MultipartAnimation()
		{
			PartAnimations = new Dictionary<string, PartAnimation>();
		}

		/// <summary>
		/// The part animations by part name.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, PartAnimation> PartAnimations { get; set; }

		/// <summary>
		/// PartAnimations for saves, found again by their Name on load.
		/// </summary>
		public PartAnimation[] PartAnimationList
		{
			get
			{
				return new List<PartAnimation>(PartAnimations.Values).ToArray();
			}
			set
			{
				PartAnimations = new Dictionary<string, PartAnimation>();
				foreach (PartAnimation part in value)
				{
					PartAnimations[part.Name] = part;
				}
			}
		}

		public int getFrameIndex()
		{
			return frameIndex;
		}

		public override void update(GameTime gameTime)
		{
			frameElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
			while (FrameDurations != null && frameIndex < FrameDurations.Count && FrameDurations[frameIndex] > 0
				&& frameElapsed >= FrameDurations[frameIndex])
			{
				frameElapsed -= FrameDurations[frameIndex];
				frameIndex = (frameIndex + 1) % FrameDurations.Count;
			}
		}
	}
}
