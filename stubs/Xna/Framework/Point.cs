// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Point.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Integer point; only Rectangle.Center makes one.
	/// </summary>
	public struct Point
	{
		public int X;
		public int Y;
	}
}
