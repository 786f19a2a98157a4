using System;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// An effect sprite that lives for Duration milliseconds from its start (or last reset).
	/// </summary>
	public class TimeExpiringEffectSprite : EffectSprite
	{
		private double elapsed;

		public TimeExpiringEffectSprite(Game game)
			: base(game)
		{
		}

		/// <summary>
		/// The lifetime, in milliseconds.
		/// </summary>
		public int Duration { get; set; }

		/// <summary>
		/// How much of its life the sprite has lived, from 0 to 1.
		/// </summary>
		public double PercentComplete()
		{
			return this.Duration <= 0 ? 1.0 : Math.Min(1.0, this.elapsed / this.Duration);
		}

		public override void Update(GameTime gameTime)
		{
			if (this.Started)
			{
				this.elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
			}

			base.Update(gameTime);
		}

		protected override bool isFinished()
		{
			return this.elapsed >= this.Duration;
		}

		/// <summary>
		/// Starts the sprite's life over.
		/// </summary>
		public override void reset()
		{
			base.reset();
			this.elapsed = 0;
		}
	}
}
