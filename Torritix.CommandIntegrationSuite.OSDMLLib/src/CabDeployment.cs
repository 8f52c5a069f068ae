/*
 * Extracts a driver cabinet into a temporary folder, copies the relevant drivers into package
 * folders, and turns them into Configuration Manager driver packages, importing each INF and OEM
 * driver and sending the content to distribution points. The public CreateDriverPackages drives
 * the whole flow. It runs ExtractAllFromCab once per filter path, with CabinetFileExtractBefore
 * cancelling any file outside that path. It then calls the private CreateDriverPackages, which
 * creates each package, runs ImportStorageInfFiles for it, and finally calls
 * ManageAndUpdatePackage per package. One CabUtils instance, built from the connection, is the
 * shared state: it holds the connection, the cab name, the extraction percentage and the
 * found-file count that the extraction callbacks read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.IO;
using System.Xml;

using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

using Torritix.CommonFramework.Logging;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.SccmUtils;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public class CabDeployment
    {
        /// <summary>
        /// Matches an INF line such as "CatalogFile.ntamd64 = abc-1.cat ; note", allowing the plain
        /// key or one of the listed suffixes. After the "=", characters that are neither word
        /// characters nor hyphens (spaces, quotes) are skipped, and the named group catfile
        /// captures the file name, "abc-1.cat" in this example. The pattern is used with Multiline,
        /// so ^ and $ anchor to each line of the whole INF text.
        /// </summary>
        private const string STRING_REGEX_CATALOG_FILE = @"^\s*(CatalogFile(.nt|.ntx86|.ntia64|.ntamd64){0,1})\s*=[^\w-]*(?<catfile>[\w-]+\.cat).*$";

        private CabUtils _cabUtils;
        /// <summary>
        /// Set by ExtractAllFromCab and read by CabinetFileExtractBefore; when it is null, no
        /// per-file progress is reported.
        /// </summary>
        private BackgroundWorker _BackgroundWorkerInstance;

        /// <summary>
        /// Every later database call reaches the server through _cabUtils.Connection, so the
        /// connection given here serves the whole object.
        /// </summary>
        public CabDeployment(WqlConnectionManager connection)
        {
            _cabUtils = new CabUtils(connection);
        }

        public BackgroundWorker BackgroundWorkerInstance
        {
            get { return _BackgroundWorkerInstance; }
            set { _BackgroundWorkerInstance = value; }
        }
		
        /// <summary>
        /// Extracts the cabinet into extractRootPath and keeps only entries whose inner path starts
        /// with filter; an empty filter keeps everything. It returns false only for an empty cab
        /// name and throws if the folder cannot be created.
        /// </summary>
        public bool ExtractAllFromCab(string cabFileName, string extractRootPath, int extractionPercentage, BackgroundWorker backgroundWorker, string filter)
        {
            Log.Write(LogLevelEnum.Info, "CABDEP-EAC01", "Getting path to manifest file");
            Log.Write(LogLevelEnum.Info, "CABDEP-EAC02", string.Format("CAB File: {0} ", cabFileName));
            Log.Write(LogLevelEnum.Info, "CABDEP-EAC03", string.Format("Extraction Path: {0} ", extractRootPath));

            //Set extraction folder
            if (!Directory.Exists(extractRootPath))
            {
                if (Directory.CreateDirectory(extractRootPath) == null)
                {
                    Log.Write(LogLevelEnum.Error, "CABDEP-EAC04", string.Format("Failed to create extraction folder: {0} ", extractRootPath));
                    throw new Exception("Could not create extraction folder: " + extractRootPath);
                }
            }

            // These values are stored on _cabUtils before extraction starts because the per-file
            // callbacks read them: the name is used in progress text and the percentage is used
            // for the step size.
            _cabUtils.CabFileNameOnly = Path.GetFileName(cabFileName);
            _cabUtils.ExtractionPercentage = extractionPercentage;
            BackgroundWorkerInstance = backgroundWorker;

            SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(_cabUtils.Connection);


            // The check runs after the folder has been created and _cabUtils has been updated, so
            // those side effects still happen when the name is empty.
            if (String.IsNullOrEmpty(cabFileName))
            {
                Log.Write(LogLevelEnum.Error, "CABDEP-EAC05", "CAB file name is empty");
                return false;
            }

            CabinetFile.TCabinetFile cabinetFile = new CabinetFile.TCabinetFile();
            cabinetFile.OutputDirectory = extractRootPath;
            // FileFound is routed to _cabUtils; CabinetFileExtractBefore later divides by
            // _cabUtils.CabinetFile_FilesFound to size each progress step.
            cabinetFile.FileFound += new EventHandler(_cabUtils.CabinetFile_FileFoundCounter);
            // The lambda captures filter so that the per-file handler, whose event signature has
            // no room for it, can still apply the path prefix.
            cabinetFile.FileExtractBefore += new EventHandler((sender, e) => { CabinetFileExtractBefore(sender, e as CancelEventArgs, filter); });
            cabinetFile.IgnoreInsidePath = false;
            cabinetFile.Name = cabFileName;
            cabinetFile.ExtractAll();

            return true;
        }
        
        /// <summary>
        /// Runs before each file is extracted and decides, by setting Cancel, whether that file is
        /// written; it then reports progress for the files it keeps.
        /// </summary>
        private void CabinetFileExtractBefore(object sender, System.ComponentModel.CancelEventArgs fileextract, string filter)
        {
            try
            {
                // Integer math: a percentage of 100 over 40 found files gives a step of 2, and
                // over 150 files gives 0. A zero count throws here, and the catch below swallows
                // that exception, so no progress is reported.
                int progressStep = (1 * _cabUtils.ExtractionPercentage) / _cabUtils.CabinetFile_FilesFound;

                CabinetFile.TFile cabFile = sender as CabinetFile.TFile;

                fileextract.Cancel = false;

                // Cancel was reset to false just above, so with an empty filter every file is
                // extracted. Otherwise only a FullName that starts with the prefix, ignoring case,
                // is kept.
                if (!string.IsNullOrEmpty(filter))
                {
                    if (cabFile != null && cabFile.FullName != null && filter != null && cabFile.FullName.StartsWith(filter, StringComparison.OrdinalIgnoreCase)) //for winPE to Make it case insensetive
                    {
                        fileextract.Cancel = false;
                    }
                    else
                    {
                        fileextract.Cancel = true;
                    }
                }

                // Only files that will actually be extracted produce a progress report, and only
                // when a worker was supplied.
                if (cabFile != null && !fileextract.Cancel && BackgroundWorkerInstance != null)
                {
                    BackgroundWorkerInstance.ReportProgress(progressStep, new ProgressInformation("Extracting Cab - " + _cabUtils.CabFileNameOnly, cabFile.FullName, progressStep));
                }
            }
            catch { /* ignore any exception as this is just progress report*/}
        }

        #region private methods

        /// <summary>
        /// Assigns the package to the given distribution points, asks for a content update of the
        /// driver package, and reports one details section that lists the points whose assignment
        /// returned true. Any exception is logged and thrown again to the caller.
        /// </summary>
        public void ManageAndUpdatePackage(BackgroundWorker backgroundWorker, String PkgID, String uniquePackageName, List<String> distributionPoints)
        {
            Log.Write(LogLevelEnum.Info, "CABDEP-MAU01", string.Format("Update package content to selected distribution point(s): {0} ", uniquePackageName));

            try
            {
                DistributionPoint contentManagementMgr = new DistributionPoint(_cabUtils.Connection);

                Dictionary<string, bool> distributionPointresult = contentManagementMgr.AssignPackageToDistributionPoints(PkgID, distributionPoints);

                IResultObject updateStatus = IntegrationKitUtilities.UpdateTheDP(_cabUtils.Connection, PkgID, IntegrationKitUtilities.PackageType.DriverPackage);

                int  index = 1;
                List<DetailsSection> details = new List<DetailsSection>();
                DetailsSection section = new DetailsSection();
                section.SectionTitle = "Distributed Package Content to below Distribution Point(s) for package: " + uniquePackageName;
                details.Add(section);
                backgroundWorker.ReportProgress(100, new ProgressInformation("Task Sequence", string.Empty, details, 100));
                // The index advances for every point, so gaps mark failures: for results {A:true,
                // B:false, C:true} the content becomes "(1)A" and "(3)C".
                foreach (KeyValuePair<string, bool> dp in distributionPointresult)
                {
                    if (dp.Value)
                    {
                        section.SectionContent = section.SectionContent + "\n\t(" + index.ToString() + ")" + dp.Key;
                    }
                    index = index + 1;
                }

                // A null update result only changes the section title and writes an error log
                // entry; the method does not throw or return early.
                if (updateStatus == null)
                {
                    section.SectionTitle = "Update content to Distributed point failed" + uniquePackageName;
                    Log.Write(LogLevelEnum.Error, "CABDEP-MAU02", "Failed to update content to distributed point");                    
                }
                Log.Write(LogLevelEnum.Error, "CABDEP-MAU03", string.Format("Successfully updated content to distributed point(s): {0} ", uniquePackageName));
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "CABDEP-MAU04", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
        }
        /// <summary>
        /// Gathers the package's .inf and .oem files, then imports each one into Configuration
        /// Manager as a driver node. Missing files, INFs without a usable catalog, and null nodes
        /// are skipped with a report. An exception stops the whole run and is thrown again.
        /// Otherwise the method returns true, including when there is nothing to import.
        /// </summary>
        public bool ImportStorageInfFiles(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, CabInformation cabInformation, DriverPackage driverPackage, BackgroundWorker backgroundWorker)
        {
            Log.Write(LogLevelEnum.Info, "CABDEP-ISF01", string.Format("Import storage drivers into Configuration Manager for Driver Package: {0} ", driverPackage.Name));

            string fileName;
            string oemFile;
            string platform;
            int infCounter = 0;
            int progressValue = 0;
            string driverCounter;
            string numDriverTab = "    ";
            List<string> infFiles = new List<string>();
            List<string> oemFiles = new List<string>();

            // This is a list of candidate files under the extracted path; the loop below narrows
            // it to paths that contain one of the package's root paths.
            List<string> packageDriverFiles = _cabUtils.GetDriverPackageFiles(cabInformation.ExtractedPath, new string[] { ".inf", ".oem" }, driverPackage);

            // The containment test ignores case, and a file that matches several root paths is
            // added once for each match.
            foreach (string rootPath in driverPackage.PackageRootPaths)
            {
                foreach (string driver in packageDriverFiles)
                {
                    if (driver.ToLower().Contains(rootPath.ToLower()))
                    {
                        if (String.Compare(Path.GetExtension(driver), ".inf", true) == 0)
                            infFiles.Add(driver);
                        if (String.Compare(Path.GetExtension(driver), ".oem", true) == 0)
                            oemFiles.Add(driver);
                    }
                }
            }
            // The package's lists are replaced only when at least one INF was found; otherwise any
            // lists already on driverPackage are used below.
            if (infFiles.Count > 0)
            {
                Log.Write(LogLevelEnum.Info, "CABDEP-SDC19", string.Format("INF files count: {0} ", infFiles.Count));
                Log.Write(LogLevelEnum.Info, "CABDEP-SDC20", string.Format("OEM files count: {0} ", oemFiles.Count));
                driverPackage.SystemCabDriverInfFiles = infFiles;
                driverPackage.SystemCabDriverOemFiles = oemFiles;
            }

            // Null means no list was ever set, which counts as nothing to import rather than a
            // failure.
            if(driverPackage.SystemCabDriverInfFiles == null)
            {
                Log.Write(LogLevelEnum.Error, "CABDEP-ISF02", "No INF files to import");
                return true;
            }

            // The OEM list is read without a null check, so it is expected to be set whenever the
            // INF list is.
            int driversCount = driverPackage.SystemCabDriverInfFiles.Count + driverPackage.SystemCabDriverOemFiles.Count;
            Log.Write(LogLevelEnum.Info, "CABDEP-ISF03", string.Format("Drivers count: {0} ", driversCount));

            if (driversCount == 0)
            {
                Log.Write(LogLevelEnum.Error, "CABDEP-ISF04", "No INF files to import");
                return true;

            }
            backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Importing Storage drivers into Configuration Manager for Driver Package: " + driverPackage.Name + "...", "", "Drivers for Driver Package: " + driverPackage.Name, progressValue));

            foreach (string driverFile in driverPackage.SystemCabDriverInfFiles)
            {
                try
                {
                    // Removing the extracted root turns the full path into the cab-relative name
                    // that is used in reports and passed to GetInfXmlNode.
                    fileName = driverFile.Replace(cabInformation.ExtractedPath, String.Empty);
                    // infCounter is shared by the INF and OEM loops, so progress runs across both.
                    // With 3 INFs and 1 OEM, driversCount is 4, the values are 0, 25, 50 and 75,
                    // and the labels read "1 of 4" through "4 of 4".
                    progressValue = ((infCounter) * 100) / driversCount;
                    driverCounter = (infCounter + 1).ToString() + ' ' + "of" + ' ' + driversCount.ToString();

                    Log.Write(LogLevelEnum.Info, "CABDEP-ISF05", "Driver name: " + string.Format("{0} ({1} of {2})", @fileName, infCounter + 1, driversCount));
                    backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Importing "+ driverCounter  + " drivers for Driver Package: " + driverPackage.Name + "...", fileName,  progressValue));

                    platform = cabInformation.ReleaseID;

                    Log.Write(LogLevelEnum.Info, "CABDEP-ISF06", "ImportStorageInfFiles :: Inf Full Path Name : " + driverFile + Environment.NewLine);

                    string catFile = string.Empty;
                    if (!File.Exists(driverFile))
                    {
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF07", "ImportStorageInfFiles :: Failure Importing Driver - Inf File not found in the Driver CAB: " + driverFile + Environment.NewLine);
                        backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Failed to import driver: " + fileName, fileName, numDriverTab + "Failed to import driver: " + fileName, progressValue));
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF07", string.Format("Failed to import driver and INF file not found in the driver CAB: {0} ", driverFile));
                        continue;
                    }

                    // The whole INF is read as text and the first CatalogFile line decides the
                    // catalog; a file with no such line is treated as a non-driver INF and
                    // skipped.
                    Regex r = new Regex(STRING_REGEX_CATALOG_FILE, RegexOptions.IgnoreCase |
                                                             RegexOptions.Multiline);
                    string driverInfFileContent = File.ReadAllText(driverFile);
                    Match m = r.Match(driverInfFileContent);

                    // the "File does not have a valid catalog (.cat) file " indicates that this is a "Chipset" device. We don't ingest them.
                    if (!m.Success)
                    {
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF08", string.Format("Skipped driver - this is not a driver INF file : {0} ", fileName));
                        backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Skipped  : " + fileName + " - this is not a driver INF file", fileName, numDriverTab + "Skipped driver: " + fileName + " - this is not a driver INF file" , progressValue));
                        continue;
                    }
                    else
                    {
                        catFile = m.Groups["catfile"].Value;
                    }

                    string driverInfPath = Path.GetDirectoryName(driverFile);
                    string catFullPath = driverInfPath + Path.DirectorySeparatorChar + catFile;

                    // When the first catalog named is not beside the INF, every CatalogFile line
                    // is tried in order and the first existing file wins. The INF is skipped only
                    // if none of them exists.
                    if (!File.Exists(catFullPath))
                    {
                        foreach (Match matchCatalog in r.Matches(driverInfFileContent))
                        {
                            catFile = matchCatalog.Groups["catfile"].Value;
                            driverInfPath = Path.GetDirectoryName(driverFile);
                            catFullPath = driverInfPath + Path.DirectorySeparatorChar + catFile;
                            if (File.Exists(catFullPath))
                            {
                                break;
                            }
                        }
                        if (!File.Exists(catFullPath))
                        {
                            Log.Write(LogLevelEnum.Error, "CABDEP-ISF10", "ImportStorageInfFiles :: Invalid inf File with no corresponding .cat file: " + fileName + " - Skip and Continue" + Environment.NewLine);
                            backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Skipped driver: " + fileName + " - no .cat file", fileName, numDriverTab + "Skipped driver: " + fileName + " - no .cat file", progressValue));
                            Log.Write(LogLevelEnum.Error, "CABDEP-ISF10", string.Format("Skipped driver-Invalid inf File with no corresponding .cat file: {0} ", fileName));
                            continue;
                        }
                    }

                    XmlNode driverNode = _cabUtils.GetInfXmlNode(sccmObjectInstaller, cabInformation, driverPackage, platform, fileName, CabUtils.DriverType.Driver);

                    // A null node skips the file silently, with no progress or log entry for it.
                    if (driverNode == null)
                        continue;

                    if ( sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(driverNode) == SccmObjectInstaller.InstallerReturnValue.DriverPackageImported)
                    {
                        Log.Write(LogLevelEnum.Info, "CABDEP-ISF11", "ImportStorageInfFiles :: Successfully imported Driver into ConfigMgr: " + fileName + Environment.NewLine);
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF11", string.Format("Successfully imported driver into Config Manager: {0} ", fileName));
                        backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Imported driver: " + fileName, fileName, numDriverTab + "Imported driver: " + fileName, progressValue));
                    }
                    else
                    {
                        backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Failed to import driver: " + fileName, fileName, numDriverTab + "Failed to import driver: " + fileName, progressValue));
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF12", string.Format("Failed to import Driver into Config Manager: {0} ", fileName));
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "CABDEP-ISF13", string.Format("An exception occurred: {0} ", ex.Message));
                    // Rethrowing ends the import for the remaining files; the finally block still
                    // advances the counter.
                    throw;
                }
                finally
                {
                    // The counter runs in finally, so skipped and failed files still advance the
                    // progress and the "n of total" label.
                    infCounter++;
                }
            }

            // Process the Oem files for the Storage Only package types.

            foreach (string driverFile in driverPackage.SystemCabDriverOemFiles)
            {
                try
                {
                    oemFile = driverFile.Replace(cabInformation.ExtractedPath, String.Empty);
                    // The counter continues from the INF loop, so the OEM entries fill the last
                    // slots of the same progress range.
                    progressValue = ((infCounter) * 100) / driversCount;
                    driverCounter = (infCounter + 1).ToString() + ' ' + "of" + ' ' + driversCount.ToString();

                    Log.Write(LogLevelEnum.Info, "CABDEP-ISF14", " OEM File: " + string.Format("{0} ({1} of {2})", oemFile, infCounter + 1, driversCount));
                    backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Importing " + driverCounter + " drivers for Driver Package: " + driverPackage.Name + "...", oemFile, progressValue));

                    platform = cabInformation.ReleaseID;

                    Log.Write(LogLevelEnum.Info, "CABDEP-ISF15", string.Format("Oem file path: {0} ", driverFile));
                    Log.Write(LogLevelEnum.Info, "CABDEP-ISF15", "ImportStorageOemFiles :: Oem Full Path Name : " + driverFile + Environment.NewLine);

                    Log.Write(LogLevelEnum.Info, "CABDEP-ISF15", "ImportStorageOemFiles :: Creating the Driver Node " + Environment.NewLine);

                    // OEM files are neither checked for existence nor scanned for a catalog; only
                    // GetOemXmlNode decides whether a node is produced.
                    XmlNode driverNode = _cabUtils.GetOemXmlNode(sccmObjectInstaller, cabInformation, driverPackage, platform, oemFile, CabUtils.DriverType.Oem);

                    if (driverNode == null)
                        continue;

                    if (sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(driverNode) == SccmObjectInstaller.InstallerReturnValue.DriverPackageImported)
                    {
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF16", string.Format("Successfully imported Driver into Config Manager: {0} ", oemFile));
                        backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Imported driver: " + oemFile, oemFile, numDriverTab + "Imported driver: " + oemFile, progressValue));
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF17", "ImportStorageOemFiles :: Failure importing Driver into ConfigMgr: " + oemFile + Environment.NewLine);
                        Log.Write(LogLevelEnum.Error, "CABDEP-ISF17", string.Format("Failed to import Driver into Config Manager: {0} ", oemFile));
                        backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Failed to import driver: " + oemFile, oemFile, numDriverTab + "Failed to import driver: " + oemFile, progressValue));
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "CABDEP-ISF18", string.Format("An exception occurred: {0} ", ex.Message));
                    throw;
                }
                finally
                {
                    infCounter++;
                }
            }

            return true;
        }

        /// <summary>
        /// Works in two passes. First, each package gets its folder and its package object and has
        /// its drivers imported. Second, once all packages exist, each is sent to the distribution
        /// points. If creating any package fails, the method returns false at once, so later
        /// packages and the distribution pass are skipped.
        /// </summary>
        private bool CreateDriverPackages(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, CabInformation cabInformation, List<DriverPackage> driverPackageList, List<string> distributionPoints, BackgroundWorker backgroundWorker)
        { 
            int progressValue = 0;
            foreach (DriverPackage driverPackage in driverPackageList)
            {
                progressValue = 0;
                backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Creating Folder for Driver Packages in Configuration Manager.", string.Empty, progressValue));
                // The result of the folder step is not checked; only the package creation on the
                // next call decides between success and failure.
                sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(_cabUtils.GetFolderXmlNode(sccmObjectInstaller, driverPackage));
                backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Creating Driver Package in Configuration Manager.", driverPackage.Name, progressValue));

                if (sccmObjectInstaller.ProcessTorritixDriverPackageImportXmlNode(_cabUtils.GetDriverPackageXmlNode(driverPackage)) != SccmObjectInstaller.InstallerReturnValue.DriverPackageImported)
                {
                    progressValue = 50;

                    List<DetailsSection> details = new List<DetailsSection>();
                    DetailsSection section = new DetailsSection();
                    section.SectionTitle = "Driver Package: " + driverPackage.Name;
                    section.SectionContent = "Failed to create Driver Package in Configuration Manager." ;
                    details.Add(section);
                    backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Failed to create Driver Package in Configuration Manager.", string.Empty, details, progressValue));
                    Log.Write(LogLevelEnum.Error, "CABDEP-CDQ02", "Failed to create driver package in Configuration Manager");

                    return false;
                }
                progressValue = 100;

                List<DetailsSection> detailsList = new List<DetailsSection>();
                DetailsSection detailsSection = new DetailsSection();
                detailsSection.SectionTitle = "Driver Package: " + driverPackage.Name;
                detailsSection.SectionContent = "Driver Package successfully created." ;
                detailsList.Add(detailsSection);
                backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Driver Package successfully created in Configuration Manager.", "See Details for more information", detailsList, progressValue));

                Log.Write(LogLevelEnum.Error, "CABDEP-CDQ03", "Successfully created driver package in Configuration Manager: " + driverPackage.Name);

                // The import result is ignored, so a package counts as created even when some of
                // its drivers were skipped or failed.
                ImportStorageInfFiles(sccmObjectInstaller, cabInformation, driverPackage, backgroundWorker);
            }
            foreach (DriverPackage driverPackage in driverPackageList)
            {
                // The 90% report is sent for every package, including when the list of
                // distribution points is empty and nothing is distributed.
                backgroundWorker.ReportProgress(90, new ProgressInformation("Distributing Package Content to Distribution Point(s)", "" , 90));
                if (distributionPoints.Count > 0)
                {
                    // The package is looked up again by name and version, because the creation
                    // step above does not hand back its package ID.
                    IResultObject driverPackageObjectWMI = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, driverPackage.Name, IntegrationKitUtilities.PackageType.DriverPackage, driverPackage.Version);

                    if (Array.FindAll(driverPackageObjectWMI.PropertyNames, s => s.Equals("PackageID")).Length == 0)
                    {
                        Log.Write(LogLevelEnum.Error, "CABDEP-CDQ04", " Failed to retrieve package ID");
                    }

                    String packageID = driverPackageObjectWMI["PackageID"].StringValue;

                    ManageAndUpdatePackage(backgroundWorker, packageID, driverPackage.Name , distributionPoints);
                }
            }

            return true;
        }

        #endregion
        /// <summary>
        /// Entry point. It extracts the cab once per selected architecture into a temporary folder,
        /// copies the relevant drivers into cabInformation.ExtractedPath, deletes the temporary
        /// folder, and then creates and distributes the packages. Platform and OS type come from
        /// driverPackageList[0], so the list must not be empty.
        /// </summary>
        public void CreateDriverPackages(CabInformation cabInformation, List<DriverPackage> driverPackageList, List <CabDriverInformation> selectedCabDrivers , List<string> distributionPoints, BackgroundWorker backgroundWorker)
        {
            Log.Write(LogLevelEnum.Error, "CABDEP-CDP01", "Create driver packages");

            int progressValue = 0;

            string tempDirectory = string.Empty;
            backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Extracting Cab files...", string.Empty, progressValue));
            // Passed as the extraction percentage, so the per-file progress steps of one cab pass
            // add up to at most 100.
            const int utilityProgressPercentage = 100;

            try
            {
                // A failure here is only logged; tempDirectory then stays empty for the
                // extraction, copy and delete steps below.
                tempDirectory = _cabUtils.CreateTempDirectory();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "CABDEP-CDP02", string.Format("An exception occurred: {0} ", ex.Message));
            }

            foreach (CabDriverInformation cabDriverInfo in selectedCabDrivers)
            {
               // The filter is matched against paths inside the cab. For Platform "P", OS type "O"
               // and Architecture "A", the first attempt is "\P\O\A".
               string driverExtractPath = @"\" + driverPackageList[0].Platform.Trim() + @"\" + driverPackageList[0].OSType.Trim() + @"\" + cabDriverInfo.Architecture.Trim();
                ExtractAllFromCab(cabInformation.FileName, tempDirectory, utilityProgressPercentage, backgroundWorker, driverExtractPath);
     
// Check if the drivers actually extracted correctly, if not, we might be dealing with a model file for a winpe based catalog, or a chipset based library. Try with backup extraction paths.
				if(!Directory.Exists(Path.Combine(tempDirectory, driverExtractPath)))
                {
                    // If the combined path is not found, the cab is extracted again with "P\O\A"
                    // and then with "O\A". Each pass writes only files under its own prefix, and
                    // failure of all three is logged and does not stop the loop.
                    driverExtractPath = driverPackageList[0].Platform.Trim() + @"\" + driverPackageList[0].OSType.Trim() + @"\" + cabDriverInfo.Architecture.Trim();
                	ExtractAllFromCab(cabInformation.FileName, tempDirectory, utilityProgressPercentage, backgroundWorker, driverExtractPath);
                	
                    if(!Directory.Exists(Path.Combine(tempDirectory, driverExtractPath)))
                    {
                        driverExtractPath = driverPackageList[0].OSType.Trim() + @"\" + cabDriverInfo.Architecture.Trim();
                    	ExtractAllFromCab(cabInformation.FileName, tempDirectory, utilityProgressPercentage, backgroundWorker, driverExtractPath);
                        if(!Directory.Exists(Path.Combine(tempDirectory, driverExtractPath)))
                        {
                            Log.Write(LogLevelEnum.Error, "CABDEP-CDP20", string.Format("The {0} drivers could not be extracted from the system driver library", cabDriverInfo.Architecture.Trim()) );
                        }
                    
                    }
                }
            }
         
          // The copy has to happen before the temporary folder is deleted just below, since it
          // reads the extracted files from there.
          _cabUtils.CopyRelevantDriversToPackageFolder(driverPackageList, cabInformation.ExtractedPath, tempDirectory);
          if (Directory.Exists(tempDirectory))
            {
                _cabUtils.RecursiveDeleteDirectory(tempDirectory);
            }

            SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(_cabUtils.Connection);

            progressValue = 0;
            backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Creating extracted Cab files...", string.Empty, progressValue));

            // The boolean result is not checked, so "Process complete" is reported even if a
            // package could not be created.
            CreateDriverPackages(sccmObjectInstaller, cabInformation, driverPackageList, distributionPoints, backgroundWorker);

            progressValue = 100;
            backgroundWorker.ReportProgress(progressValue, new ProgressInformation("Process complete.", "See Details for more information", progressValue));

            Log.Write(LogLevelEnum.Error, "CABDEP-CDP03", "Process complete");
        }
    }
}
