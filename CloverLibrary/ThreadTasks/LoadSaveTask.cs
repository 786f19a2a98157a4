/*
 * Background task that loads the saved game from disk when one exists and makes sure the map named
 * in that save is registered with MapManager. finished is set at the end both when no save exists
 * and when a broken save was caught.
 */
using CommonLibrary.threadtasks;
using CloverLibrary.Save;
using CommonLibrary.terrain;
using CommonLibrary.scenes;
using CloverLibrary.Actors;

namespace CloverLibrary.ThreadTasks
{
    /// <summary>
    /// Load a save game.
    /// </summary>
    public class LoadSaveTask : ObservableThreadTask
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LoadSaveTask()
        {

        }

        /// <summary>
        /// Do task
        /// </summary>
        protected override void doTask()
        {
            base.doTask();

            if (SaveManagerAbstract.getInstance().saveExists())
            {
                try
                {
                    SaveManagerAbstract.getInstance().loadGameFromDisk();
                    string activeMap = SaveManagerAbstract.getInstance().readActiveMapFromLastLoaded();

                    // Adds the map only when it is absent, so an already loaded map is kept rather
                    // than duplicated.
                    if (!MapManager.getInstance().getMaps().ContainsKey(activeMap))
                    {
                        MapManager.getInstance().addMap(new Map(SceneManager.getInstance().Game, activeMap));
                    }
                }
                catch (ExistingSaveB0rkedException)
                {
                    // Only ExistingSaveB0rkedException is caught here; it marks the task failed,
                    // and finished is still set below.
                    this.fail();
                }
            }

            this.finished = true;
        }
    }
}
