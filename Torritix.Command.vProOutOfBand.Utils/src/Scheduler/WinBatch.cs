using System;
using System.IO;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Utils.Scheduler
{
    /// <summary>
    /// Windows Batch
    /// </summary>
    public class WinBatch
    {
        /// <summary>
        /// Runs the win batch script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="args">The args.</param>
        public static CmdResults RunWinBatchScript(string script, string args)
        {
            Log.Write(LogLevelEnum.Verbose, "USCHED-RBS1", "Running script ");

            CmdResults results = new CmdResults();
            // This is null if the temporary file could not be created.
            string fileName = CreateTempScriptFile(script);

            if (fileName != null)
            {
                CmdRunner cmd = new CmdRunner();
                results = cmd.RunSync(fileName, args);
                // RunSync returns only after the script's streams close, so the file is no longer
                // being read when it is deleted. The empty .tmp file GetTempFileName made keeps the
                // name taken until then, and goes with it.
                DeleteFile(fileName);
                DeleteFile(Path.ChangeExtension(fileName, ".tmp"));
            }
            else
            {
                results.Result = false;
            }

            Log.Write(LogLevelEnum.Verbose, "USCHED-RBS2", "Result: " + results.Result.ToString());

            return results;
        }

        /// <summary>
        /// Creates the file with the script content.
        /// </summary>
        /// <param name="script"> Script to execute.</param>
        /// <returns>File name of the Script</returns>
        public static string CreateTempScriptFile(string script)
        {
            string tempFileName = null;

            try
            {
                // Create a Temp file to store windows batch commands
                tempFileName = Path.GetTempFileName();
                // The .bat extension makes the file run as a batch script; AppendAllText creates
                // the file under this new name.
                tempFileName = Path.ChangeExtension(tempFileName, ".bat");
                File.AppendAllText(tempFileName, script);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "USCHED-CTS01", "Unable to create temporary file.");
                Log.Write(LogLevelEnum.Error, ex, "USCHED-CTS01");
            }

            return tempFileName;
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>True if success otherwise false.</returns>
        public static bool DeleteFile(string path)
        {
            bool success = true;

            try
            {
                // File.Delete does not throw when the file is already missing.
                File.Delete(path);
            }
            catch (Exception ex)
            {
                success = false;
                Log.Write(LogLevelEnum.Error, ex, "USCHED-DFE1: ");
            }

            return success;
        }
    }
}
