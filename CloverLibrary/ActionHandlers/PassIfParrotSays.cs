/*
 * Reads and runs a condition handler that passes only when a given parrot is on a given line.
 * After the shared handler fields, the reader reads two strings, LineID first and then
 * ParrotIdentifier, and this order must match the stream. When handled, the parrot is looked up in
 * ObjectIndex. The handler finishes if the parrot's current cue name equals LineID, and fails
 * otherwise.
 */
using System;
using CommonLibrary.actionhandlers;
using CommonLibrary.common;
using CloverLibrary.Terrain;

namespace CloverLibrary.ActionHandlers
{
    public class PassIfParrotSaysContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<PassIfParrotSays>
    {
        protected override PassIfParrotSays Read( Microsoft.Xna.Framework.Content.ContentReader input, PassIfParrotSays existingInstance )
        {
            if ( existingInstance == null )
            {
                existingInstance = new PassIfParrotSays();
            }
            ActionHandlerContentReader.populateInstance( input, existingInstance );
            existingInstance.LineID = input.ReadString();
            existingInstance.ParrotIdentifier = input.ReadString();
            return existingInstance;
        }
    }

    public class PassIfParrotSays : ActionHandler
    {
        public string LineID
        {
            get;
            set;
        }

        public string ParrotIdentifier
        {
            get;
            set;
        }

        public override void update( Microsoft.Xna.Framework.GameTime gameTime ) { }

        public override void handleEvent( Object instigator, Object actedUpon )
        {
            // Starting as FAILED means a missing parrot, a null cue or a mismatch all leave the
            // failure in place without an else branch.
            this.state = HandlerState.FAILED;
            // A null lookup result passes through the cast and is caught by the null check below;
            // an object of another type makes the cast throw.
            ParrotCollectable parrot = ( ParrotCollectable ) ObjectIndex.getInstance().getObject( ParrotIdentifier );
            if( parrot != null && parrot.CurrentCueName != null && parrot.CurrentCueName.Equals( LineID ) )
            {
                this.state = HandlerState.FINISHED;
            }
        }
    }
}
