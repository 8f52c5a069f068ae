using System;
using System.Security.Permissions;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// Custom exception class that is thrown when there is an error trying to get a collection list.
    /// </summary>
    [Serializable]
    public sealed class GetCollectionListException : Exception
    {
        /// <summary>
        /// Message falls back to the framework default text. InnerException stays null.
        /// </summary>
        public GetCollectionListException()
            : base()
        {
        }

        public GetCollectionListException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught failure as InnerException, so its stack trace is not lost.
        /// </summary>
        public GetCollectionListException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
