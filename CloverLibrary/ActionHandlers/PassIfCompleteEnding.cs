/*
 * Decides an ending check by running two reusable check handlers in sequence and adopting their
 * outcome as its own state. The content reader fills only the shared action-handler fields, and
 * update does nothing, so the result is settled within a single handleEvent call.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using CommonLibrary.common;
using CommonLibrary.actors;
using CloverLibrary.Newspapers;
using CommonLibrary.terrain;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class PassIfCompleteEndingContentReader : ContentTypeReader<PassIfCompleteEnding>
    {
        protected override PassIfCompleteEnding Read(ContentReader input, PassIfCompleteEnding existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new PassIfCompleteEnding();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            return existingInstance;
        }
    }
    
    /// <summary>
    /// Passes only if all newspapers are collected and the player carries both named items; any
    /// failed check leaves the state FAILED.
    /// </summary>
    public class PassIfCompleteEnding : ActionHandler
    {
        private PassIfAllPapersCollected papers;
        private PassIfCarrying carrying;

        public PassIfCompleteEnding()
        {
            papers = new PassIfAllPapersCollected();
            carrying = new PassIfCarrying();
        }

        public override void update( GameTime gameTime )
        {
        }

        public override void handleEvent( object instigator, object actedUpon )
        {
            // FAILED is set first so that every early exit below leaves the handler failed.
            state = HandlerState.FAILED;

            papers.handleEvent( instigator, actedUpon );
            if ( papers.getState() == HandlerState.DONE )
            {
                // The same PassIfCarrying instance serves both checks. Its Identifier is
                // reassigned before each call, and the second check runs only if the first reached
                // DONE.
                carrying.Identifier = "Shipbuilders Report";
                carrying.handleEvent( instigator, actedUpon );

                if ( carrying.getState() == HandlerState.DONE )
                {
                    carrying.Identifier = "Gunpowder Recipe";

                    carrying.handleEvent( instigator, actedUpon );

                    // The second carrying check's state becomes this handler's state as is, so it
                    // reports DONE only when that check does.
                    state = carrying.getState();
                }
            }
        }
    }
}
