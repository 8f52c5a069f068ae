// Stand-in for System.Management: an error WMI reports, with its WBEM status code.
using System;

namespace System.Management
{
    /// <summary>
    /// Declares only a few of the WBEM status codes that the real ManagementStatus enum holds.
    /// </summary>
    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidParameter = unchecked((int)0x80041008),
        InvalidNamespace = unchecked((int)0x8004100E),
        InvalidQuery = unchecked((int)0x80041017),
        AlreadyExists = unchecked((int)0x80041019),
        InvalidMethod = unchecked((int)0x8004102E),
    }

    [Serializable]
    public partial class ManagementException : SystemException
    {
        public ManagementException(string message)
            : base(message)
        {
            ErrorCode = ManagementStatus.Failed;
        }

        internal ManagementException(ManagementStatus status, string message)
            : base(message)
        {
            ErrorCode = status;
            HResult = (int)status;
        }

        public ManagementStatus ErrorCode { get; }
    }
}
