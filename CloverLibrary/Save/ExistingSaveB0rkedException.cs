using System;

namespace CloverLibrary.Save
{
    /// <summary>
    /// This exception is thrown when there was an error due to an existing save being b0rked.
    /// </summary>
    public class ExistingSaveB0rkedException : Exception
    {
        /// <summary>
        /// Constructs a new instance of this exception.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="exception">The original root exception.</param>
        public ExistingSaveB0rkedException(string message, Exception exception) :
            base(message, exception)
        {

        }
    }
}
