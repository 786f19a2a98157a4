// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.Keyboard.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>The keyboard, fed by <see cref="InputFeed"/>.</summary>
	public static class Keyboard
	{
		public static KeyboardState GetState()
		{
			return InputFeed.keyboard();
		}
	}
}
