// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.Buttons (the buttons the game reads, with XNA's values).
using System;

namespace Microsoft.Xna.Framework.Input
{
	/// <summary>Game pad buttons, as flags.</summary>
	[Flags]
	public enum Buttons
	{
		DPadUp = 1,
		DPadDown = 2,
		DPadLeft = 4,
		DPadRight = 8,
		Start = 16,
		Back = 32,
		A = 4096,
		B = 8192,
		X = 16384,
		Y = 32768
	}
}
