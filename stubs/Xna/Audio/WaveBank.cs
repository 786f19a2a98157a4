// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.WaveBank.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>The XACT wave bank. Nothing is heard, so the file is not read.</summary>
	public class WaveBank
	{
		public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
		{
		}
	}
}
