/*
 * Content reader that builds a ButterflyBehaviour from a compiled content stream, reusing a
 * handed-in instance or making a new one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using CloverLibrary.Behaviours;

namespace CloverLibrary.Behaviours
{
    public class ButterflyBehaviourContentReader : ContentTypeReader<ButterflyBehaviour>
    {
        //Properties.


        //Methods.
        protected override ButterflyBehaviour Read(ContentReader input, ButterflyBehaviour existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ButterflyBehaviour();
            }
            
            // Only the tether rectangle is read; all other fields keep their constructor values.
            existingInstance.TetherBounds = input.ReadObject<Rectangle>();

            return existingInstance;
        }
    }
}
