/*
 * Builds a LoadTransitionMoveCamera from compiled content, reusing an existing instance when one
 * is given. The shared handler fields are read first, then the destination, the map name and the
 * two transitions. The read order has to match the order in which the values were written.
 */
using CommonLibrary.actionhandlers;
using CommonLibrary.scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers {
    public class LoadTransitionMoveCameraContentReader : ContentTypeReader<LoadTransitionMoveCamera> {
        protected override LoadTransitionMoveCamera Read(ContentReader input, LoadTransitionMoveCamera existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new LoadTransitionMoveCamera();
            }

            ActionHandlerContentReader.populateInstance(input, existingInstance);

            existingInstance.Destination = input.ReadVector2();
            existingInstance.Map = input.ReadString();
            // Each transition is read as a nested object by its own reader.
            existingInstance.TransitionIn = input.ReadObject<SceneTransition>();
            existingInstance.TransitionOut = input.ReadObject<SceneTransition>();

            return existingInstance;
        }
    }
}
