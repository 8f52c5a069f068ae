using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class that is thrown when there is a problem getting the site's UNC share path
    /// </summary>
    [Serializable]
    public sealed class GetSmsUncShareException : Exception
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public GetSmsUncShareException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that takes a message as a parameter
        /// </summary>
        /// <param name="message">Additional information about the exception</param>
        public GetSmsUncShareException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes a message and an InnerException as a parameter
        /// </summary>
        /// <param name="message">Additional info about the exception.</param>
        /// <param name="innerException">The Inner Exception that would have been raised</param>
        public GetSmsUncShareException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
