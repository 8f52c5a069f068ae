/*
 * Copies the product name, version and log settings from ProgramConfigData into the static Log
 * properties, reporting success as a boolean.
 */
using Torritix.CommonFramework.Logging;
using System;
using Torritix.Command.vProOutOfBand.Utils.Settings;

namespace Torritix.Command.vProOutOfBand.Utils
{
    public static class Logging
    {
        /// <summary>
        /// Returns false if reading a configuration value or setting a Log property throws;
        /// properties assigned before that point keep their new values, so a failure can leave Log
        /// partly configured.
        /// </summary>
        public static bool Setup(bool withHeader)
        {
            try
            {
                Log.ProductName = "Torritix Torritix Command | Intel® vPro Out of Band";
                Log.ProductVersion = ProgramConfigData.ProductVersion;
                Log.LogHeaderEnabled = withHeader;
                Log.LogFileName = ProgramConfigData.LogFileName;
                Log.LogFileSize = ProgramConfigData.LogFileSize;
                Log.LogLevel = ProgramConfigData.LogLevel;
                Log.LogLocation = ProgramConfigData.LogLocation;
                Log.ApplicationSpecificVersionString = ProgramConfigData.ApplicationSpecificVersionString();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
