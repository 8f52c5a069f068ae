/*
 * Holds the configuration page's destination path and distribution point lists; both lists start
 * empty rather than null.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using System.Collections.Generic;

    class ConfigurationPageData
    {
        internal string DestinationPath { get; set; }
        internal List<string> DistributionPoints = new List<string>();
        internal List<string> SelectedDistributionPoints = new List<string>();
    }
}
