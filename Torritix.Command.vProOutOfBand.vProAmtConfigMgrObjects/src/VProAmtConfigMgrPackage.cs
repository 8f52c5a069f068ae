using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Torritix.CommonFramework.Logging;
using Torritix.Common.ConfigMgrEnvironment;
using ServiceContracts.Sccm;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    /// <summary>
    /// The class to create, delete, and get information about vPro AMT configuration packages that exist in ConfigMgr.
    /// </summary>
    ///
    public class VProAmtConfigMgrPackage : IVProAmtConfigMgrPackage
    {
        private AdminToolkit.ServiceFactory _serviceFactory;

        private AdminToolkit.ServiceFactory ServiceFactory
        {
            get
            {
                // The factory is created on first use and reused for the lifetime of this
                // instance.
                if (_serviceFactory == null)
                {
                    _serviceFactory = new AdminToolkit.ServiceFactory();
                }

                return _serviceFactory;
            }
        }

        private ISccmService _configMgrService;

        private ISccmService ConfigMgrService
        {
            get
            {
                // The service is created once per instance through the factory and reused for
                // every ConfigMgr call.
                if (_configMgrService == null)
                {
                    _configMgrService = ServiceFactory.CreateSccmService();
                }

                return _configMgrService;
            }
        }

        private VProAmtConfigMgrObjectNames _vProAmtConfigMgrObjectNames = null;

        private VProAmtConfigMgrObjectNames VProAmtConfigMgrObjectNames
        {
            get
            {
                if (_vProAmtConfigMgrObjectNames == null)
                {
                    _vProAmtConfigMgrObjectNames = new VProAmtConfigMgrObjectNames();
                }

                return _vProAmtConfigMgrObjectNames;
            }
        }

        private VProAmtConfigMgrObjectUtilities _vProAmtConfigMgrObjectUtilities = null;

        private VProAmtConfigMgrObjectUtilities VProAmtConfigMgrObjectUtilities
        {
            get
            {
                if (_vProAmtConfigMgrObjectUtilities == null)
                {
                    _vProAmtConfigMgrObjectUtilities = new VProAmtConfigMgrObjectUtilities();
                }

                return _vProAmtConfigMgrObjectUtilities;
            }
        }

        /// <summary>
        /// Checks if any packages exist in ConfigMgr that conform to the following package naming convention: vPro-AMT EMAConfig Package-[version].
        /// If any exist, the function returns true. If none exist, the function returns false.
        /// </summary>
        /// <returns></returns>
        ///
        public bool DoAnyVProAmtPackagesExist()
        {
            try
            {
                List<string> packageNames;

                if (ConfigMgrService.GetListOfPackagesByNameStartsWithSubstring(
                    VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                    "vPro-AMT EMAConfig Package",
                    out packageNames) != SccmReturnCodes.Success)
                {
                    string errMsg = "Failed to get list of package names starting with the following string: vPro-AMT EMAConfig Package";

                    Log.Write(LogLevelEnum.Error, "VPACMP-DAVAPE01", "Error: " + errMsg);
                    throw new GetPackageListException(errMsg);
                }

                // An empty list returns false without applying the naming-convention check.
                if (packageNames.Count == 0)
                {
                    Log.Write(LogLevelEnum.Info, "VPACMP-DAVAPE02", "No applicable \"vPro-AMT EMAConfig Package\" packages exist.");

                    return false;
                }

                // Names only have to start with the base name to be listed. This check filters out
                // names that do not fully follow the "base-version" form.
                if (VProAmtConfigMgrObjectNames.DoAnyNamesMeetVProAmtObjectsNamingConvention(packageNames, "vPro-AMT EMAConfig Package") == true)
                {
                    Log.Write(LogLevelEnum.Info, "VPACMP-DAVAPE03", "One or more applicable \"vPro-AMT EMAConfig Package\" packages exist.");

                    return true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "VPACMP-DAVAPE04", "No applicable \"vPro-AMT EMAConfig Package\" packages exist.");

                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-DAVAPE05", "Exception encountered while trying to check if any packages exist.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMP-DAVAPE05");
                throw;
            }
        }

        /// <summary>
        /// Checks for the existence of a package of the specified version in ConfigMgr.
        /// Returns true if the package exists.
        /// Returns false if the package does not exist.
        /// The package must conform to the vPro AMT package naming convention: vPro-AMT EMAConfig Package-[version]
        /// </summary>
        /// <param name="packageVersion"></param>
        /// <returns></returns>
        ///
        public bool DoesVProAmtPackageExist(int packageVersion)
        {
            string packageName = VProAmtConfigMgrObjectNames.ConstructVProObjectName("vPro-AMT EMAConfig Package", packageVersion);
            return DoesPackageExist(packageName);
        }

        /// <summary>
        /// Gets the highest version of a vPro AMT package
        /// Returns false if no packages exist.
        /// </summary>
        /// <param name="packageVersion"></param>
        /// <returns></returns>
        ///
        public bool GetHighestVersionOfVProAmtPackage(out int packageVersion)
        {
            // The out value stays 0 when false is returned or an exception is thrown.
            packageVersion = 0;

            try
            {
                if (DoAnyVProAmtPackagesExist() == false)
                {
                    Log.Write(LogLevelEnum.Info, "VPACMP-GHVOVAP01", "No applicable packages exist.");

                    return false;
                }

                string emaConfigPackageName;
                int highestVersion;

                // The boolean result is not checked here. The call above has already reported that
                // at least one conforming package exists.
                GetNameAndVersionOfHighestLabeledPackage(out emaConfigPackageName, out highestVersion);

                packageVersion = highestVersion;

                Log.Write(LogLevelEnum.Info, "VPACMP-GHVOVAP02", "Highest version of packages is " + string.Format("{0}.", packageVersion));

                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-GHVOVAP03", "Exception encountered while trying to get the version of the package with the highest version label.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMP-GHVOVAP03");
                throw;
            }
        }

        /// <summary>
        /// Gets the Intel EMAConfig version of the most recent EMAConfig package in ConfigMgr (i.e., the EMAConfig package with the highest version label).
        /// Returns false if no vPro AMT packages exist.
        /// </summary>
        /// <param name="fileVersion"></param>
        /// <returns></returns>
        ///
        public bool GetVersionOfMostRecentEMAConfigExeFile(out Version fileVersion)
        {
            // fileVersion stays as the default Version when false is returned or an exception is
            // thrown.
            fileVersion = new Version();

            try
            {
                if (DoAnyVProAmtPackagesExist() == false)
                {
                    Log.Write(LogLevelEnum.Info, "VPACMP-GVOMREEF01", "No applicable EMAConfig packages exist.");

                    return false;
                }

                string emaConfigPackageName;
                int highestVersion;

                // The boolean result is not checked here. The call above has already reported that
                // at least one conforming package exists.
                GetNameAndVersionOfHighestLabeledPackage(out emaConfigPackageName, out highestVersion);

                fileVersion = GetVersionOfEMAConfigExeFileOfPackage(emaConfigPackageName);

                Log.Write(LogLevelEnum.Info, "VPACMP-GVOMREEF02", "Version of most recent EMAConfigTool.exe file is " + string.Format("{0}", fileVersion));

                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-GVOMREEF03", "Exception encountered while trying to get the version of the EMAConfig file of the highest labeled ACUConfig package.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMP-GVOMREEF03");
                throw;
            }
        }

        /// <summary>
        /// Gets the version of the Intel EMAConfig EXE file carried by the application.
        /// </summary>
        /// <returns></returns>
        ///
        public Version GetVersionOfEMAConfigExeFileCarriedByApp()
        {
            try
            {
                string emaConfigFilePath = Path.Combine(VProAmtConfigMgrObjectUtilities.GetSupportFilesDirectoryName(), "EMAConfigTool.exe");

                // If the file is missing, the exception thrown here is also logged and rethrown by
                // the catch block below.
                if (File.Exists(emaConfigFilePath) == false)
                {
                    string errMsg = "Following file was not found: " + emaConfigFilePath;

                    Log.Write(LogLevelEnum.Error, "VPACMP-GVOEEFCBA01", "Error: " + errMsg);
                    throw new FileNotFoundException(errMsg, emaConfigFilePath);
                }

                // new Version throws if ProductVersion is null or not in a dotted numeric form
                // such as "1.2.3". That exception is logged and rethrown below.
                var emaConfigFileVersion = new Version(FileVersionInfo.GetVersionInfo(emaConfigFilePath).ProductVersion);

                Log.Write(LogLevelEnum.Info, "VPACMP-GVOEEFCBA02", string.Format("Version of EMAConfigTool.exe file carried by the application is {0}", emaConfigFileVersion));

                return emaConfigFileVersion;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-GVOEEFCBA03", "Exception encountered while trying to get the product version of the EMAConfig file carried by the application.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMP-GVOEEFCBA03");
                throw;
            }
        }

        /// <summary>
        /// Constructs a vPro AMT configuration package name from an integer version number.
        /// </summary>
        /// <param name="packageVersion"></param>
        /// <returns></returns>
        ///
        public string ConstructVProAmtPackageName(int packageVersion)
        {
            string baseName = "vPro-AMT EMAConfig Package";
            return VProAmtConfigMgrObjectNames.ConstructVProObjectName(baseName, packageVersion);
        }

        /// <summary>
        /// Creates a package in ConfigMgr with the specified package version. If the package already exists, an exception is thrown.
        /// Before calling this function, you should check to make sure the package does not exist.
        /// </summary>
        /// <param name="packageVersion"></param>
        /// <param name="intelEMAConfigToolVersion"></param>
        /// <param name="useEMAConfigExeFileCarriedByApp"></param>
        /// <param name="emaConfigExeFilePath"></param>
        ///
        public void CreateVProAmtPackage(
            int packageVersion,
            Version intelEMAConfigToolVersion,
            bool useEMAConfigExeFileCarriedByApp,
            string emaConfigExeFilePath = null)
        {
            bool creationSucceeded = false;
            string packageName = string.Empty;

            try
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-CVAP01", "Creating EMAConfig package in ConfigMgr.");

                ValidateCreateVProAmtPackageArguments(
                    packageVersion,
                    intelEMAConfigToolVersion,
                    useEMAConfigExeFileCarriedByApp,
                    emaConfigExeFilePath);

                // From this point on, packageName is not empty, so the finally block will attempt
                // to delete the package and its source directory under this name.
                packageName = VProAmtConfigMgrObjectNames.ConstructVProObjectName("vPro-AMT EMAConfig Package", packageVersion);

                // Creating a package that already exists is treated as an error rather than being
                // skipped.
                if (DoesPackageExist(packageName) == true)
                {
                    string errMsg = "The following EMAConfig package already exists in ConfigMgr: " + packageName;

                    Log.Write(LogLevelEnum.Error, "VPACMP-CVAP02", "Error: " + errMsg);

                    // The existing package was not created here, so it must not be cleaned up
                    packageName = string.Empty;
                    throw new CreatePackageException(errMsg);
                }

                // Setup the package data to create the package.
                //
                SccmPackageData packageData = SetupPackageData(packageName, packageVersion, intelEMAConfigToolVersion);

                // Copy the package files to the package source directory referenced by the package data.
                //
                CopyPackageFiles(packageData.PackageSourcePath, useEMAConfigExeFileCarriedByApp, emaConfigExeFilePath);

                // The package files are copied before the ConfigMgr package is created. A failure
                // here can therefore leave files in the source directory, and the finally block
                // removes them.
                if (ConfigMgrService.CreatePackage(packageData) != SccmReturnCodes.Success)
                {
                    string errMsg = "The ConfigMgr service layer failed to create the EMAConfig package '" + packageName + "'";

                    Log.Write(LogLevelEnum.Error, "VPACMP-CVAP03", "Error: " + errMsg);

                    packageData.ServerPassword.Dispose();
                    throw new CreatePackageException(errMsg);
                }

                // Create and put the new vPro AMT configuration package in a subfolder below the vPro AMT configuration deployment package folder.
                //
                CreatePackageFolderAndPutInPackage(packageName);

                packageData.ServerPassword.Dispose();

                // This flag is set only as the last step. Any exception thrown earlier in the try
                // block leaves it false, so the finally block undoes the partial work.
                creationSucceeded = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-CVAP04", "Error encountered while trying to create EMAConfig package in ConfigMgr.");
                Log.Write(LogLevelEnum.Error, ex, "VPACMP-CVAP04");
                throw;
            }
            finally
            {
                // Cleanup runs whenever the flag was not set, including after the exception has
                // been logged and rethrown. If validation fails, packageName is still empty, and
                // the cleanup method returns at once.
                if (!creationSucceeded)
                {
                    // If we couldn't successfully complete package creation, undo whatever we did in the ConfigMgr server.
                    CleanUpAfterFailedAttemptToCreatePackage(packageName);
                }
            }
        }

        /// <summary>
        /// This function performs some validations on the arguments passed in to the CreateVProAmtPackage function.
        /// If any validation fails, an exception is thrown.
        /// </summary>
        /// <param name="packageVersion"></param>
        /// <param name="intelEMAConfigToolVersion"></param>
        /// <param name="useEMAConfigExeFileCarriedByApp"></param>
        /// <param name="emaConfigExeFilePath"></param>
        ///
        private void ValidateCreateVProAmtPackageArguments(
            int packageVersion,
            Version intelEMAConfigToolVersion,
            bool useEMAConfigExeFileCarriedByApp,
            string emaConfigExeFilePath)
        {
            // Package versions start at 1. Zero and negative values are rejected.
            if (packageVersion < 1)
            {
                string errMsg = "Argument value must be greater than or equal to 1. " + string.Format("Value is {0}", packageVersion);

                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA01", "Error: " + errMsg);
                throw new ArgumentOutOfRangeException("packageVersion", errMsg);
            }

            if (intelEMAConfigToolVersion == null)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA02", "Error: The \"intelEMAConfigToolVersion\" input argument is null.");
                throw new ArgumentNullException("intelEMAConfigToolVersion");
            }

            // When the bundled executable is used, the caller's path is ignored, so it is not
            // checked.
            if (useEMAConfigExeFileCarriedByApp == true)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(emaConfigExeFilePath))
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA03", "Error: The \"emaConfigExeFilePath\" input argument is null or white space.");
                throw new ArgumentNullException("emaConfigExeFilePath");
            }

            // The argument is a directory that must contain EMAConfigTool.exe. It is not the path
            // of the file itself.
            if (Directory.Exists(emaConfigExeFilePath) == false)
            {
                string errMsg = "The following directory does not exist: " + emaConfigExeFilePath;

                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA04", "Error: " + errMsg);
                throw new ArgumentException(errMsg, "emaConfigExeFilePath");
            }

            if (File.Exists(Path.Combine(emaConfigExeFilePath, "EMAConfigTool.exe")) == false)
            {
                string errMsg = "An EMAConfigTool.exe file does not exist in the following directory: " + emaConfigExeFilePath;

                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA05", "Error: " + errMsg);
                throw new ArgumentException(errMsg, "emaConfigExeFilePath");
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether a package of the specified name exists in ConfigMgr.
        /// </summary>
        /// <param name="packageName"></param>
        /// <returns></returns>
        ///
        private bool DoesPackageExist(string packageName)
        {
            SccmPackageData testingPackageData = new SccmPackageData
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                PackageName = packageName
            };
            bool packageExists = ConfigMgrService.DoesPackageExist(testingPackageData);
            testingPackageData.ServerPassword.Dispose();

            return packageExists;
        }

        /// <summary>
        /// This function gets the name and version of the package that has the highest version in its name that conforms to the vPro AMT naming conventions.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        ///
        private bool GetNameAndVersionOfHighestLabeledPackage(out string name, out int version)
        {
            name = string.Empty;
            version = 0;

            // Throws an exception if the request to get the list of package names fails.
            //
            List<string> packageNames;

            // This repeats the listing already done by DoAnyVProAmtPackagesExist, so the server is
            // queried a second time.
            if (ConfigMgrService.GetListOfPackagesByNameStartsWithSubstring(
                VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                "vPro-AMT EMAConfig Package",
                out packageNames) != SccmReturnCodes.Success)
            {
                string errMsg = "Failed to get list of package names starting with the following string: vPro-AMT EMAConfig Package";

                Log.Write(LogLevelEnum.Info, "VPACMP-GNOHLP01", "Error: " + errMsg);
                throw new GetPackageListException(errMsg);
            }

            // Return false if there are no packages.
            //
            if (packageNames.Count == 0)
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-GNOHLP02", "No applicable \"vPro-AMT EMAConfig Package\" packages exist.");

                return false;
            }

            // Which package names in the list conform to the vPro AMT package naming convention?
            //
            List<string> conformingPackageNames = VProAmtConfigMgrObjectNames.GetListOfNamesThatMeetVProAmtObjectsNamingConvention(
                packageNames,
                "vPro-AMT EMAConfig Package");

            // Return false if there are no packages that conform to the package naming convention.
            //
            if (conformingPackageNames.Count == 0)
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-GNOHLP03", "No applicable \"vPro-AMT EMAConfig Package\" packages exist.");

                return false;
            }

            string highestVersionPackageName = string.Empty;
            int highestVersion = 0;

            // Find the package name that has the highest version number in its name.
            //
            foreach (string conformingName in conformingPackageNames)
            {
                // For example, "vPro-AMT EMAConfig Package-3" would give 3, assuming the helper
                // parses the suffix after the base name.
                int version_ = VProAmtConfigMgrObjectNames.ParseVersionNumberOutOfVProAmtObjectName(
                    conformingName,
                    "vPro-AMT EMAConfig Package");

                // The comparison is strict, so when two names give the same number the first one
                // in the list is kept. A version of 0 or below is never chosen, and in that case
                // the name stays empty.
                if (version_ > highestVersion)
                {
                    highestVersionPackageName = conformingName;
                    highestVersion = version_;
                }
            }

            name = highestVersionPackageName;
            version = highestVersion;

            Log.Write(LogLevelEnum.Info, "VPACMP-GNOHLP04", "The name and version of the highest labeled package are: " + string.Format("{0}, {1}", name, version));

            return true;
        }

        /// <summary>
        /// Gets the version of the Intel EMAConfig EXE file carried by the specified package.
        /// </summary>
        /// <param name="packageName"></param>
        /// <returns></returns>
        ///
        private Version GetVersionOfEMAConfigExeFileOfPackage(string packageName)
        {
            SccmPackageObjectData packageObjectData;

            if (ConfigMgrService.GetPackageData(
                VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                packageName,
                out packageObjectData) != SccmReturnCodes.Success)
            {
                string errMsg = "Failed to get the package object data for the package with the following name: " + packageName;

                Log.Write(LogLevelEnum.Info, "VPACMP-GVOEEFOP1", "Error: " + errMsg);
                throw new GetPackageDataException(errMsg);
            }

            string emaConfigFilePath = Path.Combine(packageObjectData.PkgSourcePath, "EMAConfigTool.exe");

            // The file is looked for in the package's source path as ConfigMgr reports it, not in
            // the application's support directory.
            if (File.Exists(emaConfigFilePath) == false)
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-GVOEEFOP2", "Error: Following file does not exist: " + emaConfigFilePath);
                throw new FileNotFoundException("EMAConfigTool.exe file not found for package \"" + packageName + "\"", emaConfigFilePath);
            }

            // new Version throws if ProductVersion is null or not in a dotted numeric form. The
            // exception goes to the caller.
            return new Version(FileVersionInfo.GetVersionInfo(emaConfigFilePath).ProductVersion);
        }

        /// <summary>
        /// Sets up the package data that will be used to create a vPro AMT package.
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="packageVersion"></param>
        /// <param name="intelEMAConfigToolVersion"></param>
        /// <returns></returns>
        ///
        private SccmPackageData SetupPackageData(string packageName, int packageVersion, Version intelEMAConfigToolVersion)
        {
            SccmPackageData packageData = new SccmPackageData
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                PackageName = packageName,
                PackageVersion = string.Format("{0}.0.0", packageVersion),
                PackageDescription = string.Format("Package used to execute EMAConfigTool for AMT client discovery.", intelEMAConfigToolVersion.ToString(3)),
                PackageSourcePath = GetPackageSourcePath(packageName),
                DoCreateProgram = true
            };

            // If the "do create program" flag is true, set up the data for the package's program.
            //
            if (packageData.DoCreateProgram == true)
            {
                packageData.ProgramName = "vPro-AMT ACUConfig Package Program";
                packageData.ProgramDescription = "Program used to distribute the ACUConfig executable required by AMT client discovery and configuration.";
                packageData.ProgramCommandLine = "EMAConfigTool.exe /?";
                packageData.ProgramDiskSpace = "20";
                packageData.ProgramDiskSpaceUnit = "MB";
                packageData.ProgramDuration = "120";
            }

            return packageData;
        }

        /// <summary>
        /// Gets the package source path for a vPro AMT package of the specified name.
        /// </summary>
        /// <param name="packageName"></param>
        /// <returns></returns>
        ///
        private string GetPackageSourcePath(string packageName)
        {
            string smsUncShare;

            if (ConfigMgrService.GetSmsUncShare(VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(), out smsUncShare) != SccmReturnCodes.Success)
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-GPSP01", "Error: Failed to get SMS UNC share.");
                throw new GetSmsUncShareException("Failed to get SMS UNC share.");
            }

            // An empty share would make the combined path relative, which would place package
            // files under the current directory. An empty share is therefore rejected.
            if (string.IsNullOrWhiteSpace(smsUncShare))
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-GPSP02", "Error: SMS UNC share value is null or white space.");
                throw new GetSmsUncShareException("SMS UNC share value is null or white space.");
            }

            // The share root and the fixed subpath are joined with the package name. For example,
            // "\\srv\SMS_X" and "…Package-2" give
            // "\\srv\SMS_X\OSD\lib\Packages\Deployment\Torritix\Client\…Package-2".
            return Path.Combine(smsUncShare, @"OSD\lib\Packages\Deployment\Torritix\Client", packageName);
        }

        /// <summary>
        /// Copies package files to the destination directory.
        /// The source directory where the files will be copied from depends on the values of the "useEMAConfigExeFileCarriedByApp"
        /// and "emaConfigExeFilePath" parameters.
        /// </summary>
        /// <param name="destFilePath"></param>
        /// <param name="useEMAConfigExeFileCarriedByApp"></param>
        /// <param name="emaConfigExeFilePath"></param>
        ///
        private void CopyPackageFiles(
            string destFilePath,
            bool useEMAConfigExeFileCarriedByApp,
            string emaConfigExeFilePath)
        {
            // Create the destination directory if it doesn't exist.
            //
            if (!Directory.Exists(destFilePath))
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-CPF01", "Creating directory '{0}'", destFilePath);
                // CreateDirectory also creates any missing parent directories under the share.
                Directory.CreateDirectory(destFilePath);
            }

            // Set the source file path to the file path where the EXE file carried by the application is, if the
            // "useEMAConfigExeFileCarriedByApp" is true. Otherwise, set the source file path to the value of the "emaConfigExeFilePath" parameter.
            //
            string sourceFilePath = useEMAConfigExeFileCarriedByApp == true ? VProAmtConfigMgrObjectUtilities.GetSupportFilesDirectoryName() : emaConfigExeFilePath;

            Log.Write(LogLevelEnum.Info, "VPACMP-CPF02",
                "Copying package file from '" + sourceFilePath + "' to '" + destFilePath + "'");

            string sourceEMAConfigFile = Path.Combine(sourceFilePath, "EMAConfigTool.exe");
            string destEMAConfigFile = Path.Combine(destFilePath, "EMAConfigTool.exe");

            // The overwrite flag is true, so a file left behind by an earlier partial attempt does
            // not make the copy fail.
            File.Copy(sourceEMAConfigFile, destEMAConfigFile, true);
        }

        /// <summary>
        /// If the file and/or directory does not exist, this function simply returns.
        /// </summary>
        /// <param name="path"></param>
        ///
        private static void DeletePackageFilesAndDirectory(string path)
        {
            // Delete EMAConfigTool.exe file that the application carries with it, if it exists.
            //
            string acuConfigFile = Path.Combine(path, "EMAConfigTool.exe");
            // If the file is missing, this step does nothing. That lets cleanup run whatever stage
            // creation failed at.
            if (File.Exists(acuConfigFile))
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-DPFAD01", "Deleting 'EMAConfigTool.exe' file from directory '" + path + "'");
                File.Delete(acuConfigFile);
            }

            // Delete package directory if it exists and not other files exist in it.
            //
            if (Directory.Exists(path))
            {
                // The directory is removed only when it has no files left. Directory.Delete
                // without the recursive flag would throw on a non-empty directory.
                if (Directory.GetFiles(path).Length == 0)
                {
                    Log.Write(LogLevelEnum.Info, "VPACMP-DPFAD02", "Deleting directory '" + path + "'");
                    Directory.Delete(path);
                }
            }
        }

        /// <summary>
        /// Deletes the package specified by the package name. If the package does not exist, no attempt is made to delete the package.
        /// </summary>
        /// <param name="packageName"></param>
        ///
        private void DeletePackage(string packageName)
        {
            // If the package is absent, the method returns without error. This lets cleanup run
            // even when creation never reached ConfigMgr.
            if (DoesPackageExist(packageName) == false)
            {
                Log.Write(LogLevelEnum.Info, "VPACMP-DP01", "Package '" + packageName + "' does not exist." + "No need to attempt to delete it.");
                return;
            }

            if (ConfigMgrService.DeletePackage(packageName, VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData()) != SccmReturnCodes.Success)
            {
                string errMsg = "The ConfigMgr service layer failed to delete the package '" + packageName + "'";

                Log.Write(LogLevelEnum.Error, "VPACMP-DP02", "Error: " + errMsg);
                throw new DeletePackageException(errMsg);
            }
        }

        /// <summary>
        /// Since the function that failed had to: create package files/folders on the ConfigMgr server
        /// and in ConfigMgr itself, this function undoes both of those actions. (It is called after an exception has been thrown.)
        /// </summary>
        /// <param name="packageName"></param>
        ///
        private void CleanUpAfterFailedAttemptToCreatePackage(string packageName)
        {
            // An empty name means creation failed before the package name was built, so there is
            // nothing to undo.
            if (string.IsNullOrEmpty(packageName))
            {
                return;
            }

            // Delete the package that was created by the failing function. This deletes the "package" in the ConfigMgr database, not the package files.  
            // No attempt is made to delete a package that does not exist.
            //
            DeletePackage(packageName);

            // Delete the package files and package directory, if in fact the package failed after the package directory and files were created.
            //
            DeletePackageFilesAndDirectory(GetPackageSourcePath(packageName));
        }

        /// <summary>
        /// Creates a "Torritix vPro-AMT EMA Deployment" subfolder in the package object folder, if it doesn't exist, and moves the specified
        /// vPro AMT configuration package to that folder.
        /// </summary>
        /// <param name="packageName"></param>
        ///
        private void CreatePackageFolderAndPutInPackage(string packageName)
        {
            // Use this object to specify the server name, user name and password.
            SccmServerData testServerData = VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData();

            Log.Write(LogLevelEnum.Info, "VPACMP-CPFAPIP01", "Creating the Torritix package folder 'Torritix vPro-AMT EMA Deployment' in ConfigMgr.");

            // This call is made on every package creation, including when the folder may already
            // exist.
            if (ConfigMgrService.CreateObjectTypeRootFolder(
                "Torritix vPro-AMT EMA Deployment",
                ObjectContainerType.Package,
                testServerData) != SccmReturnCodes.Success)
            {
                string errMsg = "The ConfigMgr service layer failed to create the Torritix package folder 'Torritix vPro-AMT EMA Deployment'";

                Log.Write(LogLevelEnum.Error, "VPACMP-CPFAPIP02", "Error: " + errMsg);
                throw new CreatePackageException(errMsg);
            }

            Log.Write(LogLevelEnum.Info, "VPACMP-CPFAPIP03", "Putting package into the Torritix package folder.");

            // This assumes the package was created by the earlier CreatePackage call under the
            // same name.
            if (ConfigMgrService.PutPackageInPackageFolder("Torritix vPro-AMT EMA Deployment", packageName, testServerData) != SccmReturnCodes.Success)
            {
                string errMsg = "The ConfigMgr service layer failed to put the package '"
                    + packageName + "' into the Torritix package folder 'Torritix vPro-AMT EMA Deployment'";

                Log.Write(LogLevelEnum.Error, "VPACMP-CPFAPIP04", "Error: " + errMsg);
                throw new CreatePackageException(errMsg);
            }
        }
    }
}
