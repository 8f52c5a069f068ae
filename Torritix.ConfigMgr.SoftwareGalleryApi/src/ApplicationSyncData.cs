/*
 * A mutable progress record for one sync step: status, phase, the app's 1-based position, the
 * total count and the display title.
 */
using Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog;

namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    public class ApplicationSyncData
    {
        public AppSyncStatus Status { get; set; }
        public AppSyncPhases Phase { get; set; }
        public string CurrentAppName { get; set; }
        public int CurrentAppIndex { get; set; }
        public int AppCount { get; set; }
    }
}
