using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CommonLibrary.common
{
	/// <summary>
	/// The keyboard and the four pads, read at one moment.
	/// </summary>
	public class ControllerState
	{
		private readonly KeyboardState keyboard;
		private readonly GamePadState[] pads = new GamePadState[4];

		/// <summary>
		/// Reads the keyboard and the pads now.
		/// </summary>
		public ControllerState()
		{
			this.keyboard = Keyboard.GetState();
			for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
			{
				this.pads[(int)index] = GamePad.GetState(index);
			}
		}

		public KeyboardState getKeyboard()
		{
			return this.keyboard;
		}

		public GamePadState getPad(PlayerIndex index)
		{
			return this.pads[(int)index];
		}
	}
}
