// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.AudioStopOptions.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>How a cue stops.</summary>
	public enum AudioStopOptions
	{
		Immediate = 1
	}
}
