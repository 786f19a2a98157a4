// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GameTime.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Time of one tick of the game loop.
	/// </summary>
	public class GameTime
	{
		/// <summary>XNA 3.1's constructor; the stand-in's real and game times are the same, so only the game times are kept.</summary>
		public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
		{
			TotalGameTime = totalGameTime;
			ElapsedGameTime = elapsedGameTime;
		}

		/// <summary>Time since the previous tick.</summary>
		public TimeSpan ElapsedGameTime { get; private set; }

		/// <summary>Time since Game.Run started its loop.</summary>
		public TimeSpan TotalGameTime { get; private set; }
	}
}
