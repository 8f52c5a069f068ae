using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class that is thrown when an error occurs when trying to copy a task sequence to the SCCM repository
    /// </summary>
    [Serializable]
    public sealed class CreateTaskSequenceException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CreateTaskSequenceException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that takes a message as a parameter
        /// </summary>
        /// <param name="message">A message that will contain additional info about the exception</param>
        public CreateTaskSequenceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and an InnerException as a parameter
        /// </summary>
        /// <param name="message">The message that will contain additional info about the exception</param>
        /// <param name="innerException">The InnerException that would have been raised</param>
        public CreateTaskSequenceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
