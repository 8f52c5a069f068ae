/*
 * Reads and writes the log level and log location held in ProgramConfigData, and opens the log
 * folder in Explorer. Save only assigns the two properties. OpenCurrentLogLocationFolder first
 * pushes the configured location into Log and lets Log create its directory. It then resolves a
 * relative location against the executable's path, makes sure that folder exists, and starts
 * explorer.exe on it.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using System;
using System.Diagnostics;
using System.IO;

namespace Torritix.Command.vProOutOfBand.Core.Settings
{
    /// <summary>
    /// Logging settings core functions
    /// </summary>
    public class LogSettings
    {
        public LogSettings()
        {
        }
        
        /// <summary>
        /// Update log location and level
        /// </summary>
        /// <param name="logLevel">Log level</param>
        /// <param name="logLocation">Log location</param>
        public void Save(LogLevelEnum logLevel, string logLocation)
        {
            ProgramConfigData.LogLevel = logLevel;
            ProgramConfigData.LogLocation = logLocation;
        }

        /// <summary>
        /// Get current log level
        /// </summary>
        /// <returns>LogLevelEnum</returns>
        public LogLevelEnum GetCurrentLogLevel()
        {
            return ProgramConfigData.LogLevel;
        }

        /// <summary>
        /// Get log location
        /// </summary>
        /// <returns>String</returns>
        public string GetCurrentLogLocation()
        {
            return ProgramConfigData.LogLocation;
        }

        /// <summary>
        /// Opens the logging folder
        /// </summary>
        public void OpenCurrentLogLocationFolder()
        {
            // The location is copied into Log before the directory check, so the check concerns
            // the currently configured location.
            Log.LogLocation = ProgramConfigData.LogLocation;
            bool wasLogSuccessful = Log.AssureLogDirectoryExists();

            // If Log reports failure, the method returns without opening any folder.
            if (wasLogSuccessful == false)
            {
                return;
            }

            bool isPathRooted = Path.IsPathRooted(ProgramConfigData.LogLocation);
            string absoluteLogPath = string.Empty;

            // A relative location such as "Logs" becomes ExecutionPath\Logs, while a rooted one
            // like "C:\Logs" is used as it is.
            if (isPathRooted)
            {
                absoluteLogPath = ProgramConfigData.LogLocation;
            }
            else
            {
                absoluteLogPath = Path.Combine(ProgramConfigData.ExecutionPath, ProgramConfigData.LogLocation);
            }

            if (!Directory.Exists(absoluteLogPath))
            {
                Directory.CreateDirectory(absoluteLogPath);
            }

            // Disposing the Process object after Start releases its handle but leaves Explorer
            // running.
            using (Process process = new Process())
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "explorer.exe";
                startInfo.Arguments = absoluteLogPath;
                startInfo.CreateNoWindow = false;
                startInfo.UseShellExecute = false;
                startInfo.Verb = "runas";
                process.StartInfo = startInfo;
                process.Start();
            }
        }
    }
}
