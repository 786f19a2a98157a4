/*
 * When its event fires, this action handler queues a gallery initialisation task under the
 * scene-initialisation key and shows a loading scene that watches that key. It then marks itself
 * invalid, and the gallery scene is shown once the loading scene calls back.
 */
namespace CloverLibrary.ActionHandlers
{
    using System;
    using CloverLibrary.Scenes;
    using CloverLibrary.ThreadTasks;
    using CommonLibrary.actionhandlers;
    using CommonLibrary.scenes;
    using CommonLibrary.threadtasks;
    using Microsoft.Xna.Framework;

    public class ShowGallery : ActionHandler
    {
        private ObservableThreadTask saveTask;

        public ShowGallery()
        {
        }

        public override void update(GameTime gameTime)
        {
        }

        public override void handleEvent(Object instigator, Object actedUpon)
        {
            // The task is queued under the same key the loading scene is given below.
            SceneManager.getInstance().addThreadTask(ObservableTasks.INITIALISE_SCENES, new InitialiseGallerySceneTask());

            SceneManager.getInstance().requestShow(new GenericLoadingScene(SceneManager.getInstance().Game,
                ObservableTasks.INITIALISE_SCENES, new EventHandler(handleGalleryCallback)));
            this.state = HandlerState.INVALID;
        }

        /// <summary>
        /// The loading scene calls this as its EventHandler. It asks for the gallery scene by type
        /// rather than passing a new instance.
        /// </summary>
        public void handleGalleryCallback(Object sender, EventArgs arguments){
            SceneManager.getInstance().requestShow(typeof(GalleryScene));
        }
    }
}
