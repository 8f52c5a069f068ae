/*
 * Loads catalog applications from the shared gallery service and derives sorted, distinct
 * operating system and architecture choices from their supported platforms. GetApplications or
 * GetApplicationsToSync must fill Data.Applications before the choice lists are built or filtering
 * runs. Filtering chains title, OS and architecture stages, and each stage passes its input
 * through untouched when its criterion is empty. Results reach the grid wrapped in a
 * SortableBindingList.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using System.Collections.Generic;
    using System.Linq;
    using ConfigMgr.SoftwareGalleryApi;
    using CommandIntegrationSuite.UiCommon;
    using CommonFramework.Logging;
    using Pages.Components;
    using ServiceContracts.Sccm;

    class FilterPage
    {
        internal FilterPageData Data = new FilterPageData();
        internal readonly DownloadPanel DownloadPanel = new DownloadPanel();

        internal bool IsApplicationsLoaded
        {
            // False both before any load, when the list is null, and when the catalog returned no
            // applications.
            get => Data.Applications != null && Data.Applications.Any();
        }

        /// <summary>
        /// Gets all the distribution point names from the server.
        /// </summary>
        /// <returns>The list dp names retrieved from the server.</returns>
        internal List<string> GetDistributionPointNames()
        {
            //Call service function to get distribution points
            List<string> distributionPointNames;
            // Unlike the configuration page, names are returned as the service gives them and are
            // not turned into UNC roots.
            SoftwareGalleryService.Instance.GetDistributionPoints(out distributionPointNames);

            return distributionPointNames;
        }

        internal void GetApplications()
        {
            List<SystemsManagementCatalogApplication> applications;
            SoftwareGalleryService.Instance.GetCatalogApplications(out applications);
            // Each catalog entry is wrapped in a new SoftwareGalleryApplication; the selected list
            // is left as it was.
            Data.Applications = applications.Select(application => new SoftwareGalleryApplication(application)).ToList();
            Log.Write(LogLevelEnum.Debug, "FP-GA01", $"Found {Data.Applications.Count} applications in the catalog.");
        }

        internal void GetApplicationsToSync()
        {
            List<SoftwareGalleryApplication> applications;
            SoftwareGalleryService.Instance.GetApplicationsToSync(out applications);
            Data.Applications = applications;
            // Selection is reset to an empty list, so earlier picks are dropped with the reload.
            Data.SelectedApplications = new List<SoftwareGalleryApplication>();
        }

        internal void LoadOperatingSystems()
        {
            List<string> operatingSystems = new List<string>();
            // With no applications loaded, the choices become an empty list rather than null.
            if (Data.Applications == null)
            {
                Data.OperatingSystems = operatingSystems;
                Log.Write(LogLevelEnum.Debug, "FP-LOS01", "There were no applications to read OSes from.");
                return;
            }
            foreach(var application in Data.Applications)
            {
                var supportedOperatingSystems = application.SupportedPlatforms.Keys;
                operatingSystems.AddRange(supportedOperatingSystems.Select(os => os.Version));
            }
            // An OS shared by many apps appears once; Sort uses the default string comparer, so
            // versions order as text, e.g. 10, 11, 7.
            operatingSystems = operatingSystems.Distinct().ToList();
            operatingSystems.Sort();
            Log.Write(LogLevelEnum.Debug, "FP-LOS02", $"Found {operatingSystems.Count} OSes from catalog applications.");
            Data.OperatingSystems = operatingSystems;
        }

        internal void LoadArchitectures()
        {
            List<string> architectures = new List<string>();
            if (Data.Applications == null)
            {
                Data.Architectures = architectures;
                Log.Write(LogLevelEnum.Debug, "FP-LA01", "There were no applications to read Architectures from.");
                return;
            }
            foreach(var application in Data.Applications)
            {

                var architecturesValues = application.SupportedPlatforms.Values.SelectMany(architectureObject => architectureObject).Select(architecture => architecture.Architecture);
                architectures.AddRange(architecturesValues);
            }
            architectures = architectures.Distinct().ToList();
            architectures.Sort();
            Log.Write(LogLevelEnum.Debug, "FP-LA01", $"Found {architectures.Count} Architectures from the catalog.");
            Data.Architectures = architectures;
        }

        internal SortableBindingList<SoftwareGalleryApplication> GetApplicationDataGridViewBinding()
        {
            return GetDataGridViewBinding(Data.Applications);
        }
        
        internal SortableBindingList<SoftwareGalleryApplication> GetSelectedApplicationsDataGridViewBinding()
        {
            return GetDataGridViewBinding(Data.SelectedApplications);
        }

        internal SortableBindingList<SoftwareGalleryApplication> GetDataGridViewBinding(List<SoftwareGalleryApplication> applications)
        {
            // The list must not be null, since its Count is read; in this class
            // SelectedApplications is assigned only by GetApplicationsToSync.
            Log.Write(LogLevelEnum.Debug, "FP-GDGVB", $"Binding {applications.Count} applications to grid.");
            return new SortableBindingList<SoftwareGalleryApplication>(applications);
        }

        internal List<SoftwareGalleryApplication> GetFilteredApplications()
        {
            var titleNameFilteredApps = GetTitleNameFilteredApps();
            var osFilteredApps = GetOsFilteredApps(titleNameFilteredApps);
            var architectureFilteredApps = GetArchitectureFilteredApps(osFilteredApps);

            // The OS and architecture stages add an application once per matching platform, so
            // Distinct is needed. Example: an app supporting OS 10 with x64 and x86 and OS 11 with
            // x64, with both OSes and x64 selected, is added twice by the OS stage. The
            // architecture stage walks both copies and both platforms, adding it four times, and
            // Distinct keeps one, at its first position.
            return architectureFilteredApps.Distinct().ToList();
        }

        private List<SoftwareGalleryApplication> GetArchitectureFilteredApps(
            List<SoftwareGalleryApplication> osFilteredApps)
        {
            var architectureFilteredApps = new List<SoftwareGalleryApplication>();
            // Reading Count requires SelectedArchitectures to be non-null; an empty selection
            // means no architecture filter and returns the input list itself.
            if(Data.SelectedArchitectures.Count == 0)
            {
                return osFilteredApps;
            }
            
            foreach(var application in osFilteredApps)
            {
                foreach(var supportedPlatform in application.SupportedPlatforms)
                {
                    var architectures = supportedPlatform.Value.Select(x => x.Architecture);
                    // A platform matches when any of its architectures is among the selected ones.
                    if(Data.SelectedArchitectures.Intersect(architectures).Any())
                    {
                        architectureFilteredApps.Add(application);
                    }
                }
            }
            return architectureFilteredApps;
        }

        private List<SoftwareGalleryApplication> GetOsFilteredApps(List<SoftwareGalleryApplication> titleNameFilteredApps)
        {
            var osFilteredApps = new List<SoftwareGalleryApplication>();
            // An empty selection means no OS filter; as in the architecture stage, the list must
            // be set, not null.
            if(Data.SelectedOperatingSystems.Count == 0)
            {
                return titleNameFilteredApps;
            }
            
            foreach(var application in titleNameFilteredApps)
            {
                foreach(var supportedPlatform in application.SupportedPlatforms)
                {
                    var os = supportedPlatform.Key.Version;
                    if(Data.SelectedOperatingSystems.Contains(os))
                    {
                        osFilteredApps.Add(application);
                    }
                }
            }
            return osFilteredApps;
        }

        private List<SoftwareGalleryApplication> GetTitleNameFilteredApps()
        {
            if(string.IsNullOrEmpty(Data.TitleSearchText))
            {
                // Without search text the stored list itself is returned, not a copy; the final
                // ToList in GetFilteredApplications still yields a new list.
                return Data.Applications;
            }
            
            // The match is a case-insensitive substring test, done by upper-casing both title and
            // search text, so edit matches Text Editor.
            return Data.Applications.Where(application => application.Title.ToUpper().Contains(Data.TitleSearchText.ToUpper())).ToList();
        }
    }
}
