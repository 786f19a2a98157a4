// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.GraphicsAdapter.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The display: a 1280x720 desktop.
	/// </summary>
	public class GraphicsAdapter
	{
		private static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

		private GraphicsAdapter()
		{
		}

		public static GraphicsAdapter DefaultAdapter
		{
			get { return defaultAdapter; }
		}

		/// <summary>1280x720, Color.</summary>
		public DisplayMode CurrentDisplayMode
		{
			get { return new DisplayMode { Width = 1280, Height = 720, Format = SurfaceFormat.Color }; }
		}
	}
}
