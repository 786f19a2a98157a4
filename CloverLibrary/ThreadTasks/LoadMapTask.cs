/*
 * Background task that loads one map by name into MapManager, unless a map with that name is
 * already held. It times the load and appends the result to MovementScene.errmsg. finished is set
 * whether or not a load happened.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using CommonLibrary.threadtasks;
using CommonLibrary.terrain;
using CommonLibrary.common;
using CloverLibrary.Scenes;
using CommonLibrary.scenes;

namespace CloverLibrary.ThreadTasks
{
    public class LoadMapTask : ObservableThreadTask
    {
        private Game game;
        private String mapToLoad;

        public LoadMapTask( Game theGame, String mapName ) : base()
        {
            game = theGame;
            mapToLoad = mapName;
        }

        protected override void doTask()
        {
            base.doTask();

            if( !MapManager.getInstance().getMaps().ContainsKey( mapToLoad ) )
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                Map theNextMap = new Map( game, mapToLoad );
                MapManager.getInstance().addMap( theNextMap );
                stopwatch.Stop();
                MovementScene.errmsg += "\n\nLoadTask loaded [" + mapToLoad + "] in [" + stopwatch.ElapsedMilliseconds + "]ms";
            }

            this.finished = true;
        }
    }
}
