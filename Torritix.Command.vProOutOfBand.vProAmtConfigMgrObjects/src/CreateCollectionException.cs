using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class for an exception that occurs when trying to create a collection
    /// </summary>
    [Serializable]
    public sealed class CreateCollectionException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CreateCollectionException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that takes a message as a parameter
        /// </summary>
        /// <param name="message">A message that will contain additional info about the exception</param>
        public CreateCollectionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and an InnerException as a parameter
        /// </summary>
        /// <param name="message">The message that will contain additional info about the exception</param>
        /// <param name="innerException">The InnerException that would have been raised</param>
        public CreateCollectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
