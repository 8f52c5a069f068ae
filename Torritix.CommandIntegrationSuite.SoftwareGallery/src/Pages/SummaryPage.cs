/*
 * Holds a distribution destination path and, when SaveLatestDestinationPath is called, passes it
 * to SoftwareGalleryService to store as the last distribution point directory.
 */
using Torritix.CommonFramework.FileSystem;
using Torritix.CommonFramework.Logging;
using Torritix.ConfigMgr.SoftwareGalleryApi;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    internal class SummaryPage
    {
        internal SummaryPageData Data = new SummaryPageData();

        internal void SaveLatestDestinationPath()
        {
            // Passes whatever the field holds, including null if it was never set.
            SoftwareGalleryService.Instance.SetLastDistributionPointDirectory(Data.DistributionDestinationPath);
        }
    }

    internal class SummaryPageData
    {
        internal string DistributionDestinationPath;
    }
}
