// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Rectangle.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Integer rectangle with public fields, so XmlSerializer saves it as X, Y, Width and Height.
	/// </summary>
	public struct Rectangle
	{
		public int X;
		public int Y;
		public int Width;
		public int Height;

		public Rectangle(int x, int y, int width, int height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public int Left
		{
			get { return X; }
		}

		public int Right
		{
			get { return X + Width; }
		}

		public int Top
		{
			get { return Y; }
		}

		public int Bottom
		{
			get { return Y + Height; }
		}

		/// <summary>The middle point, halves rounded toward zero.</summary>
		public Point Center
		{
			get { return new Point { X = X + Width / 2, Y = Y + Height / 2 }; }
		}

		/// <summary>True when the two overlap; rectangles whose edges only touch do not intersect.</summary>
		public bool Intersects(Rectangle value)
		{
			return value.X < Right && X < value.Right && value.Y < Bottom && Y < value.Bottom;
		}

		/// <summary>Grows each side outward by the amounts given (negative amounts shrink it).</summary>
		public void Inflate(int horizontalAmount, int verticalAmount)
		{
			X -= horizontalAmount;
			Y -= verticalAmount;
			Width += horizontalAmount * 2;
			Height += verticalAmount * 2;
		}

		public void Offset(int offsetX, int offsetY)
		{
			X += offsetX;
			Y += offsetY;
		}
	}
}
