/*
 * Creates a vPro AMT EMA package in ConfigMgr and removes the pieces again when creation fails.
 * CreateVProAmtPackage validates its arguments, deletes any package of the same name together with
 * its source files, builds the package and program data, copies the agent files into a folder
 * under the SMS UNC share, asks the ConfigMgr service to create the package, and finally puts it
 * into a fixed root package folder. If any step after validation throws, the finally block deletes
 * the package and its copied files. The service, naming and utility helpers are created lazily on
 * first use and reused for the life of the instance.
 */
namespace Torritix.Command.vProOutOfBand.vProAmtConfigMgrObjects
{
    using AdminToolkit;
    using Torritix.CommonFramework.Logging;
    using Torritix.Common.ConfigMgrEnvironment;
    using ServiceContracts.Sccm;
    using ServiceContracts.Security;
    using System;
    using System.IO;

    /// <summary>
    /// This is the public interface class of this component. It supplies methods to manage the creation of vPro AMT EMA package in ConfigMgr.
    /// </summary>
    public class VProAmtConfigMgrEMAPackage
    {
        /// <summary>
        /// Backing fields for the lazy properties below; each stays null until its property is
        /// first read.
        /// </summary>
        private ServiceFactory _serviceFactory;
        private ISccmService _configMgrService;
        private VProAmtConfigMgrObjectNames _vProAmtConfigMgrObjectNames;
        private VProAmtConfigMgrObjectUtilities _vProAmtConfigMgrObjectUtilities;

        private ServiceFactory ServiceFactory
        {
            get
            {
                if (this._serviceFactory == null)
                {
                    this._serviceFactory = new ServiceFactory();
                }

                return this._serviceFactory;
            }
        }

        private ISccmService ConfigMgrService
        {
            get
            {
                if (this._configMgrService == null)
                {
                    // Reading this property also builds the factory on first use, so a single
                    // factory serves every service call made by this instance.
                    this._configMgrService = this.ServiceFactory.CreateSccmService();
                }

                return this._configMgrService;
            }
        }

        private VProAmtConfigMgrObjectNames VProAmtConfigMgrObjectNames
        {
            get
            {
                if (this._vProAmtConfigMgrObjectNames == null)
                {
                    this._vProAmtConfigMgrObjectNames = new VProAmtConfigMgrObjectNames();
                }

                return this._vProAmtConfigMgrObjectNames;
            }
        }

        private VProAmtConfigMgrObjectUtilities VProAmtConfigMgrObjectUtilities
        {
            get
            {
                if (this._vProAmtConfigMgrObjectUtilities == null)
                {
                    this._vProAmtConfigMgrObjectUtilities = new VProAmtConfigMgrObjectUtilities();
                }

                return this._vProAmtConfigMgrObjectUtilities;
            }
        }

        /// <summary>
        /// This method is used to get the name of a vPro AMT EMA package.
        /// </summary>
        /// <param name="packageVersion">This argument specifies the package version. 
        /// Note that this argument value must be greater than or equal to 1.</param>
        /// <returns>The package name built from the base name "EMA-EndPointName-OSType-Package" and the
        /// package version, as per the naming convention of the VProAmtConfigMgrObjectNames class.</returns>
        public string ConstructVProAmtPackageName(int packageVersion,string EndPointName, string OSType,string EndPointID)
        {
            // For example, EndPointName "Site1" and OSType "Win" give the base name
            // "EMA-Site1-Win-Package", and the naming helper then adds the version label to it.
            string baseEMAPackageName = "EMA-"+EndPointName+"-"+OSType+"-Package";

            string packagetName = this.VProAmtConfigMgrObjectNames
                .ConstructVProObjectName(baseEMAPackageName, packageVersion);

            return packagetName;
        }

