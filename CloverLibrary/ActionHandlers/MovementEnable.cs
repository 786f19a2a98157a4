/*
 * Two classes that together switch movement back on from loaded content. The reader builds a
 * MovementEnable from the content stream, or refills one it was given, using only the shared
 * ActionHandler fields. When its event fires, the handler calls
 * CloverMovementInteractionScheme.enable() and marks itself finished.
 */
using System;
using CommonLibrary.actionhandlers;
using CloverLibrary.Scenes;
using Microsoft.Xna.Framework;

namespace CloverLibrary.ActionHandlers
{
    public class MovementEnableContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<MovementEnable>
    {
        protected override MovementEnable Read( Microsoft.Xna.Framework.Content.ContentReader input, MovementEnable existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new MovementEnable();
            }
            ActionHandlerContentReader.populateInstance( input, existingInstance );
            return existingInstance;
        }
    }

    public class MovementEnable : ActionHandler
    {
        public override void update( GameTime gameTime ) { }

        public override void handleEvent( Object instigator, Object actedUpon )
        {
            // All the work happens here and the handler finishes in the same call, so update has
            // nothing to do and is left empty.
            CloverMovementInteractionScheme.enable();
            this.state = HandlerState.FINISHED;
        }
    }
}
