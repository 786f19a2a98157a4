/*
 * Action handler that sets the active map's player's trouble level to zero and finishes in the
 * same call; update does nothing.
 */
using CloverLibrary.Actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;

namespace CloverLibrary.ActionHandlers {
    public class ResetTrouble : ActionHandler {
        
        public ResetTrouble() {}
        
        public override void update(GameTime gameTime) {
            
        }
        
        /// <summary>
        /// The player must be a CloverPlayer, or the cast throws.
        /// </summary>
        public override void handleEvent(object instigator, object actedUpon) {
            ((CloverPlayer) MapManager.getInstance().ActiveMap.Player).TroubleLevel = 0;
            state = HandlerState.Finished;
        }
    }
}
