/*
 * Defines an action handler that, when triggered, turns off the trouble consequence on the active
 * map's player and finishes at once. It also defines the content reader that builds this handler
 * from compiled content using only the shared action-handler fields.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

using CommonLibrary.actors;
using CommonLibrary.actionhandlers;
using CommonLibrary.scenes;
using CommonLibrary.common;
using CommonLibrary.terrain;
using CommonLibrary.eventtrigger;
using CommonLibrary.interfaces;
using CommonLibrary.properties;

using CloverLibrary.Actors;
using CloverLibrary.Scenes;
using CloverLibrary.Terrain;


namespace CloverLibrary.ActionHandlers
{
    public class TroubleConsequenceDisableContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<TroubleConsequenceDisable>
    {
        protected override TroubleConsequenceDisable Read(Microsoft.Xna.Framework.Content.ContentReader input, TroubleConsequenceDisable existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new TroubleConsequenceDisable();
            }

            // No extra data follows the shared fields in the stream for this handler.
            CommonLibrary.actionhandlers.ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
 
    public class TroubleConsequenceDisable : ActionHandler
    {
        public TroubleConsequenceDisable() : base() { }

        public override void update(GameTime gameTime)
        {
            // Shouldn't get invoked -- state immediately transitions to complete.
        }

        /// <summary>
        /// The active map's player must be a CloverPlayer; any other type makes the cast throw
        /// InvalidCastException before the state changes.
        /// </summary>
        public override void handleEvent(Object instigator, Object actedUpon)
        {
            ((CloverPlayer) MapManager.getInstance().ActiveMap.Player).disableTroubleConsequence();
            // Marking the handler complete inside handleEvent makes it a one-shot action with no
            // per-frame work.
            this.state = HandlerState.HANDLER_STATE_COMPLETE;
        }
    }

}
