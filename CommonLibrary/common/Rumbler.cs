using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CommonLibrary.common
{
	/// <summary>
	/// Plays a scene's vibrations on the primary pad. Each update moves the vibrations on, drops the
	/// finished ones, and runs each motor at the strongest strength asked of it; nothing vibrates
	/// while the rumble setting is off or while paused.
	/// </summary>
	public class Rumbler : GameComponent
	{
		private readonly List<Rumblation> events = new List<Rumblation>();
		private bool paused;
		private bool vibrating;

		public Rumbler(Game game)
			: base(game)
		{
		}

		public void addEvent(Rumblation rumblation)
		{
			this.events.Add(rumblation);
		}

		public override void Update(GameTime gameTime)
		{
			if (this.paused)
			{
				return;
			}

			float left = 0;
			float right = 0;
			foreach (Rumblation rumblation in this.events)
			{
				rumblation.update(gameTime);
				if (!rumblation.isFinished())
				{
					left = Math.Max(left, rumblation.Left);
					right = Math.Max(right, rumblation.Right);
				}
			}

			this.events.RemoveAll(rumblation => rumblation.isFinished());
			if (!Settings.getInstance().State.Rumble)
			{
				left = 0;
				right = 0;
			}

			this.vibrate(left, right);
		}

		/// <summary>
		/// Ends every vibration.
		/// </summary>
		public void stopAll()
		{
			this.events.Clear();
			this.vibrate(0, 0);
		}

		/// <summary>
		/// Holds the vibrations where they are and stills the pad.
		/// </summary>
		public void pause()
		{
			this.paused = true;
			this.vibrate(0, 0);
		}

		public void resume()
		{
			this.paused = false;
		}

		/// <summary>
		/// Sets the motors; a still pad is not told again to be still.
		/// </summary>
		private void vibrate(float left, float right)
		{
			if (this.vibrating || left > 0 || right > 0)
			{
				GamePad.SetVibration(ControllerChange.StaticPlayerIndex(), left, right);
				this.vibrating = left > 0 || right > 0;
			}
		}
	}
}
