using CommonLibrary.threadtasks;
using CloverLibrary.Save;

namespace CloverLibrary.ThreadTasks
{
    /// <summary>
    /// Load a save game (from RAM only!).
    /// </summary>
    public class LoadRAMSaveTask : ObservableThreadTask
    {
        /// <summary>
        /// Loads with no existence check. Any exception leaves finished unset.
        /// </summary>
        protected override void doTask()
        {
            base.doTask();
            SaveManagerAbstract.getInstance().loadGameFromRAM();
            this.finished = true;
        }
    }
}
