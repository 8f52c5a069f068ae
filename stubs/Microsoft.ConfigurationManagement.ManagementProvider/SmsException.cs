// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): errors the
// SMS provider reports. Details carries the provider's own description.
using System;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    [Serializable]
    public partial class SmsException : Exception
    {
        public SmsException(string message)
            : base(message)
        {
            Details = message;
        }

        public SmsException(string message, Exception innerException)
            : base(message, innerException)
        {
            Details = innerException?.Message ?? message;
        }

        public string Details { get; protected set; }
    }

    /// <summary>An error from a query, a read, a write or a method call on the provider.</summary>
    [Serializable]
    public partial class SmsQueryException : SmsException
    {
        public SmsQueryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public SmsQueryException(string message, Exception innerException, long extendStatusErrorCode)
            : base(message, innerException)
        {
            ExtendStatusErrorCode = extendStatusErrorCode;
        }

        /// <summary>The provider's extended status code (0 when it gave none).</summary>
        public long ExtendStatusErrorCode { get; }
    }

    /// <summary>The provider could not be reached.</summary>
    [Serializable]
    public partial class SmsConnectionException : SmsException
    {
        public SmsConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
