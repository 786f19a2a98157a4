// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Vector2.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Two-component vector with public fields, so XmlSerializer saves it as X and Y.
	/// </summary>
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public static Vector2 Zero
		{
			get { return new Vector2(); }
		}

		public float Length()
		{
			return (float)Math.Sqrt(X * X + Y * Y);
		}

		public float LengthSquared()
		{
			return X * X + Y * Y;
		}

		/// <summary>Scales to length 1; a zero vector becomes NaN, as in XNA.</summary>
		public void Normalize()
		{
			float inverse = 1f / Length();
			X *= inverse;
			Y *= inverse;
		}

		/// <summary>The vector scaled to length 1; a zero vector gives NaN, as in XNA.</summary>
		public static Vector2 Normalize(Vector2 value)
		{
			value.Normalize();
			return value;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.X + b.X, a.Y + b.Y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.X - b.X, a.Y - b.Y);
		}

		public static Vector2 operator -(Vector2 value)
		{
			return new Vector2(-value.X, -value.Y);
		}

		public static Vector2 operator *(Vector2 value, float scale)
		{
			return new Vector2(value.X * scale, value.Y * scale);
		}

		public static Vector2 operator *(float scale, Vector2 value)
		{
			return new Vector2(value.X * scale, value.Y * scale);
		}

		public static Vector2 operator /(Vector2 value, float divider)
		{
			return new Vector2(value.X / divider, value.Y / divider);
		}

		public static bool operator ==(Vector2 a, Vector2 b)
		{
			return a.X == b.X && a.Y == b.Y;
		}

		public static bool operator !=(Vector2 a, Vector2 b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is Vector2 && this == (Vector2)obj;
		}

		public override int GetHashCode()
		{
			return X.GetHashCode() + Y.GetHashCode();
		}
	}
}
