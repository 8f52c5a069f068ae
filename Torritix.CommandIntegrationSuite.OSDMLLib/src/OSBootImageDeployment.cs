/*
 * Builds boot image packages in Configuration Manager over a WQL connection, adds drivers from a
 * driver library CAB to them, and pushes them to distribution points, reporting progress as it
 * goes. CreateandDeployBootImage sets the order: it checks server and site code, GatherInformation
 * resets the counters, the CAB is extracted to a temp folder and its drivers copied, CreatePackage
 * builds each image, DeployPackage distributes each one, and then the temp and local package
 * folders are removed. The step counter and the 1-based image indices are shared state that
 * PercentComplete and StatusChanged read after each phase. Most failures are logged per image
 * rather than thrown, so later images still run.
 */
using Torritix.CommandIntegrationSuite.OSDLib;
using Ionic.Zip;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Security;
using System.Xml;
using Utilities.Activity;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>
    /// One instance holds the progress counters for a single run, so running two deployments on the
    /// same instance at once would mix their percentages.
    /// </summary>
    public class OSBootImageDeployment
    {
        /// <summary>
        /// Counts finished steps across all phases and is the numerator of PercentComplete;
        /// GatherInformation resets it to zero at the start of each run.
        /// </summary>
        private int _stepCount = 0;
        private int _bootImageCount = 0;
        private int _distributionPointCount = 0;
        /// <summary>
        /// 1-based position of the image being created or distributed; it is sent with every status
        /// callback so listeners can show "n of m".
        /// </summary>
        private int _bootImageCreationIndex = 0;
        private int _bootImagesDistributionIndex = 0;
        private BootImageUtils _bootImageUtils;
        private CabUtils _cabUtils = null;
        /// <summary>
        /// Weights used only by PercentComplete to size the whole job: preparation steps, steps per
        /// boot image, and one step per distribution point.
        /// </summary>
        private const int STEPS_TO_PREPARE_IMAGE = 3;
        private const int STEPS_TO_CREATE = 4;
        private const int STEPS_TO_DEPLOY = 1;
        /// <summary>
        /// PACKAGE_NODE and PACKAGE_NAME are XPath expressions that CreateBootImage uses to find
        /// the package node and its name in the XML that BootImageUtils builds.
        /// </summary>
        public const string PACKAGE_ID = "PackageID";
        public const string PACKAGE_NODE = "/WinPEImage/BootImagePackage";
        public const string PACKAGE_NAME = ".//Name";
        private static List<string> lstDriverPackageLogs = new List<string>();
        /// <summary>
        /// Static, so it is shared by every instance; ManageandUpdatePackage overwrites it with
        /// each package it distributes, and after a run it holds only the last name, which
        /// CreateandDeployBootImage uses to move that package's log.
        /// </summary>
        private static string __PackageName = string.Empty;
        private string _activityLogPath = null;
        private string _packageLogPath = null;
        private OSDImport _osdImport = new OSDImport();
        private string _percentCompletion = string.Empty;

        /// <summary>
        /// Matches the signature of BootImageUtils.CreateBootWim so that CreateBootImage can run it
        /// on another thread through BeginInvoke while it polls progress.
        /// </summary>
        private delegate Message SccmLoggerDelegate(SccmObjectInstallerTorritixExtensions s, XmlNode bootImagePackageNode, FileInfo objFileInfo);

        public event Torritix.CommandIntegrationSuite.SccmUtils.OSDStatusCallback StatusCallback;
        private int PercentComplete
        {
            get
            {
                // Total = 3 + 4 per boot image + 1 per distribution point; for example 2 images
                // and 1 point give 12, so after GatherInformation (_stepCount 1) the result is
                // 8.33.
                double totalStepsToComplete = STEPS_TO_PREPARE_IMAGE + (STEPS_TO_CREATE * _bootImageCount) + _distributionPointCount;
                double ret = 0;
                // A step count past the total, or a zero total, is reported as 100 instead of
                // going over it.
                if (_stepCount <= totalStepsToComplete)
                {
                    ret = ((double)_stepCount / totalStepsToComplete) * 100;
                }
                else 
                {
                    ret = 100;
                }
                // Convert.ToInt32 rounds to the nearest whole number and sends halves to the even
                // neighbour, so 8.33 is reported as 8 and 12.5 as 12.
                return Convert.ToInt32(ret);
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers; the percentage is computed at call time, so
        /// bump _stepCount before raising a status if it should include the step just done.
        /// </summary>
        private void StatusChanged(OSDStatus status, OSDProgressStates state)
        {
            if (StatusCallback != null)
            {
                StatusCallback(new OSDStatusCallbackObject(PercentComplete, status, state, _bootImageCount, _bootImageCreationIndex, _bootImagesDistributionIndex));
            }
        }

        /// <summary>
        /// True only when the server name has at least one non-whitespace character;
        /// ValidateSiteCode applies the same test to the site code.
        /// </summary>
        private bool ValidateServerName
        {
            get
            {
                bool validate = false;
                if (!string.IsNullOrWhiteSpace(_bootImageUtils.ServerName))
                {
                    validate = true;
                }
                else
                {
                    validate = false;
                }
                return validate;
            }
        }

        private bool ValidateSiteCode
        {
            get
            {
                bool validate = false;
                if (!string.IsNullOrWhiteSpace(_bootImageUtils.SiteCode))
                {
                    validate = true;
                }
                else
                {
                    validate = false;
                }
                return validate;
            }
        }

        /// <summary>
        /// The BootImageUtils and CabUtils helpers share the one connection, and later code reaches
        /// the connection through _bootImageUtils.Connection.
        /// </summary>
        public OSBootImageDeployment(WqlConnectionManager connection)
        {
            _bootImageUtils = new BootImageUtils(connection);
            _cabUtils = new CabUtils(connection);
        }

        /// <summary>
        /// Checks the inputs and resets the counters, returning false (after raising an Error
        /// status) on a null or empty image list or a null manifest. A missing or empty
        /// distribution point list is allowed; its count is then zero and DeployPackage later does
        /// nothing.
        /// </summary>
        private bool GatherInformation(List<BootImage> bootImageList, DriverLibraryManifest cabInformation, List<string> distributionPoints)
        {
            // Resetting here is what lets the same instance run a second deployment with progress
            // starting again at 0 percent.
            _stepCount = 0;
            _bootImageCount = 0;

            StatusChanged(OSDStatus.InProgress, OSDProgressStates.Started);

            string message = "Preparing boot image(s)";
            OSDActivity.Write(message);
            Log.Write(LogLevelEnum.Info, "OSDEPL-GI01", message);

            if (bootImageList != null && bootImageList.Count > 0)
            {
                _bootImageCount = bootImageList.Count;
            }
            else
            {
                message = "Invalid boot image list supplied";
                Log.Write(LogLevelEnum.Info, "OSDEPL-GI02", message);
                OSDActivity.Write(message);
                StatusChanged(OSDStatus.Error, OSDProgressStates.Started);
                return false;
            }

            if (cabInformation == null)
            {
                message = "Invalid driver library manifest supplied";
                Log.Write(LogLevelEnum.Info, "OSDEPL-GI03", message);
                OSDActivity.Write(message);
                StatusChanged(OSDStatus.Error, OSDProgressStates.Started);
                return false;
            }

            if (distributionPoints != null && distributionPoints.Count > 0)
            {
                _distributionPointCount = distributionPoints.Count;
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "OSDEPL-GI04", "No distribution points specified.");
                _distributionPointCount = 0;
            }

            // Counts the first of the three preparation steps; ExtractDriverLibraryManifestFiles
            // and CopyDrivers add the other two.
            _stepCount++;

            return true;
        }

        /// <summary>
        /// The folder is passed back through tempPath so the caller can use the extracted drivers
        /// and delete the folder afterwards.
        /// </summary>
        private void ExtractDriverLibraryManifestFiles(DriverLibraryManifest cabInformation, out string tempPath)
        {
            StatusChanged(OSDStatus.InProgress, OSDProgressStates.Extracting);

            string message = string.Format("Extracting driver library manifest file to folder: {0}", cabInformation.ContentDestinationPath);
            Log.Write(LogLevelEnum.Info, "OSDEPL-EDLM01", message);
            OSDActivity.Write(message);

            // The temp folder is created before the guard below, so a folder is returned even when
            // nothing gets extracted into it.
            tempPath = _cabUtils.CreateTempDirectory();
            OSCabDeployment osCabDeployment = new OSCabDeployment(_bootImageUtils.Connection);
            if (cabInformation != null && !string.IsNullOrWhiteSpace(tempPath))
            {
                // The current percentage is passed down, likely for progress inside the
                // extraction.
                osCabDeployment.ExtractAllFromCab(cabInformation.FileName, tempPath, PercentComplete, string.Empty);
            }

            Log.Write(LogLevelEnum.Info, "OSDEPL-EDLM02", message);

            _stepCount++;
        }

        /// <summary>
        /// Copies drivers from the extraction folder into the package folder, then deletes the
        /// extraction folder; a failed delete is only logged, and CreateandDeployBootImage tries
        /// the delete again at the end.
        /// </summary>
        private void CopyDrivers(string destinationDirectory, string tempPath)
        {
            StatusChanged(OSDStatus.InProgress, OSDProgressStates.Copying);

            string message = string.Format("Copying drivers to package folder: {0}", destinationDirectory);
            Log.Write(LogLevelEnum.Info, "OSDEPL-CD01", message);
            OSDActivity.Write(message);

            if (!string.IsNullOrWhiteSpace(tempPath))
            {
                // An empty tempPath skips the copy, but the step is still counted below.
                _cabUtils.CopyRelevantDriversToPackageFolder(null, destinationDirectory, tempPath);
            }

            try
            {
                if (Directory.Exists(tempPath))
                {
                    message = "Removing temporary extraction directory";
                    Log.Write(LogLevelEnum.Info, "OSDEPL-CD02", message);
                    _cabUtils.RecursiveDeleteDirectory(tempPath);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, ex, "OSDEPL-CD03");
            }

            // Logs the last message set; when the temp folder existed this is the removal message,
            // not the copy message.
            Log.Write(LogLevelEnum.Info, "OSDEPL-CD04", message);

            _stepCount++;
        }


        /// <summary>
        ///     Create boot image(s), inject driver(s) and distribute package to DP(s)
        /// </summary>
        /// <param name="bootImageList">BootImage(s) list</param>
        /// <param name="driveryLibraryManifest">DriverLibraryManifest object</param>
        /// <param name="destinationDirectory">Destination directory</param>
        /// <param name="distributionPoints">selected distribution-point(s)</param>
        public void CreateandDeployBootImage(List<BootImage> bootImageList, DriverLibraryManifest driveryLibraryManifest, string destinationDirectory, List<string> distributionPoints,
                                                ZipFile winPEZip)
        {
	        // The local package folder name comes from the manifest file name without its
	        // extension, e.g. "Model1.cab" gives "Model1"; an empty name later skips
	        // DeleteLocalPackages.
	        string tsName = driveryLibraryManifest != null ? Path.GetFileNameWithoutExtension(driveryLibraryManifest.FileName) : string.Empty;
            #region Validate Server & SiteCode
            // A missing server ends the run with a Warning status, while a missing site code below
            // ends it with Unknown; neither touches the counters.
            if (!ValidateServerName)
            {
                OSDActivity.Write("Missing Server");
                Log.Write(LogLevelEnum.Info, "OSDEPL-CDBI01", "Missing Server");
                StatusChanged(OSDStatus.Warning, OSDProgressStates.CreatingBootImage);
                return;
            }

            if (!ValidateSiteCode)
            {
                OSDActivity.Write("Missing SiteCode");
                Log.Write(LogLevelEnum.Info, "OSDEPL-CDBI02", "Missing SiteCode");
                StatusChanged(OSDStatus.Unknown, OSDProgressStates.CreatingBootImage);
                return;
            }
            #endregion

            // GatherInformation raises its own Error status before returning false, so no further
            // status is raised here.
            if (!GatherInformation(bootImageList, driveryLibraryManifest, distributionPoints))
            {
                return;
            }

            // Stays empty when nothing is extracted, and CopyDrivers then skips the copy.
            string tempPath = string.Empty;
            if (driveryLibraryManifest != null)
            {
                ExtractDriverLibraryManifestFiles(driveryLibraryManifest, out tempPath);
            }

            // The order matters: drivers must be in the package folder before CreatePackage
            // injects them, and images must exist before DeployPackage looks them up by name.
            CopyDrivers(driveryLibraryManifest.ContentDestinationPath, tempPath);
            CreatePackage(bootImageList, driveryLibraryManifest, destinationDirectory, winPEZip);
            DeployPackage(bootImageList, distributionPoints);

            // Usually nothing is left to delete, because CopyDrivers already removed this folder;
            // this pass clears it when that earlier delete failed.
            Log.Write(LogLevelEnum.Verbose, "OSDEPL-CDBI01", "Deleting extracted driver CAB's");
            try
            {
                if (Directory.Exists(tempPath))
                {
                    _cabUtils.RecursiveDeleteDirectory(tempPath);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, ex, "OSDEPL-CDBI02");
            }

            OSDActivity.Write("Process Complete");
            Log.Write(LogLevelEnum.Info, "OSDEPL-CDBI03", "Boot image creation completed");
            // Success is raised even when single images failed inside CreatePackage or
            // DeployPackage, since those failures are logged and not passed back up.
            StatusChanged(OSDStatus.Success, OSDProgressStates.DistributingContent);

            // Move the packages logs to Logs folder if there is any during distribution up on content distribution fails 
            try
            {
                // The static name set during distribution picks out which package's log is renamed
                // and moved into the driver package log folder; when nothing was distributed it
                // stays empty and no move happens.
                if (!string.IsNullOrEmpty(__PackageName))
                {
                    ActivityLogFileMover alm = new ActivityLogFileMover();
                    alm.RenameAndMovePackageLogFile(__PackageName, ActivityLogFilePath, DriverPackageLogsPath);
                }
            }
            catch(Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "OSDEPL-CDBI06", "Package log file rename and move operation failed {0} : {1} ", __PackageName, ex.Message);
            }
            // The "deleted successfully" line below is written whether or not a delete was tried
            // or worked, because DeleteLocalPackages logs its own failures.
            if (!string.IsNullOrEmpty(tsName))
            {
                Log.Write(LogLevelEnum.Info, "OSDEPL-CDBI05", "Trying to delete local boot image packages");
                DeleteLocalPackages(destinationDirectory, tsName);
            }
            Log.Write(LogLevelEnum.Info, "OSDEPL-CDBI05", "Deleted Local boot image packages successfully");
        }


        /// <summary>
        /// Built once from the configured log folder and cached for the life of the instance.
        /// </summary>
        public string ActivityLogFilePath
        {
            get
            {
                if (_activityLogPath == null)
                {
                    _activityLogPath = Path.Combine(ProgramConfigData.LogLocation, "OSDProcessDetails.xml"); ;
                }
                return _activityLogPath;
            }
        }

        /// <summary>
        /// The first read creates the DriverImportLogs folder when it is missing; later reads
        /// return the cached path without checking it again.
        /// </summary>
        public string DriverPackageLogsPath
        {
            get
            {
                if (_packageLogPath == null)
                {
                    _packageLogPath = Path.Combine(ProgramConfigData.LogLocation, "DriverImportLogs");
                    if(!Directory.Exists(_packageLogPath))
                    {
                        Directory.CreateDirectory(_packageLogPath);
                    }
                }
                return _packageLogPath;
            }
        }

        /// <summary>
        /// For each image, builds its package XML and then creates the image and adds drivers in
        /// one of two ways, depending on whether the user is a local administrator. Any exception
        /// for one image is logged and the loop moves to the next, so a failed image never stops
        /// the others. A successful pass adds three to _stepCount.
        /// </summary>
        private void CreatePackage(List<BootImage> bootImageList, DriverLibraryManifest driverLibraryManifest, string newImageParentDirectory, ZipFile winPEZip)
        {
            if (driverLibraryManifest == null || bootImageList == null || bootImageList.Count == 0)
            {
                return;
            }

            // Restarts the 1-based counter that status callbacks report; it goes up before each
            // image's work, so the first image reports 1.
            _bootImageCreationIndex = 0;

            // One installer is shared by all images in this call, so progress messages read from
            // it follow the image currently being built.
            SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(_bootImageUtils.Connection); 
            foreach (BootImage bootImage in bootImageList)
            {
                _bootImageCreationIndex++;

                try
                {
                    StatusChanged(OSDStatus.InProgress, OSDProgressStates.Preparing);

                    string iterationString = string.Format("Boot Image {0} of {1}", _bootImageCreationIndex, bootImageList.Count);
                    Log.Write(LogLevelEnum.Verbose, "OSDEPL-CP01", string.Format("Preparing to create: {0} ({1})", bootImage.Name, iterationString));
                    // The XML built here gives CreateBootImage its package node and name, and
                    // gives InjectDriversIntoBootImage its settings.
                    XmlDocument packageXml = _bootImageUtils.CreateBootImagePackageXml(bootImage, driverLibraryManifest, newImageParentDirectory);

                    // First of this image's steps, counted once the XML exists.
                    _stepCount++;

                    StatusChanged(OSDStatus.InProgress, OSDProgressStates.CreatingBootImage);

                    string message = string.Format("Creating {0} ({1})", iterationString, bootImage.Name);
                    OSDActivity.Write(message);
                    Log.Write(LogLevelEnum.Verbose, "OSDEPL-CP02", string.Format("Creating: {0} ({1})", bootImage.Name, iterationString));

                    //Check if User is local administrator then Create BootImage using sccm
                    if (UserPrivileges.IsLocalAdministrator())
                    {
                        Log.Write(LogLevelEnum.Verbose, "User running in admin mode.");
                        // Blocks until the WIM build ends and throws when it fails, which skips
                        // the refresh and injection below for this image.
                        CreateBootImage(sccmObjectInstaller, packageXml, bootImage, winPEZip);

                        // Reloads the image from the server so the injection below works on the
                        // newly built package.
                        _bootImageUtils.RefreshBootImage(bootImage);

                        _stepCount++;

                        StatusChanged(OSDStatus.InProgress, OSDProgressStates.InjectingDrivers);

                        message = string.Format("Injecting drivers into boot image: {0} ({1})", bootImage.Name, iterationString);
                        OSDActivity.Write(message);
                        Log.Write(LogLevelEnum.Verbose, "OSDEPL-CP03", string.Format("Injecting drivers into: {0} ({1})", bootImage.Name, iterationString));

                        _bootImageUtils.InjectDriversIntoBootImage(sccmObjectInstaller, packageXml, bootImage, driverLibraryManifest.ContentDestinationPath);
                    }
                    // If local we have to create boot image object, inject drivers & delete existing package
                    else
                    {
                        Log.Write(LogLevelEnum.Verbose, "User running in non-admin mode.");
                        //Delete existing boot image, if one exist with the same name.
                        IntegrationKitUtilities ikUtil = new IntegrationKitUtilities();
                        // Looks up every boot image package with the same name, so each one can be
                        // deleted before a new object is created.
                        IResultObject existing_Bootwim_List = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name, IntegrationKitUtilities.PackageType.BootImage);


                        if (existing_Bootwim_List != null)
                        {
                            //Loop through packages with same package name as we found from WMI query
                            foreach (IResultObject existingPackage in existing_Bootwim_List)
                            {
                                string packageId = IntegrationKitUtilities.GetROStringProperty(existingPackage, PACKAGE_ID);

                                //Delete the boot package.
                                if (false == ikUtil.DeleteBootPackage(_bootImageUtils.Connection, packageId))
                                {
                                    Log.Write(LogLevelEnum.Info, "OSDEPL-CPNA01", "Failed to delete boot package");
                                    Log.Write(LogLevelEnum.Info, "OSDEPL-CPNA02", String.Format("Boot package name: {0} ", bootImage.Name));
                                    Log.Write(LogLevelEnum.Info, "OSDEPL-CPNA03", String.Format("Boot package id: {0} ", bootImage.PackageID));

                                    // A single failed delete stops this image: the throw goes to
                                    // the per-image catch, so no new object is created for it.
                                    throw new Exception("Failed to delete Boot Image: " + bootImage.Name + " [" + bootImage.PackageID + "].");
                                }
                            }
                            Log.Write(LogLevelEnum.Verbose, "OSDEPL-CPNA04", "Successfully deleted existing driver packages");
                        }

                        // Reads the package by the image's own PackageID to take its Version for
                        // the new object.
                        IResultObject package_wim = _bootImageUtils.Connection.GetInstance("SMS_BootImagePackage.PackageID='" + bootImage.PackageID + "'");

                        // CreateBootImageObject returns null when its save fails, and the next
                        // call then throws into the per-image catch.
                        IResultObject package = CreateBootImageObject(_bootImageUtils.Connection, bootImage.Name, bootImage.PkgSourcePath, bootImage.Description, package_wim["Version"].StringValue);

                        //Refresh Source
                        package.ExecuteMethod("RefreshPkgSource", new Dictionary<string, object> { { "ContextID", null } });

                        // Counted after the source refresh, matching the step the admin path
                        // counts after building the WIM.
                        _stepCount++;

                        StatusChanged(OSDStatus.InProgress, OSDProgressStates.InjectingDrivers);

                        // Waits 40 seconds after the source refresh before drivers are added.
                        Thread.Sleep(40000);

                        message = string.Format("Injecting drivers into boot image: {0} ({1})", bootImage.Name, iterationString);
                        OSDActivity.Write(message);
                        Log.Write(LogLevelEnum.Verbose, "OSDEPL-CP03", string.Format("Injecting drivers into: {0} ({1})", bootImage.Name, iterationString));

                        List<int> driversCI_IDList = new List<int>();


                        #region Add drivers to boot image
                        // The package is read again by its new ID after a further 10 second pause,
                        // and the second read is the one passed on to AddDriversToBootImage.
                        string PkgID = package[PACKAGE_ID].StringValue;
                        IResultObject SMS_BootImagePackage = _bootImageUtils.Connection.GetInstance("SMS_BootImagePackage" + ".packageId='" + PkgID + "'");

                        Thread.Sleep(10000);
                        SMS_BootImagePackage = _bootImageUtils.Connection.GetInstance("SMS_BootImagePackage" + ".packageId='" + PkgID + "'");

                        // The driver IDs come from static lists collected by
                        // IntegrationKitUtilities for each architecture; any value other than
                        // "x86" takes the x64 list, and Distinct drops repeated IDs, e.g. [5, 7,
                        // 5] gives [5, 7].
                        if (bootImage.Architecture == "x86")
                        {
                            IEnumerable<int> enumIds = IntegrationKitUtilities.DriverCI_IDsAddedx86.Distinct();
                            driversCI_IDList = enumIds.ToList<int>();
                        }
                        else
                        {
                            IEnumerable<int> enumIds = IntegrationKitUtilities.DriverCI_IDsAddedx64.Distinct();
                            driversCI_IDList = enumIds.ToList<int>();
                        }
                        AddDriversToBootImage(SMS_BootImagePackage, driversCI_IDList);
                        #endregion
                    }

                    // Last step for this image; it is skipped when any earlier call in the try
                    // throws.
                    _stepCount++;

                    Log.Write(LogLevelEnum.Info, "OSDEPL-CP04", string.Format("Completed: {0} ({1})", bootImage.Name, iterationString));
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, so the image name is known only from
                    // the CP01/CP02 lines written before it.
                    Log.Write(LogLevelEnum.Info, "OSDEPL-CP05", string.Format("An exception occurred: {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Creates a boot image package using WQL in the config manager software catalogue and save it back to config manager.
        /// </summary>
        /// <param name="connectionManager">The ConfigMgr WQL connection manager to use for querying the server</param>
        /// <param name="imageName">The name of the bootimage</param>
        /// <param name="sourceWim">The path to the bootimage .wim file on the source</param>
        /// <param name="description">The description of the bootimage Configuration Manager's software library</param>
        /// <param name="version">The bootimage version</param>
        /// 
        /// <returns>The newly created and saved bootimage package</returns>
        private IResultObject CreateBootImageObject(WqlConnectionManager connectionManager, string imageName, string sourceWim, string description, string version)
        {
            // Fills a new SMS_BootImagePackage with the given values, image index 1 and a fixed
            // flag value, saves it, and reads it back. Any failure is logged and reported and null
            // is returned instead of a throw.
            try
            {
                IResultObject newBootImage = connectionManager.CreateInstance("SMS_BootImagePackage");

                newBootImage["Name"].StringValue = imageName;
                newBootImage["Description"].StringValue = description;
                newBootImage["ImagePath"].StringValue = sourceWim;
                newBootImage["ImageIndex"].IntegerValue = 1;
                newBootImage["Version"].StringValue = version;

                newBootImage["PkgFlags"].IntegerValue = 1152;

                Log.Write(LogLevelEnum.Info, "Boot image object parameters");
                Log.Write(LogLevelEnum.Info, "Name:" + imageName);
                Log.Write(LogLevelEnum.Info, "Description:" + description);
                Log.Write(LogLevelEnum.Info, "Image path:" + sourceWim);
                Log.Write(LogLevelEnum.Info, "Version:" + version);
                Log.Write(LogLevelEnum.Info, "Saving boot image into SCCM.");

                // Put saves the instance to the server, and Get reloads it so properties the
                // server assigns, such as PackageID, can be read by the caller.
                newBootImage.Put();
                newBootImage.Get();


                return newBootImage;
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Info, "Failed to create boot image." + e.Message);
                OSDActivity.Write(string.Format("Failed to create boot image"));
                return null;
            }
        }

        /// <summary>
        /// Inject drivers from the SCCM driver catalog / driver CAB to boot image
        /// </summary>
        /// <param name="bootImage"></param>
        /// <param name="driversCI_IDList">The "CI_ID" is the column / key to get item from "SMS_Driver" WMI</param>
        public void AddDriversToBootImage(IResultObject bootImage, List<int> driversCI_IDList)
        {
            // Appends one SMS_Driver_Details entry per CI_ID to the image's ReferencedDrivers
            // array, keeping entries already there, then saves and reloads the image. Every
            // failure, including an empty list, is caught here and only logged, so the caller
            // cannot tell that no drivers were added.
            try
            {
                // The throw goes straight to this method's own catch, so an empty list ends with a
                // failure message and nothing saved.
                if (driversCI_IDList.Count == 0)
                {
                    Log.Write(LogLevelEnum.Info, "No drivers in list to be added to boot image.");
                    throw new Exception("No drivers in list to be added to boot image.");
                }

                // Get the collection to add to
                List<IResultObject> driverCollection = bootImage.GetArrayItems(@"ReferencedDrivers");

                // Each ID needs a server lookup for its SMS_Driver, because the entry needs the
                // driver's ContentSourcePath.
                foreach (int driverCI_ID in driversCI_IDList)
                {
                    // Get the SMS Driver Instance to add
                    IResultObject driver = _bootImageUtils.Connection.GetInstance("SMS_Driver.CI_ID=" + driverCI_ID.ToString());

                    // Get the Driver_Details embedded obj
                    IResultObject driverEmbeddedProperty = _bootImageUtils.Connection.CreateEmbeddedObjectInstance(@"SMS_Driver_Details");
                    // The entry is keyed by the driver's CI_ID; if one ID has no SMS_Driver, the
                    // failed read lands in the catch and the whole batch is left unsaved.
                    driverEmbeddedProperty["ID"].IntegerValue = driverCI_ID;
                    driverEmbeddedProperty["SourcePath"].StringValue = driver["ContentSourcePath"].StringValue;

                    // Add the Driver_Details embedded obj to the collection
                    driverCollection.Add(driverEmbeddedProperty);
                }

                // set the new drivers back to the boot image
                bootImage.SetArrayItems("ReferencedDrivers", driverCollection);

                // Save the modified boot image
                bootImage.Put();
                // The server keeps the new driver list only after Put; the Get reloads the object
                // with the saved state.
                bootImage.Get();
                Log.Write(LogLevelEnum.Info, "Drivers added to the boot image.");
                OSDActivity.Write(string.Format("Drivers added to the boot image."));
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Info, "An exception occurred: Drivers added to the boot image."+ e.Message);
                OSDActivity.Write(string.Format("Injecting drivers into boot image failed"));
            }
        }

        /// <summary>
        /// Returns at once when there are no images or no distribution points, so with zero points
        /// no step is counted for distribution.
        /// </summary>
        private void DeployPackage(List<BootImage> bootImageList, List<string> distributionPoints)
        {
            if(bootImageList == null || bootImageList.Count == 0 || distributionPoints == null || distributionPoints.Count == 0)
            {
                return;
            }

            // Restarts the 1-based distribution index; it goes up before each image, so the first
            // callback inside the loop reports image 1.
            _bootImagesDistributionIndex = 0;
            StatusChanged(OSDStatus.InProgress, OSDProgressStates.DistributingContent);

            SccmObjectInstallerTorritixExtensions sccmObjectInstaller = new SccmObjectInstallerTorritixExtensions(_bootImageUtils.Connection);

            foreach (BootImage bootImage in bootImageList)
            {
                _bootImagesDistributionIndex++;

                StatusChanged(OSDStatus.InProgress, OSDProgressStates.DistributingContent);
                Log.Write(LogLevelEnum.Verbose, "OSDEPL-DP01", "Distribute Package Content to distribution Points (if any selected); selected count = " + distributionPoints.Count.ToString());
                // The lookup filters by name and OS version, so an image built under a name that
                // no longer matches is not found and only an error is logged.
                IResultObject package = IntegrationKitUtilities.GetPackageByName(sccmObjectInstaller.Connection, bootImage.Name, IntegrationKitUtilities.PackageType.BootImage, bootImage.OSVersion.ToString());

                // The PropertyNames test passes for any non-null package, so a found package is
                // always distributed.
                if (package != null && Array.FindAll(package.PropertyNames, delegate (string s) { return s.Equals(PACKAGE_ID); }) != null)
                {
                    //Distribute
                    string pkgId = package[PACKAGE_ID].StringValue;
                    // The bool result is not read here; failures are already logged and reported
                    // as a status inside.
                    ManageandUpdatePackage(pkgId, bootImage.Name, distributionPoints);
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "OSDEPL-DP02", "Error in retrieving package ID");
                }
                
                // Counted once per image whether distribution worked or not, so progress keeps
                // moving past failed images.
                _stepCount++;

                StatusChanged(OSDStatus.InProgress, OSDProgressStates.DistributingContent);
            }
        }

        //update package content to newly added DP(s)
        private bool ManageandUpdatePackage(string PkgID, string uniquePackageName, List<string> distributionPoints)
        {
            // Assigns the package to the given points and then asks the server to update them. It
            // returns false when the update call returns null or any exception is thrown. The
            // caller guarantees a non-empty point list, which Aggregate needs.
            bool ok = true;
            string delimeter = ",";

            // The static field is overwritten on each call, so after a run it names only the last
            // image distributed.
            __PackageName = uniquePackageName;
            Log.Write(LogLevelEnum.Verbose, "OSDEPL-MUP01", string.Format("Update package ID: {0}", PkgID));

            try
            {
                // inform the user that we are about to deploy the content
                OSDActivity.Write(String.Format("Distributing the boot image package: {0}", uniquePackageName));
                DistributionPoint dp = new DistributionPoint(_bootImageUtils.Connection);
                // Assignment must come before the update call, which sends content to the points
                // now linked to the package.
                dp.AssignPackageToDistributionPoints(PkgID, distributionPoints);
                if(IntegrationKitUtilities.UpdateTheDP(_bootImageUtils.Connection, PkgID, IntegrationKitUtilities.PackageType.BootImage)==null)
                {
                    // The point names are joined with commas, e.g. ["DP1", "DP2"] gives "DP1,DP2".
                    Log.Write(LogLevelEnum.Info, "OSDEPL-MUP03", string.Format("Failed to update the distribution point for package: {0}", (distributionPoints.Aggregate((i, j) => i + delimeter + j))));
                    ok = false;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "OSDEPL-MUP04", String.Format("An exception occurred: {0}", ex.ToString()));
                ok = false;
            }


            if (ok)
            {
                Log.Write(LogLevelEnum.Info, "OSDEPL-MUP05", "Successfully distributed package content to distribution point(s)");
                OSDActivity.Write(String.Format("Successfully distributed Package Content to Distribution Point(s): {0}", (distributionPoints.Aggregate((i, j) => i + delimeter + j))));
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "OSDEPL-MUP06", "Failed to distributed package content to distribution point(s)");
                OSDActivity.Write(String.Format("Failed to distribute Package Content to Distribution Point(s): {0}", uniquePackageName));
                // The default progress state is sent with the Error status, since this failure
                // belongs to no single phase.
                StatusChanged(OSDStatus.Error, default(OSDProgressStates));
            }
            return ok;
        }

        /// <summary>
        /// Recursively deletes the folder named bootImagePackageName under destinationPath, e.g.
        /// "D:\Pkgs" and "Model1" give "D:\Pkgs\Model1". An empty name or path leaves the full path
        /// empty and nothing is deleted; a missing folder or any other failure is only logged.
        /// </summary>
        public void DeleteLocalPackages(string destinationPath, string bootImagePackageName)
        { 
            string fullTsFolderPath = string.Empty;
            try
            {
                string pkgFolderPath = string.Empty;
                // The path is used only when a name is given and the _osdImport field is set,
                // which it is from construction.
                if (!string.IsNullOrEmpty(bootImagePackageName) && _osdImport != null)
                {
                    pkgFolderPath = destinationPath;
                }

                if (!string.IsNullOrEmpty(pkgFolderPath))
                {
                    fullTsFolderPath = Path.Combine(pkgFolderPath, bootImagePackageName);
                }

                if (!string.IsNullOrEmpty(fullTsFolderPath))
                {
                    Directory.Delete(fullTsFolderPath, true);  // clean up after the namesake driver CAB extracted content (e.g. Latitude E6420.CAB)
                }
            }
            catch (Exception)
            {
                Log.Write(LogLevelEnum.Verbose, "OSDEPL-DLP01", "Local package deletion failed {0} ", fullTsFolderPath);
            }
        }

        /// <summary>
        ///     Use BeginInvoke to startup a separate thread to run the task (basically create the Boot Image)
        ///     Poll the status of the task so we can report back to the UI and the logging mechanism
        /// </summary>
        /// <param name="sccmObjectInstaller"></param>
        /// <param name="bootImagePackageXml"></param>
        /// <param name="bootImage"></param>
        private void CreateBootImage(SccmObjectInstallerTorritixExtensions sccmObjectInstaller, XmlDocument bootImagePackageXml, BootImage bootImage, ZipFile winPEZip)
        {
            // Runs CreateBootWim on another thread and polls it so progress messages reach the
            // activity log while the build runs. On success it optionally copies the ZIP tools
            // into the image's WIM; on failure it throws, which CreatePackage catches per image.
            Log.Write(LogLevelEnum.Verbose, "OSDEPL-CBJ01", "Create boot image");
            // A missing node gives a null packageNode, which is then passed on to the name lookup
            // and the WIM build.
            XmlNode packageNode = bootImagePackageXml.SelectSingleNode(PACKAGE_NODE);
            string Name = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.GetXmlNodeValue(packageNode, PACKAGE_NAME);


            SccmLoggerDelegate del = new SccmLoggerDelegate(_bootImageUtils.CreateBootWim);
            
            Log.Write(LogLevelEnum.Verbose, "OSDEPL-CBJ02", string.Format("Boot image: {0} ", Name));
            // Any existing WIM is looked up first and handed to the build.
            FileInfo exitingBootImageFile = sccmObjectInstaller.GetExistingBootWim(packageNode);

            // BeginInvoke on a delegate is the asynchronous delegate pattern of the .NET
            // Framework; the IAsyncResult is what the loop below polls and what EndInvoke later
            // needs.
            IAsyncResult result = del.BeginInvoke(sccmObjectInstaller, packageNode, exitingBootImageFile, null, null);

            // Each pass only writes a message when the installer reports a changed one, and errors
            // reading it are logged without stopping the wait.
            while (!result.IsCompleted)
            {
                #region log the progress
                string logMessage = string.Empty;
                try
                {
                    logMessage = sccmObjectInstaller.GetMostRecentProgressLogMessageIfChanged();
                }
                catch (Exception xcp)
                {
                    Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ03", string.Format("An exception occurred: {0}", xcp.Message));
                    if (xcp.InnerException != null)
                    {
                        Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ03", xcp.InnerException.Message);
                    }
                }
                if (!string.IsNullOrEmpty(logMessage))
                {
                    OSDActivity.Write(logMessage);
                }
                #endregion
                // The 10 ms sleep keeps the wait loop from spinning a core while the build runs.
                Thread.Sleep(10);
            }

            #region Capture the last log message
            // One more read after completion catches a message written between the last poll and
            // the end of the build.
            string lastLogMessage = string.Empty;
            try
            {
                lastLogMessage = sccmObjectInstaller.GetMostRecentProgressLogMessageIfChanged();
            }
            catch (Exception xcp)
            {
                Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ04", string.Format("An exception occurred: {0}", xcp.Message));
                if (xcp.InnerException != null)
                {
                    Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ04", string.Format("An exception occurred: {0}", xcp.InnerException.Message));
                }
            }
            if (!string.IsNullOrEmpty(lastLogMessage))
            {
                OSDActivity.Write(lastLogMessage);
            }
            #endregion

            // EndInvoke returns the build's Message, and an exception thrown inside CreateBootWim
            // would be thrown again here.
            if (del.EndInvoke(result).IsSuccess)
            {
                string message = string.Format("Successfully created WinPE boot image: {0}", Name);
                Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ05", message);
                OSDActivity.Write(message);

                // deploy ZIP content to boot image:
                if (winPEZip != null)
                {
                    // A new temp folder is used as the mount point for the package's WIM.
                    string mountWimFolderPath = _cabUtils.CreateTempDirectory();
                    // When the mount fails, the copy is skipped and only logged, and the image
                    // still counts as created.
                    if (sccmObjectInstaller.MountWim(bootImage.PkgPath, mountWimFolderPath))
                    {
                        if (sccmObjectInstaller.CopyFilesToMountedWim(mountWimFolderPath, winPEZip))
                        {
                            Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ06", "Successfully extracted contents to WIM");
                            // Passing true keeps the copied files in the WIM when it is unmounted.
                            sccmObjectInstaller.UnMountWim(mountWimFolderPath, true);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ07", "Unsuccessful attempt to extract ZIP tools to wim. Unmount without changes");
                            // Passing false unmounts and throws away any partial changes, leaving
                            // the WIM as it was built.
                            sccmObjectInstaller.UnMountWim(mountWimFolderPath, false);
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ08", "Unable to mount WIM to copy ZIP tools");
                    }
                }   // ^-- END IF - is there a zip file to validate
            }   // ^-- END IF - Create Boot Image completed successfully
            else
            {
                string message = string.Format("Failed to create WIM: {0}", Name);
                Log.Write(LogLevelEnum.Info, "OSDEPL-CBJ09", message);
                // The throw skips the refresh, the driver injection and the final step count for
                // this image in CreatePackage.
                throw new Exception(message);
            }// ^-- END ELSE - Create Boot Image failed.
        }// ^-- END Method - CreateBootImage
    }
}
