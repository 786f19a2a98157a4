using System.Collections.Generic;

namespace CommonLibrary.common
{
	/// <summary>
	/// One steady buzz: both motors at the given strengths for a time, then done.
	/// </summary>
	public class RumbleEvent : Rumblation
	{
		public RumbleEvent(int durationMs, float left, float right)
			: base(new List<float> { left }, new List<float> { right }, new List<long> { durationMs })
		{
		}
	}
}
