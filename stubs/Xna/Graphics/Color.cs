// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Graphics.Color.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Colour of four bytes; alpha is not premultiplied.
	/// </summary>
	public struct Color
	{
		public Color(byte r, byte g, byte b) : this(r, g, b, 255)
		{
		}

		/// <summary>Also taken by int constants 0..255.</summary>
		public Color(byte r, byte g, byte b, byte a) : this()
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		/// <summary>Each component from 0 to 1, clamped, scaled to 0..255 and rounded.</summary>
		public Color(float r, float g, float b, float a) : this(toByte(r), toByte(g), toByte(b), toByte(a))
		{
		}

		private static byte toByte(float value)
		{
			return (byte)System.Math.Round(MathHelper.Clamp(value, 0f, 1f) * 255f);
		}

		public byte R { get; set; }

		public byte G { get; set; }

		public byte B { get; set; }

		public byte A { get; set; }

		public static Color White
		{
			get { return new Color(255, 255, 255, 255); }
		}

		public static Color Black
		{
			get { return new Color(0, 0, 0, 255); }
		}

		public static Color TransparentBlack
		{
			get { return new Color(0, 0, 0, 0); }
		}

		public static Color TransparentWhite
		{
			get { return new Color(255, 255, 255, 0); }
		}
	}
}
