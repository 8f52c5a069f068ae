/*
 * Extends the base object installer so the add-on can run its setup against a Configuration
 * Manager WMI connection and handle WinPE image files. The constructor needs the Admin UI folder,
 * creates the log folder from ProgramConfigData.LogLocation, stores the connection and runs
 * SetupInstall, throwing on any failure. ImportSetup reruns setup with another log folder and
 * reports failure as a return value instead. The remaining methods wrap base-class version checks
 * and WIM mount and unmount calls, turning InstallerReturnValue results into booleans and logging
 * each outcome. CopyFilesToMountedWim only extracts a zip into the folder it is given.
 */
using System;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommonFramework.Logging;
using Torritix.CommandIntegrationSuite.SccmObjectSupplier;
using Ionic.Zip;
using System.IO;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    public class SccmObjectInstallerTorritixExtensions : SccmObjectInstaller
    {
        public const string TorritixSetupFolderPath = @"XmlStorage\Extensions\bin\Deployment\Torritix\Client\setup";

        public SccmObjectInstallerTorritixExtensions(WqlConnectionManager Connection)
        {
            Log.Write(LogLevelEnum.Trace, "SUTILS-SDE01", "Entering");
            String adminUIpath = IntegrationKitUtilities.GetAdminUIDir();
            // A null or empty Admin UI folder stops construction before the log folder, the
            // connection or setup is touched.
            if (String.IsNullOrEmpty(adminUIpath))
            {
                Log.Write(LogLevelEnum.Normal, "SUTILS-SDE02", "Unable to determine Admin UI path");
                throw new Exception("Unable to determine Admin UI path");
            }
            LogUtils.LogAdminUIPath(adminUIpath);

            LogDir = ProgramConfigData.LogLocation;
            // LogDir is set and created before SetupInstall runs; CreateDirectory does nothing if
            // the folder already exists.
            Directory.CreateDirectory(LogDir);
            // The connection must be stored before SetupInstall runs, and the R2 and SP1 version
            // checks below pass it on later.
            this.Connection = Connection;

            // Call common script to ensure this object is setup
            if (SetupInstall() != InstallerReturnValue.Success)
            {
                Log.Write(LogLevelEnum.Trace, "SUTILS-SDE03", "SetupInstall method failed");
                throw new Exception("SetupInstall method failed");
            }
        }

        public InstallerReturnValue ImportSetup(string logDir)
        {

            Log.Write(LogLevelEnum.Trace, "SUTILS - IPS01", "Entering");
            // The new log folder stays in effect even when setup fails. Unlike the constructor, a
            // failure here returns InstallationFailure rather than throwing.
            LogDir = logDir;

            // Call common script to ensure this object is setup
            if (SetupInstall() != InstallerReturnValue.Success)
            {
                return InstallerReturnValue.InstallationFailure;
            }
            else return InstallerReturnValue.Success;
        }

        public bool IsConfigMgr2012R2AndAbove()
        {
            Log.Write(LogLevelEnum.Trace, "SUTILS-ICB01", "Entering");
            return IntegrationKitUtilities.IsConfigMgr2012R2AndAbove(Connection);
        }
        public bool IsConfigMgr2012SP1AndAbove()
        {
            Log.Write(LogLevelEnum.Trace, "SUTILS-ICB01", "Entering");
            return IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(Connection);
        }
        public bool IsConfigMgr2012AndAbove()
        {
            Log.Write(LogLevelEnum.Trace, "SUTILS-ICA01", "Entering");
            // Unlike the two checks above, this reads a static property and does not use
            // Connection.
            return IntegrationKitUtilities.IsConfigMgr2012AndAbove;
        }

        /// <summary>
        /// This method is used to mount a WIM file
        /// </summary>
        /// <param name="mountPath">The path to mount the WIM file at</param>
        /// <param name="tempPath">The path to the temporary folder</param>
        /// <returns>True if the WIM file was mounted</returns>
        public bool MountWim(string mountPath, string tempPath)
        {
            Log.Write(LogLevelEnum.Trace, "SUTILS-MWM01", "Initiate mount WIM file process");
            if (MountWimFile(mountPath, tempPath) == InstallerReturnValue.Success)
            {
                Log.Write(LogLevelEnum.Trace, "SUTILS-MWM02", "Mount WIM file successful");
                return true;
            }
            else
            {
                Log.Write(LogLevelEnum.Trace, "SUTILS-MWM03", "Mount WIM file unsuccessful");
                return false;
            }
        }

        public bool CopyFilesToMountedWim(string mountPath, ZipFile winPEZip)
        {

            try
            {
                Log.Write(LogLevelEnum.Trace, "SUTILS-CFM01", "Extract and copy files to mounted WIM");
                // Any exception during extraction is logged and turned into false; files already
                // written to mountPath are left in place.
                winPEZip.ExtractAll(mountPath);
                Log.Write(LogLevelEnum.Trace, "SUTILS-CFM02", "Sucessfully extracted files and copied files to mounted WIM");
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Normal, "SUTILS-CFM03", "Error in extract and copy of files to mounted WIM" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This method is used to unmount a WIM file
        /// </summary>
        /// <param name="mountPath">The path the WIM file is mounted at</param>
        /// <param name="commit">Specify whether to commit(save) before unmounting or discard before unmounting</param>
        /// <returns>True if the WIM file was unmounted</returns>
        public bool UnMountWim(string mountPath, bool commit)
        {
            Log.Write(LogLevelEnum.Trace, "SUTILS-UMW01", "Unmount WIM file");

            // Whether changes are saved depends on commit. Any non-success result becomes false
            // with no retry.
            if (UnMountWimFile(mountPath, commit) == InstallerReturnValue.Success)
            {
                Log.Write(LogLevelEnum.Trace, "SUTILS-UMW02", "USccmObjectInstallerTorritixExtensions - Sucessfully unmounted WIM");
                return true;
            }
            else
            {
                Log.Write(LogLevelEnum.Trace, "SUTILS-UMW03", "USccmObjectInstallerTorritixExtensions - Unable to unmount WIM");
                return false;
            }
        }
    }
}
