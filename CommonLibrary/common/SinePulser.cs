using System;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// A value that swings smoothly up and down around 0.5 along a sine wave, one cycle per period.
	/// The amplitude is how far it swings each way: the default 0.5 gives values from 0 to 1.
	/// It starts at 0.5 going up, and moves on as it is updated.
	/// </summary>
	public class SinePulser : GameComponent
	{
		private const float DEFAULT_AMPLITUDE = 0.5f;

		private readonly int period;
		private readonly float amplitude;
		private double elapsed;

		public SinePulser(Game game, int periodMs)
			: this(game, periodMs, DEFAULT_AMPLITUDE)
		{
		}

		public SinePulser(Game game, int periodMs, float amplitude)
			: base(game)
		{
			this.period = periodMs;
			this.amplitude = amplitude;
		}

		public override void Update(GameTime gameTime)
		{
			this.elapsed = (this.elapsed + gameTime.ElapsedGameTime.TotalMilliseconds) % this.period;
		}

		public float getValue()
		{
			return 0.5f + this.amplitude * (float)Math.Sin(2 * Math.PI * this.elapsed / this.period);
		}
	}
}
