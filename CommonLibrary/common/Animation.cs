using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// A looping run of frames of a texture: Frames are the source rectangles and FrameDurations
	/// how long each shows, in milliseconds. The frame count is set by the Frames setter, so a list
	/// filled in place (as XmlSerializer does) counts once it is assigned again.
	/// </summary>
	public class Animation
	{
		private List<Rectangle> frames;
		private int frameCount;
		private int currentFrameIndex;
		private double frameElapsed;

		/// <summary>
		/// The state the animation belongs to, e.g. "Walking"; an actor's animations are keyed by it.
		/// </summary>
		public string StateName { get; set; }

		/// <summary>
		/// Whether the frames are drawn flipped while facing left.
		/// </summary>
		public bool FlipForLeft { get; set; }

		public List<Rectangle> Frames
		{
			get
			{
				return this.frames;
			}

			set
			{
				this.frames = value;
				this.frameCount = value == null ? 0 : value.Count;
			}
		}

		public List<long> FrameDurations { get; set; }

		/// <summary>
		/// The source rectangle showing now.
		/// </summary>
		public Rectangle CurrentFrame
		{
			get
			{
				return this.frames[this.currentFrameIndex];
			}
		}

		public void setCurrentFrameIndex(int index)
		{
			this.currentFrameIndex = index;
			this.frameElapsed = 0;
		}

		/// <summary>
		/// Back to the first frame.
		/// </summary>
		public void resetAnimation()
		{
			this.setCurrentFrameIndex(0);
		}

		/// <summary>
		/// Moves on by the time passed, from the last frame back to the first. A frame without a
		/// duration (or of none) stays.
		/// </summary>
		public virtual void update(GameTime gameTime)
		{
			this.frameElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
			while (this.frameCount > 0 && this.FrameDurations != null && this.currentFrameIndex < this.FrameDurations.Count
				&& this.FrameDurations[this.currentFrameIndex] > 0 && this.frameElapsed >= this.FrameDurations[this.currentFrameIndex])
			{
				this.frameElapsed -= this.FrameDurations[this.currentFrameIndex];
				this.currentFrameIndex = (this.currentFrameIndex + 1) % this.frameCount;
			}
		}
	}
}
