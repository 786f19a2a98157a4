/*
 * Reads a MovementDisableUntilLand from compiled content, reusing the passed instance when there
 * is one. It fills the common action handler fields through
 * ActionHandlerContentReader.populateInstance, then reads the two durations.
 */
using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework.Content;

namespace CloverLibrary.ActionHandlers
{
    public class MovementDisableUntilLandContentReader : ContentTypeReader<MovementDisableUntilLand>
    {

        #region Overridden methods

        protected override MovementDisableUntilLand Read(ContentReader input, MovementDisableUntilLand existingInstance)
        {
            if (existingInstance == null)
            {
                existingInstance = new MovementDisableUntilLand();
            }
            ActionHandlerContentReader.populateInstance(input, existingInstance);

            // The maximum is read before the minimum; these sequential reads only work if the
            // values were written in the same order.
            existingInstance.MaximumDuration = input.ReadObject<long>();
            existingInstance.MinimumDuration = input.ReadObject<long>();

            return existingInstance;
        }

        #endregion Overridden methods
    }
}
