/*
 * An exception type with no message or data of its own.
 */
using System;

namespace CloverLibrary.Save
{
    public class NoSaveExistsException : Exception
    {
        public NoSaveExistsException()
            : base()
        {
        }
    }
}
