/*
 * Action handler that does not change Trouble itself: it sets a flag on the active player saying
 * Trouble should be incremented, passes along a modifier and a Script, and finishes at once. Both
 * values come from content, with the Script read before the modifier.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using CommonLibrary.terrain;
using CloverLibrary.Actors;
using CloverLibrary.Dialogue;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class IncrementPlayerTrouble : ActionHandler
    {
        //Members.
        private Script script;
        /// <summary>
        /// The 1.0 default stands when the value is left out of the content source, because the
        /// property is marked optional for content serialization.
        /// </summary>
        private float troubleIncrementModifier = 1.0f;

        //Constructors.
        public IncrementPlayerTrouble()
        {
        }

        //Methods.
        public override void update(GameTime gameTime)
        {
            //Nothing.
        }

        /// <summary>
        /// Set the trouble flag on the player, so it is known that Trouble should be incremented.
        /// </summary>
        public override void handleEvent(object instigator, object actedUpon)
        {
            ((CloverPlayer)MapManager.getInstance().ActiveMap.Player).setShouldIncrementTrouble(true, this.TroubleIncrementModifier, this.Script);

            // The handler is done in the same call; update does nothing, so there is no waiting
            // state.
            this.state = HandlerState.Done;
        }

        //Properties.
        public Script Script
        {
            get
            {
                return this.script;
            }
            set
            {
                this.script = value;
            }
        }

        [ContentSerializer(Optional = true)]
        public float TroubleIncrementModifier 
        {
            get
            {
                return this.troubleIncrementModifier;
            }
            set
            {
                this.troubleIncrementModifier = value;
            }
        }
    }
}
