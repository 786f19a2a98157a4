/*
 * Handler that moves the player to a named map at a destination point, loading the map's content
 * in the background first. handleEvent starts a LoadMapContentTask only when MapManager knows the
 * map name, then sets RUNNING, and update polls on every frame. Once no task exists or the task
 * reports finished, update kills the task and calls movePlayerToMap. The handler completes only
 * when the active map's name equals the target.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CloverLibrary.Actors;
using CloverLibrary.ThreadTasks;
using Microsoft.Xna.Framework;
using System;

namespace CloverLibrary.ActionHandlers
{
    public class MovePlayerTo : ActionHandler
    {
        private Vector2 destination;
        private LoadMapContentTask loadMapTask;
        private String mapName;

        public MovePlayerTo() {}

        public override void update(GameTime gameTime) {
            if(loadMapTask == null || loadMapTask.isFinished()) {
                if(loadMapTask != null) {
                    loadMapTask.kill();
                }
                MapManager.getInstance().movePlayerToMap(Map, Destination);
                if (MapManager.getInstance().ActiveMap.Name == Map) {
                    state = HandlerState.COMPLETE;
                }
            }
        }

        public override void handleEvent(object instigator, object actedUpon) {
            CloverPlayer player = (CloverPlayer)instigator;
            if (MapManager.getInstance().getMaps().ContainsKey(Map)) {
                loadMapTask = new LoadMapContentTask(Map);
                loadMapTask.start();
            }
            state = HandlerState.RUNNING;
        }

        public Vector2 Destination {
            get {
                return destination;
            }
            set {
                destination = value;
            }
        }

        public String Map {
            get {
                return mapName;
            }

            set {
                mapName = value;
            }
        }
    }
}
