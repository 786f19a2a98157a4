/*
 * Content reader that builds or refills a ChangePlayerState. Shared handler fields come first
 * through populateInstance, then Behaviour and Velocity, so the content must be written in that
 * same order.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class ChangePlayerStateContentReader : ContentTypeReader<ChangePlayerState>
    {
        protected override ChangePlayerState Read(ContentReader input, ChangePlayerState existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new ChangePlayerState();
            }
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            existingInstance.Behaviour = input.ReadObject<CommonLibrary.common.Behaviour>();
            // Reading Velocity here always replaces the negative-infinity marker set by the
            // constructor.
            existingInstance.Velocity = input.ReadObject<Vector2>();
            return existingInstance;
        }
    }
}
