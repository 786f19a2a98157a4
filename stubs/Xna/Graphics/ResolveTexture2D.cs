// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.ResolveTexture2D.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Texture that GraphicsDevice.ResolveBackBuffer copies the back buffer into.
	/// </summary>
	public class ResolveTexture2D : Texture2D
	{
		public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format) : base(graphicsDevice, width, height)
		{
		}
	}
}
