namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Object to pass progress status to SCCM Integration Kit
    /// </summary>
    public class DLMDownloadCallbackObject
    {
        private DLMDownloadStatus _status;

        public DLMDownloadStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// The status is fixed at construction; the object exposes no setter.
        /// </summary>
        public DLMDownloadCallbackObject(DLMDownloadStatus status)
        {
            _status = status;
        }
    }
}
