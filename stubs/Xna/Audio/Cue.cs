// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Audio.Cue.
using System;
using System.Diagnostics;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// A sound from the sound bank. It is silent: Play prints <c>sound: &lt;name&gt;</c>, and the cue then
	/// counts as playing, on the real clock, until its length has been played (paused time not counted)
	/// or it is stopped. A paused cue is still playing. Like XACT's, a cue plays once.
	/// </summary>
	public class Cue
	{
		private readonly int length;
		private readonly Stopwatch played = new Stopwatch();
		private bool started;
		private bool stopped;

		internal Cue(string name, int length)
		{
			Name = name;
			this.length = length;
		}

		public string Name { get; private set; }

		public bool IsPlaying
		{
			get { return started && !IsStopped; }
		}

		public bool IsPaused
		{
			get { return IsPlaying && !played.IsRunning; }
		}

		public bool IsStopped
		{
			get { return stopped || started && length > 0 && played.ElapsedMilliseconds >= length; }
		}

		/// <exception cref="InvalidOperationException">The cue has been played already.</exception>
		public void Play()
		{
			if (started)
				throw new InvalidOperationException("The cue \"" + Name + "\" has been played already.");
			started = true;
			played.Start();
			ConsoleScreen.write("sound: " + Name + Environment.NewLine);
		}

		public void Pause()
		{
			played.Stop();
		}

		public void Resume()
		{
			if (IsPaused)
				played.Start();
		}

		public void Stop(AudioStopOptions options)
		{
			stopped = true;
			played.Stop();
		}

		/// <summary>Sets a cue variable such as "Volume"; nothing is heard, so it changes nothing.</summary>
		public void SetVariable(string name, float value)
		{
		}
	}
}
