using CommonLibrary.common;
using CommonLibrary.threadtasks;
using Microsoft.Xna.Framework;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// A scene shown while a thread task runs. Its first Update starts the task if nobody has, and
	/// once isSceneFinished (by default: the task is finished, or there is none) the scene requests
	/// its own hide. It ignores input.
	/// </summary>
	public abstract class ModalThreadScene : GameScene
	{
		private readonly ObservableThreadTask task;

		protected ModalThreadScene(Game game)
			: this(game, null)
		{
		}

		protected ModalThreadScene(Game game, ObservableThreadTask task)
			: base(game)
		{
			this.task = task;
		}

		/// <summary>
		/// The task watched; by default the one given to the constructor.
		/// </summary>
		protected virtual ObservableThreadTask getTask()
		{
			return this.task;
		}

		protected virtual bool isSceneFinished()
		{
			ObservableThreadTask watched = this.getTask();
			return watched == null || watched.isFinished();
		}

		public override void Update(GameTime gameTime)
		{
			ObservableThreadTask watched = this.getTask();
			if (watched != null && !watched.isStarted())
			{
				watched.start();
			}

			base.Update(gameTime);

			if (this.isSceneFinished())
			{
				this.getSceneManager().requestHide(this);
			}
		}

		public override void handleInput(ControllerChange controllers)
		{
		}
	}
}
