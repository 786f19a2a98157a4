using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace CommonLibrary.common
{
	/// <summary>
	/// Plays the game's XACT cues. The cues come from one sound bank, made when the manager is
	/// first used (the game's constructor already uses it):
	/// <c>Content/Audio/Clover.xgs</c> (the XACT project's settings),
	/// <c>Content/Audio/Clover.xwb</c> (the wave bank) and <c>Content/Audio/Clover.xsb</c> (the
	/// sound bank, which names the cues). Every cue has a "Volume" variable.
	/// <para>
	/// There is one music cue at a time, played at the music volume. Effect cues played through
	/// PlayAndRegisterCue are kept, so stopAll can stop them when the player leaves a place; the
	/// music and the cues of PlayCue are not stopped by it.
	/// </para>
	/// </summary>
	public class XACTSoundManager
	{
		private static XACTSoundManager instance;

		private readonly AudioEngine engine;

		/// <summary>
		/// Held so the sound bank's waves stay loaded.
		/// </summary>
		private readonly WaveBank waveBank;

		private readonly SoundBank soundBank;

		private readonly List<Cue> registered = new List<Cue>();

		private Cue music;
		private float musicVolume = 1.0f;

		private XACTSoundManager()
		{
			this.engine = new AudioEngine("Content/Audio/Clover.xgs");
			this.waveBank = new WaveBank(this.engine, "Content/Audio/Clover.xwb");
			this.soundBank = new SoundBank(this.engine, "Content/Audio/Clover.xsb");
		}

		public static XACTSoundManager getInstance()
		{
			if (instance == null)
			{
				instance = new XACTSoundManager();
			}

			return instance;
		}

		/// <summary>
		/// Called once a frame: lets XACT do its work and forgets registered cues that have ended.
		/// </summary>
		public void Update()
		{
			this.engine.Update();
			lock (this.registered)
			{
				this.registered.RemoveAll(cue => cue.IsStopped);
			}
		}

		/// <summary>
		/// A new cue, not yet playing. Throws for a name the sound bank does not have.
		/// </summary>
		public Cue GetCue(string cueName)
		{
			return this.soundBank.GetCue(cueName);
		}

		public bool CueExists(string cueName)
		{
			try
			{
				this.soundBank.GetCue(cueName);
				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>
		/// Plays a new cue and returns it; callers set its "Volume".
		/// </summary>
		public Cue PlayCue(string cueName)
		{
			Cue cue = this.soundBank.GetCue(cueName);
			cue.Play();
			return cue;
		}

		/// <summary>
		/// Plays a new cue at the given percentage of the effects volume.
		/// </summary>
		public Cue PlayCue(string cueName, float percentOfEffectsVolume)
		{
			Cue cue = this.soundBank.GetCue(cueName);
			cue.SetVariable("Volume", Settings.getInstance().State.EffectsVolume * percentOfEffectsVolume / 100f);
			cue.Play();
			return cue;
		}

		/// <summary>
		/// Plays a new cue at the effects volume and keeps it, so stopAll stops it.
		/// </summary>
		public Cue PlayAndRegisterCue(string cueName)
		{
			Cue cue = this.PlayCue(cueName, 100f);
			lock (this.registered)
			{
				this.registered.Add(cue);
			}

			return cue;
		}

		/// <summary>
		/// Stops every registered effect cue still playing. The music plays on.
		/// </summary>
		public void stopAll()
		{
			lock (this.registered)
			{
				foreach (Cue cue in this.registered)
				{
					cue.Stop(AudioStopOptions.Immediate);
				}

				this.registered.Clear();
			}
		}

		/// <summary>
		/// Makes the given cue the music, stopping the music before it. A paused cue resumes and a
		/// playing one plays on. A cue that has stopped cannot play again, so a new cue of the same
		/// name plays instead: the returned cue is the one that plays, and replaces the caller's.
		/// </summary>
		public Cue PlayMusic(Cue music)
		{
			if (this.music != null && this.music != music)
			{
				this.music.Stop(AudioStopOptions.Immediate);
			}

			if (music.IsStopped)
			{
				music = this.soundBank.GetCue(music.Name);
			}

			music.SetVariable("Volume", this.musicVolume);
			if (music.IsPaused)
			{
				music.Resume();
			}
			else if (!music.IsPlaying)
			{
				music.Play();
			}

			this.music = music;
			return music;
		}

		/// <summary>
		/// The name of the music playing, or null when none plays.
		/// </summary>
		public string getMusicName()
		{
			if (this.music == null || !this.music.IsPlaying)
			{
				return null;
			}

			return this.music.Name;
		}

		public void SetMusicVolume(float volume)
		{
			this.musicVolume = volume;
			if (this.music != null)
			{
				this.music.SetVariable("Volume", volume);
			}
		}
	}
}
