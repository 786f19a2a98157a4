// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.GamePad.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>The game pads: pad One is connected and fed by <see cref="InputFeed"/>; the others are not connected.</summary>
	public static class GamePad
	{
		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			return InputFeed.pad(playerIndex);
		}

		/// <summary>Sets the pad's motors; nothing can be felt, so this only tells whether the pad is connected.</summary>
		public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			return playerIndex == PlayerIndex.One;
		}
	}
}
