/*
 * Holds a DownloadStatus value that is set once at construction and exposed read-only.
 */
namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    public class Download
    {
        public DownloadStatus Status {
            get;
        }

        public Download(DownloadStatus status)
        {
            Status = status;
        }
    }
}
