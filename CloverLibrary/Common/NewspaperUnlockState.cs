/*
 * Holds a list of progress strings that starts empty; the setter replaces the whole list rather
 * than copying into it.
 */
using System.Collections.Generic;

namespace CloverLibrary.Common
{
    public class NewspaperUnlockState
    {
        private List<string> progress = new List<string>();

        public NewspaperUnlockState()
        {
        }

        public List<string> Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
            }
        }

    }
}
