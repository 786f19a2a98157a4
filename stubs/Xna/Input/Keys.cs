// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.Keys (the keys the game reads, with XNA's values).
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>Keyboard keys.</summary>
	public enum Keys
	{
		Tab = 9,
		Enter = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Left = 37,
		Up = 38,
		Right = 39,
		Down = 40,
		A = 65,
		B = 66,
		D = 68,
		S = 83,
		W = 87,
		LeftControl = 162,
		RightControl = 163
	}
}
