/*
 * Rumble pattern whose motor strengths follow the active player's trouble level. It stays running
 * until that level drops to zero.
 */
using CloverLibrary.Actors;
using CommonLibrary.common;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace CommonLibrary.common
{
	public class TroubleRumblation: Rumblation
	{
		public TroubleRumblation( List<float> stateLeft,  List<float> stateRight,  List<long> durations)
			: base( stateLeft,  stateRight,  durations)
		{
		}

		public override void doSpecificUpdate( GameTime gameTime)
		{
			// A left-state entry of exactly 1.0 marks an "on" step; any other value silences both
			// motors.
			if (this.rumbleStateLeft[this.currentStateIndex] == 1.0f)
			{
				// Left stays weak: a trouble ratio of 0.5 gives Left 0.2 (clamped) and Right 0.5.
				this.Left = MathHelper.Clamp(
					((CloverPlayer)MapManager.getInstance().ActiveMap.Player).TroubleLevel / CloverPlayer.MAX_TROUBLE_LEVEL,
					0, 0.2f);
				this.Right = ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).TroubleLevel / CloverPlayer.MAX_TROUBLE_LEVEL;
			}
			else
			{
				this.Left = 0;
				this.Right = 0;
			}
		}

		protected override void checkFinished( GameTime gameTime)
		{
			// Ends only once trouble reaches 0.
			if (((CloverPlayer)MapManager.getInstance().ActiveMap.Player).TroubleLevel == 0)
			{
				this.finished = true;
			}
		}
	}
}
