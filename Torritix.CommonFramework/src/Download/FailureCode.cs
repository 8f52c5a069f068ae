/*
 * Download failure codes kept as int constants, so they can be stored and compared as plain
 * numbers.
 */
namespace Torritix.CommonFramework.Download
{
    public static class FailureCode
    {
        public const int NoError = 0;
        public const int DownloadFileSignatureInvalid = 1;
        /// <summary>
        /// No constant uses 2; the numbers go from 1 to 3.
        /// </summary>
        public const int LocalAccessDenied = 3;
        public const int UnknownProtocol = 4;
        public const int UnknownError = 5;
        public const int MaxDownloadSizeExceeded = 6;
        public const int DownloadFileSizeMismatch = 7;
        public const int DownloadFileMD5Mismatch = 8;
    }
}
