using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CommonLibrary.common
{
	/// <summary>
	/// A pattern of pad vibration, played by a Rumbler. The three lists are read in step: step i
	/// holds the left and right motors at rumbleStateLeft[i] and rumbleStateRight[i] for
	/// durations[i] milliseconds. The pattern repeats until checkFinished says it is over, by
	/// default once it has played through once.
	/// </summary>
	public class Rumblation
	{
		protected List<float> rumbleStateLeft;
		protected List<float> rumbleStateRight;
		protected List<long> durations;

		/// <summary>
		/// The step playing now.
		/// </summary>
		protected int currentStateIndex;

		protected bool finished;

		/// <summary>
		/// Milliseconds played of the current step.
		/// </summary>
		private double stepElapsed;

		/// <summary>
		/// Whether the pattern has played through at least once.
		/// </summary>
		private bool playedThrough;

		public Rumblation(List<float> stateLeft, List<float> stateRight, List<long> durations)
		{
			this.rumbleStateLeft = stateLeft;
			this.rumbleStateRight = stateRight;
			this.durations = durations;
		}

		/// <summary>
		/// Left motor strength now, 0 to 1.
		/// </summary>
		public float Left { get; protected set; }

		/// <summary>
		/// Right motor strength now, 0 to 1.
		/// </summary>
		public float Right { get; protected set; }

		public bool isFinished()
		{
			return this.finished;
		}

		/// <summary>
		/// Moves through the steps by the time passed, checks whether the pattern is over, and if
		/// not sets the motors for the current step.
		/// </summary>
		public void update(GameTime gameTime)
		{
			this.stepElapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
			while (this.stepElapsed >= this.durations[this.currentStateIndex])
			{
				this.stepElapsed -= this.durations[this.currentStateIndex];
				this.currentStateIndex = (this.currentStateIndex + 1) % this.durations.Count;
				if (this.currentStateIndex == 0)
				{
					this.playedThrough = true;
				}
			}

			this.checkFinished(gameTime);
			if (!this.finished)
			{
				this.doSpecificUpdate(gameTime);
			}
		}

		/// <summary>
		/// Sets Left and Right for the current step.
		/// </summary>
		public virtual void doSpecificUpdate(GameTime gameTime)
		{
			this.Left = this.rumbleStateLeft[this.currentStateIndex];
			this.Right = this.rumbleStateRight[this.currentStateIndex];
		}

		/// <summary>
		/// Sets finished once the pattern has played through.
		/// </summary>
		protected virtual void checkFinished(GameTime gameTime)
		{
			this.finished = this.playedThrough;
		}
	}
}
