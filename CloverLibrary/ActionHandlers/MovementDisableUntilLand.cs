/*
 * Locks player movement after an event until the player lands. handleEvent resets the timer,
 * disables the shared static movement flag and marks the handler RUNNING. Each update adds frame
 * time and re-enables movement once the minimum time has passed and either the player is on ground
 * or the maximum has elapsed.
 */
using System;
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.terrain;
using CloverLibrary.Actors;
using CloverLibrary.Scenes;

namespace CloverLibrary.ActionHandlers
{
    public class MovementDisableUntilLand : ActionHandler
    {
        private long maximumDuration;
        private long minimumDuration;
        private TimeSpan elapsedTime;

        public MovementDisableUntilLand() : base()
        {
        }

        public override void update( GameTime gameTime )
        {
            elapsedTime += gameTime.ElapsedGameTime;
            // Durations are compared as milliseconds. Inside the minimum window, movement is
            // disabled again every frame, whatever else enabled it. Example: min 200, max 1000. At
            // 150 ms it stays locked, at 300 ms it unlocks if on ground, and at 1000 ms it unlocks
            // regardless.
            if ( elapsedTime.TotalMilliseconds < MinimumDuration )
            {
                CloverMovementInteractionScheme.disable();
            }
            else if( ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).OnGround || ( elapsedTime.TotalMilliseconds >= MaximumDuration ) )
            {
                CloverMovementInteractionScheme.enable();
                state = HandlerState.DONE;
            }
        }

        public override void handleEvent( Object instigator, Object actedUpon )
        {
            elapsedTime = TimeSpan.Zero;
            CloverMovementInteractionScheme.disable();
            state = HandlerState.RUNNING;
        }

        public long MaximumDuration { get { return maximumDuration; } set { maximumDuration = value; } }
        public long MinimumDuration { get { return minimumDuration; } set { minimumDuration = value; } }
    }
}
