/*
 * Runs an external program to completion and returns its exit code, logging through the common
 * framework log. The arguments are checked first, and each bad one is logged and thrown. The
 * process then runs hidden with both output streams redirected, and both streams are read fully
 * before the wait. Output is logged only for a non-zero exit, and any exception raised while
 * starting or running the process is logged and rethrown.
 */
using Torritix.CommonFramework.Logging;
using System;
using System.Diagnostics;
using CfsLog = Torritix.CommonFramework.Logging.Log;
using System.Text.RegularExpressions;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API
{
    internal static class RemoteProvisioningUtils
    {
        /// <summary>
        /// Run a process synchronously
        /// </summary>
        /// <param name="cmd">
        /// The command to be run specified as a string
        /// </param>
        /// <param name="args">
        /// The arguments to the command specified as a string
        /// </param>
        /// <returns>
        /// Return the exit code of the command.
        /// </returns>
        internal static int RunSync(string cmd, string args, int timeoutPeriod)
        {
            if (String.IsNullOrWhiteSpace(cmd))
            {
                string LogMessage = "The \"cmd\" argument is null or white space.";
                CfsLog.Write(LogLevelEnum.Req, "RPU-RS01", "Error: " + LogMessage);
                throw new ArgumentException(LogMessage, "cmd");
            }

            // Blank arguments are rejected, so a program that needs no arguments cannot be run
            // through this method.
            if (String.IsNullOrWhiteSpace(args))
            {
                string LogMessage = "The \"args\" argument is null or white space.";
                CfsLog.Write(LogLevelEnum.Req, "RPU-RS02", "Error: " + LogMessage);
                throw new ArgumentException(LogMessage, "args");
            }

            // Zero is allowed and makes the wait below return at once; the value is in
            // milliseconds.
            if (timeoutPeriod < 0)
            {
                string LogMessage = "The \"timeoutPeriod\" argument value is out of range. " +
                                   String.Format("It must be greater than or equal to zero. But its value is: {0}",
                                   timeoutPeriod);
                CfsLog.Write(LogLevelEnum.Req, "RPU-RS03", "Error: " + LogMessage);
                throw new ArgumentOutOfRangeException("timeoutPeriod", LogMessage);
            }

            try
            {
                CfsLog.Write(LogLevelEnum.Vrb, "RPU-RS04", "Starting synchronous process: " + cmd);

                using (Process p = new Process())
                {
                    // UseShellExecute must be false for output redirection to be allowed;
                    // CreateNoWindow keeps a console window from appearing.
                    ProcessStartInfo psi = new ProcessStartInfo
                    {
                        FileName = cmd,
                        Arguments = args,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                    };

                    p.StartInfo = psi;
                    p.Start();

                    var stdErrTask = p.StandardError.ReadToEndAsync();
                    // ReadToEnd returns only when the process closes its output, usually when it
                    // exits, so the timeout limits only the wait that follows.
                    string stdOut = p.StandardOutput.ReadToEnd();
                    // Standard error is read at the same time as standard output, so neither pipe
                    // can fill up and block the process.
                    string stdErr = stdErrTask.GetAwaiter().GetResult();
                    p.WaitForExit(timeoutPeriod);

                    if (p.ExitCode != 0)
                    {
                        // Get rid of any non-displayable ASCII char values, to make the output more readable.
                        stdOut = Regex.Replace(stdOut, @"[^\u0020-\u007E]", string.Empty);  
                        // For example, "line1\r\nline2" becomes "line1line2", because line breaks
                        // and tabs also fall outside the printable range.
                        stdErr = Regex.Replace(stdErr, @"[^\u0020-\u007E]", string.Empty);

                        CfsLog.Write(LogLevelEnum.Req, "RPU-RS05",
                            String.Format("Process completed with a non-zero exit code of: {0}", p.ExitCode));
                        CfsLog.Write(LogLevelEnum.Req, "RPU-RS05", "StandardOutput: " + stdOut.Trim());
                        CfsLog.Write(LogLevelEnum.Req, "RPU-RS05", "StandardError: " + stdErr.Trim());
                    }
                    // A zero exit code is returned without logging any output.
                    return p.ExitCode;
                }
            }
            catch (Exception err)
            {
                CfsLog.Write(LogLevelEnum.Req, "RPU-RS06",
                    "An exception was encountered while trying to execute the following process: " + cmd);
                CfsLog.Write(LogLevelEnum.Req, err, "RPU-RS06");
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
