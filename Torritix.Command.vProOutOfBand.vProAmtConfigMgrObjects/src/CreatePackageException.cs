using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class for a package creation failure.
    /// </summary>
    [Serializable]
    public sealed class CreatePackageException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CreatePackageException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that takes a message as a parameter         
        /// </summary>
        /// <param name="message">A message that will contain additional info about the exception</param>
        public CreatePackageException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and an InnerException as a parameter
        /// </summary>
        /// <param name="message">The message that will contain additional info about the exception</param>
        /// <param name="innerException">The InnerException that would have been raised</param>
        public CreatePackageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
