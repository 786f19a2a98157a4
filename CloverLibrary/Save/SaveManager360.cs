using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace CloverLibrary.Save
{
    public class SaveManager360 : SaveManagerAbstract
    {
        public StorageDevice Device
        {
            get;
            set;
        }

        protected StorageContainer tempContainer;

        protected override string getGameSaveFilename()
        {
            // The save container must be open before trying to save/load
            OpenContainer();

            // Device must be set before this call. The returned path stays valid as a string even
            // though the container is closed before returning.
            string saveFilename = Path.Combine(tempContainer.Path, Filename + "Game.xml");

            // Sometimes one save function will get called after another, so we need to close the container
            // after each request has fulfilled
            CloseContainer();

            return saveFilename;
        }

        protected override string getSettingsFilename()
        {
            // The save container must be open before trying to save/load
            OpenContainer();

            string saveFilename = Path.Combine(tempContainer.Path, Filename + "Settings.xml");

            // Sometimes one save function will get called after another, so we need to close the container
            // after each request has fulfilled
            CloseContainer();

            return saveFilename;
        }

        /// <summary>
        /// Opening twice without a close throws. A failure from the device is rethrown wrapped,
        /// with the original as the inner exception.
        /// </summary>
        public override void OpenContainer()
        {
            if (tempContainer == null)
            {
                try
                {
                    tempContainer = Device.OpenContainer(CONTAINER_NAME);
                }
                catch (Exception e)
                {
                    throw new Exception("Error opening container", e);
                }
            }
            else
            {
                throw new Exception("Trying to open already opened container");
            }
        }

        public override void CloseContainer()
        {
            // Safe to call when nothing is open. Clearing the field allows the next OpenContainer.
            if (tempContainer != null)
            {
                tempContainer.Dispose();
                tempContainer = null;
            }
        }
    }
}
