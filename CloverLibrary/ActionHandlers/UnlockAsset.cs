using CommonLibrary.actionhandlers;
using Microsoft.Xna.Framework;
using CloverLibrary.Common;
using CloverLibrary.Actors;
using CommonLibrary.items;

namespace CloverLibrary.ActionHandlers
{
    /// <summary>
    /// An ActionHandler for unlocking an asset to the Clover Compendium.
    /// </summary>
    public class UnlockAsset : ActionHandler
    {
        /// <summary>
        /// The enum of the unlocked asset.
        /// </summary>
        private int asset;

        /// <summary>
        /// Does nothing per frame; all the work happens in handleEvent.
        /// </summary>
        public override void update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Unlock the asset if it is not unlocked yet, then jump to the final state.
        /// </summary>
        /// <param name="instigator">The object that triggered the event.</param>
        /// <param name="actedUpon">The object that was triggered.</param>
        public override void handleEvent(object instigator, object actedUpon)
        {
            // The check makes a repeat trigger harmless: an asset that is already unlocked is not
            // unlocked again.
            if (!ArtUnlockProgress.getInstance().isUnlocked(Asset))
            {
                ArtUnlockProgress.getInstance().unlockAsset(Asset);
            }

            // Finishes in every case, even when the asset was already unlocked, so the event never
            // fails.
            state = HandlerState.IsFinal;
        }

        /// <summary>
        /// The enum of the asset to trigger.
        /// </summary>
        public int Asset
        {
            // Asset is an int that ArtUnlockProgress uses as a key; nothing here checks its range.
            get { return asset; }
            set { asset = value; }
        }

    }
}
