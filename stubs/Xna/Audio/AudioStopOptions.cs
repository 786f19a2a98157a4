// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.AudioStopOptions.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>How a cue stops; nothing is heard, so both stop it at once.</summary>
	public enum AudioStopOptions
	{
		AsAuthored,
		Immediate
	}
}
