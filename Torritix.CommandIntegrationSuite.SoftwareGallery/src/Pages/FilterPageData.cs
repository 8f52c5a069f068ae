/*
 * Holds the filter page's loaded applications, the OS and architecture choices derived from them,
 * and the user's selections and title search text; every property starts null until assigned.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using System.Collections.Generic;
    using ConfigMgr.SoftwareGalleryApi;

    class FilterPageData
    {
        internal List<SoftwareGalleryApplication> Applications { get; set; }
        internal List<SoftwareGalleryApplication> SelectedApplications { get; set; }
        internal List<string> OperatingSystems { get; set; }
        internal List<string> SelectedOperatingSystems { get; set; }
        internal List<string> Architectures { get; set; }
        internal List<string> SelectedArchitectures { get; set; }
        internal string TitleSearchText { get; set; }
    }
}
