// Stand-in for XNA 3.1: Microsoft.Xna.Framework.PlayerIndex.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The four controller slots, numbered 0 to 3 so they can be looped over.
	/// </summary>
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four
	}
}
