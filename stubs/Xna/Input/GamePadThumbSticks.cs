// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.GamePadThumbSticks.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>A pad's thumb sticks; the input script has no sticks, so they rest at zero.</summary>
	public struct GamePadThumbSticks
	{
		public Vector2 Left
		{
			get { return Vector2.Zero; }
		}
	}
}
