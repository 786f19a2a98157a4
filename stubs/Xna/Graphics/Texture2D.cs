// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.Texture2D.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A blank image of a given size; one taken from a render target or the back buffer carries the text drawn there.
	/// </summary>
	public class Texture2D : IDisposable
	{
		/// <summary>Text the image shows, or null.</summary>
		internal List<string> text;

		internal Texture2D(GraphicsDevice graphicsDevice, int width, int height)
		{
			Width = width;
			Height = height;
		}

		public Texture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, TextureUsage usage, SurfaceFormat format) : this(graphicsDevice, width, height)
		{
		}

		public int Width { get; private set; }

		public int Height { get; private set; }

		public void Dispose()
		{
		}
	}
}
