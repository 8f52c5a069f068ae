/*
 * Logs the initialized flag as a warning, and when it is false shows a database-not-found message
 * box with a stop icon and ends the process with exit code -1; when it is true the call only logs
 * and returns.
 */
using Torritix.Command.vProOutOfBand.Core.Properties;
using Torritix.CommonFramework.Logging;
using System;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    /// <summary>
    /// Force closes the application
    /// </summary>
    public static class ForceExit
    {
        public static void ForceDBErrorExit(bool initialized)
        {
            Log.Write(LogLevelEnum.Warning, "RPOSIT-FEE1", "Initialized:" + initialized.ToString());

            if (!initialized)
            {
                MessageBox.Show(Torritix.Command.vProOutOfBand.Core.Properties.Settings.Default.Err_DBNotFound,
                    Torritix.Command.vProOutOfBand.Core.Properties.Settings.Default.Caption_DBNotFound,
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                // This runs only after the user dismisses the modal box, because MessageBox.Show
                // blocks until OK is pressed.
                Environment.Exit(-1);
            }
        }
    }
}
