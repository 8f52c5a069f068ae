/*
 * Loads a driver library catalog manifest and keeps it in a static field that every instance
 * shares through Manifest. LoadDriverCabCatalog chooses a source: a configured local or share
 * path, or a list of configured Torritix locations. Either source is downloaded by
 * FetchCatalogFile into a fresh temporary directory. A CAB file is unpacked by ExtractCabCatalog,
 * and the single manifest XML found inside is then deserialized. Once a manifest is loaded,
 * UpdateDriverCabPaths prefixes each package path with the manifest's base location, so it must be
 * called after a load has set _manifest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

using Torritix.Common;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class DriverLibraryCatalog
    {
        #region Public Properties

        /// <summary>
        /// Static, so every DriverLibraryCatalog instance sees the same manifest, and each load
        /// overwrites it, including with null when a load finds nothing.
        /// </summary>
        private static DriverLibraryCatalogManifest _manifest;

        #endregion


        #region Public Methods

        // Load driver catalog file
        public static DriverLibraryCatalog LoadDriverCabCatalog(WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // The instance only gives the load methods a receiver; the result lands in the static
            // _manifest.
            DriverLibraryCatalog catalog = new();
            try
            {
                // A blank or whitespace value selects the Torritix catalog list; any other value
                // is treated as a file path or URL to a CAB or XML catalog.
                string LocalCabCatalogPath = ProgramConfigData.LocalCabCatalogFile;
                if (!string.IsNullOrWhiteSpace(LocalCabCatalogPath))
                {
                    // The protocol policy is set up only after loading, because IsLocationTorritix
                    // reads the base location from the manifest just loaded.
                    catalog.LoadLocalDriverCabCatalog(LocalCabCatalogPath, proxy, proxyCredentials);

                    // Allow only HTTPS protocol when the location is not Torritix
                    ProtocolPolicy.Setup(catalog.IsLocationTorritix);
                }
                else
                {
                    // The Torritix branch always passes true to ProtocolPolicy.Setup, because its
                    // locations come from configuration rather than from the manifest.
                    catalog.LoadTorritixDriverCabCatalog(proxy, proxyCredentials);

                    // Allow only HTTPS protocol when the location is not Torritix
                    ProtocolPolicy.Setup(true);
                }
            }
            catch (Exception ex)
            {

                // Failures from either branch are logged here and then propagate, so callers never
                // receive a partially loaded catalog.
                Log.Write(LogLevelEnum.Error, "DLC-LDCC01", @$"An exception occurred: {ex.Message}");
                throw ex;
            }
            return catalog;
        }

        // Download the catalog file
        public string FetchCatalogFile(string path,  ISecurity security, ProtocolPolicy protocolPolicy,
            WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // Downloads one catalog file into a new temporary directory and returns the path
            // recorded in the returned token; any failure is logged and thrown.
            string catalogFile;

            try
            {
                // Setup system-wide proxy client settings
                Proxy.Setup(proxy, proxyCredentials);

                // Read configured retry count and timeout values
                Defaults.DownloadRequestTimeout = UserSettings.Default.DownloadRequestTimeout;
                // These timeouts are written to Defaults, so they also apply to any later download
                // in the process.
                Defaults.DownloadReadTimeout = UserSettings.Default.DownloadReadTimeout;

                // Construct download task
                DownloadTask downloadTask = new();



                // Construct temporary directory provider
                TemporaryDirectory tempDir = new();
                // A new temporary directory is created on each call, so repeated fetches never
                // overwrite each other's files.
                tempDir.CreateDirectory();

                // Construct download token
                Token token = new()
                {
                    SourcePath = path,
                    DestinationPath = tempDir.Path,
                    Security = security,
                    ProtocolPolicy = protocolPolicy
                };


                Log.Write(LogLevelEnum.Debug, "DLC-FCF01", "LoadCatalog started");
                Log.Write(LogLevelEnum.Debug, "DLC-FCF01", $"Source Path: {token.SourcePath}");
                Log.Write(LogLevelEnum.Debug, "DLC-FCF01", $"Destination Path: {token.DestinationPath}");

                // DOWNLOAD THE FILE
                token = downloadTask.Download(token);

                // DISPLAY THE RESULT OF THE DOWNLOAD
                if (token.Result == Result.Match)
                {
                    // The DestinationPath of the token that Download returns is taken as the
                    // downloaded file's path. ExtractCabCatalog later checks that path for a .CAB
                    // extension.
                    catalogFile = token.DestinationPath;

                    Log.Write(LogLevelEnum.Debug, "DLC-FCF02", $"LoadCatalog complete");
                    Log.Write(LogLevelEnum.Debug, "DLC-FCF02", $"Source Path: {token.SourcePath}");
                    Log.Write(LogLevelEnum.Debug, "DLC-FCF02", $"Destination Path: {token.DestinationPath}");
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "DLC-FCF02", $"LoadCatalog failed");
                    Log.Write(LogLevelEnum.Debug, "DLC-FCF02", $"Path: {token.SourcePath}");
                    Log.Write(LogLevelEnum.Debug, "DLC-FCF02", $"Error: {token.Message}");
                    // This exception is caught just below, so a failed download is logged twice:
                    // once with details and once under DLC-FCF03.
                    throw new Exception("LoadCatalog failed");
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLC-FCF03", "LoadCatalog failed : {0}", ex.Message);
                throw ex;
            }
            return catalogFile;
        }

        /// <summary>
        /// Sets each package's FilePath in place to the manifest base location, a separator and the
        /// package's relative Path, and returns the same list rather than a copy.
        /// </summary>
        public List<DriverPackageInfo> UpdateDriverCabPaths(List<DriverPackageInfo> driverPackages)
        {
            var updatedOSDriverPacks = new List<DriverPackageInfo>();

            try
            {
                // With no manifest loaded, the packages are left untouched and a new empty list is
                // returned.
                if (_manifest == null)
                {
                    return updatedOSDriverPacks;
                }

                // Define the base location
                if (string.IsNullOrEmpty(_manifest.BaseLocation))
                {
                    // Only logged; execution continues with the undefined base location.
                    Log.Write(LogLevelEnum.Debug, "DLC-UDP01", $"Manifest base location is undefined");
                }

                string baseLocationPath = Manifest.BaseLocation;

                // Is this a local directory or network share?
                // Local: D: or D:\ (Trailing slash is not required)
                // Network Share: \\server\share or \\server\share\path
                // Other: ftp:// http:://
                string localRegex = InternalSettings.Default.RegexLocalCatalogPath;
                bool isLocal = Regex.IsMatch(baseLocationPath, localRegex);

                // Define the folder separator character
                string pathDelimiter = (isLocal == true) ? @"\" : @"/";

                // Append base location
                if (driverPackages != null && driverPackages.Count > 0)
                {
                    // Example: base D:\Drivers with a local match and Path x\a.cab gives FilePath
                    // D:\Drivers\x\a.cab.
                    driverPackages.ForEach(package =>
                    {
                        package.FilePath = baseLocationPath + pathDelimiter + package.Path;
                    });
                }
                // A null input list is returned as null, and an empty one as the same empty list.
                updatedOSDriverPacks = driverPackages;
            }
            catch (RegexMatchTimeoutException)
            {
                Log.Write(LogLevelEnum.Error, "DLC-UDP02", "A regular expression time-out occurred");
                throw;
            }
            return updatedOSDriverPacks;

        }
        #endregion

        #region Internal Properties

        public DriverLibraryCatalogManifest Manifest
        {
            get { return _manifest; }
        }

        /// <summary>
        /// True only when a manifest is loaded and its non-empty BaseLocation matches the
        /// configured Torritix regex, ignoring case. ProtocolPolicy.Setup relies on this after a
        /// local load.
        /// </summary>
        private bool IsLocationTorritix
        {
            get
            {
                if (Manifest == null)
                {
                    return false;
                }
                if (!(string.IsNullOrEmpty(Manifest.BaseLocation)) && Regex.IsMatch(Manifest.BaseLocation, InternalSettings.Default.RegexTorritixCatalogBaseLocation, RegexOptions.IgnoreCase))
                {
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Tries each configured Torritix location in order over secure web only, and stores the
        /// first manifest that deserializes to a non-null object.
        /// </summary>
        private void LoadTorritixDriverCabCatalog(WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            string message;

            // Local online status check
            if (!(IsNetworkConnectionOnline()))
            {
                message = "Catalog requires network connection";
                Log.Write(LogLevelEnum.Error, "DLC-LDC01", message);
                throw new Exception(message);
            }

            DriverLibraryCatalogManifest catalog = null;

            // Parse multiple locations and use the first location that provides a match
            string[] catalogLocations = InternalSettings.Default.TorritixDriverPackCatalog.Split(
                new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

            // Locations come from one setting split on commas or semicolons with empty entries
            // dropped, so "a; b" yields "a" and " b"; each location is trimmed before it is
            // fetched.
            foreach (string catalogLocation in catalogLocations)
            {
                Log.Write(LogLevelEnum.Debug, "DLC-LDC02", "Load CAB catalog");
                Log.Write(LogLevelEnum.Debug, "DLC-LDC02", $"Location: {catalogLocation}");

                try
                {
                    // Download the file
                    string filePath = FetchCatalogFile(catalogLocation.Trim(), new Secure(),
                        new ProtocolPolicy(new Protocol[] { Protocol.WebSecure }, Defaults.DownloadRetryCount),
                        proxy, proxyCredentials);

                    // Torritix Catalog CAB file
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        var extractFiles = ExtractCabCatalog(filePath);
                        // A CAB that holds zero manifest files, or more than one, leaves catalog
                        // null, and the loop moves on to the next location.
                        if (extractFiles != null && extractFiles.Count == 1)
                        {
                            filePath = extractFiles[0];
                            if (!string.IsNullOrEmpty(filePath))
                            {
                                catalog = XmlSerialized.LoadFromFile<DriverLibraryCatalogManifest>(filePath);
                                if (catalog != null)
                                {
                                    catalog.FilePath = filePath;
                                }
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Debug, "DLC-LDC03", "Catalog manifest file not found");
                        }
                    }
                    else
                    {
                        message = "CAB Catalog file not found";
                        Log.Write(LogLevelEnum.Error, "DLC-LDC04", message);
                        // Rethrown by the catch below, which ends the whole load.
                        throw new Exception(message);
                    }

                    // Stop if at least one location provides a successful match
                    if (catalog != null)
                    {
                        // The first non-null manifest wins, and later locations are not contacted.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "DLC-LDC05", $"An exception occurred: {ex.Message}");
                    // Rethrowing stops the loop, so a download or extraction error at one location
                    // is not followed by a try at the remaining ones.
                    throw;
                }
            }
            // Stays null when every location was tried without yielding a manifest; in that case
            // only a debug message records the failure.
            _manifest = catalog;
            Log.Write(LogLevelEnum.Debug, "DLC-LDC06", "Result: " + ((catalog == null) ? $"Driver CAB Catalog Load Failed" : "Driver CAB Catalog Load Successful"));
        }

        /// <summary>
        /// Loads a catalog from a configured path, which may be local, a share or mapped drive, or
        /// a URL. A .cab extension selects CAB handling, and any other extension is fetched as
        /// manifest XML.
        /// </summary>
        private void LoadLocalDriverCabCatalog(string path, WebProxy proxy = null, ICredentials proxyCredentials = null)

        {
            DriverLibraryCatalogManifest catalog = null;

            // Local online status check - trying to minimize network I/O because 
            // it consumes time even when the physical network is disconnected.
            bool isOnline = true;
            // Network availability is queried only for paths judged to need the network, and an
            // offline result skips loading entirely.
            if (IsNetworkConnectionRequired(path) && (!(IsNetworkConnectionOnline())))
            {
                isOnline = false;
            }

            if (isOnline == true)
            {
                string filePath = string.Empty;
                var extractFiles = new List<string>();

                // The extension test is case-insensitive through ToUpper, so a.Cab counts as a CAB
                // catalog.
                FileInfo fileInfo = new FileInfo(path);

                // CAB catalog
                if (fileInfo.Extension.ToUpper() == ".CAB")
                {
                    filePath = FetchCatalogFile(path, new Secure(),
                        new ProtocolPolicy(Protocol.Local, Defaults.DownloadRetryCount), proxy, proxyCredentials);
                    extractFiles = ExtractCabCatalog(filePath);
                    if (extractFiles.Count == 1)
                    {
                        filePath = extractFiles[0];
                    }
                    else
                    {
                        // Zero or several matching manifest files inside the CAB both count as not
                        // found.
                        throw new FileNotFoundException("CAB Catalog manifest file not found", path);
                    }
                }
                // XML catalog
                else
                {
                    // A non-CAB catalog is fetched with UnSecure, while CAB catalogs use Secure;
                    // both are limited to the local protocol.
                    filePath = FetchCatalogFile(path, new UnSecure(),
                        new ProtocolPolicy(Protocol.Local, Defaults.DownloadRetryCount), proxy, proxyCredentials);
                }

                // Driver Library Manifest File
                if (!string.IsNullOrEmpty(filePath))
                {
                    catalog = XmlSerialized.LoadFromFile<DriverLibraryCatalogManifest>(filePath);
                    // The deserialized manifest is used without a null check, unlike the Torritix
                    // load path.
                    catalog.FilePath = filePath;
                }
            }

            // Offline with a network path leaves _manifest null.
            _manifest = catalog;
        }

        /// <summary>
        /// Expands a .cab file into a new temporary directory and returns the top-level files
        /// matching the configured manifest file mask; subfolders are not searched.
        /// </summary>
        private List<string> ExtractCabCatalog(string path)
        {
            var extractFiles = new List<string>();
            try
            {
                if (Path.GetExtension(path).ToUpper() == ".CAB")
                {
                    Log.Write(LogLevelEnum.Debug, "DLC-ECC01", "Extracting CAB catalog");
                    Log.Write(LogLevelEnum.Debug, "DLC-ECC01", $"Path: {path}");

                    // Construct temporary directory provider
                    TemporaryDirectory tempDir = new TemporaryDirectory();
                    tempDir.CreateDirectory();

                    CabExtract.ExpandFile(path, tempDir.Path);

                    Log.Write(LogLevelEnum.Debug, "DLC-ECC02", "Successfully extracted CAB catalog");

                    string cabCatalogFileMask = InternalSettings.Default.CabCatalogManifestFileName;

                    // The mask comes from settings, so the list may hold zero or several paths,
                    // and callers accept exactly one.
                    extractFiles = Directory.GetFiles(tempDir.Path, cabCatalogFileMask, System.IO.SearchOption.TopDirectoryOnly).ToList();
                }
                else
                {
                    Log.Write(LogLevelEnum.Debug, "DLC-ECC03", $"CAB Catalog file not found: {path}");
                    // Caught just below, logged again and rethrown, so non-CAB input always ends
                    // in an exception.
                    throw new FileNotFoundException("CAB Catalog file not found", path);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLC-ECC04", $"An exception occurred while extracting CAB catalog: {ex.Message.ToString()}");
                throw ex;
            }

            return extractFiles;
        }
        #region Private Methods

        private bool IsNetworkConnectionRequired(string location)
        {
            bool isOnline = false;
            string locationUrl = location.ToLower();

            // Check for network URL modifiers                        
            if (locationUrl.StartsWith(@"\\") || locationUrl.StartsWith(@"ftp://") || locationUrl.StartsWith(@"http://") || locationUrl.Contains("torritix.com"))
            {
                // The drive check below can only set the flag to true, never clear it.
                isOnline = true;
            }

            // Check for network mapped drives
            string driveLetter = Path.GetPathRoot(location);
            // Example: with Z: mapped to a share, Z:\cat.cab has root Z:\, which matches a drive
            // of type Network and returns true.
            DriveInfo[] driveInfo = DriveInfo.GetDrives();
            foreach (DriveInfo drive in driveInfo)
            {
                if (driveLetter.ToUpper() == drive.RootDirectory.Name.ToUpper())
                {
                    if (drive.DriveType == DriveType.Network)
                    {
                        isOnline = true;
                    }
                }
            }

            return isOnline;
        }

        /// <summary>
        /// NetworkInterface.GetIsNetworkAvailable reports whether any non-loopback interface is up,
        /// so it can be true without any route to the catalog host.
        /// </summary>
        private bool IsNetworkConnectionOnline()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
        #endregion

        #endregion
    }

}
