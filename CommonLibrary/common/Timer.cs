using System;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// Counts a duration while it runs. Each update while running calls OnUpdate; the update that
	/// reaches the duration stops the timer and then calls OnFinish (either may be null), which may
	/// reset and start it again. A finished timer stays finished, even stopped, until Reset.
	/// </summary>
	public class Timer : GameComponent
	{
		private readonly int duration;
		private double elapsed;
		private bool running;

		/// <param name="durationMs">The duration, copied: it cannot change later.</param>
		public Timer(int durationMs, EventHandler onUpdate, EventHandler onFinish, Game game)
			: base(game)
		{
			this.duration = durationMs;
			this.OnUpdate = onUpdate;
			this.OnFinish = onFinish;
		}

		public Timer(int durationMs, Game game)
			: this(durationMs, null, null, game)
		{
		}

		public EventHandler OnUpdate { get; set; }

		public EventHandler OnFinish { get; set; }

		/// <summary>
		/// Runs on from where it is.
		/// </summary>
		public void Start()
		{
			this.running = true;
		}

		/// <summary>
		/// Stops where it is.
		/// </summary>
		public void Stop()
		{
			this.running = false;
		}

		/// <summary>
		/// Stops and goes back to the start.
		/// </summary>
		public void Reset()
		{
			this.running = false;
			this.elapsed = 0;
		}

		public override void Update(GameTime gameTime)
		{
			if (!this.running)
			{
				return;
			}

			this.elapsed = Math.Min(this.elapsed + gameTime.ElapsedGameTime.TotalMilliseconds, this.duration);
			if (this.OnUpdate != null)
			{
				this.OnUpdate(this, EventArgs.Empty);
			}

			if (this.Finished() && this.running)
			{
				this.running = false;
				if (this.OnFinish != null)
				{
					this.OnFinish(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// How far through it is, from 0 to 1.
		/// </summary>
		public float PercentComplete()
		{
			return this.duration <= 0 ? 1f : (float)(this.elapsed / this.duration);
		}

		/// <summary>
		/// How much is left, from 1 to 0.
		/// </summary>
		public float PercentCompleteInverse()
		{
			return 1f - this.PercentComplete();
		}

		public bool Finished()
		{
			return this.elapsed >= this.duration;
		}

		public bool IsRunning()
		{
			return this.running;
		}
	}
}
