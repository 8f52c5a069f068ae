using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class that is thrown when there was an error when trying to run the GetPackageData method.
    /// </summary>
    [Serializable]
    public sealed class GetPackageDataException : Exception
    {
        public GetPackageDataException()
            : base()
        {
        }

        /// <summary>
        /// A null message yields the framework's default text.
        /// </summary>
        public GetPackageDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Wraps the caught failure as InnerException, so its original stack trace stays reachable.
        /// </summary>
        public GetPackageDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
