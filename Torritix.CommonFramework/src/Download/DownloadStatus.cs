using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Provides the status of a download
    /// </summary>
    [ComVisible(false)]
    public class DownloadStatus
    {
        /// <summary>
        /// Message defaults to an empty string and Code to zero, so a status built with only a
        /// value never holds a null message.
        /// </summary>
        internal DownloadStatus(DownloadStatusValue status, string message = "", int code = 0)
        {
            this.Status = status;
            this.Message = message;
            this.Code = code;
        }

        /// <summary>
        /// Gets the download status
        /// </summary>
        public DownloadStatusValue Status { get; private set; }

        /// <summary>
        /// Gets the download status message
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the download status code
        /// </summary>
        public int Code { get; private set; }
    }
}
