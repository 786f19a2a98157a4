using System.Threading;

namespace CommonLibrary.threadtasks
{
	/// <summary>
	/// A piece of work run once on its own background thread. Subclasses override doTask, call
	/// base.doTask() first, and set finished last, so that watchers polling isFinished never see
	/// half-done work. fail() marks the work as failed; it still has to report finished.
	/// </summary>
	public abstract class ObservableThreadTask
	{
		/// <summary>
		/// Set by the subclass when its work is done.
		/// </summary>
		protected volatile bool finished;

		private volatile bool failed;

		private Thread thread;

		protected ObservableThreadTask()
		{
		}

		/// <summary>
		/// Runs doTask on a new background thread. Only the first call starts it.
		/// </summary>
		public void start()
		{
			if (this.thread != null)
			{
				return;
			}

			this.thread = new Thread(this.run);
			this.thread.IsBackground = true;
			this.thread.Start();
		}

		private void run()
		{
			try
			{
				this.doTask();
			}
			catch (ThreadInterruptedException)
			{
				// kill() ends the work here.
			}
		}

		/// <summary>
		/// The work itself, run on the task's thread. The base does nothing.
		/// </summary>
		protected virtual void doTask()
		{
		}

		/// <summary>
		/// Marks the work as failed.
		/// </summary>
		protected void fail()
		{
			this.failed = true;
		}

		public bool isFailed()
		{
			return this.failed;
		}

		public bool isStarted()
		{
			return this.thread != null;
		}

		public bool isFinished()
		{
			return this.finished;
		}

		/// <summary>
		/// Stops the work: the thread is interrupted at its next wait and ends without finishing.
		/// Harmless on a task that is finished or was never started.
		/// </summary>
		public virtual void kill()
		{
			if (this.thread != null)
			{
				this.thread.Interrupt();
			}
		}
	}
}
