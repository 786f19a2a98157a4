// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.RenderTarget2D.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// 2D render target; GetTexture gives what was drawn on it. Unless made with PreserveContents, setting it as the
	/// target discards what it held.
	/// </summary>
	public class RenderTarget2D : RenderTarget
	{
		internal readonly bool preserve;

		public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality)
		{
			Width = width;
			Height = height;
			Format = format;
		}

		public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, MultiSampleType multiSampleType, int multiSampleQuality, RenderTargetUsage usage) : this(graphicsDevice, width, height, numberLevels, format, multiSampleType, multiSampleQuality)
		{
			preserve = usage == RenderTargetUsage.PreserveContents;
		}

		public int Width { get; private set; }

		public int Height { get; private set; }

		public SurfaceFormat Format { get; private set; }

		/// <summary>A texture of the target's size holding what is drawn on it now; later drawing does not change it.</summary>
		public Texture2D GetTexture()
		{
			return new Texture2D(null, Width, Height) { text = new List<string>(surface.Text) };
		}
	}
}
