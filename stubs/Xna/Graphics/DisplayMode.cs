// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.DisplayMode.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A screen's size and pixel format.
	/// </summary>
	public struct DisplayMode
	{
		public int Width { get; internal set; }

		public int Height { get; internal set; }

		public SurfaceFormat Format { get; internal set; }
	}
}
