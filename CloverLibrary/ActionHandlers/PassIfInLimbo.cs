/*
 * Action handler that passes or fails at once, depending on whether the map manager says the
 * object named by Identifier is in limbo.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.common;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework;

namespace CloverLibrary.ActionHandlers {
    public class PassIfInLimbo : ActionHandler {
        
        private string identifier;
        
        public PassIfInLimbo() {}
        
        /// <summary>
        /// Nothing to do per frame, because the outcome is fixed in handleEvent.
        /// </summary>
        public override void update(GameTime gameTime) {
            
        }
        
        public override void handleEvent(object instigator, object actedUpon) {
            bool inLimbo = false;
            // An identifier missing from the object index leaves inLimbo false, so the handler
            // fails.
            if(ObjectIndex.getInstance().containsObject(Identifier)) {
                inLimbo = MapManager.getInstance().isInLimbo(ObjectIndex.getInstance().getObject(Identifier));
            }
            
            if(inLimbo) {
                state = HandlerState.Finished;
            } else {
                state = HandlerState.Failed;
            }
        }

        public string Identifier {
            get {
                return identifier;
            }
            set {
                identifier = value;
            }
        }
    }
}
