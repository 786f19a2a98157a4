/*
 * Keeps its actor permanently in the Using state. The content reader reads no data, and each
 * update replaces any other state with a new Using state built with 2000, while an existing Using
 * state is left to run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CommonLibrary.common;
using CommonLibrary.actors;
using CommonLibrary.actorstates;

namespace CloverLibrary.Behaviours
{
    public class ConstantlyUsingContentReader : ContentTypeReader<ConstantlyUsing>
    {
        protected override ConstantlyUsing Read(ContentReader input, ConstantlyUsing existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ConstantlyUsing();
            }

            return existingInstance;
        }
    }
    
    public class ConstantlyUsing : Behaviour
    {
        protected override void doActualUpdate( GameTime gameTime )
        {
            if ( !(Actor.State is Using) )
            {
                Actor.State = new Using( Actor, 2000 );
            }
        }
    }
}
