/*
 * Background task that initializes the GalleryScene held in the scene manager's preloaded table,
 * then marks itself finished.
 */
using CommonLibrary.threadtasks;
using CloverLibrary.Scenes;
using CommonLibrary.scenes;

namespace CloverLibrary.ThreadTasks
{
    public class InitialiseGallerySceneTask : ObservableThreadTask
    {
        protected override void doTask()
        {
            base.doTask();

            GalleryScene scene = (GalleryScene)SceneManager.getInstance().PreloadedScenes[typeof( GalleryScene )];
            scene.Initialize();

            finished = true;
        }
    }
}
