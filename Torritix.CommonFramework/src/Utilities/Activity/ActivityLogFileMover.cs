using System;
using System.IO;
using System.Threading;

using Torritix.CommonFramework;
using Torritix.CommonFramework.Logging;

namespace Utilities.Activity
{
    public class ActivityLogFileMover
    {
        public const string LOG_XML = "_log.XML";

        /// <summary>
        /// Attempt to move the LogActivity file to the end user specified location
        /// </summary>
        /// <param name="packageName">dpdmsgs.txt</param>
        /// <param name="activityLogSourceFilePath">The LogActivity file in the temporary location, typically /tmp/.DSUNIX/activity/dpdmsgs.txt_log.XML</param>
        /// <param name="activityLogDestinationDirectory">The directory that activity logs should go, passed to the CLI via /log=</param>
        public void RenameAndMovePackageLogFile(string packageName, string activityLogSourceFilePath, string activityLogDestinationDirectory)
        {
            try
            {
                string renamedLogFileName = string.Empty;
                string activityLogDestinationFilePath = string.Empty;

                if (!string.IsNullOrEmpty(packageName))
                {
                    renamedLogFileName = MakeLogFileNameFromPackageName(packageName);
                }

                // With no package name or no destination, the destination path stays empty and the
                // move below is skipped.
                if (!string.IsNullOrEmpty(renamedLogFileName) && !string.IsNullOrEmpty(activityLogDestinationDirectory))
                {
                    activityLogDestinationFilePath = Path.Combine(activityLogDestinationDirectory, renamedLogFileName);
                    // An existing log is deleted first because File.Move fails when the
                    // destination already exists.
                    if (!DeleteExistingPackageIfExists(activityLogDestinationFilePath))
                    {
                        Log.Write(LogLevelEnum.NORMAL, "ALFM-RAMPLF01", string.Format("Failed to delete existing package log file {0}", activityLogDestinationFilePath));
                        return;
                    }
                }

                if (File.Exists(activityLogSourceFilePath) && !string.IsNullOrEmpty(activityLogDestinationFilePath))
                {
                    File.Move(activityLogSourceFilePath, activityLogDestinationFilePath);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, ex.Message);
            }
        }

        /// <summary>
        /// Delete the existing file, if present
        /// </summary>
        /// <param name="activityLogFilePath">The file to delete</param>
        /// <returns>true, if the file does not exist after attmpeting a delet, false, if the file does exist after attempting a delete</returns>
        private bool DeleteExistingPackageIfExists(string activityLogFilePath)
        {
            bool exists = File.Exists(activityLogFilePath);
            if (!exists)
            {
                return true;
            }
            
            int i = 0;
            do
            {
                File.Delete(activityLogFilePath);
                Thread.Sleep(1000);

                if ((i++) > 20)
                {
                    return false;
                }
            }
            while (File.Exists(activityLogFilePath));

            return true;
        }

        /// <summary>
        /// "dpdmsgs.txt" becomes "dpdmsgs_log.XML"; an empty or null name gives an empty string.
        /// </summary>
        public string MakeLogFileNameFromPackageName(string packageName) {
            string renamedLogFileName = string.Empty;
            if (!string.IsNullOrEmpty(packageName))
            {
                renamedLogFileName = Path.GetFileNameWithoutExtension(packageName) + LOG_XML;
            }
            return renamedLogFileName;
        }

    }
}
