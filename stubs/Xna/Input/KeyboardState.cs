// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.KeyboardState.
using System;

namespace Microsoft.Xna.Framework.Input
{
	/// <summary>The keyboard's state when it was read.</summary>
	public struct KeyboardState
	{
		private readonly Keys[] down;

		internal KeyboardState(Keys[] down)
		{
			this.down = down;
		}

		public bool IsKeyDown(Keys key)
		{
			return down != null && Array.IndexOf(down, key) >= 0;
		}
	}
}
