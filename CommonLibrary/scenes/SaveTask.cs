using CloverLibrary.Save;
using CommonLibrary.threadtasks;

namespace CommonLibrary.scenes
{
	/// <summary>
	/// Saves the save game file
	/// </summary>
	public class SaveTask : ObservableThreadTask
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public SaveTask()
			: base()
		{
		}

		/// <summary>
		/// Does the task
		/// </summary>
		protected override void doTask()
		{
			// The base task runs before the save so its setup happens first.
			base.doTask();
			// When saving is disabled the task still reports finished, so anything waiting on it
			// moves on.
			if (SaveManagerAbstract.getInstance().SaveEnabled)
			{
				SaveManagerAbstract.getInstance().saveGame();
				SaveManagerAbstract.getInstance().saveSettings();
			}

			// finished is set last, after both saves, so watchers never see a half-written save as
			// done.
			this.finished = true;
		}
	}
}
