/*
 * Action handler that calls increaseSize on the active map player's bag with NewSize when its
 * event fires, then marks itself done straight away. NewSize is read from content by
 * IncreaseBagSizeContentReader after the common handler fields, and the handler does no work in
 * update.
 */
using CommonLibrary.actionhandlers;
using CloverLibrary.Actors;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CommonLibrary.actors;
using CommonLibrary.behaviours;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class IncreaseBagSize : ActionHandler
    {
        //Members.
        private int newSize;

        //Constructors.
        public IncreaseBagSize()
        {
            //Nothing.
        }

        //Methods.
        public override void update(GameTime gameTime)
        {
            //Nothing.
        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            // The active map's player must be a CloverPlayer, or this cast throws an
            // InvalidCastException before the bag is touched.
            CloverPlayer player = (CloverPlayer)MapManager.getInstance().ActiveMap.Player;

            player.Bag.increaseSize(this.NewSize);

            this.state = HandlerState.Done;
        }

        //Properties.
        public int NewSize
        {
            get
            {
                return this.newSize;
            }
            set
            {
                this.newSize = value;
            }
        }
    }
}
