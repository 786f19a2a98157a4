// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.Viewport.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The area drawn to: the whole back buffer.
	/// </summary>
	public struct Viewport
	{
		public int Width { get; set; }

		public int Height { get; set; }
	}
}
