/*
 * Imports a driver library (a .cab, or an .exe handed to CabUtils.ExtractDUP) into Configuration
 * Manager as driver packages, reporting progress through log writes, activity writes and the
 * StatusCallback event. CreateandDeployDriverPackages runs the steps in order. It creates a temp
 * folder and extracts each selected model/OS/architecture subtree into it through ExtractCabFile
 * and ExtractAllFromCab. It then copies the relevant drivers into the package content path,
 * deletes the temp folder, and calls CreateDriverPackages. That method creates each package,
 * imports its INF and OEM files through ImportStorageInfFiles, and then assigns and updates
 * distribution points through ManageAndUpdatePackage. The static __driverPackageName, written
 * during distribution, names the package log file moved at the end of a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using CabinetFile;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.SccmUtils;
using System.Text.RegularExpressions;
using Torritix.CommonFramework.Logging;
using Utilities.Activity;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class OSCabDeployment
    {
        /// <summary>
        /// Static, so it is shared by every instance and keeps its value between runs.
        /// ManageAndUpdatePackage overwrites it for each distributed package, and
        /// CreateandDeployDriverPackages reads the last value to rename and move the package log;
        /// it stays empty while no package has been distributed in this process.
        /// </summary>
        public static String __driverPackageName = string.Empty;
        //This contains the reg ex for string 'catalogfile'
        private const string STRING_REGEX_CATALOG_FILE = @"^\s*(CatalogFile(.nt|.ntx86|.ntia64|.ntamd64){0,1})\s*=";

        /// <summary>
        /// Set by the constructor and used directly by most methods. Only the CabUtils property
        /// rebuilds it from _configMgrConnection when it is null.
        /// </summary>
        private CabUtils _cabUtils = null;

        /// <summary>
        /// File extensions used to pick driver files; ImportStorageInfFiles compares them with a
        /// case-insensitive String.Compare, so ".INF" matches as well.
        /// </summary>
        public const string INF = ".inf";
        public const string OEM = ".oem";
        /// <summary>
        /// Property name read from the package result object returned by
        /// IntegrationKitUtilities.GetPackageByName, to get the ID that distribution needs.
        /// </summary>
        public const string RESULTOBJECT_PACKAGEID = @"PackageID";
        public const string SLASH = @"\";

        /// <summary>
        /// Only tested for null in DeleteLocalPackages, where a non-null value lets driverFilePath
        /// be used as the share path.
        /// </summary>
        private OSDImport _osdImport = new OSDImport();

        /// <summary>
        /// Consulted only by the CabUtils property, as the connection source when _cabUtils is
        /// null.
        /// </summary>
        private readonly Connection
            _configMgrConnection = new Connection();
        		
        /// <summary>
        /// Filled lazily by ActivityLogFilePath and then reused for the life of the instance.
        /// </summary>
        String _activityLogPath;
        /// <summary>
        /// Filled lazily by DriverPackageLogsPath, which also creates the folder the first time.
        /// </summary>
        String _packageLogPath;

        /// <summary>
        /// Create an instance of OSCabDeployment to interact with/get Cab Utilities
        /// </summary>
        /// <param name="connection"></param>
        public OSCabDeployment(WqlConnectionManager connection)
        {
            // Every other member reaches the site through the connection held by this CabUtils
            // instance.
            _cabUtils = new CabUtils(connection);
        }


        /// <summary>
        /// Get all CabUtils objects
        /// </summary>
        public CabUtils CabUtils
        {
            get
            {
                // Lazy fallback: it runs only when the field is null, and the new instance is
                // stored so later calls return the same object.
                if (_cabUtils == null)
                {
                    WqlConnectionManager connection = _configMgrConnection.ConnectionManager;
                    _cabUtils = new CabUtils(connection);
                }
                return _cabUtils;
            }
        }

        /// <summary>
        /// Extract all contents from a CAB file
        /// </summary>
        /// <param name="cabFileName">The name of the driver Lib .cab file</param>
        /// <param name="extractRootPath">The destination root path for the extraction</param>
        /// <param name="extractionPercentage">Not used</param>
        /// <param name="filter">Filter for extraction</param>
        /// <returns>true if the file extraction succeeded</returns>
        public bool ExtractAllFromCab(string cabFileName, string extractRootPath, int extractionPercentage, string filter)
        {
            // Null or empty names fail immediately, before any folder is created or any extraction
            // is attempted.
            if (String.IsNullOrEmpty(cabFileName))
            {
                Log.Write(LogLevelEnum.Error, @"CABDEP-EAC01", "CAB file name is empty");
                return false;
            }

            Log.Write(LogLevelEnum.Trace, @"CABDEP-EAC02", "Getting path to manifest file");
            Log.Write(LogLevelEnum.Trace, @"CABDEP-EAC02", String.Format("CAB File: {0} ", cabFileName));
            Log.Write(LogLevelEnum.Trace, @"CABDEP-EAC02", String.Format("Extraction Path: {0} ", extractRootPath));

            try
            {
                // Create the root directory if it does not already exist
                if (!(Directory.Exists(extractRootPath)))
                {
                    // Any exception from this block, including the one thrown just below, is
                    // caught by the outer handler and turned into a false return.
                    if (Directory.CreateDirectory(extractRootPath) == null)
                    {
                        Log.Write(LogLevelEnum.Error,@"CABDEP-EAC03",String.Format("Failed to create extraction folder: {0} ", extractRootPath));
                        OSDActivity.Write("Failed to create extraction folder", OSDActivity.DriverLibraryImportCategories.INFORMATION);
                        throw new Exception(@"Could not create extraction folder: " + extractRootPath);
                    }                       
                }
                SccmObjectInstallerTorritixExtensions sccmObjectInstaller = null;
                if (_cabUtils != null)
                    sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(_cabUtils.Connection);

                // The extension decides the extractor, compared in lower case. A name that is
                // neither .cab nor .exe extracts nothing and still returns true.
                if (Path.GetExtension(cabFileName).ToLower() == ".cab")
                {
                    TCabinetFile cFile = new TCabinetFile() { OutputDirectory = extractRootPath };
                    // Handlers must be attached before ExtractAll, because the cabinet raises
                    // these events during extraction.
                    cFile.FileFound += _cabUtils.CabinetFile_FileFoundCounter;
                    // The lambda captures this call's filter so one shared handler can serve every
                    // filter; the event args are cast to CancelEventArgs so the handler can set
                    // Cancel.
                    cFile.FileExtractBefore += (sender, e) => CabinetFileExtractionFilter(sender, e as System.ComponentModel.CancelEventArgs, filter);
                    cFile.IgnoreInsidePath = false;
                    cFile.Name = cabFileName;
                    cFile.ExtractAll();
                }

                if (Path.GetExtension(cabFileName).ToLower() == ".exe")
                {
                    // Goes through the CabUtils property, so it still works if _cabUtils was null.
                    CabUtils.ExtractDUP(cabFileName, extractRootPath);
                }

           }
            catch (Exception e)
            {
                // Every failure becomes false with only the message logged. ExtractCabFile ignores
                // the return value and checks for the extracted folder on disk instead.
                Log.Write(LogLevelEnum.Error, "OSDMLIB-EAC04", String.Format("An exception occurred: {0}", e.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function invokes the delegate StatusCallback
        /// </summary>
        /// <param name="status"></param>
        /// <param name="stage"></param>
        /// <param name="driverpackageName"></param>
        /// <param name="totalPackageCount"></param>
        /// <param name="packageCreationIndex"></param>
        /// <param name="distributionIndex"></param>
        private void StatusChanged(DLMImportStatus status, DLMImportStages stage, string driverpackageName, int totalPackageCount, int packageCreationIndex, int distributionIndex)
        {
            // With no subscriber attached, a status change is a silent no-op.
            if (StatusCallback != null)
            {
                StatusCallback(new DLMImportStatusCallbackObject(status, stage, driverpackageName, totalPackageCount, packageCreationIndex, distributionIndex));
            }
        }

        /// <summary>
        /// Filter out files
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="fileExtract"></param>
        /// <param name="filter"></param>
        private void CabinetFileExtractionFilter(Object sender, System.ComponentModel.CancelEventArgs fileExtract, String filter)
        {
            try
            {
                // The entry being extracted arrives as the sender; if it is not a TFile, file is
                // null and, with a filter set, the entry is cancelled.
                CabinetFile.TFile file = sender as CabinetFile.TFile;
                fileExtract.Cancel = false;
                // An empty or null filter leaves Cancel false, so every entry is extracted.
                // Otherwise only entries whose FullName starts with the filter, ignoring case, are
                // kept. For example, "\ModelA\Win10\x64" keeps "\modela\win10\x64\net\a.inf" but
                // not "ModelA\Win10\x64\net\a.inf", which lacks the leading backslash.
                if (!String.IsNullOrEmpty(filter))
                {
                    if (file != null && !String.IsNullOrEmpty(file.FullName) && file.FullName.StartsWith(filter, StringComparison.OrdinalIgnoreCase))
                    {
                        fileExtract.Cancel = false;
                    }
                    else
                    {
                        fileExtract.Cancel = true;
                    }
                }              
            }
            catch (Exception e)
            {
                // Exceptions are swallowed, so extraction continues and Cancel keeps whatever
                // value was last assigned.
                Log.Write(LogLevelEnum.Error, "OSDMLIB-CEF01", String.Format("An exception occurred: {0}", e.Message));
            }
        }


        /// <summary>
        /// Assigns the package to the given distribution points, then asks for a content update.
        /// The distribution point list must be non-empty, because the success message at the end
        /// joins it with Aggregate, which needs at least one element; CreateDriverPackages only
        /// calls this after checking that.
        /// </summary>
        public void ManageAndUpdatePackage(String PkgID, String uniquePackageName, List<string> distributionPoints)
        {
            String delimeter = ",";

            // Recorded before any remote call, so even a failed distribution leaves this name for
            // the log move.
            __driverPackageName = uniquePackageName;

            Log.Write(LogLevelEnum.Trace, @"OSDMLIB-MAU01", String.Format("Update package content to selected distribution point(s): {0} ", uniquePackageName));

            // The number of distribution points is what the status event receives as its
            // distribution index.
            int distributionIndex = distributionPoints.Count;

            OSDActivity.Write(String.Format("Distributing the driver package: {0}", uniquePackageName), OSDActivity.DriverLibraryImportCategories.INFORMATION);
            StatusChanged(DLMImportStatus.Processing, DLMImportStages.Distribution, uniquePackageName, 0, 0, distributionIndex);


            try
            {
                // The assignment has to happen before UpdateTheDP so the update has distribution
                // points to target.
                DistributionPoint dp = new DistributionPoint(_cabUtils.Connection);
                dp.AssignPackageToDistributionPoints(PkgID, distributionPoints);


                // A null result is only reported as a warning; execution continues to the success
                // messages.
                if (IntegrationKitUtilities.UpdateTheDP(_cabUtils.Connection, PkgID, IntegrationKitUtilities.PackageType.DriverPackage) == null)
                {
                    Log.Write(LogLevelEnum.Error, @"OSDMLIB-MAU02", "Failed to update content to distributed point");
                    OSDActivity.Write("Failed to update content to distribution point", OSDActivity.DriverLibraryImportCategories.WARNING);
                }

                Log.Write(LogLevelEnum.Error, @"OSDMLIB-MAU03", String.Format("Successfully updated content to distributed point(s): {0} ", uniquePackageName));
                // Joins the point names with commas, for example ["DP1","DP2"] gives "DP1,DP2".
                OSDActivity.Write(String.Format("Successfully updated content to distributed point(s): {0} ", distributionPoints.Aggregate((i, j) => i + delimeter + j)), OSDActivity.DriverLibraryImportCategories.INFORMATION);

            }
            catch (Exception ex)
            {
                // Logs and rethrows. CreateDriverPackages does not catch it, so one failing
                // distribution ends the rest of the run.
                Log.Write(LogLevelEnum.Error, @"OSDMLIB-MAU04", String.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
        }

        /// <summary>
        /// Imports the storage driver INF and OEM files of a driver package into ConfigMgr
        /// </summary>
        /// <param name="sccmObjectInstaller"></param>
        /// <param name="cabInformation"></param>
        /// <param name="driverPackage"></param>
        /// <returns></returns>
        public bool ImportStorageInfFiles(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, DriverLibraryManifest cabInformation, DriverPackage driverPackage)
        {

            // Collects the package's .inf and .oem files and imports INF files first, then OEM
            // files, through the installer. One counter, driverSuffix, numbers progress across
            // both lists. A missing INF, an INF without a CatalogFile line, a null node or a
            // failed import skips that file. Any exception reports a failure status and is
            // rethrown.
            Log.Write(LogLevelEnum.Trace, @"OSDMLIB-ISF01", String.Format("Import storage drivers into Configuration Manager for Driver Package: {0} ", driverPackage.Name));

            string message = string.Empty;

            string infName, catName;
            int driverSuffix = 0;
            List<string> tempInfFiles = new List<string>();
            List<string> tempOemFiles = new List<string>();
            // All .inf and .oem files for this package, gathered by CabUtils from the content
            // destination path.
            List<string> sInfFiles = _cabUtils.GetDriverPackageFiles(cabInformation.ContentDestinationPath, new string[] { INF, OEM }, driverPackage);

            // A file is kept when its path contains a package root path, ignoring case. A file
            // that matches two root paths is added twice.
            foreach (String rootpath in driverPackage.PackageRootPaths)
            {
                foreach (String s in sInfFiles)
                {
                    if (s.ToLower().Contains(rootpath.ToLower()))
                    {
                        if (String.Compare(Path.GetExtension(s), INF, true) == 0)
                        {
                            tempInfFiles.Add(s);
                        }
                        if (String.Compare(Path.GetExtension(s), OEM, true) == 0)
                        {
                            tempOemFiles.Add(s);
                        }
                    }
                }
            }
            // The package's lists are replaced only when at least one INF was found; otherwise
            // whatever lists it already held are used.
            if (tempInfFiles.Count > 0)
            {
                Log.Write(LogLevelEnum.Trace, @"OSDMLIB-ISF02", String.Format("INF files count: {0} ", tempInfFiles.Count));
                Log.Write(LogLevelEnum.Trace, @"OSDMLIB-ISF02", String.Format("OEM files count: {0} ", tempOemFiles.Count));
                driverPackage.SystemCabDriverInfFiles = tempInfFiles;
                driverPackage.SystemCabDriverOemFiles = tempOemFiles;
            }

            // No INF list at all counts as nothing to do: a failure status is sent, yet the method
            // returns true so package creation continues.
            if (driverPackage.SystemCabDriverInfFiles == null)
            {
                message = "No INF files to import";

                OSDActivity.Write(message,OSDActivity.DriverLibraryImportCategories.INFORMATION);
                StatusChanged(DLMImportStatus.Failure, DLMImportStages.ExtractingDrivers, driverPackage.Name, 0, 0, 0);

                Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF03", "No INF files to import");
                return true;
            }

            // The total spans both lists and is the denominator in every "x of N" message and
            // status below.
            int totalFiles = driverPackage.SystemCabDriverInfFiles.Count + driverPackage.SystemCabDriverOemFiles.Count;

            Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF04", String.Format("Drivers count: {0} ", totalFiles));

            if (totalFiles == 0)
            {
                OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
                StatusChanged(DLMImportStatus.Failure, DLMImportStages.ExtractingDrivers, driverPackage.Name, System.Convert.ToInt32(totalFiles), 0, 0);

                Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF05", "No INF files to import");
                return true;
            }

            foreach (String infFullPathName in driverPackage.SystemCabDriverInfFiles)
            {
                try
                {
                    // Removing the content root gives a relative name. For example, content path
                    // "D:\Pkg" and file "D:\Pkg\ModelA\net\a.inf" give "\ModelA\net\a.inf", which
                    // is both displayed and passed to GetInfXmlnode.
                    infName = infFullPathName.Replace(cabInformation.ContentDestinationPath, String.Empty);
                    String fileCount = String.Concat((driverSuffix + 1).ToString(), " of ", totalFiles.ToString());

                    Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF06", @"Importing Driver: " + String.Format(@"{0} ({1} of {2})", infName, driverSuffix + 1, totalFiles));
                    OSDActivity.Write(String.Format("Importing driver {1} of {2}: {0}", infName, driverSuffix + 1, totalFiles), OSDActivity.DriverLibraryImportCategories.INFORMATION);

                    // Reports position driverSuffix + 1 out of totalFiles, for example 1 of 6 for
                    // the first INF.
                    StatusChanged(DLMImportStatus.Processing, DLMImportStages.ExtractingDrivers, infName, totalFiles, driverSuffix + 1, 0);

                    string releaseId = cabInformation.ReleaseID;
                    Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF06", "ImportStorageInfFiles :: Inf Full Path Name : " + infFullPathName + Environment.NewLine);

                    string infFileContent = string.Empty;

                    // Skipping with continue also skips driverSuffix++. With three INFs where the
                    // second is missing, the third is reported as 2 of N.
                    if (!File.Exists(infFullPathName))
                    {
                        Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF07", @"ImportStorageInfFiles :: Failure Importing Driver - Inf File not found in the Driver CAB: " +
                            infFullPathName + Environment.NewLine);

                        OSDActivity.Write(String.Format("Failed to import driver and INF file not found in the driver CAB: {0} ", infFullPathName), OSDActivity.DriverLibraryImportCategories.INFORMATION);
                        Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF07", String.Format("Failed to import driver and INF file not found in the driver CAB: {0} ", infFullPathName));
                        continue;
                    }

                    Match match;
                    // Multiline lets ^ match at each line start. A line qualifies when it begins,
                    // after optional whitespace, with CatalogFile, optionally followed by one of
                    // the listed suffixes, and then "=". Files without such a line are treated as
                    // non-driver INFs and skipped.
                    Regex regexCatalogFile = new Regex(STRING_REGEX_CATALOG_FILE, RegexOptions.Multiline | RegexOptions.IgnoreCase);
                    string infFileData = File.ReadAllText(infFullPathName);
                    match = regexCatalogFile.Match(infFileData);

                    if (!match.Success)
                    {
                        Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF08", string.Format("Skipped driver - this is not a driver INF file : {0} ", infName));
                        OSDActivity.Write(string.Format("Skipped driver - this is not a driver INF file:  {0} ", infName), OSDActivity.DriverLibraryImportCategories.INFORMATION);
                        continue;
                    }


                    // A null node is not an error: nothing is imported, but the counter still
                    // advances.
                    XmlNode infXmlNode = _cabUtils.GetInfXmlnode(sccmObjectInstaller, cabInformation, driverPackage, releaseId, infName, CabUtils.DriverType.STORAGE);

                    if (infXmlNode != null)
                    {
                        // Only a Success return counts; any other installer result skips to the
                        // next INF without advancing the counter.
                        if (sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(infXmlNode) == SccmObjectInstaller.InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF10", String.Format("ImportStorageInfFiles :: Successfully imported Driver into ConfigMgr: " + infName + Environment.NewLine, Array.Empty<object>()));
                            Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF10", String.Format("Successfully imported driver into Config Manager: {0} ", infName));
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF11", String.Format("Failed to import Driver into Config Manager: {0} ", infName));
                            OSDActivity.Write(String.Format("Failed to import driver: {0} ", infName), OSDActivity.DriverLibraryImportCategories.INFORMATION);
                            continue;
                        }
                    }
                }

                catch (Exception e)
                {
                    // After logging and sending a failure status, the exception is rethrown.
                    // CreateDriverPackages does not catch it, so the remaining packages are not
                    // processed.
                    Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF12", String.Format("An exception occurred: {0} ", e.Message));
                    OSDActivity.Write(String.Format("An exception occurred: {0} ", e.Message), OSDActivity.DriverLibraryImportCategories.INFORMATION);
                    StatusChanged(DLMImportStatus.Failure, DLMImportStages.ExtractingDrivers, String.Empty, 0, 0, 0);

                    throw;
                }
                driverSuffix++;
            }

            // OEM numbering continues from the INF loop. With four INFs imported and two OEM
            // files, the OEM files show as 5 of 6 and 6 of 6.
            foreach (String infFullPathName in driverPackage.SystemCabDriverOemFiles)
            {

                try
                {
                    catName = infFullPathName.Replace(cabInformation.ContentDestinationPath, String.Empty);

                    // totalFiles is at least 1 here because of the zero check above, so the
                    // division cannot fail.
                    int percentDone = (driverSuffix * 100) / totalFiles;

                    String fileCount = String.Concat((driverSuffix + 1).ToString(), " of ", totalFiles.ToString());

                    Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF13", @" OEM File: " + String.Format(@"{0} ({1} of {2})", catName, driverSuffix + 1, totalFiles));
                    OSDActivity.Write(String.Format("OEM file: {0} ({1} of {2})", catName, driverSuffix + 1, totalFiles), OSDActivity.DriverLibraryImportCategories.WARNING);
                    string releaseId = cabInformation.ReleaseID;

                    Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF14", String.Format("Oem file path: {0} ", infFullPathName));
                    Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF14", String.Format("ImportStorageOemFiles :: Oem Full Path Name : " + infFullPathName + Environment.NewLine, Array.Empty<object>()));
                    Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF14", String.Format("ImportStorageOemFiles :: Creating the Driver Node " + Environment.NewLine, Array.Empty<object>()));

                    // The relative OEM name is built the same way as infName and passed with the
                    // OEM driver type.
                    XmlNode oemXmlNode = _cabUtils.GetOemXmlnode(sccmObjectInstaller, cabInformation, driverPackage, releaseId, catName, CabUtils.DriverType.OEM);

                    if (oemXmlNode != null)
                    {
                        if (sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(oemXmlNode) == SccmObjectInstaller.InstallerReturnValue.Success)
                        {
                            Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF15", String.Format("Successfully imported driver into Config Manager: {0} ", catName));
                            // For OEM files the progress status is sent only after a successful
                            // import, unlike the INF loop, which sends it before importing.
                            StatusChanged(DLMImportStatus.Processing, DLMImportStages.ExtractingDrivers, catName, totalFiles, driverSuffix + 1, 0);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Trace, "OSDMLIB-ISF16", String.Format("ImportStorageOemFiles :: Failure importing Driver into ConfigMgr: " + catName + Environment.NewLine, Array.Empty<object>()));
                            OSDActivity.Write(String.Format("Failed to import driver: {0}", catName), OSDActivity.DriverLibraryImportCategories.WARNING);
                            Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF16", String.Format("Failed to import driver into Config Manager: {0} ", catName));
                            continue;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write(LogLevelEnum.Error, "OSDMLIB-ISF17", String.Format("An exception occurred: {0} ", e.Message));
                    OSDActivity.Write(String.Format("An exception occurred: {0} ", e.Message), OSDActivity.DriverLibraryImportCategories.INFORMATION);
                    StatusChanged(DLMImportStatus.Failure, DLMImportStages.ExtractingDrivers, String.Empty, totalFiles, driverSuffix + 1, 0);
                    throw;
                }
                driverSuffix++;
            }
            // Reaching the end returns true even if every file was skipped; failures show only in
            // the logs and activity messages.
            return true;
        }

        /// <summary>
        /// This function imports system cab files into Configuration Manager and creates relevant driver packages based on selection 
        /// of OS
        /// </summary>
        /// <param name="sccmObjectInstaller">instance of SccmObjectInstaller interacting w/ SCCM</param>
        /// <param name="cabInformation">instance of Cab information</param>
        /// <param name="driverPackageList">List of driver packages</param>
        /// <param name="distributionPoints">Selected distribution points</param>
        /// <returns></returns>
        private bool CreateDriverPackages(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, DriverLibraryManifest cabInformation, List<DriverPackage> driverPackageList, List<string> distributionPoints)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string message = string.Empty;
            // One-based index of the package being created, sent as the creation index next to the
            // list count.
            int totalPackage = 0;

            // A null or empty list skips both creation and distribution and still returns true.
            if (driverPackageList != null && driverPackageList.Count > 0)
            {
                foreach (DriverPackage dp in driverPackageList)
                {

                    #region Set Arch Variable
                    // Sets a static value on IntegrationKitUtilities to this package's
                    // architecture before any of its nodes are built or imported, so the steps in
                    // this iteration see this package's architecture. It stays set after the loop.
                    Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.DriverArchFlags = dp.Architecture;
                    #endregion


                    totalPackage++;

                    OSDActivity.Write(String.Format("Creating driver package: {0}", dp.Name, OSDActivity.DriverLibraryImportCategories.INFORMATION), OSDActivity.DriverLibraryImportCategories.WARNING);
                    StatusChanged(DLMImportStatus.Processing, DLMImportStages.CreatingPackage, dp.Name, driverPackageList.Count, totalPackage, 0);

                    // The folder node is imported before the package node, and its result is not
                    // examined; only the package import decides whether to stop.
                    XmlNode folderXmlNode = _cabUtils.GetFolderXmlNode(sccmObjectInstaller, dp);

                    sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(folderXmlNode);

                    XmlNode packageXmlNode = _cabUtils.GetDriverPackageXmlNode(dp);

                    // A failed package import returns false at once, leaving later packages
                    // uncreated and skipping distribution entirely.
                    if (sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(packageXmlNode) != SccmObjectInstaller.InstallerReturnValue.Success)
                    {
                        message = string.Format("Failed to create driver Package: {0}", dp.Name);
                        OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
                        Log.Write(LogLevelEnum.Error, "CABDEP-CDQ02", "Failed to create driver package in Configuration Manager");
                        return false;
                    }


                    message = string.Format("Successfully created driver package: {0}", dp.Name);
                    OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
                    Log.Write(LogLevelEnum.Error, "CABDEP-CDQ03", message);

                    // The boolean result is ignored; only an exception from the import stops the
                    // loop, and it propagates to the caller.
                    ImportStorageInfFiles(sccmObjectInstaller, cabInformation, dp);
                }

                //check for distribution point selection
                if (distributionPoints != null && distributionPoints.Count > 0) {
                    // Distribution runs as a second pass, only after every package in the list has
                    // been created and its drivers imported.
                    foreach (DriverPackage dp in driverPackageList)
                    {
                        // The package is looked up by both name and version, so these must match
                        // what GetDriverPackageXmlNode created.
                        IResultObject packageObject = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, dp.Name, IntegrationKitUtilities.PackageType.DriverPackage, dp.Version);

                        if (Array.FindAll(packageObject.PropertyNames, s => s.Equals(RESULTOBJECT_PACKAGEID)) == null)
                        {
                            Log.Write(LogLevelEnum.Error, "CABDEP-CDQ04", "Failed to retrieve package ID");
                            continue;
                        }

                        // The PackageID string identifies the package for assignment and content
                        // update.
                        string PkgID = packageObject[RESULTOBJECT_PACKAGEID].StringValue;
                        ManageAndUpdatePackage(PkgID, dp.Name, distributionPoints);

                    }
                }
            }
            return true;
        }
        /// <summary>
        /// This function uses the SccmObjectInstaller class to import the CAB and create relevant driver packages; image/post process the Configuration Manager
        /// packages and update status
        /// </summary>
        /// <param name="driverLibraryPath">Selected driver library path</param>
        /// <param name="driverLibraryManifest">the manifest for the selected driver library</param>
        /// <param name="driverPackageList">List of driver packages</param>
        /// <param name="selectedCabDrivers">Selected Cab drivers</param>
        /// <param name="destinationPath">ConfigMgr package root path</param>
        /// <param name="distributionPoints">Selected distribution points</param>
        /// <returns></returns>
        public bool CreateandDeployDriverPackages(string driverLibraryPath, DriverLibraryManifest driverLibraryManifest, List<DriverPackage> driverPackageList, List<CabDriverInformation> selectedCabDrivers, string destinationPath, List<String> distributionPoints)
        {
            //get driver library file name
            string driverLibraryFileName = Path.GetFileName(driverLibraryPath);
            // Progress is reported as ExtractingLibrary, CopyingDrivers, CreatingPackage, then
            // Complete with Success or Failure.
            string message = string.Empty;
            string tempExtractionFolderPath = string.Empty;
            message = String.Format("{0}: Extracting files", driverLibraryFileName);
            //cab extraction
            OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
            try { 
                // A failure here is only logged; the path then stays empty and is still passed to
                // extraction, copying and deletion below.
                tempExtractionFolderPath = _cabUtils.CreateTempDirectory();
            }
            catch(Exception e)
            {
                Log.Write(LogLevelEnum.Error, "CABDEP-CDP02", string.Format("An exception occurred: {0} ", e.Message));
            }
            StatusChanged(DLMImportStatus.Processing, DLMImportStages.ExtractingLibrary, driverLibraryFileName, 0, 0, 0);
            // Extraction must finish before copying, because the copy reads from the temp folder
            // that extraction fills.
            ExtractCabFile(driverLibraryManifest, driverPackageList, selectedCabDrivers, tempExtractionFolderPath);
            StatusChanged(DLMImportStatus.Processing, DLMImportStages.CopyingDrivers, driverLibraryFileName, 0, 0, 0);

            //drivers  copy
            if (driverPackageList.Count > 0)
            {
                // Drivers are copied from the temp folder into the manifest's
                // ContentDestinationPath, which the import steps later scan for INF and OEM files.
                message = String.Format("{0}: Copying drivers to package folder", driverLibraryFileName);
                OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);

                _cabUtils.CopyRelevantDriversToPackageFolder(driverPackageList, driverLibraryManifest.ContentDestinationPath, tempExtractionFolderPath);
            }
            else
            {
                // With no packages, copying is skipped; the temp folder is still deleted and
                // CreateDriverPackages returns true for the empty list.
                message = String.Format("{0}: Driver package list is empty", driverLibraryFileName);
                OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
            }

            // delete temporary extraction files
            _cabUtils.RecursiveDeleteDirectory(tempExtractionFolderPath);

            //Cm creation
            SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(_cabUtils.Connection);
            // The installer is built on the same connection as CabUtils and shared by every
            // package and file import in this run.
            message = String.Format("{0}: Creating driver packages", driverLibraryFileName);
            OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
            StatusChanged(DLMImportStatus.Processing, DLMImportStages.CreatingPackage, driverLibraryFileName, 0, 0, 0);
            bool createPackagesSucceeded = CreateDriverPackages(sccmObjectInstaller, driverLibraryManifest, driverPackageList, distributionPoints);

            // The returned value comes from CreateDriverPackages alone; skipped or failed driver
            // imports inside a package do not change it.
            if (createPackagesSucceeded)
            {
                message = String.Format("{0}: Processing completed successfully", driverLibraryFileName);
                OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
                StatusChanged(DLMImportStatus.Success, DLMImportStages.Complete, driverLibraryFileName, 0, 0, 0);
            }
            else
            {
                message = String.Format("{0}: Processing failed", driverLibraryFileName);
                OSDActivity.Write(message, OSDActivity.DriverLibraryImportCategories.INFORMATION);
                StatusChanged(DLMImportStatus.Failure, DLMImportStages.Complete, driverLibraryFileName, 0, 0, 0);
            }
            Log.Write(LogLevelEnum.Error, "CABDEP-CDP04", "Driver package creation completed successfully");

            try
            {
                // Uses the static name left by the most recent distribution, which may come from
                // an earlier run on another instance.
                if (!string.IsNullOrWhiteSpace(__driverPackageName))
                {
                    ActivityLogFileMover mover = new ActivityLogFileMover();
                    // Moves the activity log under the DriverImportLogs folder, renamed for the
                    // package; reading DriverPackageLogsPath creates that folder if needed.
                    mover.RenameAndMovePackageLogFile(__driverPackageName, ActivityLogFilePath, DriverPackageLogsPath);
                }
            }
            catch (Exception e)
            {
                // Failures here are logged at Trace level only, so they never change the returned
                // result.
                Log.Write(LogLevelEnum.Trace, "CABDEP-CDP06", "Package log file rename and move operation failed {0} : {1} ", __driverPackageName, e.Message);
            }


            Log.Write(LogLevelEnum.Error, "CABDEP-CDP03", message);

            // True only if every package node was imported successfully; exceptions from
            // distribution or driver import are not caught in this method.
            return createPackagesSucceeded;
        }


        /// <summary>
        /// For each selected driver set, tries up to three filters in turn and stops at the first
        /// that leaves the matching folder on disk. For model "ModelA", OS "Win10" and architecture
        /// "x64", the order is "\ModelA\Win10\x64", then "ModelA\Win10\x64", then "Win10\x64". Each
        /// attempt re-reads the whole cabinet.
        /// </summary>
        private void ExtractCabFile(DriverLibraryManifest cabInformation, List<DriverPackage> driverPackageList, List<CabDriverInformation> selectedCabDrivers, String tempExtractionFolderPath)
        {
            // Passed through unchanged; ExtractAllFromCab does not use it.
            int extractionPercentage = 0;

            String extractMessage = String.Format(@"Extracting driver library to folder: {0}", cabInformation.ContentDestinationPath);

            Log.Write(LogLevelEnum.Error, @"OSDEPL-EDLM01",extractMessage);
            OSDActivity.Write(extractMessage,OSDActivity.DriverLibraryImportCategories.INFORMATION);

            foreach (CabDriverInformation selectedCab in selectedCabDrivers)
            {
                // Each selected driver set is extracted from its own folder <model>\<OS>\<arch>
                // (the folder its package is made from), so every model of a library is extracted.
                String filter = @"\"+selectedCab.SystemModelName.Trim()+ @"\" + selectedCab.OSName.Trim() + @"\" + selectedCab.Architecture.Trim();

                // The return value is ignored; success is judged only by the folder test that
                // follows.
                ExtractAllFromCab(cabInformation.FileName, tempExtractionFolderPath, extractionPercentage, filter);

                // The folder check decides whether to retry, so an entry that extracted but
                // produced no such folder also triggers the fallback.
                if (!(Directory.Exists(Path.Combine(tempExtractionFolderPath, filter))))
                {
                    filter = selectedCab.SystemModelName.Trim() + @"\" + selectedCab.OSName.Trim() + @"\" + selectedCab.Architecture.Trim();
                    ExtractAllFromCab(cabInformation.FileName, tempExtractionFolderPath, extractionPercentage, filter);

                    if (!(Directory.Exists(Path.Combine(tempExtractionFolderPath, filter))))
                    {
                        // Last fallback: OS and architecture only, with no model folder.
                        filter = selectedCab.OSName.Trim() + @"\" + selectedCab.Architecture.Trim();
                        ExtractAllFromCab(cabInformation.FileName, tempExtractionFolderPath, extractionPercentage, filter);

                        // When all three attempts fail, the set is only logged and the loop moves
                        // on; nothing is thrown.
                        if (!(Directory.Exists(Path.Combine(tempExtractionFolderPath, filter))))
                            Log.Write(LogLevelEnum.Error,"CABDEP-CDP20", String.Format(@"The {0} drivers could not be extracted from the system driver library", selectedCab.Architecture.Trim()));
                    }
                }
            }           

            // The same message is logged again at the end to mark completion of the whole loop.
            Log.Write(LogLevelEnum.Error, @"OSDEPL-EDLM02", extractMessage);
        }

        public string ActivityLogFilePath
        {
            get
            {
                if (_activityLogPath == null)
                {
                    // Built once from ProgramConfigData.LogLocation; a later change to LogLocation
                    // is not picked up by this instance.
                    _activityLogPath = Path.Combine(ProgramConfigData.LogLocation, "OSDProcessDetails.xml");
                }
                return _activityLogPath;
            }
        }

        public string DriverPackageLogsPath
        {
            get
            {
                if (_packageLogPath == null)
                {
                    // Computed once per instance; the folder is created on the first read so
                    // callers can write into it directly.
                    _packageLogPath = Path.Combine(ProgramConfigData.LogLocation, "DriverImportLogs");
                    if (!Directory.Exists(_packageLogPath))
                    {
                        Directory.CreateDirectory(_packageLogPath);
                    }
                }
                return _packageLogPath;
            }
        }



        /// <summary>
        /// Recursively deletes the folder named after the library file, without its extension,
        /// under driverFilePath. For example, "D:\Drivers" and "Lib.cab" delete "D:\Drivers\Lib".
        /// If either value is empty nothing is deleted, and errors from Directory.Delete, such as a
        /// missing folder, are not caught here.
        /// </summary>
        public void DeleteLocalPackages(string driverFilePath, string driverLibraryFileName)
        {
            string packageLocalNetworkSharePath = string.Empty;

            string providedDriverLibraryFileName = string.Empty;

            string localPackageFolder = string.Empty;

            // If this is not done then the network share will be automatically deleted with the following code
            if (!String.IsNullOrEmpty(driverLibraryFileName))
            {
                // driverFilePath is used as the share path only while _osdImport is non-null,
                // which is always the case after construction.
                if (_osdImport != null)
                {
                    packageLocalNetworkSharePath = driverFilePath;

                }

                // Only the base name is kept, so any extension, such as .cab or .exe, is dropped
                // before the folder path is built.
                providedDriverLibraryFileName = Path.GetFileNameWithoutExtension(driverLibraryFileName);
            }

            if (!String.IsNullOrEmpty(packageLocalNetworkSharePath) && !String.IsNullOrEmpty(providedDriverLibraryFileName))
            {
                localPackageFolder = Path.Combine(packageLocalNetworkSharePath, providedDriverLibraryFileName);
            }

            if (!String.IsNullOrEmpty(localPackageFolder))
                Directory.Delete(localPackageFolder, true);
        }


        /// <summary>
        /// Raised through StatusChanged with a DLMImportStatusCallbackObject for every stage change
        /// and per-file or per-package progress step.
        /// </summary>
        public event DLMImportStatusCallback StatusCallback;
    }
}
