/*
 * Holds configuration page state and fills its destination path and distribution point list from
 * the shared gallery service. The loaded and saved flags change only through the four setter
 * methods, so callers can read them but not assign them directly. The destination path comes from
 * the last picked directory or from the default site share. IsValidDestinationPath then accepts it
 * only when it is both a UNC path and an existing folder.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using System;
    using CommonFramework.Download;
    using System.Collections.Generic;
    using CommonFramework.Logging;
    using System.IO;
    using System.Linq;
    using CommonFramework.Files;

    class ConfigurationPage
    {
        internal ConfigurationPageData Data = new ConfigurationPageData();
        internal bool IsDataLoaded { get; private set; }
        internal bool IsDataSaved { get; private set; }

        internal void SetDataLoaded()
        {
            this.IsDataLoaded = true;
        }

        internal void SetDataPending()
        {
            this.IsDataLoaded = false;
        }

        internal void SetDataSaved()
        {
            this.IsDataSaved = true;
        }

        internal void DataNotSaved()
        {
            this.IsDataSaved = false;
        }

        internal void GetDistributionPointNames()
        {
            List<string> dpNames = new List<string>();
            SoftwareGalleryService.Instance.GetDistributionPoints(out dpNames);
            // Each name becomes a UNC root, so dp01 becomes \\dp01\, and the result replaces the
            // whole list.
            var uncPath = dpNames.Select(name => $@"\\{name}\").ToList();
            Data.DistributionPoints = uncPath;
        }

        internal bool IsValidDestinationPath()
        {
            if (string.IsNullOrWhiteSpace(Data.DestinationPath))
            {
                Log.Write(LogLevelEnum.Error, "SGF-IVDP01", "Destination Path not set.");
                return false;
            }
            // The existence check runs and is logged before the UNC test, so both results show in
            // the log for any rejected path.
            // The destination is a folder: 023's FileExists finds files only.
            bool isPathExists = Directory.Exists(Data.DestinationPath);
            Log.Write(LogLevelEnum.Debug, "SGF-IVDP02", $"Distribution Path Exists: {isPathExists}");

            return IsUncPath() && isPathExists;
        }

        private bool IsUncPath()
        {
            // A relative path such as share\folder makes the Uri constructor throw, which is
            // caught and returned as false; a local path such as C:\data parses as a file URI
            // whose IsUnc is false, while \\server\share gives true.
            try { return !string.IsNullOrWhiteSpace(Data.DestinationPath) && new Uri(Data.DestinationPath).IsUnc; }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Debug, "SGF-IUP01", $"Invalid UNC Path, Error: {exception}");
                return false;
            }
        }

        internal void GetLastDirectory()
        {
            string lastPickedDirectoryPath = "";
            SoftwareGalleryService.Instance.GetLastDistributionPointDirectory(out lastPickedDirectoryPath);
            // Whatever the service hands back, including an empty string, replaces the current
            // path.
            Data.DestinationPath = lastPickedDirectoryPath;
        }

        internal void SetDefaultSiteShareDestinationPath()
        {
            string defaultDistributionPointsPath = "";
            SoftwareGalleryService.Instance.GetSoftwareGalleryTorritixUncShare(out defaultDistributionPointsPath);
            Data.DestinationPath = defaultDistributionPointsPath;
        }
    }
}
