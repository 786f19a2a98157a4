using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// A timed change to the scene it is given to (GameScene.Transition). start() begins it, the
	/// scene's Update advances it over Duration milliseconds, and it then reports Finished until
	/// reset(). Saved inside action handlers through XmlSerializer.
	/// </summary>
	[XmlInclude(typeof(FadeInTransition))]
	[XmlInclude(typeof(FadeOutTransition))]
	[XmlInclude(typeof(MoveInTransition))]
	[XmlInclude(typeof(MoveOutTransition))]
	public abstract class SceneTransition
	{
		private double elapsed;

		private GameScene scene;

		/// <summary>
		/// Length in milliseconds.
		/// </summary>
		public int Duration { get; set; }

		[XmlIgnore]
		public bool Started { get; private set; }

		[XmlIgnore]
		public bool Finished { get; private set; }

		/// <summary>
		/// Begins the transition; the scene it belongs to takes its starting state at once.
		/// </summary>
		public void start()
		{
			this.Started = true;
			this.advance(0);
		}

		/// <summary>
		/// Makes the transition new again, not started.
		/// </summary>
		public void reset()
		{
			this.Started = false;
			this.Finished = false;
			this.elapsed = 0;
		}

		/// <summary>
		/// Called by GameScene when the transition is given to it.
		/// </summary>
		internal void setScene(GameScene owner)
		{
			this.scene = owner;
		}

		/// <summary>
		/// Called by the scene's Update.
		/// </summary>
		internal void update(GameTime gameTime)
		{
			this.advance(gameTime.ElapsedGameTime.TotalMilliseconds);
		}

		private void advance(double milliseconds)
		{
			if (!this.Started || this.Finished)
			{
				return;
			}

			this.elapsed += milliseconds;
			if (this.elapsed >= this.Duration)
			{
				this.elapsed = this.Duration;
				this.Finished = true;
			}

			if (this.scene != null)
			{
				this.apply(this.scene, this.Duration > 0 ? (float)(this.elapsed / this.Duration) : 1f);
			}
		}

		/// <summary>
		/// Puts the scene in the state for progress, from 0 (start) to 1 (end).
		/// </summary>
		protected abstract void apply(GameScene scene, float progress);
	}
}
