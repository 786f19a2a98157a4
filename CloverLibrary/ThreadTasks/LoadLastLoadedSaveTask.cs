/*
 * Background task that reads the last loaded save state through the save manager singleton, then
 * marks itself finished.
 */
using CommonLibrary.threadtasks;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CloverLibrary.Save;

namespace CloverLibrary.ThreadTasks
{
	public class LoadLastLoadedSaveTask : ObservableThreadTask
	{
		protected override void doTask()
		{
			base.doTask();
			SaveManagerAbstract.getInstance().readLastLoadedState();
			// Set only after the read returns, so observers see completion once the state is
			// loaded.
			finished = true;
		}
	}
}