        /// <summary>
        /// This method creates a vPro AMT EMA package in ConfigMgr with what is typicaly
        /// required for an EMA package.
        /// </summary>
        /// <param name="packageVersion">This argument specifies the package version for
        /// the package that will be created.</param>
        /// <param name="intelScsVersion">This argument specifies the version of Intel Scs object.</param>
        /// <param name="useEMAExeFileCarriedByApp">Specifies whether the EMA agent files shipped with the
        /// application are used.</param>
        /// <param name="EMAExeFilePath">The directory holding the EMA agent files, used when the shipped
        /// files are not.</param>
        public void CreateVProAmtPackage(
            int packageVersion,
            Version intelScsVersion,
            bool useEMAExeFileCarriedByApp,
            string packageName,
            string EndPointID,
            string EMAExeFilePath = null)
        {
            // This flag is only set after every step below succeeds, so the finally block cleans
            // up after any exception thrown between the argument validation and that point.
            bool emaPackageCreatedSuccessfully = false;
            // Records whether validation passed, so the finally block can tell a rejected call
            // from a failure partway through creation.
            bool argumentsValidated = false;

            try
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-CVAP01", "Creating EMA package in ConfigMgr.");
                
                // Bad arguments leave argumentsValidated false, so the finally block does not
                // clean up an existing package of this name.
                this.ValidateCreateVProAmtPackageArguments(
                    packageVersion,
                    intelScsVersion,
                    useEMAExeFileCarriedByApp,
                    EMAExeFilePath);
                argumentsValidated = true;

                // A package with this name is replaced rather than rejected: it is deleted from
                // ConfigMgr and its EmaAgent files are removed from the share before the new one
                // is built. The message is logged at Error level even though creation then
                // continues.
                if (DoesPackageExist(packageName))
                {
                    string logMsg = "The following EMA package already exists in ConfigMgr: " + packageName+" , hence deleting the package and creating the new";
                    Log.Write(LogLevelEnum.Error, "VPACMP-CVAP02", "Error: " + logMsg);
                    this.DeletePackage(packageName);
                    // The source path is recomputed from the package name with a fresh UNC share
                    // lookup, so the files removed here are in the same folder that
                    // SetupPackageData will target next.
                    DeletePackageFilesAndDirectory(this.GetPackageSourcePath(packageName));
                }

                // The package data has to exist before the copy, because the destination folder
                // for the files is its PackageSourcePath.
                SccmPackageData sccmPackageData = this.SetupPackageData(packageName, packageVersion, intelScsVersion, EndPointID);
                this.CopyPackageFiles(sccmPackageData.PackageSourcePath, useEMAExeFileCarriedByApp, EMAExeFilePath);
 
                // The package is created only after the files have been copied, so its source
                // folder already holds the agent files when ConfigMgr registers it.
                var returnCode = ConfigMgrService.CreatePackage(sccmPackageData);
                if (returnCode != SccmReturnCodes.Success)
                {
                    string logMsg = "The ConfigMgr service layer failed to create the EMA package '" + packageName + "'";
                    Log.Write(LogLevelEnum.Error, "VPACMP-CVAP03", "Error: " + logMsg);
                    // The password is disposed here because the throw skips the dispose call
                    // further down.
                    sccmPackageData.ServerPassword.Dispose();
                    throw new CreatePackageException(logMsg);
                }

                // A failure here also throws, and because the success flag is still false, the
                // finally block deletes the package that was just created.
                this.CreatePackageFolderAndPutInPackage(packageName);

                sccmPackageData.ServerPassword.Dispose();
                // Set as the very last step; any earlier exception leaves it false and triggers
                // cleanup.
                emaPackageCreatedSuccessfully = true;
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-CVAP04",
                    "Error encountered while trying to create EMA package in ConfigMgr.");
                Log.Write(LogLevelEnum.Error, exception, "VPACMP-CVAP04");
                throw;
            }
            finally
            {
                // Cleanup runs only when validation passed and creation did not finish. Because it
                // runs in finally, an exception thrown by the cleanup itself replaces the one
                // being rethrown.
                if (!emaPackageCreatedSuccessfully && argumentsValidated)
                {
                    this.CleanUpAfterFailedAttemptToCreatePackage(packageName);
                }
            }
        }

        private void ValidateCreateVProAmtPackageArguments(
            int packageVersion,
            Version intelScsVersion,
            bool useEMAExeFileCarriedByApp,
            string emaExeFilePath)
        {
            // Versions start at 1, so 0 and negative values are rejected before any ConfigMgr call
            // is made.
            if (packageVersion < 1)
            {
                string logMessage = "Argument value must be greater than or equal to 1. " +
                    string.Format("Value is {0}", packageVersion);
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA01",
                    "Error: " + logMessage);
                throw new ArgumentOutOfRangeException("packageVersion", logMessage);
            }
 
            if (intelScsVersion == null)
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA02",
                    "Error: The \"intelScsVersion\" input argument is null.");
                throw new ArgumentNullException("intelScsVersion");
            }

            // When the shipped agent files are used, the caller's directory is not needed, so the
            // path checks below are skipped and the path may be null.
            if (useEMAExeFileCarriedByApp)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(emaExeFilePath))
            {
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA03",
                    "Error: The \"emaExeFilePath\" input argument is null or white space.");
                throw new ArgumentNullException("emaExeFilePath");
            }
 
            if (!Directory.Exists(emaExeFilePath))
            {
                string logMessage = "The following directory does not exist: " + emaExeFilePath;
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA04", "Error: " + logMessage);
                throw new ArgumentException(logMessage, "emaExeFilePath");
            }
 
            // Only EmaAgent.exe is checked here; CopyPackageFiles later also reads EmaAgent.msh
            // from this same directory.
            if (!File.Exists(Path.Combine(emaExeFilePath, "EmaAgent.exe")))
            {
                string logMessage = "An EmaAgent.exe file does not exist in the following directory: " +
                    emaExeFilePath;
                Log.Write(LogLevelEnum.Error, "VPACMP-VCVAPA05", "Error: " + logMessage);
                throw new ArgumentException(logMessage, "emaExeFilePath");
            }
        }

        /// <summary>
        /// Use this method to determined if a vPro AMT EMA package exists in ConfigMgr -
        /// or not.
        /// </summary>
        /// <param name="packageName">The package name, of the form EMA-EndPointName-OSType-Package-Version.</param>
        public bool DoesPackageExist(string packageName)
        {
            // A throwaway data object is built just to name the server and package for the
            // existence query, and its password is disposed right after the query.
            SccmPackageData sccmPackageData = new SccmPackageData
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                PackageName = packageName,
            };

            bool packageExists = this.ConfigMgrService.DoesPackageExist(sccmPackageData);
            sccmPackageData.ServerPassword.Dispose();

            return packageExists;
        }

        private SccmPackageData SetupPackageData(
            string packageName,
            int packageVersion,
            Version intelWsmanObjectVersion,
            string endpointId)
        {
            // The version becomes a three-part string, for example 3 gives "3.0.0". The endpoint
            // ID is carried only in the description text.
            SccmPackageData sccmPackageData = new SccmPackageData
            {
                ServerName = EnvironmentConfig.GetLocalSmsProviderMachineName(),
                ServerUserName = string.Empty,
                ServerPassword = string.Empty.ToSecureString(),
                PackageName = packageName,
                PackageVersion = $"{packageVersion}.0.0",
                PackageDescription = $"Package used to execute EMA Agent Files for AMT client discovery and configuration. EndPointGroupId-{endpointId}",
                PackageSourcePath = this.GetPackageSourcePath(packageName),
                DoCreateProgram = true,
            };

            // DoCreateProgram is always set to true just above, so every package built here
            // carries the program settings below.
            if (sccmPackageData.DoCreateProgram)
            {
                sccmPackageData.ProgramName = "EMA Program";
                sccmPackageData.ProgramDescription =
                    "Program used to distribute the EMA Agent executable required by AMT client discovery and" +
                    " configuration.";
                // The program runs EmaAgent.exe from the package source folder that
                // CopyPackageFiles fills.
                sccmPackageData.ProgramCommandLine = @"EmaAgent.exe /?";
                sccmPackageData.ProgramDiskSpace = "20";
                sccmPackageData.ProgramDiskSpaceUnit = "MB";
                sccmPackageData.ProgramDuration = "120";
            }

            return sccmPackageData;
        }

        /// <summary>
        /// Builds the package folder under the site's SMS UNC share; for example, a share of
        /// \\srv\SMS_X and package name P give
        /// \\srv\SMS_X\OSD\lib\Packages\Deployment\Torritix\Client\P. A failed lookup or a blank
        /// share throws GetSmsUncShareException instead of returning a path.
        /// </summary>
        private string GetPackageSourcePath(string packageName)
        {
            string uncShare;
            var returnCode = ConfigMgrService.GetSmsUncShare(
                this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData(),
                out uncShare);

            if (returnCode != SccmReturnCodes.Success)
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-GPSP01", "Error: Failed to get SMS UNC share.");
                throw new GetSmsUncShareException("Failed to get SMS UNC share.");
            }

            if (string.IsNullOrWhiteSpace(uncShare))
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-GPSP02",
                    "Error: SMS UNC share value is null or white space.");
                throw new GetSmsUncShareException("SMS UNC share value is null or white space.");
            }

            return Path.Combine(uncShare, @"OSD\lib\Packages\Deployment\Torritix\Client", packageName);
        }

        private void CopyPackageFiles(string destFilePath, bool useEMAExeFileCarriedByApp, string EMAExeFilePath)
        {
            // The destination is created if it is missing; CreateDirectory also creates any
            // missing parent folders on the share.
            if (!Directory.Exists(destFilePath))
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-CPF01", "Creating directory '{0}'",
                    destFilePath);
                
                Directory.CreateDirectory(destFilePath);
            }

            // The two EmaAgent files come either from the application's support files directory or
            // from the directory given by the caller, depending on the flag.
            var supportFilesPath= useEMAExeFileCarriedByApp ? this.VProAmtConfigMgrObjectUtilities.GetSupportFilesDirectoryName() : EMAExeFilePath;

            Log.Write(LogLevelEnum.Information, "VPACMP-CPF02",
                   "Copying package file from '" + supportFilesPath + "' to '" + destFilePath + "'");

            var sourceFile = Path.Combine(supportFilesPath, "EmaAgent.exe");
            var destFile = Path.Combine(destFilePath, "EmaAgent.exe");
            // Overwrite is enabled, so a rerun into an existing folder replaces older files
            // instead of failing.
            System.IO.File.Copy(sourceFile, destFile, true);

            sourceFile = Path.Combine(supportFilesPath, "EmaAgent.msh");
            destFile = Path.Combine(destFilePath, "EmaAgent.msh");
            System.IO.File.Copy(sourceFile, destFile, true);

            // EMAConfigTool.exe is always taken from the application's support files directory,
            // whatever the flag says.
            supportFilesPath = this.VProAmtConfigMgrObjectUtilities.GetSupportFilesDirectoryName();
            sourceFile = Path.Combine(supportFilesPath, "EMAConfigTool.exe");
            destFile = Path.Combine(destFilePath, "EMAConfigTool.exe");
            System.IO.File.Copy(sourceFile, destFile, true);
        }
		/// <summary>
		/// Deletes only EmaAgent.exe and EmaAgent.msh, then removes the directory only if no files
		/// remain in it. A directory that still holds other files, such as a copied
		/// EMAConfigTool.exe, is left in place, and a missing directory is not an error.
		/// </summary>
		private static void DeletePackageFilesAndDirectory(string path)
        {
            var pathOfEmaAgentExe = Path.Combine(path, "EmaAgent.exe");
            if (File.Exists(pathOfEmaAgentExe))
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-DPFAD01",
                    "Deleting 'EmaAgent.exe' file from directory '" + path + "'");
                File.Delete(pathOfEmaAgentExe);
            }

            pathOfEmaAgentExe = Path.Combine(path, "EmaAgent.msh");
            if (File.Exists(pathOfEmaAgentExe))
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-DPFAD01",
                    "Deleting 'EmaAgent.msh' file from directory '" + path + "'");
                File.Delete(pathOfEmaAgentExe);
            }

            if (!Directory.Exists(path))
            {
                return;
            }

            var filesInDirectory = Directory.GetFiles(path);
            // Directory.Delete without the recursive flag removes only an empty directory, so this
            // check keeps other files from being deleted.
            if (filesInDirectory.Length == 0)
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-DPFAD02",
                    "Deleting directory '" + path + "'");
                Directory.Delete(path);
            }
        }
		/// <summary>
		/// Deletes the package from ConfigMgr only, not its source files. A package that does not
		/// exist is treated as already deleted, which lets cleanup run safely after a failure that
		/// happened before the package was created.
		/// </summary>
		private void DeletePackage(string packageName)
        {
            if (!this.DoesPackageExist(packageName))
            {
                Log.Write(LogLevelEnum.Information, "VPACMP-DP01",
                    "Package '" + packageName + "' does not exist.No need to attempt to delete it.");
                return;
            }

            var returnCode = this.ConfigMgrService.DeletePackage(
                packageName,
                this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData());
            // Any return code other than Success is turned into a DeletePackageException, which
            // stops the caller's cleanup before the files are removed.
            if (returnCode != SccmReturnCodes.Success)
            {
                string logMsg = "The ConfigMgr service layer failed to delete the package '" + packageName + "'";
                Log.Write(LogLevelEnum.Error, "VPACMP-DP02", "Error: " + logMsg);
                throw new DeletePackageException(logMsg);
            }
        }

        /// <summary>
        /// Undoes a partial creation: the ConfigMgr package first, then the EmaAgent files and, if
        /// it is empty, the source directory. A null or empty name means there is nothing to find,
        /// so it returns at once.
        /// </summary>
        private void CleanUpAfterFailedAttemptToCreatePackage(string packageName)
        {
            if (string.IsNullOrEmpty(packageName))
            {
                return;
            }

            this.DeletePackage(packageName);
            DeletePackageFilesAndDirectory(this.GetPackageSourcePath(packageName));
        }

        private void CreatePackageFolderAndPutInPackage(string packageName)
        {
            var sccmServerData = this.VProAmtConfigMgrObjectUtilities.GetConfigMgrServerData();
            // Every EMA package is filed under this single root folder name, whatever its endpoint
            // or version.
            const string Torritix_Vpro_Amt_EMA_Deployment_Folder_Name = "Torritix vPro-AMT EMA Deployment";

            Log.Write(LogLevelEnum.Information, "VPACMP-CPFAPIP01",
                $"Creating the Torritix package folder '{Torritix_Vpro_Amt_EMA_Deployment_Folder_Name}' in ConfigMgr.");

            // The root folder has to be in place before the package can be moved into it; any
            // return code other than Success aborts with CreatePackageException.
            var returnCode = this.ConfigMgrService.CreateObjectTypeRootFolder(
                Torritix_Vpro_Amt_EMA_Deployment_Folder_Name,
                ObjectContainerType.Package,
                sccmServerData);
            if (returnCode != SccmReturnCodes.Success)
            {
                string logMsg = "The ConfigMgr service layer failed to create the Torritix package folder " +
                    $"'{Torritix_Vpro_Amt_EMA_Deployment_Folder_Name}'";
                Log.Write(LogLevelEnum.Error, "VPACMP-CPFAPIP02", "Error: " + logMsg);
                throw new CreatePackageException(logMsg);
            }

            Log.Write(LogLevelEnum.Information, "VPACMP-CPFAPIP03",
                "Putting package into the Torritix package folder.");

            // Places the package, found by its name, into the root folder created just above; a
            // failure here also raises CreatePackageException.
            returnCode = this.ConfigMgrService.PutPackageInPackageFolder(
                Torritix_Vpro_Amt_EMA_Deployment_Folder_Name,
                packageName,
                sccmServerData);
            if (returnCode != SccmReturnCodes.Success)
            {
                string logMsg = "The ConfigMgr service layer failed to put the package '" + packageName +
                    $"' into the Torritix package folder '{Torritix_Vpro_Amt_EMA_Deployment_Folder_Name}'";
                Log.Write(LogLevelEnum.Error, "VPACMP-CPFAPIP04", "Error: " + logMsg);
                throw new CreatePackageException(logMsg);
            }
        }
    }
}
