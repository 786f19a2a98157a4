/*
 * Content reader for MovePlayerTo. After the shared handler fields, it reads the destination as a
 * Vector2 and then the map name as a string, so the content must be written in that order.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class MovePlayerToContentReader : ContentTypeReader<MovePlayerTo>
    {
        protected override MovePlayerTo Read(ContentReader input, MovePlayerTo existingInstance) {
            if(existingInstance == null) {
                existingInstance = new MovePlayerTo();
            }
            ActionHandlerContentReader.populateInstance(input, existingInstance);
            existingInstance.Destination = input.ReadVector2();
            existingInstance.Map = input.ReadString();
            return existingInstance;
        }
    }
}
