using System;

namespace ICSharpCode.SharpZipLib
{
    /// <summary>
    /// SharpZipBaseException is the base exception class for SharpZipLib.
    /// All exceptions thrown by SharpZipLib inherit from this class.
    /// </summary>
    public class SharpZipBaseException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the SharpZipBaseException class.
        /// </summary>
        public SharpZipBaseException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SharpZipBaseException class with a specified error message.
        /// </summary>
        /// <param name="msg">A message describing the exception.</param>
        public SharpZipBaseException(string msg) : base(msg)
        {
        }

        /// <summary>
        /// Initialise a new instance of SharpZipBaseException.
        /// </summary>
        /// <param name="message">A message describing the exception</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public SharpZipBaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
