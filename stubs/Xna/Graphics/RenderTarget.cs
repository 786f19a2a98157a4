// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.RenderTarget.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A surface that can be drawn to instead of the back buffer.
	/// </summary>
	public abstract class RenderTarget
	{
		internal readonly Surface surface = new Surface();

		internal RenderTarget()
		{
		}

		public void Dispose()
		{
		}
	}
}
