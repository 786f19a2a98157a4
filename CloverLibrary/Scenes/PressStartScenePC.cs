/*
 * PC title screen where sign-in and storage selection need no system dialogs. Once a primary
 * controller is known, signInGamer marks the player signed in, sets the save filename and moves on
 * to storage selection, and selectStorageDevice marks storage as chosen and starts the settings
 * load. The loading scene it shows calls doAfterLoading when it hides, which requests the start
 * menu.
 */
using System;
using Microsoft.Xna.Framework;
using CloverLibrary.Save;
using CloverLibrary.ThreadTasks;
using CommonLibrary.common;
using CommonLibrary.scenes;

namespace CloverLibrary.Scenes
{
    public class PressStartScenePC : PressStartSceneAbstract
    {
        public PressStartScenePC(Game game) : base(game)
        {
        }

        /// <summary>
        /// The controllers argument is ignored; this behaves like the one-argument constructor.
        /// </summary>
        public PressStartScenePC(Game game, ControllerChange controllers) : base(game)
        {
            //Nothing.
        }

        protected override void signInGamer(ControllerChange controllers)
        {
            if (controllers.isPrimaryIndexSet())
            {
                this.gamerSignedIn = true;
                SaveManagerAbstract.getInstance().Filename = "Clover";
                this.shouldSignIn = false;
                this.shouldSelectStorage = true;
            }
        }

        protected override void selectStorageDevice(ControllerChange controllers)
        {
            this.storageSelected = true;
            this.doLoadingStuff();
        }

        protected void doLoadingStuff()
        {
            this.shouldSelectStorage = false;

            // The isStarted guard means the task is registered and the loading scene shown only
            // once, even if selectStorageDevice runs again.
            if (!this.loadTask.isStarted())
            {
                SceneManager.getInstance().addThreadTask(ObservableTasks.AsynchronousLoad, this.loadTask);
                SceneManager.getInstance().requestShow(new GenericLoadingScene(this.Game, ObservableTasks.AsynchronousLoad, doAfterLoading));
            }
        }
    }
}
