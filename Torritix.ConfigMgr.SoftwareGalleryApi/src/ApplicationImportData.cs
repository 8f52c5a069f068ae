/*
 * A mutable progress record for one import step: status, phase, the app's 1-based index and the
 * total count, plus the app name or the copy source and destination paths.
 */
using Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog;

namespace Torritix.ConfigMgr.SoftwareGalleryApi
{
    public class ApplicationImportData
    {
        public AppImportStatus Status { get; set; }
        public AppImportPhases Phase { get; set; }
        public string CurrentAppName { get; set; }
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public int CurrentAppIndex { get; set; }
        public int AppCount { get; set; }
    }
}
