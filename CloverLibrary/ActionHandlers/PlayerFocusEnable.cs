/*
 * Pans the camera from its current focus point to the player's ideal focus point over Duration
 * milliseconds, then hands focus back to the player. handleEvent must run first. It fetches the
 * camera on first use, disables player focus, puts the player into Standing, records the start and
 * destination, and sets RUNNING. Each update then advances the elapsed time and moves the focus
 * along a straight line. On reaching Duration it snaps to the destination, re-enables player focus
 * and finishes.
 */
using System;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CloverLibrary.Scenes;
using CloverLibrary.Actors;
using CommonLibrary.actorstates;
using CommonLibrary.scenes;

namespace CloverLibrary.ActionHandlers
{
    public class PlayerFocusEnableContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<PlayerFocusEnable>
    {
        protected override PlayerFocusEnable Read( Microsoft.Xna.Framework.Content.ContentReader input, PlayerFocusEnable existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new PlayerFocusEnable();
            }
            ActionHandlerContentReader.populateInstance( input, existingInstance );
            existingInstance.Duration = input.ReadInt32();
            return existingInstance;
        }
    }

    public class PlayerFocusEnable : ActionHandler
    {
        private Camera camera;
        private double elapsedTime;
        private Vector2 startPosition;

        public int Duration
        {
            get;
            set;
        }

        private Vector2 Destination
        {
            get;
            set;
        }

        public override void update( Microsoft.Xna.Framework.GameTime gameTime )
        {
            elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;
            // Example: start (0,0), destination (300,100), Duration 1000 and 250 ms elapsed give
            // 0.25 and a delta of (75,25).
            Vector2 deltaFocusPoint = ( Destination - startPosition ) * percentComplete();
            // Each frame's offset is rounded down to whole units; the final frame sets the exact
            // Destination, so rounding never affects the end point.
            deltaFocusPoint.X = ( float ) Math.Floor( deltaFocusPoint.X );
            deltaFocusPoint.Y = ( float ) Math.Floor( deltaFocusPoint.Y );
            camera.setFocusPoint( startPosition + deltaFocusPoint );

            // A Duration of zero or less finishes on the first update.
            if ( elapsedTime >= Duration )
            {
                camera.setFocusPoint( Destination );
                ( ( CloverPlayer ) MapManager.getInstance().ActiveMap.Player ).enablePlayerFocus();
                this.state = HandlerState.FINISHED;
            }
        }

        public override void handleEvent( Object instigator, Object actedUpon )
        {
            if( camera == null ) { getCamera(); }

            elapsedTime = 0;
            ( ( CloverPlayer ) MapManager.getInstance().ActiveMap.Player ).disablePlayerFocus();
            // The player's state is replaced with a fresh Standing before the pan begins.
            MapManager.getInstance().ActiveMap.Player.State = new Standing( MapManager.getInstance().ActiveMap.Player );
            this.Destination = ( ( CloverPlayer ) MapManager.getInstance().ActiveMap.Player ).getIdealPlayerFocusPoint();
            startPosition = camera.getFocusPoint();
            this.state = HandlerState.RUNNING;
        }

        private void getCamera()
        {
            camera = ( Camera ) SceneManager.getInstance().Game.Services.GetService( typeof( Camera ) );
        }

        private float percentComplete()
        {
            // Clamping to 0..1 stops a frame that overshoots Duration from carrying the focus past
            // the destination.
            return MathHelper.Clamp( ( float ) elapsedTime / Duration, 0f, 1f );
        }
    }
}
