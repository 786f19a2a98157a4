// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.SoundBank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// The XACT sound bank, read from a text file (relative to the program's folder) with one cue a line:
	/// <c>&lt;cue name&gt;\t&lt;length in ms&gt;</c>, where a length of 0 plays until stopped.
	/// </summary>
	public class SoundBank
	{
		private readonly Dictionary<string, int> lengths = new Dictionary<string, int>();

		public SoundBank(AudioEngine audioEngine, string filename)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, filename.Replace('\\', '/'))))
			{
				string[] cue = line.Split('\t');
				if (cue.Length == 2)
					lengths[cue[0]] = int.Parse(cue[1], CultureInfo.InvariantCulture);
			}
		}

		/// <summary>A new cue, ready to play.</summary>
		/// <exception cref="ArgumentException">The bank has no cue of that name.</exception>
		public Cue GetCue(string name)
		{
			int length;
			if (!lengths.TryGetValue(name, out length))
				throw new ArgumentException("The sound bank has no cue \"" + name + "\".", "name");
			return new Cue(name, length);
		}
	}
}
