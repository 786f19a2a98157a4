// Stand-in for XNA 3.1: Microsoft.Xna.Framework.MathHelper.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Float helpers with XNA's constants and order of tests.
	/// </summary>
	public static class MathHelper
	{
		/// <summary>Tests max first, then min, as XNA does: NaN passes through, and min wins when min is above max.</summary>
		public static float Clamp(float value, float min, float max)
		{
			value = value > max ? max : value;
			value = value < min ? min : value;
			return value;
		}

		public static float ToRadians(float degrees)
		{
			return degrees * 0.01745329f;
		}

		public static float ToDegrees(float radians)
		{
			return radians * 57.29578f;
		}
	}
}
