/*
 * A game component that, every 3000 ms of game time and while saving is enabled, checks whether
 * the storage device is missing or disconnected. If it is, the component asks the scene manager to
 * show the storage selection scene.
 */
namespace CloverLibrary.Save
{
    using CloverLibrary.Scenes;
    using CommonLibrary.scenes;
    using Microsoft.Xna.Framework;

    public class StorageMonitor : GameComponent
    {
        public const int CHECK_INTERVAL = 3000;

        private double elapsedTime;

        public StorageMonitor(Game game)
            : base(game)
        {
            this.elapsedTime = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            this.elapsedTime += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (this.elapsedTime >= CHECK_INTERVAL)
            {
                // The cast requires the current save manager to be a SaveManager360; any other
                // type throws InvalidCastException.
                var saveManager = (SaveManager360)SaveManagerAbstract.getInstance();

                if (saveManager.SaveEnabled)
                {
                    if (saveManager.Device == null || !saveManager.Device.IsConnected)
                    {
                        SceneManager.getInstance().requestShow(
                            new SelectStorageScene(this.Game));
                    }
                }

                // The timer is reset to zero, so any time past 3000 ms is dropped rather than
                // carried over.
                this.elapsedTime = 0;
            }
        }
    }
}
