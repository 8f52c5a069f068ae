using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Class the creates a DeletePackageException exception. Indicates that there was a problem deleting the package.
    /// </summary>
    [Serializable]
    public sealed class DeletePackageException : Exception
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeletePackageException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that takes a message as a parameter
        /// </summary>
        /// <param name="message">Message that will contain additional info about the exception.</param>
        public DeletePackageException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and an InnerException as a parameter
        /// </summary>
        /// <param name="message">Message that will contain additional info about the exception.</param>
        /// <param name="innerException">The InnerException that would have been raised.</param>
        public DeletePackageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
