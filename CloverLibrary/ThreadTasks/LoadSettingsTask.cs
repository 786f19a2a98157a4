/*
 * Background task that loads settings from disk, when saving is enabled, and then applies the
 * stored music volume. An ExistingSaveB0rkedException is turned into fail(). finished is set in
 * every case, including after a failure or when saving is off.
 */
using Microsoft.Xna.Framework;
using CommonLibrary.threadtasks;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CloverLibrary.Save;

namespace CloverLibrary.ThreadTasks
{
    public class LoadSettingsTask : ObservableThreadTask
    {
        public LoadSettingsTask() : base() { }

        protected override void doTask()
        {
            base.doTask();
            if( SaveManagerAbstract.getInstance().SaveEnabled )
            {
                try
                {
                    if( SaveManagerAbstract.getInstance().SaveEnabled )
                    {
                        SaveManagerAbstract.getInstance().loadSettingsFromDisk();
                        XACTSoundManager.getInstance().SetMusicVolume( Settings.getInstance().State.MusicVolume );
                    }
                }
                catch( ExistingSaveB0rkedException )
                {
                    fail();
                }
            }

            finished = true;
        }
    }
}
