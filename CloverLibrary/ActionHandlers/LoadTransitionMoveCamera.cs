/*
 * Moves the player to another map behind a pair of scene transitions. handleEvent disables
 * movement input, starts the out transition on the top scene and may start a map-loading task, and
 * update then polls each frame. Once the out transition has finished, update either calls
 * doAfterLoading directly if the load is done, or shows a loading scene that is given
 * doAfterLoading as its callback. doAfterLoading places the player and camera at Destination and
 * starts the in transition, which re-enables movement; the handler finishes when that transition
 * finishes. TransitionIn and TransitionOut must be set before handleEvent, which resets them.
 */
using System;
using CloverLibrary.Actors;
using CloverLibrary.Scenes;
using CloverLibrary.ThreadTasks;
using CommonLibrary.actionhandlers;
using CommonLibrary.actors;
using CommonLibrary.behaviours;
using CommonLibrary.common;
using CommonLibrary.scenes;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;

namespace CloverLibrary.ActionHandlers {

    public class LoadTransitionMoveCamera : ActionHandler {
        
        private GameScene requestingScene;
        private SceneTransition transitionIn;
        private SceneTransition transitionOut;
        private Camera camera;
        private Vector2 destination;
        private LoadMapContentTask loadMapTask;
        private string mapName;
        /// <summary>
        /// Set once the loading scene is shown so that the first two branches of update cannot fire
        /// again; from then on the loading scene drives doAfterLoading.
        /// </summary>
        private bool loadingSceneRequested;
                
        public LoadTransitionMoveCamera() {
            loadingSceneRequested = false;
        }
        
        public override void update(GameTime gameTime)
        {
            // Fast path when the load is already done. The !TransitionIn.Started check stops
            // doAfterLoading from repeating on later frames once the in transition is running.
            if(TransitionOut.Finished && isLoadFinished() && !TransitionIn.Started && !loadingSceneRequested) {
                doAfterLoading(this, null);
            } else if(TransitionOut.Finished && !isLoadFinished() && !loadingSceneRequested) {
                XACTSoundManager.getInstance().stopAll();
                SceneManager.getInstance().requestShow(new GenericLoadingSceneWithSketches(SceneManager.getInstance().Game, ObservableTasks.LoadTransition, doAfterLoading));
                loadingSceneRequested = true;
            } else if((TransitionIn != null) && (TransitionIn.Finished))
            {
                state = HandlerState.Finished;
            }
        }
        
        /// <summary>
        /// Has the EventHandler signature so it can be passed to the loading scene; sender and args
        /// are ignored.
        /// </summary>
        public void doAfterLoading(object sender, EventArgs args) {
            // Move the player to the new map.
            MapManager.getInstance().movePlayerToMap(Map, Destination);
            MapManager.getInstance().ActiveMap.Player.Behaviour = new Inert();
            ((CloverPlayer) MapManager.getInstance().ActiveMap.Player).disablePlayerFocus();
            camera.setFocusPoint(Destination);
            
            startInTransition();
        }
        
        /// <summary>
        /// A null task means no load was started. A finished task is killed before true is
        /// returned, and isFinished is polled each frame until then.
        /// </summary>
        private bool isLoadFinished() {
            bool finished = false;
            
            if(null == loadMapTask) {
                finished = true;
            } else if(loadMapTask.isFinished()) {
                loadMapTask.kill();
                finished = true;
            }
            
            return finished;
        }
        
        public override void handleEvent(object instigator, object actedUpon)
        {
            // The camera is fetched from the game services on first use and then kept.
            if(null == camera) {
                camera = (Camera) SceneManager.getInstance().Game.Services.GetService(typeof(Camera));
            }
                
            requestingScene = SceneManager.getInstance().getTopScene();
            // Both transitions are reset so that a reused handler runs them from the beginning.
            TransitionIn.reset();
            TransitionOut.reset();
            // Movement input stays off until startInTransition enables it again.
            CloverMovementInteractionScheme.disable();
            startOutTransition();
            loadMapIfNeeded();         
            // Cleared on each run so that a reused handler can show the loading scene again.
            loadingSceneRequested = false;
            state = HandlerState.Executing;
        }
        
        private void loadMapIfNeeded() {
            // The task is also registered with the scene manager under LoadTransition, the same
            // key the loading scene is given.
            if(MapManager.getInstance().getMaps().ContainsKey(Map)) {
                loadMapTask = new LoadMapContentTask(Map);
                loadMapTask.start();
                SceneManager.getInstance().addThreadTask(ObservableTasks.LoadTransition, loadMapTask);
            }
        }
        
        private void startOutTransition() {
            // The transition is attached to the scene that was on top when the event arrived, not
            // to whatever is on top now.
            requestingScene.Transition = TransitionOut;
            TransitionOut.start();
        }
        
        private void startInTransition() {
            CloverMovementInteractionScheme.enable();
            requestingScene.Transition = TransitionIn;
            TransitionIn.start();
        }
        
        public Vector2 Destination {
            get {
                return destination;
            }
            set {
                destination = value;
            }
        }
        
        public string Map {
            get {
                return mapName;
            }
            set {
                mapName = value;
            }
        }
        
        public SceneTransition TransitionIn {
            get {
                return transitionIn;
            }
            
            set {
                transitionIn = value;
            }
        }
        
        public SceneTransition TransitionOut {
            get {
                return transitionOut;
            }
            
            set {
                transitionOut = value;
            }
        }
    }
}
