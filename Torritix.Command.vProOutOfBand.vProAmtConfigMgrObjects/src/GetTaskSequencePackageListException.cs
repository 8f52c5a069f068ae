using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class that is thrown when there was an error when trying to run the GetTaskSequencePackageList method.
    /// </summary>
    [Serializable]
    public sealed class GetTaskSequencePackageListException : Exception
    {
        /// <summary>
        /// With no message, Message reports the framework default text.
        /// </summary>
        public GetTaskSequencePackageListException()
            : base()
        {
        }

        public GetTaskSequencePackageListException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Pass the original exception here, so InnerException keeps its type and stack trace.
        /// </summary>
        public GetTaskSequencePackageListException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
