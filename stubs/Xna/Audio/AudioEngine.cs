// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.AudioEngine.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>The XACT engine. Nothing is heard, so the settings file is not read and Update has nothing to do.</summary>
	public class AudioEngine
	{
		public AudioEngine(string settingsFile)
		{
		}

		public void Update()
		{
		}
	}
}
