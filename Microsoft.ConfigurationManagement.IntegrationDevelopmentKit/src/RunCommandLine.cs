using System;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Text;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// Static helpers that start a process without a shell and collect its output. Every note they
    /// add (bad parameters, timeout, exit code, stderr, exceptions) goes into the stdOutput text,
    /// so callers should log that text rather than parse it.
    /// </summary>
    public class RunCommandLine
    {
        /// <summary>
        /// Runs a process and waits for it to exit. 
        /// </summary>
        /// <param name="exeName">The executable to run. This parameter is REQUIRED and cannot be null.</param>
        /// <param name="workingDirectory">The working directory to execute the process with. If null, the current working 
        /// directory is used.</param>
        /// <param name="argsLine">A string of arguments to pass into the executable. If the filename has any spaces which 
        /// require it to be enclosed in quotes, they must either be provided in the args string or as part of the 
        /// fileName parameter</param>
        /// <param name="timeoutSeconds">The time to wait for the process, in seconds. If 0, the value is ignored.</param>
        /// <returns>Returns the exit code of the process. Please note that a non-zero does not necessarily  mean that there was an error!</returns>
        public static int RunExe(string exeName, string workingDirectory, string argsLine, int timeoutSeconds, out string stdOutput)
        {
            stdOutput = string.Empty;
            // Check parameters for valid values.
            if (string.IsNullOrEmpty(exeName))
            {
                throw new ArgumentException("RunExe: Parameter 'exeName' was null when calling RunExe");
            }

            // Null or empty arguments are not an error here. The note is added to stdOutput.
            if (string.IsNullOrEmpty(argsLine))
            {
                stdOutput += "\n\nRunExe: 'argsLine' parameter was null. Running command line without arguments.\n";
            }

            if (string.IsNullOrEmpty(workingDirectory))
            {
                workingDirectory = Directory.GetCurrentDirectory();
                stdOutput += "\n\nRunExe: 'workingDirectory' parameter was null. Setting the working directory to the current directory, which is " + workingDirectory + "\n";
            }

            if (!Directory.Exists(workingDirectory))
            {
                throw new ArgumentException("RunExe: 'workingDirectory' specified (" + workingDirectory + ") does not exist.");
            }

            // A negative timeout is treated like 0, which means the call waits for exit with no
            // limit.
            if (timeoutSeconds < 0)
            {
                stdOutput += "\n\nRunExe: 'timeoutSeconds' parameter was invalid. Setting timeout to 0 (no timeout).\n";
                timeoutSeconds = 0;
            }

            // File.Exists needs a real path to the file, so a bare name such as "cmd.exe" that
            // relies on the PATH search fails here unless it exists in the current directory.
            if (!File.Exists(exeName))
            {
                throw new ArgumentException("RunExe: File name to run (" + exeName + ") was not found. Cannot continue.");
            }

            // isGuiApp is never set to true, so the shell-execute branch never runs and output is
            // always redirected.
            bool isGuiApp = false;
            ProcessStartInfo psInfo = new ProcessStartInfo();
            Process p = new Process();
            string stderr = string.Empty;
            StringBuilder outputBuilder = new StringBuilder();
            StringBuilder errorBuilder = new StringBuilder();
            try
            {
                psInfo.FileName = exeName;
                psInfo.Arguments = argsLine;
                psInfo.WorkingDirectory = workingDirectory;

                if (isGuiApp)
                {
                    psInfo.UseShellExecute = true;
                    psInfo.WindowStyle = ProcessWindowStyle.Normal;
                    psInfo.CreateNoWindow = true;
                }
                else
                {
                    psInfo.UseShellExecute = false;
                    psInfo.CreateNoWindow = true;
                    psInfo.RedirectStandardOutput = true;
                    psInfo.RedirectStandardError = true;
                }

                stdOutput += "\n\nRunExe: Running command line: " + psInfo.FileName + " " + psInfo.Arguments + "\n";

                p.StartInfo = psInfo;
                p.Start();

                stdOutput += "\nRunExe: Process started.\n\n";

                // The working-set limits can only be set on a live process. A process that exits
                // between the HasExited check and the assignment makes the setter throw, and the
                // catch block then returns -1 even though the program ran.
                if (!p.HasExited)
                {
                    // make sure it is still active. and then apply the changes.
                    p.MaxWorkingSet = (IntPtr)(40 * (1024 * 1024)); // 40MB
                    p.MinWorkingSet = (IntPtr)(20 * (1024 * 1024)); // 20MB 
                }

                // must clear out the output string buffer before waiting for exit, or it will fail on long reads.
                if (!isGuiApp)
                {
                    // Standard output and standard error are read asynchronously so that neither
                    // pipe can fill up and block the child, and so the timeout below still applies.
                    p.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (outputBuilder) { outputBuilder.AppendLine(e.Data); } } };
                    p.ErrorDataReceived += (s, e) => { if (e.Data != null) { lock (errorBuilder) { errorBuilder.AppendLine(e.Data); } } };
                    p.BeginOutputReadLine();
                    p.BeginErrorReadLine();
                }

                // Wait for the process to exit; a timeout of 0 means no timeout.
                int waitMilliseconds = timeoutSeconds > 0 ? timeoutSeconds * 1000 : -1;
                // WaitForExit takes -1 to mean an infinite wait. For example, timeoutSeconds = 30
                // becomes 30000 ms. Values above about 2147483 seconds overflow int.
                if (!p.WaitForExit(waitMilliseconds) || !(p.HasExited))
                {
                    stdOutput += "\nRunExe: Program exceeded the extended timeout allowed. Killing the process.\n";
                    // After Kill, ExitCode is read on the next line. That can throw if the process
                    // has not finished dying yet, and the catch block then reports -1.
                    p.Kill();
                }
                else if (!isGuiApp)
                {
                    // Let the asynchronous readers finish draining the output.
                    p.WaitForExit();
                }

                if (!isGuiApp)
                {
                    lock (outputBuilder) { stdOutput += outputBuilder.ToString(); }
                    lock (errorBuilder) { stderr += errorBuilder.ToString(); }
                }

                // store exit code
                int exitCode = p.ExitCode;

                stdOutput += "\n\nRunExe: Process ended with exit code [" + exitCode.ToString() + "]\n";

                // Standard error is only appended to the output when the exit code is non-zero. On
                // success it is read and then discarded.
                if (exitCode != 0)
                {
                    stdOutput += "\n" + "RunExe: Non-zero exit code. Adding StdError output from process: \n" + stderr + "\n";
                }
                // Close is also called in finally. Calling it twice is harmless because Close can
                // be called more than once.
                if (p != null) { p.Close(); } // will reset handles and clear references  

                return exitCode;
            }
            catch (Exception ex)
            {
                //Set the output result string to the the error string and return -1.
                stdOutput += "\n\n" + @"RunExe: An error occurred running " + exeName + ".\n\n" + ex.StackTrace + "\n\n" + ex.Message + "\n\n" + ex.Data + "\n\n";
                // -1 mixes a launch or wait failure with a process that really exited with -1, so
                // callers cannot tell the two apart from the return value alone.
                return -1;
            }
            finally
            {
                // Close odd handles.
                if (p != null) { p.Close(); } // will reset handles and clear references  
            }
        }

        /// <summary>
        /// Helper method to run a DOS batch file with parameters.
        /// </summary>
        /// <remarks>This method is useful for quick and dirty copy or update script.</remarks>
        /// <param name="fileName">The batch file to run. This parameter is REQUIRED and cannot be null.</param>
        /// <param name="workingDirectory">The working directory to execute the process with. This parameter is REQUIRED 
        /// and cannot be null.</param>
        /// <param name="argsLine">Any arguments to pass into the executable. If the filename has any spaces which 
        /// require it to be enclosed in quotes, they must either be provided in the args string or as part of the 
        /// fileName parameter</param>
        /// <param name="timeoutSeconds">The time to wait for the process, in seconds. If 0, the value is ignored.</param>
        /// <returns>Returns the exit code of the process. Please note that a non-zero does not necessarily  mean that there was an error!</returns>
        public static int RunBat(string fileName, string workingDirectory, string argsLine, int timeoutSeconds, out string stdOutput)
        {
            // Unlike RunExe, this method requires a working directory and starts stdOutput as
            // null. The += operations below then treat null as empty.
            stdOutput = null;
            // Check parameters for valid values.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("Parameter 'fileName' was null when calling RunBat");
            }

            if (string.IsNullOrEmpty(argsLine))
            {
                stdOutput += "\n" + "'argsLine' parameter was null. Running command line without arguments";
            }

            if (string.IsNullOrEmpty(workingDirectory))
            {
                throw new ArgumentException("'workingDirectory' parameter was null or empty.");
            }

            if (!Directory.Exists(workingDirectory))
            {
                throw new ArgumentException("'workingDirectory' specified (" + workingDirectory + ") does not exist. ");
            }

            if (timeoutSeconds < 0)
            {
                stdOutput += "\n" + "'timeoutSeconds' parameter was invalid. Setting timeout to 0 (no timeout)";
                timeoutSeconds = 0;
            }

            if (!File.Exists(fileName))
            {
                throw new ArgumentException("Batch file to run (" + fileName + ") was not found. Cannot continue.");
            }

            // Any notes made above are replaced, because the out parameter passed to RunExe is
            // reassigned there.
            try
            {
                // Run the bat file by executing "cmd.exe /c "<filename.bat> <args>"
                return RunExe(Path.Combine(Environment.SystemDirectory, "cmd.exe"), workingDirectory, "/c \"" + fileName + " " + argsLine + "\"", timeoutSeconds, out stdOutput);
            }
            catch (Exception)
            {
                // When RunExe throws, stdOutput already holds whatever RunExe wrote, so the same
                // text is appended to itself.
                stdOutput += string.Format("An error occurred running {0}.\nOutput from the process is below:\n{1}", fileName, stdOutput);
                return -1;
            }
        }
    }
}
