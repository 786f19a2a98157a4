/*
 * Supplies the Clover settings state whenever the shared factory is asked for a new settings
 * object.
 */
using CommonLibrary.common;

namespace CloverLibrary.Common
{
    public sealed class CloverFactory : AbstractFactory
    {
        public override AbstractSettingsState newSettingsState()
        {
            return new CloverSettingsState();
        }
    }
}
