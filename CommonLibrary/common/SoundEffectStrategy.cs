using System;
using System.Collections.Generic;
using CommonLibrary.actors;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace CommonLibrary.common
{
	/// <summary>
	/// How an actor's sound effect plays while it is in some state (a step sound, a heartbeat).
	/// Its actor updates it every frame: the first update starts it, then updateStrategy decides
	/// when to play the effect, and updateInstance sees each of its cues still playing. Setting
	/// Finished ends it; its actor then disposes of it, which stops its cues.
	/// <para>
	/// Its cues play at its volume times the effects volume, and are registered with the
	/// XACTSoundManager, so they stop when the player leaves the place.
	/// </para>
	/// </summary>
	public abstract class SoundEffectStrategy : IDisposable
	{
		/// <summary>
		/// Its cues still playing.
		/// </summary>
		protected List<Cue> playingEffects = new List<Cue>();

		private readonly float volume;

		/// <param name="volume">0 to 1, a share of the effects volume.</param>
		protected SoundEffectStrategy(float volume)
		{
			this.volume = volume;
		}

		public bool Started { get; set; }

		public bool Finished { get; set; }

		/// <summary>
		/// The cue it plays.
		/// </summary>
		public string EffectName { get; set; }

		public Actor Actor { get; set; }

		public virtual void start()
		{
			this.Started = true;
		}

		/// <summary>
		/// Starts the strategy if it is not yet, forgets its cues that have ended, lets an
		/// unfinished strategy play, and passes each playing cue to updateInstance.
		/// </summary>
		public void update(GameTime gameTime)
		{
			if (!this.Started)
			{
				this.start();
			}

			this.playingEffects.RemoveAll(cue => cue.IsStopped);
			if (!this.Finished)
			{
				this.updateStrategy(gameTime);
			}

			foreach (Cue cue in this.playingEffects)
			{
				this.updateInstance(cue);
			}
		}

		protected abstract void updateStrategy(GameTime gameTime);

		/// <summary>
		/// Called each update for each playing cue. Does nothing by default.
		/// </summary>
		protected virtual void updateInstance(Cue instance)
		{
		}

		protected void playEffect(string cueName)
		{
			Cue cue = XACTSoundManager.getInstance().PlayAndRegisterCue(cueName);
			cue.SetVariable("Volume", this.volume * Settings.getInstance().State.EffectsVolume);
			this.playingEffects.Add(cue);
		}

		public void pause()
		{
			foreach (Cue cue in this.playingEffects)
			{
				cue.Pause();
			}
		}

		public void resume()
		{
			foreach (Cue cue in this.playingEffects)
			{
				cue.Resume();
			}
		}

		/// <summary>
		/// Stops its cues.
		/// </summary>
		public virtual void Dispose()
		{
			foreach (Cue cue in this.playingEffects)
			{
				cue.Stop(AudioStopOptions.Immediate);
			}

			this.playingEffects.Clear();
		}
	}
}
