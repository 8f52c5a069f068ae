/*
 * Starts external programs with no window, either without waiting (RunAsync) or waiting while
 * capturing both output streams (RunSync). Both methods log any exception and report failure
 * through their return value instead of throwing. RunSync judges success only by whether the
 * program wrote to standard error, not by its exit code.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;

using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Utils.Scheduler
{
    /// <summary>
    /// CmdRunner
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.ControlThread)]
    public class CmdRunner
    {
        /// <summary>
        /// Runs the asynchronous.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>True for success otherwise false</returns>
        public bool RunAsync(string cmd, string args)
        {
            bool result = true;

            try
            {
                Log.Write(LogLevelEnum.Verbose, "USCHED-RAS1",
                    "Starting asynchronous process: " + cmd);

                // Disposing the Process only releases this object's handle; the started program
                // keeps running, so RunAsync returns as soon as the start succeeds.
                using (Process process = new Process())
                {
                    var info = new ProcessStartInfo();
                    info.FileName = cmd;
                    info.Arguments = args;
                    info.CreateNoWindow = true;
                    info.UseShellExecute = false;
                    info.Verb = "runas";
                    process.StartInfo = info;
                    process.Start();
                }

            }
            catch (Exception ex)
            {
                // Failure here covers only what Start throws, such as a missing file; a program
                // that starts and later fails still yields true.
                result = false;
                Log.Write(LogLevelEnum.Error, ex,
                    "USCHED-RAS2: ");
            }

            return result;
        }

        /// <summary>
        /// Runs the synchronous.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>CMD results</returns>
        public CmdResults RunSync(string cmd, string args)
        {
            CmdResults results = new CmdResults();

            try
            {
                Log.Write(LogLevelEnum.Verbose, "USCHED-RSS1: " +
                    "Starting synchronous process: {0}", cmd);

                using (Process process = new Process())
                {
                    var info = new ProcessStartInfo();
                    info.FileName = cmd;
                    info.Arguments = args;
                    info.CreateNoWindow = true;
                    info.UseShellExecute = false;
                    info.RedirectStandardOutput = true;
                    info.RedirectStandardError = true;
                    info.Verb = "runas";
                    process.StartInfo = info;
                    process.Start();

                    // Read standard error in the background while standard output is read, so a full
                    // pipe on either stream cannot block the spawned process.

                    var errorTask = process.StandardError.ReadToEndAsync();
                    results.StandardOutput = process.StandardOutput.ReadToEnd();
                    results.StandardError = errorTask.Result;
                    // Example: a script that prints a warning to stderr but exits with 0 gives
                    // false, while one that exits with 1 and prints nothing to stderr gives true.
                    results.Result = string.IsNullOrEmpty(results.StandardError);

                    Log.Write(LogLevelEnum.Verbose, "USCHED-RSS2", "StandardOutput: " + results.StandardOutput.Trim());
                    Log.Write(LogLevelEnum.Verbose, "USCHED-RSS2", "StandardError: " + results.StandardError.Trim());
                    // Both streams are drained before this wait, so a full pipe cannot stall it;
                    // the wait also ensures the process has exited before the object is disposed.
                    process.WaitForExit();
                }

            }
            catch (Exception ex)
            {
                // Output captured before the exception stays in results, so callers can see
                // StandardOutput set alongside a false Result.
                results.Result = false;
                Log.Write(LogLevelEnum.Error, ex, "USCHED-RSS3");
            }

            return results;
        }
    }
}
