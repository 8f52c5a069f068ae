using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class that is thrown when there is an error trying to get a package list.
    /// </summary>
    [Serializable]
    public sealed class GetPackageListException : Exception
    {
        /// <summary>
        /// Constructor that takes no parameters.
        /// </summary>
        public GetPackageListException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that takes an exception message as a parameter.
        /// </summary>
        public GetPackageListException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that takes an exception message and an InnerException as parameters.
        /// </summary>
        public GetPackageListException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
