using System;

namespace Utilities.Download
{
    public class DownloadTimeoutCalculator
    {
        private const int _minDownloadSpeedKilobytesPerSecond = 100;
        
        /// <summary>
        /// Used to calculate how long to wait for HttpWebRequest.GetResponse() to complete
        /// </summary>
        /// <param name="bytesToDownload">How many bytes are expected to be downloaded</param>
        /// <param name="minimumTimeout">The minimum amount of time to wait in seconds</param>
        /// <returns>How long to wait for GetResponse to finish in Milliseconds</returns>
        public int CalculateGetResponseTimeout(long bytesToDownload, int minimumTimeout)
        {
            // Integer division by 1024 happens before the rounding, so the rounding never changes
            // anything; 150,000 bytes gives 146 KB, then 146 / 100 = 1 second.
            int estimatedTimeoutInSeconds = ((int)Math.Round((double)(bytesToDownload/1024), MidpointRounding.AwayFromZero)/_minDownloadSpeedKilobytesPerSecond);
            // The larger of the estimate and the caller's floor is taken, then scaled to
            // milliseconds: an estimate of 1 with a minimum of 30 gives 30,000.
            return Math.Max(minimumTimeout, estimatedTimeoutInSeconds) * 1000;
        }
    }
}
