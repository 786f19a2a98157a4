/*
 * One-shot action handler: handling its event switches the inventory on through
 * CloverMovementInteractionScheme and marks the handler complete at once, while update does
 * nothing.
 */
using Microsoft.Xna.Framework;
using CommonLibrary.actionhandlers;
using CloverLibrary.Scenes;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// Enables the player's inventory when the event fires.
    /// </summary>
    public class InventoryEnable : ActionHandler
    {
        public InventoryEnable() : base()
        {
        }

        public override void update(GameTime gameTime)
        {

        }

        public override void handleEvent(object instigator, object actedUpon)
        {
            CloverMovementInteractionScheme.enableInventory();
            state = HandlerState.COMPLETE;
        }
    }
}
