/*
 * Imports driver libraries, either .cab archives or .exe packages, into a Configuration Manager
 * site as driver packages and WinPE boot images. Each library's manifest XML is pulled out into a
 * temporary folder, deserialized into a DriverLibraryManifest and checked; its system components
 * and operating systems are then matched against the user's selections and handed to
 * OSCabDeployment or OSBootImageDeployment. Local files enter through
 * GetAvailableSysDriverLibsInfoList and CreateDriverPackages, or through ValidateCAB and
 * CreateBootImage. The catalog flow needs DownloadCabCatalog to fill _driverCabsCatalog first; the
 * Catalog_ methods then download each library over HTTPS and pass it down the same local path. All
 * calls share the lazily built BootImageUtils and CabUtils, the manifestFilePath field that each
 * extraction overwrites, and the selectLocalDriver flag. Progress and failures go out through the
 * events, and many methods log exceptions and return empty or default values.
 */
using AdminToolkit;
using Torritix.Common;
using Torritix.CommonFramework.Activity;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Security;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class OSDImport
    {
        /// <summary>
        /// When true, CreateBootImage skips its own CreateDriverPackages call. Only the
        /// non-administrator branches of Catalog_CreateWinPEBootImages set it, after they have
        /// already created the catalog driver packages. Nothing here sets it back to false, so it
        /// stays true for the rest of this instance's life.
        /// </summary>
        private bool selectLocalDriver = false;

        //Contains the driver cab catalog data
        private DriverLibraryCatalog _driverCabsCatalog;

        //SCCM util connection manager settings
        private readonly Connection _configMgrConnection = new Connection();
        /// <summary>
        /// Matched case-sensitively against a manifest OS Type in GetPackageType and against a
        /// catalog DriverPackageType. extractManifest also looks for it case-insensitively in the
        /// first hyphen-separated segment of a package file name, where it selects the fixed
        /// archive folder.
        /// </summary>
        public const string WINPE = "winpe";
        public const string DRIVERPACK = "driverpack";
        /// <summary>
        /// Catalog DriverPackageType value that GetWindowsDriverPackageList keeps. These are the
        /// system (non-WinPE) driver libraries that are offered per model and architecture.
        /// </summary>
        public const string WIN = "win";
        public const string SMS = "SMS";
        /// <summary>
        /// Suffix that PurgeLogs removes from a log file's base name before comparing it with
        /// existing package names.
        /// </summary>
        public const string LOG = "_log";

        #region " Constants"

        /// <summary>
        /// Equal OS version
        /// </summary>
        public const int VERSION_PARITY = 0;
        /// <summary>
        /// Selected image had next higher OS version then WinPE Cab
        /// </summary>
        public const int VERSION_ONELESS = -1;

        /// <summary>
        /// Key read from the connection manager's NamedValueDictionary to build UNC share paths. A
        /// missing or non-string value becomes null through the 'as string' casts in the callers.
        /// </summary>
        public const string SERVER_NAME = "ServerName";

        /// <summary>
        /// Dictionary key for the connected site code, which supplies the SMS_ share name. Callers
        /// treat a blank value as a failure: GetDefaultSiteSharePath returns an empty string and
        /// GetDriverLibraryManifestInformation throws.
        /// </summary>
        public const string SITE_CODE = "ConnectedSiteCode";

        /// <summary>
        /// UNC template filled with server, site code and a subfolder. For example, server S1, site
        /// P01 and subfolder Drv give \\S1\SMS_P01\Drv.
        /// </summary>
        public const string SITESHARE = "\\\\{0}\\SMS_{1}\\{2}";

        /// <summary>
        /// Callers compare it against the lowercased file extension. extractManifest also uses it
        /// to stop its name-segment walk once the candidate folder name has reached the segment
        /// that carries the extension.
        /// </summary>
        public const string DUPFILEEXTENSION = ".exe";

        /// <summary>
        /// Compared against Path.GetExtension(...).ToLower(), so ".CAB" and ".Cab" also take the
        /// cab extraction branch.
        /// </summary>
        public const string CABFILEEXTENSION = ".cab";

        #region  Callbacks for package import process 

        /// <summary>
        /// Event is fired when the operation status of ImportDriverPackages changes.
        /// </summary>
        public event OSDStatusCallback StatusChanged;

        /// <summary>
        /// Event is fired when the operation status of CreateDriverPackages changes.
        /// </summary>
        public event BootImageProcessingCallback WinPECatalogProcessingStatusChanged;

        /// <summary>
        /// Event is fired when the operation status of CreateDriverPackages changes.
        /// </summary>
        public event DLMImportStatusCallback DLMImportStatusChanged;

        /// <summary>
        /// Event is fired when the operation status to Download catalog and cab changes
        /// </summary>
        public event DLMDownloadCallback DLMDownloadStatusChanged;

        /// <summary>
        /// Event is fired when the status of catalog processing and driver cab operation changes.
        /// </summary>
        public event DLMCatalogProcessingCallback DLMCatalogProcessingChanged;

        /// <summary>
        /// Event is fired when there is an unhandled exception while importing the drivers.
        /// </summary>
        public event ImportDriversFatalErrorCallback _importDriversFatalError;

        /// <summary>
        /// Event is fired when there is an unhandled exception while downloading the catalog files.
        /// </summary>
        public event DownloadFatalErrorCallback _catalogDownloadFatalError;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets the BootImageUtils.
        /// </summary>
        public BootImageUtils BootImageUtilities
        {
            // Built on first read over the shared connection manager and then reused, so every
            // boot image query and deletion in this class goes through the same BootImageUtils
            // instance.
            get
            {
                if (_bootImageUtils == null)
                {
                    WqlConnectionManager cm = _configMgrConnection.ConnectionManager;
                    _bootImageUtils = new BootImageUtils(cm);
                }
                return _bootImageUtils;
            }
        }

        /// <summary>
        /// Gets or sets the proxy settings to be used to download the catalog and driver cab files.
        /// </summary>
        public ProxySettings ProxySettings
        {
            get
            {
                // The first read creates a default ProxySettings. Assigning null makes the next
                // read create a fresh default, so callers of this getter never receive null from
                // it.
                return _proxySettings ?? (_proxySettings = new ProxySettings());
            }
            set
            {
                _proxySettings = value;
            }
        }

        /// <summary>
        /// Gets the CabUtils.
        /// </summary>
        public CabUtils CabUtils
        {
            get
            {
                // Built on first read and cached in _cabUtils. Several methods use the _cabUtils
                // field directly and depend on an earlier manifest read having gone through this
                // getter to create it.
                if (_cabUtils == null)
                {
                    WqlConnectionManager cm = _configMgrConnection.ConnectionManager;
                    _cabUtils = new CabUtils(cm);
                }
                return _cabUtils;
            }
        }

        /// <summary>
        /// Gets or sets the driver package log file.
        /// </summary>
        public string DriverPackageLogsPath
        {
            get
            {
                // Computed once from ProgramConfigData.LogLocation and cached. A later change to
                // LogLocation does not move it for this instance.
                if (_packageLogFolderPath == null)
                {
                    _packageLogFolderPath = Path.Combine(ProgramConfigData.LogLocation, "DriverImportLogs");
                }
                return _packageLogFolderPath;
            }
        }

        /// <summary>
        /// Gets or sets the log file.
        /// </summary>
        public string LogPath
        {
            get
            {
                // Path of the activity log that GetLogs reads. It is cached on first use in the
                // same way as the package log folder.
                if (_logPath == null)
                {
                    _logPath = Path.Combine(ProgramConfigData.LogLocation, ProgramConfigData.ActivityLogFileName);
                }
                return _logPath;
            }
        }

        #endregion

        #region Variables

        private ProxySettings _proxySettings = null;

        /// <summary>
        /// Contains the BootImageUtilities object
        /// </summary>
        private BootImageUtils _bootImageUtils = null;

        /// <summary>
        /// Contains the CabUtilities object
        /// </summary>
        private CabUtils _cabUtils = null;

        private string _packageLogFolderPath = null;

        /// <summary>
        /// Passed as the total count in every WinPE processing callback. No code in this class
        /// assigns it after initialization, so receivers see 0.
        /// </summary>
        private int _multiCabCount = 0;

        private string _logPath = null;

        #endregion

        /// <summary>
        /// DriverPackPackage information to create driver packages
        /// </summary>
        public List<DriverPackageInformation> packageInfo = new List<DriverPackageInformation>();

        /// <summary>
        /// Path to Manifest File. Set by ExractFileFromCAB
        /// </summary>
        private string manifestFilePath = string.Empty;

        #region Constructor

        /// <summary>
        /// All setup happens in field initializers and the lazy getters. The connection object
        /// exists from construction, and helpers that query the site are created only when first
        /// needed.
        /// </summary>
        public OSDImport()
        {
        }

        #endregion
        #region Current Site Share Path

        /// <summary>
        /// Gets current active business unit site share path
        /// </summary>
        /// <returns></returns>
        public string GetDefaultSiteSharePath()
        {
            // The result stays empty when either dictionary value is blank or the lookup throws.
            // GetLastUsedDestinationPath and its system-library twin return that empty string as
            // their fallback.
            string packagesharePath = string.Empty;
            try
            {
                string ServerName = string.Empty;
                string SiteCode = string.Empty;

                // store the current share path.
                ServerName = _configMgrConnection.ConnectionManager.NamedValueDictionary[SERVER_NAME] as string;
                // 'as string' turns a missing or non-string value into null rather than throwing,
                // and the blank check below rejects null.
                SiteCode = _configMgrConnection.ConnectionManager.NamedValueDictionary[SITE_CODE] as string;

                Log.Write(LogLevelEnum.Trace, "WINPEP-BDC01", string.Format("Server name: {0}", ServerName));
                Log.Write(LogLevelEnum.Trace, "WINPEP-BDC01", string.Format("Site Code: {0}", SiteCode));

                // Both values must be non-blank. Server S1 with site P01 yields \\S1\SMS_P01\
                // followed by the configured default share subfolder.
                if (!string.IsNullOrWhiteSpace(SiteCode) && !string.IsNullOrWhiteSpace(ServerName))
                    packagesharePath = string.Format(SITESHARE, ServerName, SiteCode, OSDInternalSettings.Default.SharePath_PluginDefault);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-GDS01");
            }

            return packagesharePath;
        }

        /// <summary>
        /// Gets a list of distribution points from root path
        /// </summary>
        /// <returns>A list of distribution points</returns>
        public List<string> GetDistributionPointsList()
        {
            // Starts as an empty list, so a failure in the distribution point query returns no
            // entries instead of null.
            List<string> distributionPoints = new List<string>();
            try
            {
                DistributionPoint dp = new DistributionPoint(_configMgrConnection.ConnectionManager);
                if (dp != null)
                {
                    // The list comes straight from the DistributionPoint helper built over the
                    // shared connection manager.
                    distributionPoints = dp.GetDistributionPointName();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-GDP01");
            }

            return distributionPoints;
        }

        /// <summary>
        /// Extracts the Manifest.xml
        /// </summary>
        /// <param name="dupPath"></param>
        /// <param name="extractRootPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string extractManifest(string dupPath, string extractRootPath, string filename)
        {
            // Finds the manifest inside an .exe package by trying candidate folder names inside
            // the archive. It returns the extracted file's full path, or an empty string when no
            // candidate works.
            Log.Write(LogLevelEnum.Trace, "OSDLIB-EM01", "Extracting Manifest.xml file");
            Log.Write(LogLevelEnum.Trace, "OSDLIB-EM02", string.Format("DUP file: {0} ", dupPath));
            Log.Write(LogLevelEnum.Trace, "OSDLIB-EM03", string.Format("Extraction Path: {0} ", extractRootPath));

            string manifeestFilepath = string.Empty;
            string ManifestFile = string.Empty;
            // Creates the extraction root and any missing parent folders. An existing folder is
            // left as it is.
            Directory.CreateDirectory(extractRootPath);

            if (!Directory.Exists(extractRootPath))
            {
                if (Directory.CreateDirectory(extractRootPath) == null)
                {
                    throw new Exception("Could not create extraction folder: " + extractRootPath);
                }
            }
            // Splits the package file name on hyphens. The first segment decides which archive
            // layout to probe; for example, "A-B-C.exe" gives ["A", "B", "C.exe"].
            List<string> DupFileNameArray = Path.GetFileName(dupPath).Split('-').ToList();
            string yyy = DupFileNameArray[0].ToString();
            //Driverpack naming doesn't match winpe
            if (!(yyy.IndexOf(OSDImport.WINPE, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                // Index of the last segment joined into the candidate folder name. It advances
                // each time a candidate fails.
                int intArrayIndexValue = 0;
                while ((yyy.IndexOf(OSDImport.DUPFILEEXTENSION, StringComparison.OrdinalIgnoreCase) < 0) && (intArrayIndexValue < DupFileNameArray.Count))
                {
                    yyy = yyy + Path.AltDirectorySeparatorChar;
                    manifeestFilepath = Path.Combine(yyy, filename);
                    Log.Write(LogLevelEnum.Trace, "OSDLIB-EM04", string.Format("Manifest File location from root directory: {0} ", manifeestFilepath));
                    // The extractor returns true when that relative entry was found and written
                    // under the extraction root.
                    if (CabUtils.singleFileExtractfromDUP(dupPath, extractRootPath, manifeestFilepath))
                    {
                        // The file lands under the extraction root at the same relative path, so
                        // the full path is the root joined with that entry path.
                        ManifestFile = Path.Combine(extractRootPath, manifeestFilepath);
                        Log.Write(LogLevelEnum.Error, "OSDLIB-EM04", string.Format("Successfully constructed path to manifest file: {0} ", ManifestFile));
                        break;
                    }
                    else
                    {
                        // Drops the trailing separator before the next hyphen segment is appended,
                        // so the next candidate becomes "A-B" rather than "A/-B".
                        yyy = yyy.TrimEnd(Path.AltDirectorySeparatorChar);
                        // Pre-increment moves to the next unused segment before reading it, so the
                        // first retry appends DupFileNameArray[1].
                        yyy = yyy + "-" + DupFileNameArray[++intArrayIndexValue];
                    }

                }
                // An empty result means no candidate folder held the manifest. Callers then skip
                // deserialization because they test for an empty path.
                if (ManifestFile == string.Empty)
                    Log.Write(LogLevelEnum.Error, "OSDLIB-EM04", string.Format("Failed to construct path to manifest file."));
            }
            else
            {
                // WinPE packages keep the manifest in a fixed "winpe/" folder, so only one
                // candidate is tried.
                yyy = OSDImport.WINPE + Path.AltDirectorySeparatorChar;
                manifeestFilepath = Path.Combine(yyy, filename);

                Log.Write(LogLevelEnum.Trace, "OSDLIB-EM04", string.Format("Manifest File location from root directory: {0} ", manifeestFilepath));
                if (CabUtils.singleFileExtractfromDUP(dupPath, extractRootPath, manifeestFilepath))
                {
                    ManifestFile = Path.Combine(extractRootPath, manifeestFilepath);
                    Log.Write(LogLevelEnum.Error, "OSDLIB-EM04", string.Format("Successfully constructed path to manifest file: {0} ", ManifestFile));
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "OSDLIB-EM04", string.Format("Failed to construct path to manifest file."));
                }
            }
            // Returns an empty string when extraction failed. Nothing here catches exceptions, so
            // errors from creating the folder or extracting reach the caller.
            return ManifestFile;
        }
        #endregion

        #region Driver Cab package methods
        /// <summary>
        /// Returns the Driver Library manifest information
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private DriverLibraryManifest GetDriverLibraryManifestInformation(string filename)
        {
            try
            {
                // This throw, like the others in the method, lands in its own catch, so callers
                // always get null rather than an exception.
                if (string.IsNullOrEmpty(filename))
                {
                    throw new ArgumentException("Parameter is null or empty", "filename");
                }

                DriverLibraryManifest driverLibraryManifest;

                // Reading the CabUtils property here also creates _cabUtils. CreateDriverPackages
                // relies on that before it uses the field directly.
                string extractionPath = CabUtils.CreateTempDirectory();

                // Only the .cab and .exe extensions extract a manifest. For any other extension,
                // manifestFilePath keeps the value from the previous extraction done by this
                // instance.
                if (Path.GetExtension(filename).ToLower().Equals(CABFILEEXTENSION))
                {
                    manifestFilePath = CabUtils.ExtractFileFromCab(filename, extractionPath, BootImageUtilities.ManifestFileName);
                }

                if (System.IO.Path.GetExtension(filename).ToLower().Equals(DUPFILEEXTENSION))
                {
                    // For .exe packages the signature check and the file metadata check must both
                    // pass before anything is extracted. Otherwise the method returns null at
                    // once.
                    SignedBinaryChecker sbObj = new SignedBinaryChecker();
                    bool isValidTorritixSigned = sbObj.IsTorritixSigned(filename);
                    bool IsvalidTorritixSigned = sbObj.VerifyFileMetaData(filename);
                    if (isValidTorritixSigned && IsvalidTorritixSigned)
                    {
                        manifestFilePath = extractManifest(filename, extractionPath, BootImageUtilities.ManifestFileName);
                    }
                    else
                    {
                        return null;
                    }
                }

                // Starts as null so that a missing manifest path falls through to the validity
                // check, which rejects null.
                driverLibraryManifest = null;

                if (!string.IsNullOrEmpty(manifestFilePath))
                {
                    driverLibraryManifest = XmlSerialized.LoadFromFile<DriverLibraryManifest>(manifestFilePath);
                }

                // The manifest is already in memory, so the temporary extraction folder is no
                // longer needed.
                CabUtils.RecursiveDeleteDirectory(extractionPath);

                // IsDrivercabValid requires at least one component whose first entry has a
                // non-empty OperatingSystems list. A failure throws into the catch below and the
                // method returns null.
                if (!IsDrivercabValid(driverLibraryManifest))
                {
                    Log.Write(LogLevelEnum.Error, "OSDLIB-GDLMI01", string.Format("Invalid DriverLibraryManifest file: {0} ", filename));
                    throw new Exception(string.Format("Error - Invalid DriverLibraryManifest: {0}", filename));
                }

                //Set Destination path
                string siteCode = string.Empty;
                string serverName = string.Empty;
                // Lookup failures are only logged here. The blank check that follows turns them
                // into an exception, which the outer catch turns into a null result.
                try
                {
                    siteCode = _configMgrConnection.ConnectionManager.NamedValueDictionary[SITE_CODE] as string;

                    serverName = _configMgrConnection.ConnectionManager.NamedValueDictionary[SERVER_NAME] as string;
                    Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI02", string.Format("SCCM Site code: {0} ", siteCode));
                    Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI02", string.Format("SCCM Server name: {0} ", serverName));
                }
                catch (Exception exception)
                {
                    Log.Write(LogLevelEnum.Error, exception, "OSDLIB-GDLMI03");
                }

                if (string.IsNullOrWhiteSpace(siteCode) || string.IsNullOrWhiteSpace(serverName))
                {
                    string exceptionMessage = "Unable to get CAB extraction path";
                    Log.Write(LogLevelEnum.Error, "OSDLIB-GDLMI04", exceptionMessage);
                    throw new Exception(exceptionMessage);
                }

                // The destination is the site share subfolder plus the library's base name. For
                // example, C:\x\Lib-A01.cab on server S1, site P01 gives
                // \\S1\SMS_P01\<folder>\Lib-A01.
                string sharePathchk = string.Format(SITESHARE, serverName, siteCode, BootImageUtilities.OSDriverPackageFolderPath);
                driverLibraryManifest.ContentDestinationPath = Path.Combine(sharePathchk, Path.GetFileNameWithoutExtension(filename));
                Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI05", string.Format("CAB Extraction Path: {0} ", driverLibraryManifest.ContentDestinationPath));
                Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI05", string.Format("CAB Version: {0}", driverLibraryManifest.ApplicationVersion));
                Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI05", string.Format("CAB Release ID: {0}", driverLibraryManifest.ReleaseID));
                // Index 0 exists because the validity check above required at least one component.
                Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI05", string.Format("CAB Model: {0}", driverLibraryManifest.systemComponent[0].Model));
                Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI05", string.Format("CAB Platform: {0}", driverLibraryManifest.systemComponent[0].LOB));

                // Every component must have at least one OS, because First throws otherwise and
                // the catch returns null. If a component's first OS has an empty Type, the method
                // returns a new empty manifest instead of null.
                foreach (SystemComponent component in driverLibraryManifest.systemComponent)
                {
                    // Only the first OS of each component is checked for a Type. Later entries in
                    // the same list are not examined.
                    SystemOS supportedOsInfo = component.OperatingSystems.First();
                    if (String.IsNullOrEmpty(supportedOsInfo.Type))
                    {
                        Log.Write(LogLevelEnum.Error, "OSDLIB-GDLMI07", "No supported OS Information");
                        return new DriverLibraryManifest();
                    }

                    Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI06", "Supported OS Information");
                    Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI06", string.Format("OS Name: {0} ", supportedOsInfo.Name));
                    Log.Write(LogLevelEnum.Trace, "OSDLIB-GDLMI06", string.Format("OS Version: {0} ", supportedOsInfo.Version));
                }

                // Records the source path on the manifest so later deployment steps can refer back
                // to the library file.
                driverLibraryManifest.FileName = filename;

                return driverLibraryManifest;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "OSDLIB-GDLMI06", ex.Message);
                Log.Write(LogLevelEnum.Error, "OSDLIB-GDLMI07", "Driver manifest reading failed");
                return null; //continue to next selected cabFile
            }
        }

        /// <summary>
        /// Checks that a driver library manifest contains OS information.
        /// </summary>
        /// <param name="driverLibraryManifest">Driver library manifest.</param>
        /// <returns>True if OS information is found.</returns>
        private bool IsDrivercabValid(DriverLibraryManifest driverLibraryManifest)
        {
            // Checks only the first system component. Any exception is logged and the result stays
            // false.
            bool ret = false;
            try
            {
                if (driverLibraryManifest != null &&
                    driverLibraryManifest.systemComponent != null
                    && driverLibraryManifest.systemComponent.Count > 0)
                {
                    SystemComponent systemComponent = driverLibraryManifest.systemComponent.First();
                    // Requires a non-null first component with a non-empty OperatingSystems list.
                    // A manifest with components but no OS data is rejected.
                    ret = (systemComponent != null && systemComponent.OperatingSystems != null && systemComponent.OperatingSystems.Count > 0);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "SUTILS-IDV02");
            }
            if (!ret)
                Log.Write(LogLevelEnum.Trace, "SUTILS-IDV01", "No OS information found in cab manifest file");
            return ret;
        }

        /// <summary>
        /// Get CAB type
        /// </summary>
        /// <param name="driverLibraryFile"></param>
        /// <returns></returns>
        public OSDPackageType GetPackageType(string driverLibraryFile)
        {
            // An empty name throws outside the try block, so this ArgumentException reaches the
            // caller instead of turning into Unknown.
            if (string.IsNullOrEmpty(driverLibraryFile))
            {
                throw new ArgumentException("CAB/DUP filename is empty", "driverLibraryFile");
            }

            OSDPackageType packageType = OSDPackageType.Unknown;
            try
            {
                // Goes through the full read, including the .exe signature check, so an unsigned
                // or unreadable package comes back as null and leaves the type Unknown.
                DriverLibraryManifest driverLibraryManifest = GetDriverLibraryManifestInformation(driverLibraryFile);
                if (driverLibraryManifest != null && driverLibraryManifest.systemComponent != null &&
                    driverLibraryManifest.systemComponent.Count > 0)
                {
                    SystemComponent systemComponent = driverLibraryManifest.systemComponent.First();
                    if (systemComponent.OperatingSystems != null)
                    {
                        SystemOS supportedOsInfo = systemComponent.OperatingSystems.FirstOrDefault();
                        // Equals is ordinal and case-sensitive, so only the exact Type "winpe"
                        // gives WinPE; "WinPE" or any other value gives System.
                        packageType = supportedOsInfo != null && supportedOsInfo.Type.Equals(OSDImport.WINPE) ? OSDPackageType.WinPE : OSDPackageType.System;
                    }
                    Log.Write(LogLevelEnum.Trace, "OSDLIB-ISC01", string.Format("Package type: {0}", packageType));
                }
            }
            catch (Exception ex)
            {
                // Any exception in the lookup downgrades the result to Unknown. ValidateCAB then
                // reports an invalid package type.
                packageType = OSDPackageType.Unknown;
                Log.Write(LogLevelEnum.Error, ex, "OSDLIB-ISC02");
            }
            return packageType;
        }

        /// <summary>
        /// Get the last destination for System Driver Library import
        /// </summary>
        /// <returns></returns>
        public string GetLastUsedDestinationPathSysLib()
        {
            string lastDestinationPath = string.Empty;
            try
            {
                // Reads the last system-library destination from the global command-line registry
                // settings, with an empty string as the default.
                lastDestinationPath = Registry.GetValue<string>(RegSettingType.CmdLineGlobalSettings, OSDInternalSettings.Default.Registry_LastPackageSourceSysDvrLib, string.Empty);
                // An empty registry value falls back to the site share path, which can itself be
                // empty when the site lookup fails.
                if (string.IsNullOrEmpty(lastDestinationPath))
                {
                    //If no destination path defined in the registry, then return the current site share path
                    lastDestinationPath = GetDefaultSiteSharePath();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-GLU01");
            }
            return lastDestinationPath;
        }

        /// <summary>
        /// Retrieves driver package information for all supported architecture + model combinations
        /// </summary>
        /// <param name="cabFile">Driver package filename</param>
        /// <returns>List of package information structures. EmptyList on error.</returns>
        public List<DriverPackageInformation> GetAvailableSysDriverLibsInfoList(string cabFile)
        {
            // This check runs before the try block, so an empty name throws straight to the
            // caller.
            if (string.IsNullOrEmpty(cabFile))
            {
                throw new ArgumentException("CAB file is empty", "cabFile");
            }

            List<DriverPackageInformation> driverPackages = new List<DriverPackageInformation>();

            // extract Manifest.xml
            string extractionPath = CabUtils.CreateTempDirectory();
            try
            {
                // Unlike GetDriverLibraryManifestInformation, this method reads the manifest
                // without the validity and site checks, so it lists whatever the manifest holds.
                if (Path.GetExtension(cabFile).ToLower().Equals(CABFILEEXTENSION))
                {
                    manifestFilePath = CabUtils.ExtractFileFromCab(cabFile, extractionPath, BootImageUtilities.ManifestFileName);
                }
                if (System.IO.Path.GetExtension(cabFile).ToLower().Equals(DUPFILEEXTENSION))
                {
                    manifestFilePath = extractManifest(cabFile, extractionPath, BootImageUtilities.ManifestFileName);
                }

                DriverLibraryManifest driverLibraryManifest = null;

                if (!string.IsNullOrEmpty(manifestFilePath))
                {
                    driverLibraryManifest = XmlSerialized.LoadFromFile<DriverLibraryManifest>(manifestFilePath);
                    // populate driver library info list
                    if (driverLibraryManifest != null && driverLibraryManifest.systemComponent != null && driverLibraryManifest.systemComponent.Count > 0)
                    {
                        foreach (SystemComponent component in driverLibraryManifest.systemComponent)
                        {
                            // Produces one entry per component and OS pair. Two components with
                            // two OS entries each give four entries before de-duplication.
                            foreach (SystemOS operatingSystem in component.OperatingSystems)
                            {
                                DriverPackageInformation driverPackageInfo = new DriverPackageInformation // Version, OS, Model, SysID, Platform, Architecture, ReleaseID, ReleaseDate, DPName, SSPGID, PackageID, DriverPackageType, ZipFilePath, Dependency
                                {
                                    Version = driverLibraryManifest.Version,
                                    OS = operatingSystem.Name,
                                    OSVersion = operatingSystem.Version,
                                    Model = component.Model,
                                    SysID = component.SystemID,
                                    Architecture = operatingSystem.OSArchitecture,
                                    ReleaseID = driverLibraryManifest.ReleaseID,
                                    ReleaseDate = driverLibraryManifest.Timestamp.ToString()
                                };
                                driverPackages.Add(driverPackageInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-UAM01");
                // This method logs and rethrows. CreateBootImage catches the exception and reports
                // it as a fatal import error.
                throw;
            }
            finally
            {
                // The temporary folder is removed on success and on failure alike.
                CabUtils.RecursiveDeleteDirectory(extractionPath);
            }

            // Collapses the list to one entry per model and architecture, keeping the first OS
            // seen for each pair.
            return UniqueArchitectureWithModelNames(driverPackages);
        }

        /// <summary>
        /// Input order is preserved and the first entry wins per key. For (M1,x64,OS-a),
        /// (M1,x64,OS-b), (M1,x86,OS-a) the result keeps the first and third. Null or empty input
        /// gives an empty list.
        /// </summary>
        public List<DriverPackageInformation> UniqueArchitectureWithModelNames(List<DriverPackageInformation> driverPackageInformationList)
        {
            List<DriverPackageInformation> uniqueArchs = new List<DriverPackageInformation>();
            if (driverPackageInformationList != null && driverPackageInformationList.Count > 0)
            {
                Dictionary<string, DriverPackageInformation> dpKeyValue = new Dictionary<string, DriverPackageInformation>();
                foreach (DriverPackageInformation package in driverPackageInformationList)
                {
                    // The key joins Model and Architecture with a comma, so the same model on two
                    // architectures yields two keys.
                    string key = package.Model + "," + package.Architecture;
                    if (!dpKeyValue.ContainsKey(key))
                    {
                        dpKeyValue.Add(key, package);
                        uniqueArchs.Add(package);
                    }
                }
            }

            return uniqueArchs;
        }

        /// <summary>
        /// Creates required driver packages if they do not already exist
        /// if they do not already exist for all supported OS versions for
        /// the selections and the DriverPackageImportPath 
        /// </summary>
        /// <param name="driverPackages">The driver packages</param>
        /// <param name="cabfile">path to the driver library</param>
        /// <param name="destinationPath">The destination path to store the cabfile</param>
        /// <param name="distributionPoints">The distribution points list</param>
        public void CreateDriverPackages(CancellationToken token, List<DriverPackageInformation> driverPackages, string cabfile, string destinationPath, List<string> distributionPoints, bool overridePackages = false)
        {
            // Every failure here, including the argument check and cancellation, goes to the catch
            // and is reported through the fatal error event instead of being thrown.
            try
            {
                if (string.IsNullOrEmpty(cabfile))
                {
                    throw new ArgumentException("CAB file is empty", "cabfile");
                }

                if (token.IsCancellationRequested)
                {
                    // The surrounding if is already true, so this always throws
                    // OperationCanceledException. The catch below reports it as a fatal import
                    // error.
                    token.ThrowIfCancellationRequested();
                }

                // Both calls read the library's manifest separately, so the archive is extracted
                // twice for one import.
                List<CabDriverInformation> availableData = GetListOfCabDriverInformation(cabfile, driverPackages);
                DriverLibraryManifest cabInfo = GetDriverLibraryManifestInformation(cabfile);

                List<DriverPackage> driverCabPackages = new List<DriverPackage>();
                if (cabInfo != null)
                {
                    // _cabUtils is non-null here because the manifest reads above went through the
                    // CabUtils property. The destination is built from the chosen folder and the
                    // library path.
                    cabInfo.ContentDestinationPath = _cabUtils.GetDestinationFullFilePath(destinationPath, cabfile);
                    // Turns the manifest plus the matched model and architecture entries into the
                    // DriverPackage objects to create.
                    driverCabPackages = _cabUtils.GetDriverCabPackages(cabInfo, availableData, true);
                }

                // With override set, existing packages that match the selection are deleted first
                // so they can be created again from this library.
                if (overridePackages)
                {
                    List<DriverPackage> driverPackagesToRecreate = new List<DriverPackage>();
                    if (driverPackages != null && driverPackages.Count > 0)
                    {
                        driverPackagesToRecreate = GetListDriverPackagestoRecreate(cabfile, driverPackages);
                    }

                    if (driverPackagesToRecreate.Count > 0)
                    {
                        _cabUtils.DeleteDriverPackages(driverPackagesToRecreate);
                    }
                }

                // A new deployment provider is made per call. Its status handler is wired to
                // DLMImportStatusChanged so its progress reaches the same subscribers.
                OSCabDeployment deploymentProvider = new OSCabDeployment(_configMgrConnection.ConnectionManager);

                if (DLMImportStatusChanged != null)
                    deploymentProvider.StatusCallback += DLMImportStatusChanged;

                // Creation needs a manifest, at least one package and a destination folder.
                // Otherwise the failure is logged, written to the activity log and reported as an
                // error at the Package stage.
                if (cabInfo != null && driverCabPackages != null && driverCabPackages.Count > 0
                    && !string.IsNullOrEmpty(destinationPath))
                {
                    deploymentProvider.CreateandDeployDriverPackages(cabfile, cabInfo, driverCabPackages, availableData, destinationPath, distributionPoints);
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "OSMLIB-CDP01", "Failed to create driver package");
                    OSDActivity.Write("Failed to create driver package", OSDActivity.DriverLibraryImportCategories.SystemLibrary);
                    // The status object carries the library's base name, for example "Lib-A01" for
                    // C:\x\Lib-A01.cab.
                    DLMImportStatusChanged(new DLMImportStatusCallbackObject(DLMImportStatus.Error, DLMImportStages.Package, (Path.GetFileNameWithoutExtension(cabfile))));
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CDP02");
                // The event is raised only if a handler is attached. Otherwise the error is only
                // logged.
                ImportDriversFatalError(ex);
            }
        }

        /// <summary>
        /// Gets the cab Driver information based on selected architecture and model
        /// </summary>
        /// <param name="cabfile">Driver library path</param>
        /// <param name="driverPackages">The driver packages</param>
        /// <returns>List<CabDriverInformation></returns>
        public List<CabDriverInformation> GetListOfCabDriverInformation(string cabfile, List<DriverPackageInformation> driverPackages)
        {
            // No try block surrounds this method, so this exception and any raised while building
            // versions below reach the caller.
            if (string.IsNullOrEmpty(cabfile))
            {
                throw new ArgumentException("CAB file is empty");
            }

            DriverLibraryManifest cabInfo = null;
            List<CabDriverInformation> availableData = new List<CabDriverInformation>();

            if (!string.IsNullOrEmpty(cabfile))
            {
                cabInfo = GetDriverLibraryManifestInformation(cabfile);
            }

            // An empty or null selection returns an empty list without examining the manifest.
            if (driverPackages != null && driverPackages.Count > 0)
            {
                if (cabInfo != null && cabInfo.systemComponent.Count > 0)
                {
                    foreach (DriverPackageInformation package in driverPackages)
                    {
                        // One object is built per selected package. It takes its fields from the
                        // last component and OS pair that matches the package's model and
                        // architecture, so later matches overwrite earlier ones.
                        CabDriverInformation cabInformation = new CabDriverInformation();
                        foreach (SystemComponent component in cabInfo.systemComponent)
                        {
                            foreach (SystemOS systemOS in component.OperatingSystems)
                            {
                                // Model and architecture are compared with ordinal, case-sensitive
                                // string equality.
                                if (component.Model == package.Model && systemOS.OSArchitecture == package.Architecture)
                                {
                                    cabInformation.Architecture = systemOS.OSArchitecture;
                                    cabInformation.SystemModelName = component.Model;
                                    cabInformation.OSName = systemOS.Name;
                                    cabInformation.OSType = systemOS.Type;
                                    // System.Version needs at least "major.minor". A manifest
                                    // value such as "10" throws ArgumentException, and "10.x"
                                    // throws FormatException.
                                    cabInformation.OSVersion = new Version(systemOS.Version);
                                    cabInformation.SystemId = component.SystemID;
                                    // Release id and version come from the selected package rather
                                    // than the manifest, so they reflect what the user picked.
                                    cabInformation.ReleaseId = package.ReleaseID;
                                    cabInformation.ReleaseVersion = package.Version;
                                }
                            }
                        }
                        // A selection that matched nothing still yields an object with unset
                        // fields, which is added unless the list already holds an equal object
                        // under CabDriverInformation's equality.
                        if (cabInformation != null && !availableData.Contains(cabInformation))
                        {
                            Log.Write(LogLevelEnum.Trace, "OSDMLLIB-CDRP01", "Cab driver info found for selected arch and model");
                            availableData.Add(cabInformation);
                        }
                    }
                }
            }

            return availableData;
        }

        /// <summary>
        /// Gets the Driver Packages to be recreated
        /// </summary>
        /// <param name="cabfile">Driver Cab</param>
        /// <param name="driverPackageInformation">Selected driver packages</param>
        /// <returns>List of driver packages</returns>
        public List<DriverPackage> GetListDriverPackagestoRecreate(string cabfile, List<DriverPackageInformation> driverPackageInformation)
        {
            // Returns an empty list when the manifest cannot be read, nothing matches, or any step
            // throws; the error is logged.
            List<DriverPackage> driverPackagesToRecreate = new List<DriverPackage>();

            try
            {
                // The manifest is read again here, separately from the read inside
                // GetListOfCabDriverInformation below.
                DriverLibraryManifest cabInfo = GetDriverLibraryManifestInformation(cabfile);
                List<CabDriverInformation> cabDriverInformation = GetListOfCabDriverInformation(cabfile, driverPackageInformation);

                if (cabInfo != null && cabDriverInformation.Count > 0)
                {
                    // Builds the packages this library would create, then asks CabUtils which of
                    // them already exist and need recreating.
                    List<DriverPackage> driverPackages = _cabUtils.GetDriverCabPackages(cabInfo, cabDriverInformation, true);
                    if (driverPackages.Count > 0)
                    {
                        driverPackagesToRecreate = _cabUtils.GetDriverPackagesToRecreate(driverPackages);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-GLD01");
            }

            return driverPackagesToRecreate;
        }

        #endregion

        #region WinPE CAB package methods

        /// <summary>
        /// Validates a WinPE CAB file for OS version and also pops up an error message if the 
        /// cab file happens to be old or new for the selected images.
        /// </summary>
        /// <param name="driverLibraryPath">WinPE CAB file path.</param>
        /// <param name="selectedImages">List of boot image IDs.</param>
        /// <returns>WinPECABValidationErrors enumeration.</returns>
        public WinPECABValidationErrors ValidateCAB(string driverLibraryPath, List<string> selectedImages = null)
        {

            //Validate cab package type
            if (GetPackageType(driverLibraryPath) != OSDPackageType.WinPE)
                return WinPECABValidationErrors.InvalidPackageType;


            // GetPackageType has already read this manifest once, so this is a second extraction
            // of the same archive.
            DriverLibraryManifest driverLibraryManifest = GetDriverLibraryManifestInformation(driverLibraryPath);
            if (driverLibraryManifest == null ||
                driverLibraryManifest.systemComponent == null
                || driverLibraryManifest.systemComponent.Count <= 0)
            {
                return WinPECABValidationErrors.InvalidCABManifest;
            }
            // Only the first component's OS list is checked for version compatibility.
            SystemComponent systemComponent = driverLibraryManifest.systemComponent[0];
            List<SystemOS> operatingSystems = systemComponent.OperatingSystems;

            if (operatingSystems == null || operatingSystems.Count <= 0)
            {
                return WinPECABValidationErrors.OSInfoNotFound;
            }

            foreach (SystemOS operatingSystem in operatingSystems)
            {
                // int.Parse throws on a missing or non-numeric value. Nothing catches it here, so
                // the exception reaches the caller.
                int cabMajor = int.Parse(operatingSystem.OSMajorVersion);
                int cabMinor = int.Parse(operatingSystem.OSMinorVersion);
                // Only differences of 0 or -1 pass. Traced through WinPE_OS_VersionDifference: cab
                // 10.0 against boot image 10.0 gives 0, cab 6.3 against 10.0 gives -1, and cab
                // 10.0 against 6.3 gives 1, which is rejected.
                int deltaVersion = WinPE_OS_VersionDifference(cabMajor, cabMinor);
                if (deltaVersion != VERSION_PARITY && deltaVersion != VERSION_ONELESS)
                    return WinPECABValidationErrors.IncompatibleWinPECABVersion;
            }

            // Boot image checks run only when images are supplied. Without them, a compatible
            // version is enough to return None.
            if (selectedImages != null && selectedImages.Count > 0)
            {
                return ValidateCABWithBootImages(driverLibraryPath, selectedImages);
            }

            return WinPECABValidationErrors.None;
        }

        /// <summary>
        /// Validates a WinPE CAB file for OS version and boot images selected.
        /// </summary>
        /// <param name="driverLibraryPath">WinPE CAB file path.</param>
        /// <param name="selectedImages">List of boot image IDs.</param>
        /// <returns>WinPECABValidationErrors enumeration.</returns>
        public WinPECABValidationErrors ValidateCABWithBootImages(string driverLibraryPath, List<string> selectedImages)
        {
            // Each later check overwrites the result, so the many-to-one check takes precedence
            // over the driver version checks.
            string message = string.Empty;
            WinPECABValidationErrors validationResult = WinPECABValidationErrors.None;

            //Validates selected boot images for driver compatibility
            BootImageDriverErrors bootimagedrivererrors = AreDriversAllowedInBootImages(selectedImages, driverLibraryPath);

            // Precedence is manifest error, then same version, then older version. Flags
            // Same_Driver_Error and Older_Driver_Error together report SameDriverVersion.
            if (bootimagedrivererrors.HasFlag(BootImageDriverErrors.Invalid_Driver_Manifest_Error))
            {
                message = "The application will not be able to import drivers from the selected driver library into the selected boot image(s), as the driver library manifest version is invalid ";
                validationResult = WinPECABValidationErrors.InvalidDriverLibraryManifestVersion;
            }
            else if (bootimagedrivererrors.HasFlag(BootImageDriverErrors.Same_Driver_Error))
            {
                message = @"The application will not be able to import drivers from selected driver library," +
                    " as the version of few drivers is same as the version of the drivers in some of the selected boot image(s)";
                validationResult = WinPECABValidationErrors.SameDriverVersion;
            }
            else if (bootimagedrivererrors.HasFlag(BootImageDriverErrors.Older_Driver_Error))
            {
                message = @"The application will not be able to import drivers from selected driver library," +
                  " as the version of few drivers is lower than the version of the drivers in some of the selected boot image(s)";
                validationResult = WinPECABValidationErrors.OlderDriverVersion;
            }

            //Validate for existing sets for selected images and selected cab
            if (CheckForManyToOneSets(selectedImages, driverLibraryPath))
            {
                message = "Boot images selected  will result in the creation of a boot image with same name, please update the selection";
                validationResult = WinPECABValidationErrors.BootImageExistsForCAB;
            }

            // The final message is logged only when a problem was found. A set Unknown_Error flag
            // alone leaves the result None.
            if (validationResult != WinPECABValidationErrors.None)
            {
                Log.Write(LogLevelEnum.Error, "OSDMLIB-VCB01", message);
            }

            return validationResult;
        }

        /// <summary>
        /// Checks whether you have any image against the selected architecture
        /// </summary>
        /// <param name="arch"></param>
        /// <param name="selectedBootimages"></param>
        /// <returns></returns>
        private bool ArchitectureInImageName(string arch, List<string> selectedBootimages)
        {
            // False for a blank architecture or an empty selection.
            bool archInImageName = false;
            if (!string.IsNullOrWhiteSpace(arch) && selectedBootimages != null && selectedBootimages.Count > 0)
            {
                // Substring test, case-sensitive: "x64" matches "Boot image (x64)" but not "Boot
                // image (X64)".
                archInImageName = selectedBootimages.Where(imageName => imageName.Contains(arch)).Count() > 0;
            }
            return archInImageName;
        }

        /// <summary>
        /// Gets selected WinpE Driver Library for the selected bootimages
        /// </summary>
        /// <param name="cabFile"></param> 
        /// <param name="selectedBootimages"></param>
        /// <returns></returns>
        public List<DriverLibraryInformation> GetSelectedWinPEDriverPackages(string cabFile, List<string> selectedBootimages)
        {
            // This check is outside the try block, so an empty name throws to the caller.
            if (string.IsNullOrEmpty(cabFile))
            {
                throw new ArgumentException("CAB file is empty or empty.", "cabfile");
            }

            List<DriverLibraryInformation> driverLibraryInfoList = new List<DriverLibraryInformation>();
            // Starts empty so the finally clause can still run when the temporary folder was never
            // created.
            string tempDir = string.Empty;             // extract Manifest.xml

            try
            {
                tempDir = CabUtils.CreateTempDirectory();
                if (Path.GetExtension(cabFile).ToLower().Equals(CABFILEEXTENSION))
                {
                    manifestFilePath = CabUtils.ExtractFileFromCab(cabFile, tempDir, BootImageUtilities.ManifestFileName);
                }
                if (System.IO.Path.GetExtension(cabFile).ToLower().Equals(DUPFILEEXTENSION))
                {
                    manifestFilePath = extractManifest(cabFile, tempDir, BootImageUtilities.ManifestFileName);
                }

                DriverLibraryManifest driverLibraryManifest = null;

                // A path left over from an earlier extraction is only used if the file still
                // exists on disk.
                if (!String.IsNullOrEmpty(manifestFilePath) && System.IO.File.Exists(manifestFilePath))
                {
                    driverLibraryManifest = XmlSerialized.LoadFromFile<DriverLibraryManifest>(manifestFilePath);
                }

                if (driverLibraryManifest != null && driverLibraryManifest.systemComponent != null &&
                    driverLibraryManifest.systemComponent.Count > 0)
                {
                    foreach (SystemComponent component in driverLibraryManifest.systemComponent)
                    {
                        // Keeps only OS entries whose architecture appears in a selected image
                        // name. For every kept OS it builds an information object from the
                        // manifest header plus that OS.
                        var filterdPackages = component.OperatingSystems
                            .Where(operatingSystem => ArchitectureInImageName(operatingSystem.OSArchitecture, selectedBootimages))
                                .Select(operatingSystem => new DriverLibraryInformation
                                {
                                    Version = driverLibraryManifest.Version,
                                    ReleaseID = driverLibraryManifest.ReleaseID,
                                    ReleaseDate = driverLibraryManifest.Timestamp,
                                    OS = operatingSystem.Name,
                                    OSVersion = operatingSystem.Version,
                                    Architecture = operatingSystem.OSArchitecture
                                });

                        // The query is deferred, so it runs once for Count and again for AddRange.
                        // The objects added come from the second run.
                        if (filterdPackages.Count() > 0)
                        {
                            driverLibraryInfoList.AddRange(filterdPackages);
                        }
                    }
                }
                else
                {
                    // An unreadable or empty manifest only logs, and the caller gets an empty
                    // list.
                    Log.Write(LogLevelEnum.Error, "OSDMLIB-GSW01", "Driver library manifest information not found");
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-GWD01");
            }
            finally
            {
                CabUtils.RecursiveDeleteDirectory(tempDir);
            }

            return driverLibraryInfoList;
        }

        /// <summary>
        /// Get the last destination for WinPE Driver Library import
        /// </summary>
        /// <returns></returns>
        public string GetLastUsedDestinationPath()
        {
            // Same fallback as the system-library variant, but it reads the WinPE registry
            // setting.
            string lastDestinationPath = string.Empty;
            try
            {
                // Reads the last WinPE destination from the global registry settings, with an
                // empty default.
                lastDestinationPath = Registry.GetValue<string>(RegSettingType.CmdLineGlobalSettings, OSDInternalSettings.Default.Registry_LastPackageSourceWinPE, string.Empty);
                if (string.IsNullOrEmpty(lastDestinationPath))
                {
                    //If no destination path defined in the registry, then return the current site share path
                    lastDestinationPath = GetDefaultSiteSharePath();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB");
            }
            return lastDestinationPath;
        }

        //get bootimage list for driverpack by os
        public List<BootImage> GetBootImages()
        {
            // Starts empty so a failed query returns no images rather than null.
            List<BootImage> result = new List<BootImage>();

            try
            {
                // These base boot images feed the version check in WinPE_OS_VersionDifference and
                // the name lookup in GetBootImageFromBootSource.
                result = BootImageUtilities.GetBaseBootImages();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "SUCI-GBI01");
            }

            return result;
        }

        //get bootimage list for driverpack by os
        public List<string> GetBootImagesList()
        {
            // Collects the distinct source names of the base boot images, in the order first seen.
            List<string> result = new List<string>();

            try
            {
                List<BootImage> bootImages = BootImageUtilities.GetBaseBootImages();

                if (bootImages != null && bootImages.Count > 0)
                {
                    foreach (BootImage bootImage in bootImages)
                    {
                        // List.Contains compares strings ordinally, so names differing only in
                        // case are kept as separate entries.
                        if (!result.Contains(bootImage.SourceName))
                        {
                            result.Add(bootImage.SourceName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDL-GBIL01");
            }

            return result;
        }

        public List<BootImage> GetBootImageFromBootSource(List<string> bootSourceName)
        {
            // Maps selected source names back to boot image objects. Names without a match are
            // dropped.
            List<BootImage> bootImageListAll = new List<BootImage>();
            List<BootImage> bootImageList = GetBootImages();

            if (bootImageList != null && bootImageList.Count > 0)
            {
                // Exact, case-sensitive name match. Several base images sharing one source name
                // are all returned.
                bootImageListAll = bootImageList.Where(bootImage => bootSourceName.Contains(bootImage.SourceName)).ToList();
            }

            return bootImageListAll;
        }

        public bool IsZipFileSizeValid(string zipFilePath)
        {
            // Defaults to true, so a blank or missing path counts as valid.
            bool result = true;
            long uncompressSize = 0;
            if (!string.IsNullOrEmpty(zipFilePath) && (System.IO.File.Exists(zipFilePath)))
            {
                // Reading the archive can throw on a damaged file. Nothing here catches that
                // exception.
                using (ZipFile zip = ZipFile.Read(zipFilePath))
                {
                    foreach (ZipEntry e in zip)
                    {
                        // Sums the uncompressed sizes of all entries in the archive.
                        uncompressSize = uncompressSize + e.UncompressedSize;
                    }
                }
                // Float division converts bytes to mebibytes. For example, 6,291,456 bytes becomes
                // 6.0, which is above 5, so the archive is rejected; exactly 5 MiB passes.
                if ((uncompressSize / (1024f) / (1024f)) > 5)
                    result = false;
            }
            return result;
        }

        /// <summary>
        /// Validates selected boot images for driver compatibility
        /// </summary>
        /// <param name="selectedBootImageList">Selected boot images</param>
        /// <param name="cabFileName">Driver cab file</param>
        /// <returns>Errors found while validating</returns>
        public BootImageDriverErrors AreDriversAllowedInBootImages(List<string> selectedBootImageList, string cabFileName)
        {
            // Results from all images are OR'ed together. For example, image A with Same and image
            // B with Older give Same_Driver_Error plus Older_Driver_Error.
            BootImageDriverErrors errors = BootImageDriverErrors.None;
            try
            {
                List<BootImage> selectedBootImages = GetBootImageFromBootSource(selectedBootImageList);
                // The manifest is read once and compared with every image. A null manifest is
                // passed through as it is.
                DriverLibraryManifest cabManifest = GetDriverLibraryManifestInformation(cabFileName);

                foreach (BootImage bootImage in selectedBootImages)
                {
                    BootImageDriverErrors currResult = BootImageUtilities.AreDriversAllowedInBootImage(bootImage, cabManifest);
                    // Each recognised error also writes an activity line naming the image. An
                    // unrecognised result only sets Unknown_Error.
                    switch (currResult)
                    {
                        case BootImageDriverErrors.Same_Driver_Error:
                            errors |= BootImageDriverErrors.Same_Driver_Error;
                            OSDActivity.Write(string.Format("Cannot add Drivers from Cab file because Driver version is same as those in the Boot Image: {0}", bootImage.SourceName), OSDActivity.DriverLibraryImportCategories.WinPE);
                            break;
                        case BootImageDriverErrors.Older_Driver_Error:
                            errors |= BootImageDriverErrors.Older_Driver_Error;
                            OSDActivity.Write(string.Format("Cannot add Drivers from Cab file because Driver version is lower than those in the Boot Image: {0}", bootImage.SourceName), OSDActivity.DriverLibraryImportCategories.WinPE);
                            break;
                        case BootImageDriverErrors.Invalid_Driver_Manifest_Error:
                            errors |= BootImageDriverErrors.Invalid_Driver_Manifest_Error;
                            OSDActivity.Write("Cannot add drivers from the driver library manifest: the driver library manifest version is invalid", OSDActivity.DriverLibraryImportCategories.WinPE);
                            break;
                        case BootImageDriverErrors.None:
                            break;
                        default:
                            errors |= BootImageDriverErrors.Unknown_Error;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception part-way through returns the flags gathered so far.
                Log.Write(LogLevelEnum.Error, ex, "SUCI-CCRF01");
            }

            return errors;
        }

        /// <summary>
        /// Gets the parity of the WinPE added from cab in regard to WinPE images selected
        /// </summary>
        /// <param name="driverLibraryFilePath">Driver Library Path</param>
        /// <returns></returns>
        public int GetCABParityVersion(string driverLibraryFilePath)
        {
            // Argument checks happen before anything else and throw to the caller.
            if (string.IsNullOrEmpty(driverLibraryFilePath))
            {
                throw new ArgumentException("Parameter is null or empty", "filename");
            }

            // Int32.MinValue means no usable OS data was found.
            int versionOffset = Int32.MinValue;
            string extractionPath = CabUtils.CreateTempDirectory();
            DriverLibraryManifest cabManifest = null;
            if (Path.GetExtension(driverLibraryFilePath).ToLower().Equals(CABFILEEXTENSION))
            {
                manifestFilePath = CabUtils.ExtractFileFromCab(driverLibraryFilePath, extractionPath, BootImageUtilities.ManifestFileName);
            }

            if (System.IO.Path.GetExtension(driverLibraryFilePath).ToLower().Equals(DUPFILEEXTENSION))
            {
                manifestFilePath = extractManifest(driverLibraryFilePath, extractionPath, BootImageUtilities.ManifestFileName);
            }

            // An empty path skips deserialization and leaves the manifest null, so the result
            // stays MinValue.
            if (!string.IsNullOrEmpty(manifestFilePath))
            {
                cabManifest = XmlSerialized.LoadFromFile<DriverLibraryManifest>(manifestFilePath);
            }

            CabUtils.RecursiveDeleteDirectory(extractionPath);

            if (cabManifest != null && cabManifest.systemComponent != null && cabManifest.systemComponent.Count > 0)
            {
                // Get OSs for all winPE system components
                var operatingSystems = cabManifest.systemComponent.Where(component => (null != component.OperatingSystems && component.OperatingSystems.Count > 0)).Select(component => component.OperatingSystems.First());

                foreach (SystemOS operatingSystem in operatingSystems)
                {
                    if (operatingSystem != null)
                    {
                        int major = Int32.Parse(operatingSystem.OSMajorVersion);
                        int minor = Int32.Parse(operatingSystem.OSMinorVersion);

                        //Validates WinPE os selected with cab version
                        versionOffset = WinPE_OS_VersionDifference(major, minor);

                        // Only the first non-null OS is used, so later components do not affect
                        // the result.
                        break;
                    }
                }
            }
            return versionOffset;
        }

        /// <summary>
        /// Gets OS difference of the winPE and the BootImage
        /// </summary>
        /// <param name="winPEMajor">Win PE Major</param>
        /// <param name="winPEMinor">Win PE Minor</param>
        /// <returns>OS difference</returns>
        public int WinPE_OS_VersionDifference(int winPEMajor, int winPEMinor)
        {
            int versionOffset = Int32.MinValue;
            string v1, v2;
            int imageMajor = -1, imageMinor = -1;

            // The image version comes from the first base boot image only.
            List<BootImage> bootImages = GetBootImages();

            if (bootImages != null && bootImages.Count > 0 && bootImages[0].OSVersion != null)
            {
                imageMajor = bootImages[0].OSVersion.Major;
                imageMinor = bootImages[0].OSVersion.Minor;
            }

            // Returns MinValue when the WinPE major is below 3, a minor is negative, or no boot
            // image supplied a version, because the image major then stays at -1.
            if (winPEMajor < 3 || winPEMinor < 0 || imageMajor < 6 || imageMinor < 0)
            {
                return versionOffset;
            }

            // Ranks the version strings in order. The result is the WinPE rank minus the image
            // rank.
            Dictionary<string, int> hashtable = new Dictionary<string, int>
            {
                {"6.0", 1},
                {"6.1", 2},
                {"6.2", 3},
                {"6.3", 4},
                {"10.0", 5}
            };

            // Majors 3 to 5 are moved onto 6.x with minor = major - 2, and the original minor is
            // dropped. So 3.x becomes 6.1, 4.x becomes 6.2, and 5.x becomes 6.3.
            if (winPEMajor <= 5)
            {
                winPEMinor = winPEMajor - 2;
                winPEMajor = 6;
            }

            v1 = winPEMajor.ToString() + "." + winPEMinor.ToString();
            v2 = imageMajor.ToString() + "." + imageMinor.ToString();

            // A version outside the table, such as 7.0 or 10.1, leaves MinValue. For example,
            // WinPE 4.0 against image 6.3 gives rank 3 - 4 = -1.
            if (hashtable.ContainsKey(v1) && hashtable.ContainsKey(v2))
            {
                versionOffset = hashtable[v1] - hashtable[v2];
            }

            return versionOffset;
        }

        /// <summary>
        /// Validates if the selected boot images are results in a many to one sets against cab
        /// </summary>
        /// <param name="selectedBootImageList">selected bootImages</param>
        /// <param name="cabFileName">driver library cab</param>
        /// <returns></returns>
        public bool CheckForManyToOneSets(List<string> selectedBootImageList, string cabFileName)
        {
            // The argument checks sit outside the try block, so these exceptions reach the caller.
            if (selectedBootImageList == null)
            {
                throw new ArgumentNullException("selectedBootImageList");
            }

            if (selectedBootImageList.Count <= 0)
            {
                throw new ArgumentException("No boot images selected", "selectedBootImageList");
            }

            if (string.IsNullOrWhiteSpace(cabFileName))
            {
                throw new ArgumentException("Invalid CAB name", "cabFileName");
            }

            try
            {
                List<BootImage> selectedBootImages = GetBootImageFromBootSource(selectedBootImageList);
                // Groups selected image source names by the boot image name this library would
                // generate for them.
                Dictionary<string, List<string>> hashtable = new Dictionary<string, List<string>>();
                DriverLibraryManifest cabManifest = GetDriverLibraryManifestInformation(cabFileName);

                foreach (BootImage bootImage in selectedBootImages)
                {
                    // Generates the target boot image name for this image and library. Two sources
                    // that produce the same name would collide.
                    string generatedName = BootImageUtilities.GenerateBootImageName(bootImage, cabManifest);
                    if (hashtable.ContainsKey(generatedName))
                    {
                        hashtable[generatedName].Add(bootImage.SourceName);
                    }
                    else
                    {
                        hashtable[generatedName] = new List<string>() { bootImage.SourceName };
                    }
                }

                // Keys whose list holds more than one source. For example, images A and B both
                // mapping to "N" give {"N": [A, B]}, and the method returns true.
                IEnumerable<string> generatedMultipleName = hashtable.Keys.Where((key) => hashtable[key].Count > 1);

                if (generatedMultipleName.Count() > 0)
                {
                    StringBuilder sbMessage = new StringBuilder();
                    // Writes an activity message listing each colliding name with its source
                    // images, so the user can see which to unselect.
                    sbMessage.AppendLine("The selected boot images will result in the creation of a boot image with same name:");
                    foreach (string key in generatedMultipleName)
                    {
                        sbMessage.AppendLine(string.Format("\t{0}: ", key));
                        foreach (string item in hashtable[key])
                        {
                            sbMessage.AppendLine(string.Format("\t\t{0}", item));
                        }
                    }

                    sbMessage.AppendLine(Environment.NewLine + "Select only one of the above boot images.");
                    OSDActivity.Write(sbMessage.ToString(), OSDActivity.DriverLibraryImportCategories.WinPE);
                    return true;
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, exception, "SUCI-MTO01");
            }

            // Returns false when there are no collisions or when any step threw.
            return false;
        }

        /// <summary>
        /// Gets the existing boot images names that would be deleted when the boot image is recreated
        /// 
        /// -version1.0- inlc_winpe-10.0_OEM1
        /// -version2.0- inlc_winpe-10.0_OEM2
        /// -version1.1- inlc_winpe-10.0_OEM1
        /// -version2.1- inlc_winpe-10.0_OEM2
        /// </summary>
        /// <param name="bootImageList">boot images list</param>
        /// <param name="cabVersion">driver library version</param>
        /// <param name="releaseId">driver library release id</param>
        /// <returns>boot images list that exists</returns>
        public List<string> GetExistingBootImages(List<string> bootImageList, string cabVersion, string releaseId)
        {
            // Returns empty at once when the list is empty or the version or release id is blank.
            List<string> imageNames = new List<string>();

            if (bootImageList == null || bootImageList.Count <= 0 || string.IsNullOrWhiteSpace(cabVersion) || string.IsNullOrWhiteSpace(releaseId))
            {
                return imageNames;
            }

            try
            {
                //Selected boot images or own NIC images object list
                List<BootImage> selectedBootImages = GetBootImageFromBootSource(bootImageList);

                if (selectedBootImages == null || selectedBootImages.Count <= 0)
                {
                    //unlikely, wont happen, return
                    return imageNames;
                }

                //Get the SCCM available images
                List<BootImage> availableBootImages = new List<BootImage>();
                // Fills the supplied list with the boot images available on the site.
                BootImageUtilities.GetBootImages(availableBootImages, true);

                if (availableBootImages.Count <= 0)
                {
                    //unlikely, wont happen, return
                    return imageNames;
                }

                //Get the names that would match in SCCM to use for comparison in next step
                //the names are pruned to readable string which can be displayed to the user
                foreach (BootImage bootImage in selectedBootImages)
                {
                    //generate BootImage name by version.releaseid+'_'+arch
                    string bootImageName = BootImageUtilities.GenerateBootImageName(cabVersion, releaseId, bootImage.Architecture);

                    foreach (BootImage availableImage in availableBootImages)
                    {
                        // Compared case-insensitively with every available source name. A name is
                        // added at most once, and the inner loop stops at the first hit.
                        if (availableImage.SourceName.Equals(bootImageName, StringComparison.InvariantCultureIgnoreCase) && !imageNames.Contains(bootImageName))
                        {
                            imageNames.Add(bootImageName);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDI-GEBI01");
            }

            return imageNames;
        }

        /// <summary>
        /// Gets the existing boot images names that would be deleted when the boot image is recreated
        /// </summary>
        /// <param name="bootImageList">boot images list</param>
        /// <param name="cabFileName">driver library cab</param>
        /// <returns>boot images list that exists</returns>
        public List<string> GetExistingBootImages(List<string> bootImageList, string cabFileName)
        {
            // Cab-based overload: instead of building names, it asks BootImageUtilities which
            // images this manifest would replace.
            List<string> imageNames = new List<string>();

            if (bootImageList == null || bootImageList.Count <= 0 || string.IsNullOrWhiteSpace(cabFileName))
            {
                return imageNames;
            }

            try
            {
                List<BootImage> bootImages = GetBootImageFromBootSource(bootImageList);
                // Goes through the full manifest read, so an unsigned .exe or an invalid manifest
                // gives null and an empty result.
                DriverLibraryManifest cabManifest = GetDriverLibraryManifestInformation(cabFileName);

                if (bootImages.Count > 0 && cabManifest != null)
                {
                    List<BootImage> imagesToRecreate = BootImageUtilities.GetBootImagestoRecreate(bootImages, cabManifest);
                    if (imagesToRecreate != null && imagesToRecreate.Count > 0)
                    {
                        foreach (BootImage bootImage in imagesToRecreate)
                        {
                            // Returns the source names of the images that would be recreated.
                            imageNames.Add(bootImage.SourceName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "SUCI-BIE01");
            }

            return imageNames;
        }

        /// <summary>
        /// Deletes the existing boot images depending on WinPE driver library information recieved from manifest
        /// </summary>
        /// <param name="bootImageList"></param>
        /// <param name="cabFileName"></param>
        public void DeleteExistingBootImages(List<BootImage> bootImageList, string cabFileName)
        {
            // No-op when there are no images or no library name.
            if (bootImageList == null || bootImageList.Count <= 0 || string.IsNullOrWhiteSpace(cabFileName))
            {
                return;
            }
            try
            {
                DriverLibraryManifest cabManifest = GetDriverLibraryManifestInformation(cabFileName);

                if (cabManifest != null)
                {
                    List<BootImage> imagesToRecreate = BootImageUtilities.GetBootImagestoRecreate(bootImageList, cabManifest);
                    if (imagesToRecreate.Count > 0)
                    {
                        // Deletion goes through an object installer built on the shared connection
                        // manager. Errors are only logged, so creation goes on afterwards.
                        SccmObjectInstallerTorritixExtensions sccmOSDObj = new SccmObjectInstallerTorritixExtensions(_configMgrConnection.ConnectionManager);
                        BootImageUtilities.DeleteBootImages(sccmOSDObj, imagesToRecreate);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "SUCI-DEB01");
            }
        }
        /// <summary>
        /// Creates a new boot image (WIM) from previously extracted PE components and a driver library (CAB file).
        /// </summary>
        /// <param name="selectedBootImages">List of boot image IDs to be created.</param>
        /// <param name="winPECABSourcePath">CAB file containing WinPE driver library.</param>
        /// <param name="destinationPath">The destination path to store the cabfile</param>
        public void CreateBootImage(CancellationToken token, List<string> selectedBootImages, string winPECABSourcePath, string destinationPath, List<string> distributionPointsList, string winPEToolsPath, bool recreateBootImages = false)
        {
            // These checks run before the try block. A null or empty selection throws, while a
            // blank destination only reports an error through the WinPE callback and returns.
            if (selectedBootImages == null || selectedBootImages.Count <= 0)
            {
                throw new ArgumentNullException("selectedBootImages");
            }

            if (string.IsNullOrWhiteSpace(destinationPath))
            {
                string message = "Failed to create boot image, invald destination path";
                Log.Write(LogLevelEnum.Error, "OSMLIB-CBIM01", message);
                OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.WinPE);
                CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Package, BootImageProcessingStatus.Error);
                return;
            }

            try
            {
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }

                List<BootImage> bootImageList = GetBootImageFromBootSource(selectedBootImages);

                // Existing images for this library are removed before new ones are built when
                // recreation was requested.
                if (recreateBootImages)
                {
                    DeleteExistingBootImages(bootImageList, winPECABSourcePath);
                }

                OSBootImageDeployment deploymentProvider = new OSBootImageDeployment(_configMgrConnection.ConnectionManager);

                // Routes the deployment provider's progress to StatusChanged subscribers.
                if (StatusChanged != null)
                    deploymentProvider.StatusCallback += StatusChanged;

                // The tool package is optional. An unreadable archive is logged and the build
                // continues with null.
                ZipFile toolpkg = null;

                if (!string.IsNullOrEmpty(winPEToolsPath))
                {
                    try
                    {
                        toolpkg = ZipFile.Read(winPEToolsPath);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CBIM02");
                    }
                }

                //Create driver packages for all valid driver packages in DriverLibrary (CAB file).
                //these packages are later imported into the boot images supported by DriverLibrary
                packageInfo = GetAvailableSysDriverLibsInfoList(winPECABSourcePath);
                // Keeps the library's packages whose architecture equals a selected image's. A
                // package is added once for every matching image, so two x64 images add an x64
                // package twice.
                List<DriverPackageInformation> selectedOSArchModelUniqueArchPackages = new List<DriverPackageInformation>();
                // Selected names that match no base image leave this list empty, and the
                // Package-stage error is reported.
                if (bootImageList != null && bootImageList.Count > 0)
                {
                    if (packageInfo != null)
                    {
                        foreach (BootImage bootImage in bootImageList)
                        {
                            foreach (DriverPackageInformation uniqueArchPackages in packageInfo)
                            {
                                //create only relevant driver packages for the selected os+model+arch
                                if (uniqueArchPackages.Architecture == bootImage.Architecture)
                                {
                                    selectedOSArchModelUniqueArchPackages.Add(uniqueArchPackages);
                                }
                            }
                        }
                    }

                    // Create driver packages for selected architectures.
                    // CreateDriverPackages() will create all driver packages
                    // from the cab, so only specific ones are specified above
                    // this is done this way to allow batch creation of 
                    // driver packages, preferred to create each individually
                    if (!selectLocalDriver)
                        CreateDriverPackages(token, selectedOSArchModelUniqueArchPackages, winPECABSourcePath, destinationPath, distributionPointsList);

                    // create new boot images
                    DriverLibraryManifest driverLibraryManifest = GetDriverLibraryManifestInformation(winPECABSourcePath);
                    // The manifest is read again for the boot image step. Null means the library
                    // failed validation or, for .exe packages, the signature check.
                    if (driverLibraryManifest != null)
                    {
                        // Uses the same helper as CreateDriverPackages to build the library's full
                        // path under the destination folder.
                        driverLibraryManifest.ContentDestinationPath = _cabUtils.GetDestinationFullFilePath(destinationPath, winPECABSourcePath);
                        deploymentProvider.CreateandDeployBootImage(bootImageList, driverLibraryManifest, destinationPath, distributionPointsList, toolpkg);
                    }
                    else
                    {
                        string message = "Failed to create boot image, file validation failed";
                        Log.Write(LogLevelEnum.Error, "OSMLIB-CBIM03", message);
                        OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.WinPE);
                        CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Package, BootImageProcessingStatus.Error);
                    }
                }
                else
                {
                    string message = "Failed to create boot image, default boot images not found";
                    Log.Write(LogLevelEnum.Error, "OSMLIB-CBIM04", message);
                    OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.WinPE);
                    CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Package, BootImageProcessingStatus.Error);
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including cancellation and a rethrow from
                // GetAvailableSysDriverLibsInfoList, end here and raise the fatal import error
                // event.
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CBIM03");
                ImportDriversFatalError(ex);
            }
        }
        #endregion

        #region Torritix Cloud Driver Catalog

        /// <summary>
        /// Gets the WinPE type driver packages from the driverlibrary manifest file
        /// </summary>
        /// <param name="driverlibraryCatalogManifest"></param>
        /// <returns></returns>
        private List<DriverPackageInformation> GetWinPEDriverPackageList(DriverLibraryCatalogManifest driverlibraryCatalogManifest)
        {
            // Returns an empty list for a null manifest. Other failures are logged and rethrown.
            List<DriverPackageInformation> winPEdriverPackageList = new List<DriverPackageInformation>();
            if (driverlibraryCatalogManifest == null)
            {
                return winPEdriverPackageList;
            }
            try
            {
                // Keeps catalog packages whose type is exactly "winpe" (ordinal, case-sensitive).
                foreach (DriverPackageInfo package in driverlibraryCatalogManifest.DriverPackages.Where(package => package.DriverPackageType == OSDImport.WINPE))
                {
                    foreach (PackageOS osInfo in package.SupportedOperatingSystems.OSs)
                    {
                        // Model, Platform, OS, OSVersion, Architecture, ReleaseID, 
                        // ReleaseDate, DPName, SSPGID, PackageID, DriverPackageType, 
                        // ZipFilePath, Dependency, RebootNeeded

                        int deltaVersion = WinPE_OS_VersionDifference(int.Parse(osInfo.MajorVersion), int.Parse(osInfo.MinorVersion));
                        // Only OS entries at parity with the site's boot image, or one step below
                        // it, produce a row. Other entries are skipped without notice.
                        if (deltaVersion == VERSION_PARITY || deltaVersion == VERSION_ONELESS)
                        {
                            DriverPackageInformation driverPackageInfo = new DriverPackageInformation
                            {
                                OS = osInfo.OsDisplayName,
                                OSVersion = osInfo.OSVersion,
                                Architecture = osInfo.OsArchitecture,
                                Version = package.TorritixVersion,
                                PackageType = package.DriverPackageType,
                                Path = package.Path,
                                CABFileName = GetCabFileName(package.Path),
                                ReleaseID = package.ReleaseID,
                                ReleaseDate = package.ReleaseDate
                            };
                            winPEdriverPackageList.Add(driverPackageInfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDI-GWDPL01");
                throw;
            }

            return winPEdriverPackageList;
        }

        /// <summary>
        /// Gets the Brand and Models supported by this CAB PKG name and id
        /// </summary>
        /// <param name="brands">brands supported</param>
        /// <returns>brand and model information</returns>
        private List<ModelInfo> GetSupportedModelNames(List<Brand> brands)
        {
            // Returns an empty list for null or empty brands. Exceptions are logged and the models
            // gathered so far are returned.
            List<ModelInfo> validModelsList = new List<ModelInfo>();

            if (brands == null || brands.Count <= 0)
            {
                return validModelsList;
            }

            try
            {
                foreach (Brand brand in brands)
                {
                    if (brand != null && brand.Models != null && brand.Models.Count > 0)
                    {
                        foreach (Model model in brand.Models)
                        {
                            // Models with a blank SmBiosName are left out, because that name
                            // becomes the model used for matching.
                            if (model != null && !string.IsNullOrWhiteSpace(model.SmBiosName))
                            {
                                validModelsList.Add(new ModelInfo(brand.BrandDisplayName, model.SmBiosName, model.SystemID));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDLIB-GSMN01");
            }

            return validModelsList;
        }

        /// <summary>
        /// Gets the availiable driverpacks cab PKG name, path and Version information
        /// </summary>
        /// <param name="driverlibraryCatalogManifest">Catalog manifest</param>
        /// <returns>list of PKG information</returns>
        private List<DriverPackageInformation> GetWindowsDriverPackageList(DriverLibraryCatalogManifest driverlibraryCatalogManifest)
        {
            // Builds one row per OS and model for every "win" package, then removes duplicates.
            List<DriverPackageInformation> driverPackageInformationList = new List<DriverPackageInformation>();

            if (driverlibraryCatalogManifest == null)
            {
                return driverPackageInformationList;
            }

            foreach (DriverPackageInfo package in driverlibraryCatalogManifest.DriverPackages.Where(package => package.DriverPackageType == OSDImport.WIN))
            {
                foreach (PackageOS osInfo in package.SupportedOperatingSystems.OSs)
                {
                    // The brand list is flattened again for each OS of the same package.
                    foreach (ModelInfo modelInfo in GetSupportedModelNames(package.SupportedSystems.Brands))
                    {
                        // Model, Platform, OSVersion, Architecture, ReleaseID, ReleaseDate, DPName, SSPGID, PackageID, DriverPackageType, ZipFilePath, Dependency
                        DriverPackageInformation driverPackageInfo = new DriverPackageInformation
                        {
                            LOB = modelInfo.LOB,
                            OS = osInfo.OsDisplayName,
                            OSVersion = osInfo.OSVersion,
                            Architecture = osInfo.OsArchitecture,
                            Version = package.TorritixVersion,
                            PackageType = package.DriverPackageType,
                            Path = package.Path,
                            CABFileName = GetCabFileName(package.Path),
                            ReleaseID = package.ReleaseID,
                            ReleaseDate = package.ReleaseDate,
                            SysID = modelInfo.SysID,
                            Model = modelInfo.Model,
                            Size = package.Size
                        };
                        driverPackageInformationList.Add(driverPackageInfo);
                    }
                }
            }

            // Removing duplicates by library file and architecture keeps the first model seen. For
            // example, 2 x64 OS entries times 3 models give 6 rows, which shrink to 1.
            if (driverPackageInformationList.Count > 0)
            {
                driverPackageInformationList = UniqueArchitecturesWithCABFileName(driverPackageInformationList);
            }

            return driverPackageInformationList;
        }

        public List<DriverPackageInformation> UniqueArchitecturesWithCABFileName(List<DriverPackageInformation> listDriverPackageInformation)
        {
            // The key joins CABFileName and Architecture with a comma, and the first row wins. A
            // null input throws, which is logged and rethrown.
            List<DriverPackageInformation> uniqueArchitectures = new List<DriverPackageInformation>();
            try
            {
                List<string> keyValues = new List<string>();
                foreach (DriverPackageInformation package in listDriverPackageInformation)
                {
                    string key = package.CABFileName + "," + package.Architecture;
                    if (!keyValues.Contains(key))
                    {
                        keyValues.Add(key);
                        uniqueArchitectures.Add(package);
                    }
                }
            } catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-UAC01");
                throw;
            }
            return uniqueArchitectures;
        }

        /// <summary>
        /// Gets the cab file name from its path
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private string GetCabFileName(string file)
        {
            // Returns an empty string for a blank path or one containing invalid path characters.
            // For example, "a/b/Lib-X.cab" gives "Lib-X".
            string cabFileName = string.Empty;
            if (string.IsNullOrWhiteSpace(file))
            {
                return cabFileName;
            }
            try
            {
                cabFileName = Path.GetFileNameWithoutExtension(file);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDLIB-GCFN01");
            }

            return cabFileName;
        }

        /// <summary>
        /// calls Catalog Processing callback invoke method
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="currentPackageIndex"></param>
        /// <param name="totalCount"></param>
        /// <param name="status"></param>
        /// <param name="driverLibrary"></param>
        private void CallCatalogProcessingCallback(DLMCatalogProcessingStage stage, DLMCatalogProcessingStatus status,
                                                    int currentPackageIndex = 0, int totalCount = 0, string driverLibrary = null)
        {
            // Raised only when a handler is attached. The callback object receives the total count
            // before the current index, the reverse of this method's parameter order.
            DLMCatalogProcessingChanged?.Invoke(new DLMCatalogProcessingCallbackObject(stage, status,
                            totalCount, currentPackageIndex, driverLibrary));
        }

        /// <summary>
        /// calls WindowsPE Catalog Processing callback invoke method
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="currentPackageIndex"></param>
        /// <param name="status"></param>
        /// <param name="winPEDriverLibrary"></param>
        private void CallCatalogWinPEProcessingCallback(BootImageProcessingStage stage, BootImageProcessingStatus status,
                                                        int currentPackageIndex = 0 , string winPEDriverLibrary = null)
        {
            // Unlike the other callback helper, this one has no null check.
            WinPECatalogProcessingStatusChanged(new BootImageProcessingCallbackObject(stage, status,
                _multiCabCount, currentPackageIndex, winPEDriverLibrary));
        }

        /// <summary>
        /// Downloads the catalog file and creates the driver cab catalog
        /// </summary>
        /// <param name="token">CancellationToken</param>
        /// <param name="osdImport">OSD import</param>
        public void DownloadCabCatalog(CancellationToken token, OSDImport osdImport = null)
        {
            // Download status is raised before the try block with no null check on the event.
            DLMDownloadStatusChanged(new DLMDownloadCallbackObject(DLMDownloadStatus.Download));
            try
            {
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                     // Proxy choice, used the same way in the catalog import methods: an address
                     // with no user and no authentication flag uses default credentials and
                     // bypasses local addresses.
                     if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                     string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && !osdImport.ProxySettings.UseAuthentication)
                {
                    _driverCabsCatalog = DriverLibraryCatalog.LoadDriverCabCatalog(
                        new WebProxy(osdImport.ProxySettings.ProxyAddress, true, null, osdImport.ProxySettings.ProxyUserCredentials),
                        CredentialCache.DefaultCredentials);
                }
                else if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                        !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && (osdImport.ProxySettings.ProxyUserPassword != null && osdImport.ProxySettings.ProxyUserPassword.Length > 0))
                {
                    _driverCabsCatalog = DriverLibraryCatalog.LoadDriverCabCatalog(
                        new WebProxy(osdImport.ProxySettings.ProxyAddress, false, null, osdImport.ProxySettings.ProxyUserCredentials),
                        new NetworkCredential(osdImport.ProxySettings.ProxyUser, osdImport.ProxySettings.ProxyUserPassword));
                }
                else
                {
                    _driverCabsCatalog = DriverLibraryCatalog.LoadDriverCabCatalog(null, null);
                }

                // Success requires at least one driver package in the loaded catalog manifest. An
                // empty catalog is reported as a download error.
                if (_driverCabsCatalog != null && _driverCabsCatalog.Manifest != null && _driverCabsCatalog.Manifest.DriverPackages != null && _driverCabsCatalog.Manifest.DriverPackages.Count > 0)
                {
                    Log.Write(LogLevelEnum.Error, "OSDMLIB-DCC01", "Driver packages found in the CAB Catalog");
                    DLMDownloadStatusChanged(new DLMDownloadCallbackObject(DLMDownloadStatus.Success));
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "OSDMLIB-DCC02", "No driver packages found in the CAB Catalog");
                    DLMDownloadStatusChanged(new DLMDownloadCallbackObject(DLMDownloadStatus.Error));
                }
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation, goes to the catalog download fatal error
                // event.
                Log.Write(LogLevelEnum.Error, ex, "OSDMLIB-DCC03");
                DownloadFatalError(ex);
            }
        }

        /// <summary>
        /// Read availiable cloud driver packages hierarchy from catalog
        /// </summary>
        /// <returns>List of driver packages</returns>
        public List<DriverPackageInformation> GetCatalogDriverPackforDriverPackInformation()
        {
            List<DriverPackageInformation> driverPackagesHierarchy = new List<DriverPackageInformation>();

            try
            {
                // DownloadCabCatalog must have run successfully first. Otherwise this throws into
                // the catch and an empty list is returned.
                if (_driverCabsCatalog == null || _driverCabsCatalog.Manifest == null)
                {
                    throw new Exception("Invalid catalog file");
                }

                string file = string.Empty;
                if (!string.IsNullOrEmpty(_driverCabsCatalog.Manifest.FilePath))
                    file = _driverCabsCatalog.Manifest.FilePath.ToString();

                if (string.IsNullOrEmpty(file))
                {
                    throw new Exception("Manifest file path not defined");
                }

                // Reads the manifest again from the downloaded file on disk, separately from the
                // copy the catalog holds.
                DriverLibraryCatalogManifest cabInfoMain = XmlSerialized.LoadFromFile<DriverLibraryCatalogManifest>(file);
                if (cabInfoMain == null || cabInfoMain.DriverPackages.Count <= 0)
                {
                    throw new Exception("Unable to load catalog manifest file");
                }

                List<DriverPackageInfo> packages = new List<DriverPackageInfo>();
                // Packages whose Path contains ".." are left out of the path update and removed
                // from the manifest before any rows are built.
                cabInfoMain.DriverPackages.ForEach((driverpack => { if (!driverpack.Path.Contains("..")) { packages.Add(driverpack); } }));
                cabInfoMain.DriverPackages.RemoveAll(driverpack => driverpack.Path.Contains(".."));

                DriverLibraryCatalog catalog = new DriverLibraryCatalog();
                catalog.UpdateDriverCabPaths(packages);

                // Machine, Platform, OSs, Arch, ReleaseID, ReleaseDate, DPName, SSPGID, PackageID, DriverPackageType, ZipFilePath. Dependency
                driverPackagesHierarchy = GetWinPEDriverPackageList(cabInfoMain);
                // WinPE rows come first and Windows rows follow. If the second step throws, the
                // WinPE rows already assigned are still returned.
                driverPackagesHierarchy.AddRange(GetWindowsDriverPackageList(cabInfoMain));
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLLib-GCD01");
            }

            return driverPackagesHierarchy;
        }

        /// <summary>
        /// Created driver packages using the catalog download
        /// </summary>
        /// <param name="token"></param>
        /// <param name="selectedDriverPackageList"></param>
        /// <param name="destinationPath"></param>
        /// <param name="distributionPoints"></param>
        /// <param name="overridePackages"></param>
        /// <param name="osdImport"></param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        public void Catalog_CreateDriverPackages(CancellationToken token, List<DriverPackageInformation> selectedDriverPackageList, string destinationPath,
                                     List<string> distributionPoints, bool overridePackages = false, OSDImport osdImport = null)
        {
            // Returns silently with no callback when nothing is selected or there is no
            // destination.
            if (selectedDriverPackageList == null || selectedDriverPackageList.Count <= 0 || string.IsNullOrEmpty(destinationPath))
            {
                return;
            }
            try
            {
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }

                //Get a list of driver library processing info objects.
                //Each processing info object is unique to a driver library. Within a driver library there maybe more than one
                //driver package that must be extracted to create driver packages
                List<DriverLibraryProcessingInfo> driverLibrariesProcessingData = new List<DriverLibraryProcessingInfo>();
                // Groups selections by full download location, so a library is downloaded once.
                // For example, three selections where two share "a/L1.cab" give two entries, the
                // first holding two selections.
                foreach (DriverPackageInformation driverPackageInfo in selectedDriverPackageList)
                {
                    // A rooted package Path replaces the catalog base location, because that is
                    // how Path.Combine treats a rooted second argument.
                    string driverCabFilePath = Path.Combine(_driverCabsCatalog.Manifest.BaseLocation, driverPackageInfo.Path);
                    int item = -1;
                    if (driverLibrariesProcessingData.Count > 0)
                    {
                        // FindIndex uses an exact, case-sensitive string comparison on the
                        // combined location.
                        item = driverLibrariesProcessingData.FindIndex(pkg => pkg.DownloadLocation == driverCabFilePath);
                    }

                    if (item >= 0)
                    {
                        driverLibrariesProcessingData[item].LibrariesList.Add(driverPackageInfo);
                    }
                    else
                    {
                        DriverLibraryProcessingInfo update = new DriverLibraryProcessingInfo
                        {
                            DownloadLocation = driverCabFilePath
                        };
                        update.LibrariesList.Add(driverPackageInfo);
                        driverLibrariesProcessingData.Add(update);
                    }
                }

                if (driverLibrariesProcessingData.Count > 0)
                {
                    // Chooses the proxy arguments by the same three cases as DownloadCabCatalog.
                    if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                    string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && !osdImport.ProxySettings.UseAuthentication)
                    {
                        ProcessDriverLibraries(driverLibrariesProcessingData, destinationPath, distributionPoints, overridePackages
                            , new WebProxy(osdImport.ProxySettings.ProxyAddress, true, null, osdImport.ProxySettings.ProxyUserCredentials),
                            CredentialCache.DefaultCredentials);
                    }
                    else if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                            !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && (osdImport.ProxySettings.ProxyUserPassword != null && osdImport.ProxySettings.ProxyUserPassword.Length > 0))
                    {
                        ProcessDriverLibraries(driverLibrariesProcessingData, destinationPath, distributionPoints, overridePackages
                            , new WebProxy(osdImport.ProxySettings.ProxyAddress, false, null, osdImport.ProxySettings.ProxyUserCredentials),
                            new NetworkCredential(osdImport.ProxySettings.ProxyUser, osdImport.ProxySettings.ProxyUserPassword));
                    }
                    else
                    {
                        ProcessDriverLibraries(driverLibrariesProcessingData, destinationPath, distributionPoints, overridePackages);
                    }
                }

                // Success is reported only after every library was processed.
                // ProcessDriverLibraries throws on hard failures, and those end in the fatal error
                // event instead.
                CallCatalogProcessingCallback(DLMCatalogProcessingStage.Importing, DLMCatalogProcessingStatus.Success);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CCDP01");
                ImportDriversFatalError(ex);
            }
        }

        /// <summary>
        /// Processes the created driver libraries from cabinet file
        /// </summary>
        /// <param name="driverLibrariesToProcess"></param>
        /// <param name="destinationPath"></param>
        /// <param name="distributionPoints"></param>
        /// <param name="overridePackages"></param>
        /// <param name="proxy"></param>
        /// <param name="proxyCredentials"></param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        private void ProcessDriverLibraries(List<DriverLibraryProcessingInfo> driverLibrariesToProcess, string destinationPath,
            List<string> distributionPoints, bool overridePackages = false, WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // A single deployment provider and status subscription serve the whole batch.
            OSCabDeployment deploymentProvider = new OSCabDeployment(_configMgrConnection.ConnectionManager);

            // These locals keep their values across loop iterations. Each iteration that has a
            // download location overwrites them.
            DriverLibraryManifest cabInfo = null;
            List<DriverPackageInformation> driverPackageInfo = new List<DriverPackageInformation>();
            List<CabDriverInformation> availableData = new List<CabDriverInformation>();
            List<CabDriverInformation> availableData2 = new List<CabDriverInformation>();
            List<DriverPackage> driverPackagesToCreate = new List<DriverPackage>();

            if (DLMImportStatusChanged != null)
                deploymentProvider.StatusCallback += DLMImportStatusChanged;

            try
            {
                int itemsPosition = 0;
                // The total and the one-based position feed the progress callbacks, for example 2
                // of 3.
                int totalLibrariesToDownload = driverLibrariesToProcess.Count;

                foreach (DriverLibraryProcessingInfo driverLibraryInfo in driverLibrariesToProcess)
                {
                    itemsPosition++;
                    string tempPath = string.Empty;

                    if (!string.IsNullOrEmpty(driverLibraryInfo.DownloadLocation))
                    {
                        //Download the driver package file and obtain path to the downloaded file
                        DownloadDriverLibrary(driverLibraryInfo.DownloadLocation, itemsPosition, totalLibrariesToDownload, out tempPath, proxy, proxyCredentials);
                        // Reports the library that is now being imported, after its download
                        // finished.
                        CallCatalogProcessingCallback(DLMCatalogProcessingStage.Importing, DLMCatalogProcessingStatus.Activity, itemsPosition, totalLibrariesToDownload, Path.GetFileName(driverLibraryInfo.DownloadLocation));

                        // A library that fails validation or the signature check stops the whole
                        // batch.
                        cabInfo = GetDriverLibraryManifestInformation(tempPath);
                        if (cabInfo == null)
                            throw new Exception("Error creating driver package, file validation failed");

                        cabInfo.ContentDestinationPath = _cabUtils.GetDestinationFullFilePath(destinationPath, tempPath);

                        // Narrows in three steps: every model and architecture in the library,
                        // then their CabDriverInformation entries, then only the entries matching
                        // this library's selections.
                        driverPackageInfo = GetAvailableSysDriverLibsInfoList(tempPath);
                        availableData = GetListOfCabDriverInformation(tempPath, driverPackageInfo);
                        availableData2 = GetListOfSelectedCabDriverInformation(availableData, driverLibraryInfo.LibrariesList);
                        
                        if(availableData2 != null && availableData2.Count > 0)
                        {
                            // Packages are built only from the entries that match the selections.
                            driverPackagesToCreate = CabUtils.GetDriverCabPackages(cabInfo, availableData2, true);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Error, "OSMLIB-CDP01", 
                                string.Format("Unable to find selected driver packages in the manifest of {0}", Path.GetFileName(tempPath)));
                            OSDActivity.Write(string.Format("Unable to find selected driver packages in the manifest of {0}", Path.GetFileName(tempPath)),
                                OSDActivity.DriverLibraryImportCategories.SystemLibrary);
                        }                        
                    }

                    // Override deletes existing packages for every model and architecture in the
                    // library, not only the selected ones, because it is given the full package
                    // list.
                    if (overridePackages)
                    {
                        List<DriverPackage> currPackagesToDelete = GetListDriverPackagestoRecreate(tempPath, driverPackageInfo);
                        if (currPackagesToDelete != null && currPackagesToDelete.Count > 0)
                        {
                            CabUtils.DeleteDriverPackages(currPackagesToDelete);
                        }
                    }

                    // A false result from deployment is reported and then thrown, so the remaining
                    // libraries are not processed.
                    if (cabInfo != null && driverPackagesToCreate != null && driverPackagesToCreate.Count > 0 && availableData2.Count > 0)
                    {
                        if (!deploymentProvider.CreateandDeployDriverPackages(Path.GetFileName(tempPath), cabInfo,
                            driverPackagesToCreate, availableData2,destinationPath, distributionPoints))
                        {
                            Log.Write(LogLevelEnum.Error, "OSMLIB-CDP02", "Failed to create driver package");
                            OSDActivity.Write("Failed to create driver package", OSDActivity.DriverLibraryImportCategories.SystemLibrary);
                            DLMImportStatusChanged(new DLMImportStatusCallbackObject(DLMImportStatus.Error, DLMImportStages.Package, (Path.GetFileNameWithoutExtension(tempPath))));
                            throw new Exception("Error creating driver package");
                        }
                    }
                    else
                    {
                        // When nothing matched, an error is reported for this library and the loop
                        // goes on to the next.
                        Log.Write(LogLevelEnum.Error, "OSMLIB-CDP03", "Failed to create driver package");
                        OSDActivity.Write("Failed to create driver package", OSDActivity.DriverLibraryImportCategories.SystemLibrary);
                        DLMImportStatusChanged(new DLMImportStatusCallbackObject(DLMImportStatus.Error, DLMImportStages.Package, (Path.GetFileNameWithoutExtension(tempPath))));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-PDL04");
                // Rethrows so the calling Catalog_CreateDriverPackages reports a fatal import
                // error.
                throw;
            }
        }

        /// <summary>
        /// Gets the cab driver information objects based on selected architecture and model
        /// </summary>
        /// <param name="allCabDriverInfoObjs">All cab driver information objects</param>
        /// <param name="driverPackageList">The selected driver packages</param>
        /// <returns>List<CabDriverInformation></returns>
        private List<CabDriverInformation> GetListOfSelectedCabDriverInformation(List<CabDriverInformation> allCabDriverInfoObjs, List<DriverPackageInformation> driverPackageList)
        {
            List<CabDriverInformation> cabDriverInfoObjsByDpInformation = new List<CabDriverInformation>();
            try
            {
                // Either list being empty throws "No packages available to process", which is
                // logged and rethrown to ProcessDriverLibraries.
                if (allCabDriverInfoObjs != null && allCabDriverInfoObjs.Count > 0 && driverPackageList != null && driverPackageList.Count > 0)
                {
                    foreach (DriverPackageInformation driverPackageInfo in driverPackageList)
                    {
                        foreach (CabDriverInformation cabDriverInfo in allCabDriverInfoObjs)
                        {
                            // All four fields must match. The cab release id is cut at its first
                            // '_', so "R12_X" matches a selection "R12". Version.ToString gives
                            // "10.0", so the selection's OSVersion must match that text exactly.
                            if(cabDriverInfo.Architecture == driverPackageInfo.Architecture &&
                                cabDriverInfo.OSVersion.ToString() == driverPackageInfo.OSVersion &&
                                cabDriverInfo.ReleaseId.Split('_')[0] == driverPackageInfo.ReleaseID &&
                                cabDriverInfo.ReleaseVersion == driverPackageInfo.Version)
                            {
                                // A cab entry that matches several selections is added once for
                                // each of them.
                                cabDriverInfoObjsByDpInformation.Add(cabDriverInfo);
                            }
                        }
                    }
                }
                else
                {
                    throw new Exception("No packages available to process");
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-GLSCDI01");
                throw;
            }

            return cabDriverInfoObjsByDpInformation;
        }

        /// <summary>
        /// Downloads the driver library from catalog
        /// </summary>
        /// <param name="libraryPath">Source path to download the file from</param>
        /// <param name="index">Position of the library in the download list</param>
        /// <param name="totalLibrariesToDownload">Number of libraries to download</param>
        /// <param name="tempPath">Path of the downloaded file</param>
        /// <param name="proxy">The proxy information</param>
        /// <param name="proxyCredentials">The proxy credentials</param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        private void DownloadDriverLibrary(string libraryPath, int index, int totalLibrariesToDownload, out string tempPath, WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // An empty path leaves tempPath empty and downloads nothing.
            tempPath = string.Empty;
            if (string.IsNullOrEmpty(libraryPath))
            {
                return;
            }
            string libaryFilename = Path.GetFileName(libraryPath);
            // Progress is raised at the Packaging stage before the download starts.
            CallCatalogProcessingCallback(DLMCatalogProcessingStage.Packaging, DLMCatalogProcessingStatus.Activity, index, totalLibrariesToDownload, libaryFilename);

            OSDActivity.Write(string.Format("{0}: Downloading", libaryFilename), OSDActivity.DriverLibraryImportCategories.SystemLibrary);

            DriverLibraryCatalog driverLibrary = new DriverLibraryCatalog();
            // The download allows HTTPS only, with the default retry count, and goes through the
            // given proxy when one is set.
            string tempCabFile = driverLibrary.FetchCatalogFile(libraryPath, new Secure(), new ProtocolPolicy(new Protocol[] { Protocol.Https }, Defaults.DownloadRetryCount), proxy, proxyCredentials);

            // A missing result file raises an error callback and activity entry, then throws. That
            // aborts the calling batch.
            if (!File.Exists(tempCabFile))
            {
                OSDActivity.Write(string.Format("{0}: Failure downloading", libaryFilename), OSDActivity.DriverLibraryImportCategories.SystemLibrary);
                CallCatalogProcessingCallback(DLMCatalogProcessingStage.Packaging, DLMCatalogProcessingStatus.Error, index, totalLibrariesToDownload, libaryFilename);

                throw new FileNotFoundException("File not found", tempCabFile);
            }
            else
            {
                tempPath = tempCabFile;
            }
        }
        #endregion

        #region Torritix Cloud WinPE Driver Catalog

        /// <summary>
        /// Imports the selected Torritix driver cab catalog packages and create boot images using them
        /// </summary>
        /// <param name="selectedBootImages">Selected Boot Images, should not be null or empty</param>
        /// <param name="selectedDriverPackageList">Selected Driver Library Packages</param>
        /// <param name="destinationPath">Destination path to store the cab file</param>
        /// <param name="distributionPoints">The distribution points list</param>
        /// <param name="winPEToolspath">Path to Tools pkg</param>
        /// <param name="osdImport">Provides the proxy settings</param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        public void Catalog_CreateWinPEBootImages(CancellationToken token, List<string> selectedBootImages, List<DriverPackageInformation> selectedDriverPackageList,
                                                string destinationPath, List<string> distributionPoints, string winPEToolspath, bool overridePackages = false, 
                                                OSDImport osdImport = null)
        {
            try
            {
                // Cancellation thrown here ends in the catch below and raises the fatal import
                // error event.
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // An empty selection does nothing and raises no callback.
                if (selectedDriverPackageList != null && selectedDriverPackageList.Count > 0)
                {
                    List<string> winPEDriverLibraryPaths = new List<string>();
                    // Collects the distinct library locations, so a library chosen for several
                    // operating systems is downloaded once.
                    foreach (DriverPackageInformation driverPackageInf in selectedDriverPackageList)
                    {
                        string file = System.IO.Path.Combine(_driverCabsCatalog.Manifest.BaseLocation, driverPackageInf.Path);
                        if (!string.IsNullOrEmpty(file) && !winPEDriverLibraryPaths.Contains(file))
                        {
                            winPEDriverLibraryPaths.Add(file);
                        }
                    }

                    // Administrators go straight to boot image processing, where CreateBootImage
                    // creates its own driver packages. Non-administrators first import the
                    // selected packages through the catalog path and set selectLocalDriver so
                    // CreateBootImage skips that step.
                    if (UserPrivileges.IsLocalAdministrator())
                    {
                        Log.Write(LogLevelEnum.Trace, "User running in admin mode.");
                         if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                         string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && !osdImport.ProxySettings.UseAuthentication)
                        {
                            ProcesswinPEDriverLibraries(token, selectedBootImages, winPEDriverLibraryPaths, destinationPath, distributionPoints, 
                                winPEToolspath,overridePackages,new WebProxy(osdImport.ProxySettings.ProxyAddress, true, null,osdImport.ProxySettings.ProxyUserCredentials),
                                CredentialCache.DefaultCredentials);
                        }
                        else if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                            !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && (osdImport.ProxySettings.ProxyUserPassword != null && osdImport.ProxySettings.ProxyUserPassword.Length > 0))
                        {
                            ProcesswinPEDriverLibraries(token, selectedBootImages, winPEDriverLibraryPaths, destinationPath, distributionPoints, 
                               winPEToolspath, overridePackages, new WebProxy(osdImport.ProxySettings.ProxyAddress, false, null, osdImport.ProxySettings.ProxyUserCredentials),
                               new NetworkCredential(osdImport.ProxySettings.ProxyUser, osdImport.ProxySettings.ProxyUserPassword));
                        }
                        else
                       {
                            ProcesswinPEDriverLibraries(token, selectedBootImages, winPEDriverLibraryPaths, destinationPath, distributionPoints,
                                winPEToolspath, overridePackages);
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Trace,"User running in non-admin mode.");
                        if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                        string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && !osdImport.ProxySettings.UseAuthentication)
                        {
                            if (!selectLocalDriver)
                            {
                                // This overload has its own catch, which reports errors through
                                // the fatal event and returns. Boot image processing below still
                                // runs after a failed package import.
                                this.Catalog_CreateDriverPackages(selectedDriverPackageList, destinationPath, distributionPoints, overridePackages ,osdImport);
                                selectLocalDriver = true;
                            }
                            ProcesswinPEDriverLibraries(token, selectedBootImages, winPEDriverLibraryPaths, destinationPath, distributionPoints, 
                                winPEToolspath, overridePackages, new WebProxy(osdImport.ProxySettings.ProxyAddress, true, null, 
                                osdImport.ProxySettings.ProxyUserCredentials),CredentialCache.DefaultCredentials);
                        }
                        else
                        {
                            if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                                !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && (osdImport.ProxySettings.ProxyUserPassword != null && osdImport.ProxySettings.ProxyUserPassword.Length > 0))
                            {
                                if (!selectLocalDriver)
                                {
                                    this.Catalog_CreateDriverPackages(selectedDriverPackageList, destinationPath, distributionPoints, overridePackages, osdImport);
                                    selectLocalDriver = true;
                                }
                                ProcesswinPEDriverLibraries(token, selectedBootImages, winPEDriverLibraryPaths, destinationPath, distributionPoints, 
                                    winPEToolspath, overridePackages, new WebProxy(osdImport.ProxySettings.ProxyAddress, false, null, 
                                    osdImport.ProxySettings.ProxyUserCredentials), new NetworkCredential(osdImport.ProxySettings.ProxyUser, osdImport.ProxySettings.ProxyUserPassword));
                            }
                            else
                            {
                                if (!selectLocalDriver)
                                {
                                    this.Catalog_CreateDriverPackages(selectedDriverPackageList, destinationPath, distributionPoints, overridePackages, osdImport);
                                    selectLocalDriver = true;
                                }
                                ProcesswinPEDriverLibraries(token, selectedBootImages, winPEDriverLibraryPaths, destinationPath, distributionPoints, 
                                    winPEToolspath, overridePackages);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CCWBI01");
                // When the exception message mentions a disposed object, a second log entry adds a
                // hint about other signed-in user sessions.
                if (ex.Message.Contains("disposed object"))
                {
                    Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CCWBI01: Retry after closing other user logged in under task manager user tab");
                }       
                ImportDriversFatalError(ex);
            }
        }

        /// <summary>
        /// Imports the Torritix driver cab catalog packages into the SCCM
        /// </summary>
        /// <param name="selectedDriverPackageList">List containing the driver packages to be imported</param>
        /// <param name="destinationPath">Destination path to store the cab file</param>
        /// <param name="distributionPoints">The distribution points list</param>
        /// <param name="osdImport">Provides the proxy settings</param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        public void Catalog_CreateDriverPackages(List<DriverPackageInformation> selectedDriverPackageList, string destinationPath,
                                                        List<string> distributionPoints, bool overridePackages = false, OSDImport osdImport = null) 
        {
            // Works like the token overload without the cancellation check.
            // Catalog_CreateWinPEBootImages calls it for non-administrator users.
            if (selectedDriverPackageList == null || selectedDriverPackageList.Count <= 0 || string.IsNullOrEmpty(destinationPath))
            {
                return;
            }
            try
            {
                //Get a list of driver library processing info objects.
                //Each processing info object is unique to a driver library. Within a driver library there maybe more than one
                //driver package that must be extracted to create driver packages
                List<DriverLibraryProcessingInfo> driverLibrariesProcessingData = new List<DriverLibraryProcessingInfo>();
                foreach (DriverPackageInformation driverPackageInfo in selectedDriverPackageList)
                {
                    // Selections that combine to the same location share one processing entry, so
                    // each library file is fetched once.
                    string driverCabFilePath = Path.Combine(_driverCabsCatalog.Manifest.BaseLocation, driverPackageInfo.Path);
                    int item = -1;
                    if (driverLibrariesProcessingData.Count > 0)
                    {
                        item = driverLibrariesProcessingData.FindIndex(pkg => pkg.DownloadLocation == driverCabFilePath);
                    }

                    if (item >= 0)
                    {
                        driverLibrariesProcessingData[item].LibrariesList.Add(driverPackageInfo);
                    }
                    else
                    {
                        DriverLibraryProcessingInfo update= new DriverLibraryProcessingInfo
                            {
                                DownloadLocation = driverCabFilePath,
                            };
                        update.LibrariesList.Add(driverPackageInfo);
                        driverLibrariesProcessingData.Add(update);
                    }
                }

                if (driverLibrariesProcessingData.Count > 0)
                {
                    // Chooses the proxy arguments by the same address, user and password cases as
                    // DownloadCabCatalog.
                    if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                    string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && !osdImport.ProxySettings.UseAuthentication)
                    {
                        ProcessDriverLibraries(driverLibrariesProcessingData, destinationPath, distributionPoints, overridePackages, 
                            new WebProxy(osdImport.ProxySettings.ProxyAddress, true, null, osdImport.ProxySettings.ProxyUserCredentials),
                            CredentialCache.DefaultCredentials);
                    }
                    else if (osdImport.ProxySettings != null && !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyAddress) &&
                        !string.IsNullOrEmpty(osdImport.ProxySettings.ProxyUser) && (osdImport.ProxySettings.ProxyUserPassword != null && osdImport.ProxySettings.ProxyUserPassword.Length > 0))
                    {
                        ProcessDriverLibraries(driverLibrariesProcessingData, destinationPath, distributionPoints, overridePackages, 
                            new WebProxy(osdImport.ProxySettings.ProxyAddress, false, null, osdImport.ProxySettings.ProxyUserCredentials), 
                            new NetworkCredential(osdImport.ProxySettings.ProxyUser, osdImport.ProxySettings.ProxyUserPassword));
                    }
                    else
                    {
                        ProcessDriverLibraries(driverLibrariesProcessingData, destinationPath, distributionPoints, overridePackages);
                    }
                }

                // Success is raised only when ProcessDriverLibraries returned without throwing.
                CallCatalogProcessingCallback(DLMCatalogProcessingStage.Importing, DLMCatalogProcessingStatus.Success);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSMLIB-CCDP01");
                ImportDriversFatalError(ex);
            }
        }

        /// <summary>
        /// Processes the driver libraries to create WinPE boot images
        /// </summary>
        /// <param name="token"></param>
        /// <param name="selectedBootImages"></param>
        /// <param name="winPEDriverLibraryPaths"></param>
        /// <param name="destinationPath"></param>
        /// <param name="distributionPoints"></param>
        /// <param name="winPEToolspath"></param>
        /// <param name="overridePackages"></param>
        /// <param name="proxy"></param>
        /// <param name="proxyCredentials"></param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        private void ProcesswinPEDriverLibraries(CancellationToken token, List<string> selectedBootImages, IEnumerable<string> winPEDriverLibraryPaths,
            string destinationPath, List<string> distributionPoints, string winPEToolspath,bool overridePackages = false,
            WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // Processes the libraries in order. A download failure throws and stops the loop,
            // while a validation failure reports an error and moves to the next library.
            string messageToBeDisplayed = string.Empty;
            // One deployment provider serves all libraries, with its progress routed to
            // StatusChanged.
            OSBootImageDeployment deploymentProvider = new OSBootImageDeployment(_configMgrConnection.ConnectionManager);
            if (StatusChanged != null)
                deploymentProvider.StatusCallback += StatusChanged;
            int itemsPosition = 0;

            foreach (string winPEDriverLibraryPath in winPEDriverLibraryPaths)
            {
                itemsPosition++;
                CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Packaging, BootImageProcessingStatus.Activity);
                messageToBeDisplayed = string.Format("{0}: Downloading boot images", Path.GetFileNameWithoutExtension(winPEDriverLibraryPath));
                OSDActivity.Write(messageToBeDisplayed, OSDActivity.DriverLibraryImportCategories.WinPE);
                Log.Write(LogLevelEnum.Trace, "OSDMLIB-PWL01", messageToBeDisplayed);

                string driverLibraryCABFilePath = string.Empty;
                // download WinPE CAB.
                DownloadWinPEDriverLibrary(winPEDriverLibraryPath, itemsPosition, out driverLibraryCABFilePath, proxy, proxyCredentials);

                CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Importing, BootImageProcessingStatus.Activity);
                messageToBeDisplayed = string.Format("{0}: Validating driverLibrary", Path.GetFileNameWithoutExtension(winPEDriverLibraryPath));
                OSDActivity.Write(messageToBeDisplayed, OSDActivity.DriverLibraryImportCategories.WinPE);
                Log.Write(LogLevelEnum.Trace, "OSDMLIB-PWL02", messageToBeDisplayed);

                // Validation runs against the selected images, so version mismatches, driver
                // version conflicts and name collisions are all caught before any image is built.
                if (ValidateCAB(driverLibraryCABFilePath, selectedBootImages) == WinPECABValidationErrors.None)
                {
                    CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Package, BootImageProcessingStatus.Activity);
                    messageToBeDisplayed = string.Format("{0}: Creating boot images", Path.GetFileNameWithoutExtension(driverLibraryCABFilePath));
                    OSDActivity.Write(messageToBeDisplayed, OSDActivity.DriverLibraryImportCategories.WinPE);
                    Log.Write(LogLevelEnum.Error,"OSDMLIB-PWL03", messageToBeDisplayed);

                    // create WinPE Boot image.
                    if (!string.IsNullOrEmpty(driverLibraryCABFilePath) && selectedBootImages != null && selectedBootImages.Count > 0 && !string.IsNullOrEmpty(destinationPath))
                    {
                        // The override flag is passed on as recreateBootImages, so existing images
                        // for this library are deleted before rebuilding.
                        CreateBootImage(token, selectedBootImages, driverLibraryCABFilePath, destinationPath, distributionPoints, winPEToolspath, overridePackages);
                    }
                }
                else
                {
                    // A rejected library is reported at the Importing stage and skipped. The
                    // remaining libraries are still processed.
                    CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Importing, BootImageProcessingStatus.Error);
                    messageToBeDisplayed = string.Format("{0}: Validating driver library", Path.GetFileNameWithoutExtension(driverLibraryCABFilePath));
                    OSDActivity.Write(messageToBeDisplayed, OSDActivity.DriverLibraryImportCategories.WinPE);
                    Log.Write(LogLevelEnum.Error, "PWL01", "Invalid WinPE CAB file");
                }
            }
        }

        /// <summary>
        /// Downloads driver library
        /// </summary>
        /// <param name="libraryPath"></param>
        /// <param name="index"></param>
        /// <param name="tempPath"></param>
        /// <param name="proxy"></param>
        /// <param name="proxyCredentials"></param>
        /// <remarks>Proxy parameters are optional and will be defaulted </remarks>
        private void DownloadWinPEDriverLibrary(string libraryPath, int index, out string tempPath, WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // An empty path returns with tempPath empty and downloads nothing.
            tempPath = string.Empty;
            if (string.IsNullOrEmpty(libraryPath))
            {
                return;
            }

            string libaryFilename = Path.GetFileName(libraryPath);
            OSDActivity.Write(string.Format("{0}: Downloading", libaryFilename), OSDActivity.DriverLibraryImportCategories.WinPE);
            DriverLibraryCatalog driverLibrary = new DriverLibraryCatalog();
            // Same HTTPS-only download and retry policy as the system-library download.
            string tempCabFile = driverLibrary.FetchCatalogFile(libraryPath, new Secure(), new ProtocolPolicy(new Protocol[] { Protocol.Https }, Defaults.DownloadRetryCount), proxy, proxyCredentials);

            // On failure the WinPE callback reports a Packaging error before throwing, which stops
            // ProcesswinPEDriverLibraries.
            if (!File.Exists(tempCabFile))
            {
                CallCatalogWinPEProcessingCallback(BootImageProcessingStage.Packaging, BootImageProcessingStatus.Error);
                OSDActivity.Write(string.Format("{0}: Failure downloading", libaryFilename), OSDActivity.DriverLibraryImportCategories.WinPE);
                throw new FileNotFoundException("File not found", tempCabFile);
            }
            else
            {
                tempPath = tempCabFile;
            }
        }

        #endregion

        #region Log Functions

        /// <summary>
        /// Gets the WinPE category logs
        /// </summary>
        /// <param name="logEntry">The current element</param>
        /// <returns>True if found and false if not</returns>
        private bool WinPELogFilter(XElement logEntry)
        {
            // A missing category element casts to a null string, so the entry is filtered out.
            XElement element = logEntry.Element("category");
            return ((string)element == OSDActivity.DriverLibraryImportCategories.WinPE.ToString());
        }

        /// <summary>
        /// Gets the system library category logs
        /// </summary>
        /// <param name="logEntry">The current element</param>
        /// <returns>True if found and false if not</returns>
        private bool SystemDvrLibLogFilter(XElement logEntry)
        {
            // Compares against the enum member's name, so entries must store the category as that
            // exact, case-sensitive text.
            XElement element = logEntry.Element("category");
            return ((string)element == OSDActivity.DriverLibraryImportCategories.SystemLibrary.ToString());
        }

        /// <summary>
        /// Gets the logs of the selected category, filtered to the recent entries based on time
        /// </summary>
        /// <param name="category">Category of the entries to read</param>
        /// <param name="currentTimestamp">Current timestamp</param>
        /// <returns>List of process details</returns>
        public List<ProcessDetailEntry> GetLogs(OSDActivity.DriverLibraryImportCategories category, DateTime currentTimestamp)
        {
            string logData = string.Empty;
            // A missing log file leaves logData empty, and the method returns an empty list.
            if (!string.IsNullOrEmpty(LogPath) && System.IO.File.Exists(LogPath))
            {
                logData = File.ReadAllText(LogPath);
            }

            Func<XElement, bool> filter = null;
            // Only the two categories get a filter. Any other value leaves filter null.
            switch (category)
            {
                case OSDActivity.DriverLibraryImportCategories.WinPE:
                    filter = WinPELogFilter;
                    break;
                case OSDActivity.DriverLibraryImportCategories.SystemLibrary:
                    filter = SystemDvrLibLogFilter;
                    break;
            }

            List<ActivityEntry> thisRunFilteredList = new List<ActivityEntry>();
            List<ProcessDetailEntry> activityMsgListDto = new List<ProcessDetailEntry>();

            if (!string.IsNullOrEmpty(logData))
            {
                // Keeps entries stamped at or after currentTimestamp. Entries with unparseable
                // timestamps carry DateTime.MinValue and are dropped unless currentTimestamp is
                // MinValue.
                thisRunFilteredList = GetActivityLogEntries(logData, filter).Where(a => a.Timestamp >= currentTimestamp).ToList();

                foreach (ActivityEntry actvity in thisRunFilteredList)
                {
                    ProcessDetailEntry entry = new ProcessDetailEntry
                    {
                        DateTime = actvity.Timestamp,
                        Message = actvity.Message
                    };
                    activityMsgListDto.Add(entry);
                }

                // Reverses file order, so the entry that appears last in the file comes first.
                activityMsgListDto.Reverse();

            }

            return activityMsgListDto;
        }

        /// <summary>
        /// Gets the activity log entries based on search filter
        /// </summary>
        /// <param name="logText">log text</param>
        /// <param name="searchFilter">filter for search</param>
        /// <returns>List of activity entires</returns>
        public List<ActivityEntry> GetActivityLogEntries(string logText, Func<XElement, bool> searchFilter)
        {
            // Parse or filter failures are written to the activity tracker, and whatever entries
            // were collected are returned.
            ActivityTracker logArchive = new ActivityTracker();
            List<ActivityEntry> activityEntryList = new List<ActivityEntry>();
            ActivityManager aotMang = new ActivityManager();

            try
            {
                // Expects an ActivityEntries root holding ActivityEntry elements. A different root
                // gives null here, and the NullReferenceException ends in the catch.
                XElement aotLogText = XDocument.Parse(logText).Element("ActivityEntries");
                var logEntries = aotLogText.Elements("ActivityEntry").Where(h => searchFilter(h)).ToList();

                foreach (XElement logEntry in logEntries)
                {
                    DateTime timestamp = DateTime.MinValue;
                    // TryParse leaves MinValue for an absent or unparseable timestamp instead of
                    // throwing.
                    DateTime.TryParse((string)logEntry.Element("timestamp"), out timestamp);

                    ActivityEntry entry = new ActivityEntry
                    {
                        Timestamp = timestamp,
                        Message = (string)logEntry.Element("message")
                    };
                    activityEntryList.Add(entry);
                }
            }
            catch (Exception activityLogException)
            {
                ActivityEntry activityLogEntry = new ActivityEntry
                {
                    Message = "Unable to Load Log Entries"
                };
                activityLogEntry.Data.Add("ExceptionMessage", activityLogException.Message);
                activityLogEntry.Data.Add("ExceptionSource", activityLogException.Source);
                activityLogEntry.Data.Add("ExceptionStackTrace", activityLogException.StackTrace);
                logArchive.Write(activityLogEntry);
            }

            return activityEntryList;
        }

        /// <summary>
        /// Deletes the driver packages logs
        /// </summary>
        /// <param name="packageType">Package type</param>
        public void PurgeLogs(OSDPackageType packageType)
        {
            try
            {
                // Nothing happens when the package log folder does not exist.
                if (Directory.Exists(DriverPackageLogsPath))
                {
                    IntegrationKitUtilities.PackageType pkgType;
                    // Only System maps to the system cab type. WinPE and Unknown both select the
                    // WinPE package list.
                    if (packageType == OSDPackageType.System)
                        pkgType = IntegrationKitUtilities.PackageType.DriverCab_System;
                    else
                        pkgType = IntegrationKitUtilities.PackageType.DriverCab_WinPE;
                    List<string> packages = CabUtils.GetDriverPackagesList(pkgType);
                    string[] logFiles = Directory.GetFiles(DriverPackageLogsPath);
                    if (packages != null && packages.Count > 0)
                    {
                        foreach (var file in logFiles)
                        {
                            string name = Path.GetFileNameWithoutExtension(file);
                            // Removes every "_log" from the base name. For example, "PkgA_log"
                            // becomes "PkgA".
                            var fileString = name.Replace(LOG, "");
                            // A log file is deleted when some existing package name starts with
                            // its stripped name. A file named only "_log" strips to "", which
                            // every name starts with.
                            var count = packages.Where(x => x.StartsWith(fileString)).FirstOrDefault();
                            if (File.Exists(file) &&  !string.IsNullOrWhiteSpace(count))
                            {
                                File.Delete(file);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "OSDMLLIB-PL01");
            }
        }

        /// <summary>
        /// Logic to delete the current session logs
        /// </summary>
        /// <param name="startDate">start date</param>
        /// <param name="endDate">end date</param>
        public void DeleteCurrentSessionLogs(DateTime? startDate, DateTime? endDate)
        {
            try
            {
                // Null dates throw into the method's own catch, so the caller sees only a logged
                // error.
                if (null == startDate)
                {
                    throw new Exception("Invalid start date");
                }

                if (null == endDate)
                {
                    throw new Exception("Invalid end date");
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(DriverPackageLogsPath);
                // Selects files whose last write time falls within the range, both ends inclusive.
                // A missing folder throws into the catch.
                List<FileInfo> fileList = directoryInfo.GetFiles().Where(file => (file.LastWriteTime >= startDate) && (file.LastWriteTime <= endDate)).ToList();

                if (fileList != null && fileList.Count > 0)
                {
                    foreach (FileInfo file in fileList)
                    {
                        if (!string.IsNullOrWhiteSpace(file.FullName) && File.Exists(file.FullName))
                        {
                            File.Delete(file.FullName);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, "OSDMLLIB-DCSL01", "Unable to delete current session logs.");
                Log.Write(LogLevelEnum.Error, exception, "OSDMLLIB-DCSL01");
            }
        }
        #endregion

        #region Cleanup methods

        /// <summary>
        /// Deletes the temporary driver cab extration path
        /// </summary>
        public void CleanupSandboxDirectory()
        {
            try
            {
                // Delegates to the user settings object. Failures are only logged, so cleanup
                // never stops the caller.
                UserSettings.Default.CleanupSandboxDirectory();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, ex, "DLMUI-OFC01");
            }
        }

        #endregion

        #region Fatal Error Handling

        private void ImportDriversFatalError(Exception error)
        {
            // Without a subscriber the error is only logged by the caller and then dropped.
            _importDriversFatalError?.Invoke(error);
        }

        private void DownloadFatalError(Exception error)
        {
            // Raised only when a handler is attached.
            _catalogDownloadFatalError?.Invoke(error);
        }

        #endregion
    }
}
