// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.GamePadState.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>A pad's state when it was read. The thumb sticks always rest at zero.</summary>
	public struct GamePadState
	{
		private readonly bool connected;
		private readonly Buttons down;

		internal GamePadState(bool connected, Buttons down)
		{
			this.connected = connected;
			this.down = down;
		}

		public bool IsConnected
		{
			get { return connected; }
		}

		public GamePadButtons Buttons
		{
			get { return new GamePadButtons(down); }
		}

		public GamePadThumbSticks ThumbSticks
		{
			get { return new GamePadThumbSticks(); }
		}

		public bool IsButtonDown(Buttons button)
		{
			return (down & button) == button;
		}
	}
}
