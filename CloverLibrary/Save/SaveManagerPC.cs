/*
 * Builds PC save paths by joining the user's application data folder, a fixed game folder, the
 * inherited Filename and a suffix for each file.
 */
using System;

namespace CloverLibrary.Save
{
    public class SaveManagerPC : SaveManagerAbstract
    {
        protected override string getGameSaveFilename()
        {
            // With Filename "Slot1" this yields ".../Clover - A Curious Tale/Slot1Game.xml".
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Clover - A Curious Tale/" + Filename + "Game.xml";
        }

        protected override string getSettingsFilename()
        {
            // Same folder and prefix as the game save, so the two files differ only in the
            // "Settings.xml" suffix.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Clover - A Curious Tale/" + Filename + "Settings.xml";
        }
    }
}
