// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.SoundEffect (loaded by the engine's PlaySoundEffect handler).
using System;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>A silent sound effect asset: Play prints <c>sound: &lt;name&gt;</c>.</summary>
	public class SoundEffect
	{
		private readonly string name;

		internal SoundEffect(string name)
		{
			this.name = name;
		}

		public bool Play(float volume)
		{
			ConsoleScreen.write("sound: " + name + Environment.NewLine);
			return true;
		}
	}
}
