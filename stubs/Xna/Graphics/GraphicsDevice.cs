// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.GraphicsDevice.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The device: a back buffer and the render target drawn to, each keeping only the text on it. Switching from the
	/// back buffer to a render target loses the back buffer's contents, as on the Xbox 360.
	/// </summary>
	public class GraphicsDevice
	{
		/// <summary>The back buffer; Game clears it before each Draw and prints it after.</summary>
		internal readonly Surface backBuffer = new Surface();
		private RenderTarget2D target;

		internal GraphicsDevice(int width, int height)
		{
			PresentationParameters = new PresentationParameters { BackBufferWidth = width, BackBufferHeight = height };
		}

		public PresentationParameters PresentationParameters { get; private set; }

		/// <summary>The whole back buffer.</summary>
		public Viewport Viewport
		{
			get { return new Viewport { Width = PresentationParameters.BackBufferWidth, Height = PresentationParameters.BackBufferHeight }; }
		}

		public DisplayMode DisplayMode
		{
			get { return GraphicsAdapter.DefaultAdapter.CurrentDisplayMode; }
		}

		/// <summary>Never raised: the stand-in's device is never lost.</summary>
		public event EventHandler DeviceReset { add { } remove { } }

		/// <summary>The surface drawn to now.</summary>
		internal Surface current
		{
			get { return target == null ? backBuffer : target.surface; }
		}

		/// <summary>Clears the surface drawn to now.</summary>
		public void Clear(Color color)
		{
			current.clear();
		}

		/// <summary>Draws to the target from now on, or to the back buffer when it is null.</summary>
		public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
		{
			if (target == null && renderTarget != null)
				backBuffer.clear();
			if (renderTarget != null && !renderTarget.preserve)
				renderTarget.surface.clear();
			target = renderTarget;
		}

		/// <summary>The render target drawn to, or null for the back buffer.</summary>
		public RenderTarget GetRenderTarget(int renderTargetIndex)
		{
			return target;
		}

		/// <summary>Copies the back buffer into the texture.</summary>
		public void ResolveBackBuffer(ResolveTexture2D destinationTexture)
		{
			destinationTexture.text = new List<string>(backBuffer.Text);
		}
	}
}
