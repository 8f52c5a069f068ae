using System.Net;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Contains properties that can be applied to the <see cref="Downloader"/>
    /// Class as static properties instead of passing them in during every call.
    /// </summary>
    public class Defaults
    {
        #region Internal fields
        /// <summary>
        /// Size in KiloBytes of the download buffer.
        /// </summary>
        internal static int CHUNK_SIZE = 16;
        /// <summary>
        /// Default number of times to try downloading a file if it fails.
        /// </summary>
        internal static int DEFAULT_RETRY_COUNT = 5;
        /// <summary>
        /// The default amount of seconds to delay between retries of downloads.
        /// </summary>
        internal static int DEFAULT_RETRY_DELAY_SEC = 13;
        /// <summary>
        /// The maximum size a payload can be to download.
        /// </summary>
        internal static long MAX_DOWNLOAD_SIZE = 5368709120; //5GB
        /// <summary>
        /// Default read timeout value for HttpWebRequest instances.
        /// </summary>
        internal static int DOWNLOAD_READ_TIMEOUT_SEC = 60;
        /// <summary>
        /// Default request timeout value for HttpWebRequest instances.
        /// </summary>
        internal static int DOWNLOAD_REQUEST_TIMEOUT_SEC = 60;
        #endregion

        /// <summary>
        /// Default number of times to try downloading a file if it fails.
        /// </summary>
        public static int DownloadRetryCount
        {
            // These setters change process-wide static values and affect every download that
            // starts afterwards.
            get { return DEFAULT_RETRY_COUNT; }
            set { DEFAULT_RETRY_COUNT = value; }
        }
        /// <summary>
        /// Default read timeout value (in seconds) for HttpWebRequest instances.
        /// </summary>
        public static int DownloadRequestTimeout
        {
            // The value is in seconds and may need multiplying by 1000 where a timeout in
            // milliseconds is expected.
            get { return DOWNLOAD_REQUEST_TIMEOUT_SEC; }
            set { DOWNLOAD_REQUEST_TIMEOUT_SEC = value; }
        }
        /// <summary>
        /// Default read timeout value (in seconds) for HttpWebRequest instances.
        /// </summary>
        public static int DownloadReadTimeout
        {
            get { return DOWNLOAD_READ_TIMEOUT_SEC; }
            set { DOWNLOAD_READ_TIMEOUT_SEC = value; }
        }
        
    }
}
