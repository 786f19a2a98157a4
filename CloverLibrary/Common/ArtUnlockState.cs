/*
 * Holds thirty art-unlock flags, all false at the start; the setter swaps in a whole array, which
 * may have a different length.
 */
using System;

namespace CloverLibrary.Common
{
    public class ArtUnlockState
    {
        private bool[] progress = new bool[30];

        public ArtUnlockState()
        {
            for (int i = 0; i < progress.Length; i++)
            {
                progress[i] = false;
            }
        }

        public bool[] Progress
        {
            get { return progress; }
            set { progress = value; }
        }
    }
}
