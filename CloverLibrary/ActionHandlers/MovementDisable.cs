/*
 * Action handler that switches off the Clover movement interaction scheme and puts the active
 * player into a fresh Standing state, finishing in the same call.
 */
using CloverLibrary.Scenes;
using Microsoft.Xna.Framework;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using CommonLibrary.actorstates;

namespace CloverLibrary.ActionHandlers
{
    public class MovementDisable : ActionHandler
    {
        //Methods
        public MovementDisable()
        {
            //Nothing.
        }

        public override void update(GameTime gameTime)
        {
            //Nothing.
        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            CloverMovementInteractionScheme.disable();
            // Replacing the state stops the player carrying on in whatever state it held when
            // movement was switched off.
            MapManager.getInstance().ActiveMap.Player.State = new Standing(MapManager.getInstance().ActiveMap.Player);

            //We must declare ourselves as done.
            this.state = HandlerState.Done;
        }
    }
}
