/*
 * When its event fires, this action handler turns prompts off in the shared settings state and
 * then marks itself invalid. Its per-frame update does nothing.
 */
namespace CloverLibrary.ActionHandlers
{
    using System;
    using CloverLibrary.Common;
    using CommonLibrary.actionhandlers;
    using Microsoft.Xna.Framework;

    public class PromptsDisable : ActionHandler
    {

        public PromptsDisable()
        {
        }

        public override void update(GameTime gameTime)
        {
        }

        public override void handleEvent(Object instigator, Object actedUpon)
        {
            ((CloverSettingsState)CommonLibrary.common.Settings.getInstance().State).UsePrompts = false;
            this.state = HandlerState.INVALID;
        }
    }
}
