// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.GamePadButtons.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>The state of a pad's buttons.</summary>
	public struct GamePadButtons
	{
		private readonly Buttons down;

		/// <summary>
		/// Internal here; XNA's GamePadButtons(Buttons) constructor is public.
		/// </summary>
		internal GamePadButtons(Buttons down)
		{
			this.down = down;
		}

		public ButtonState Start
		{
			get { return state(Buttons.Start); }
		}

		public ButtonState Back
		{
			get { return state(Buttons.Back); }
		}

		private ButtonState state(Buttons button)
		{
			return (down & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
		}
	}
}
