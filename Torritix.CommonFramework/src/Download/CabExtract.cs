using System;
using System.Diagnostics;
using System.IO;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Static class which uses inbuilt expand.exe to extract files from .cab file
    /// </summary>
    public static class CabExtract
    {
        private const string ALLFILES_OPT = "-F:*";
        private const string SINGLEFILE_OPT = "-F:{0}";
        private const string RENAMEFILE_OPT = "-r";
        private const string VALUESEPERATOR = " ";
        private const string QUOTE_CHAR = "\"";

        //Max extraction time is 15mins
        private const int MAXTIMEOUT = 900000;
        private const string EXPANDEXE_FILENAME = "expand.exe";
        /// <summary>
        /// Has no effect, since Verb is only used when UseShellExecute is true.
        /// </summary>
        private const string FILEACCESS_LEVEL = "runas";

        private static string ExpandExePath
        {
            // Always uses expand.exe from the system directory, never one found on the PATH.
            get { return Path.Combine(Environment.SystemDirectory, EXPANDEXE_FILENAME);}
        }

        /// <summary>
        /// Extracts all file(s) from cab(compressed) file
        /// </summary>
        /// <param name="cabPath">cab file path</param>
        /// <param name="destDirectory">Destination path for extracted file(s).
        ///Ensure destination directory has appropriate permissions.
        /// </param>
        public static int? ExpandAllFiles(string cabPath, string destDirectory)
        {
            int? exitCode = default(int?);
            try
            {
                string option = ALLFILES_OPT;
                exitCode = ProcessExtraction(cabPath, destDirectory, option);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE01", string.Format("An exception occurred:{0}", ex.Message));
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }

            return exitCode;

        }

        /// <summary>
        /// Extracts file from cab file and renames it
        /// </summary>
        /// <param name="cabPath">cab file path</param>
        /// <param name="destDirectory">Destination path for extracted file(s).
        ///Ensure destination directory has appropriate permissions.
        /// </param>
        public static System.Nullable<int> ExpandFile(string cabPath, string destDirectory)
        {
            System.Nullable<int> exitCode = default(System.Nullable<int>);
            try
            {
                // Passes only the rename option; no file selection option is given.
                string option = RENAMEFILE_OPT;
                exitCode = ProcessExtraction(cabPath, destDirectory, option);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE02", string.Format("An exception occurred:{0}", ex.Message));
                throw ex;
            }

            return exitCode;

        }

        /// <summary>
        /// Extracts a specific file from cab file
        /// </summary>
        /// <param name="cabPath">cab file path</param>
        /// <param name="fileName">File to extract from the specified cab file</param>
        /// <param name="destDirectory">Destination path for extracted file(s).
        ///Ensure destination directory has appropriate permissions.
        /// </param>
        public static System.Nullable<int> ExpandCompressedFile(string cabPath, string fileName,string destDirectory)
        {
            System.Nullable<int> exitCode = default(System.Nullable<int>);
            try
            {
                // The file name is quoted within the option, so a name
                // containing spaces stays a single argument.
                string option = string.Format(SINGLEFILE_OPT, QUOTE_CHAR + fileName + QUOTE_CHAR);
                exitCode = ProcessExtraction(cabPath, destDirectory, option);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE03", string.Format("An exception occurred:{0}", ex.Message));
                throw ex;
            }

            return exitCode;

        }

        private static int? ProcessExtraction(string sourcePath, string destDirectory, string option)
        {
            int? exitCode = default(int?);
            // The parameter name reported is "cabPath", which is the name callers pass in.
            if (string.IsNullOrEmpty(sourcePath))
            {
                throw new ArgumentNullException("cabPath");
            }

            if (string.IsNullOrEmpty(destDirectory))
            {
                throw new ArgumentNullException("destDirectory");
            }

            if (!File.Exists(sourcePath))
            {
                throw new FileNotFoundException("File not found", sourcePath);
            }

            if (!Directory.Exists(destDirectory))
            {
                throw new DirectoryNotFoundException(string.Format("Destination directory not found: {0}", destDirectory));
            }

            if (!File.Exists(ExpandExePath))
            {
                throw new FileNotFoundException("File not found", ExpandExePath);
            }

            try
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE04", string.Format("Cab extraction started...",
                                                                           Environment.NewLine));

                Log.Write(LogLevelEnum.DEBUG, "UTILS-CE05", string.Format("Source CAB file path:{0}; Destination path:{1}; Option:{2}; ",
                                                                          sourcePath, destDirectory,option));

                // Example: -F:* "C:\a.cab" "C:\out". Source and destination are quoted so paths
                // with spaces survive.
                string arguments = string.Join(
                                                VALUESEPERATOR,
                                                new[] { option, QUOTE_CHAR + sourcePath + QUOTE_CHAR, QUOTE_CHAR + (destDirectory.EndsWith("\\") ? destDirectory + "\\" : destDirectory) + QUOTE_CHAR });


                using (Process process = new Process())
                {
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.FileName = ExpandExePath;
                    info.Arguments = arguments;
                    info.WorkingDirectory = destDirectory;
                    info.CreateNoWindow = true;
                    info.UseShellExecute = false;
                    info.Verb = FILEACCESS_LEVEL; 

                    process.StartInfo = info;

                    Log.Write(LogLevelEnum.NORMAL, "UTILS-CE06", string.Format("Expand file path:{0}; Extraction arguments:{1}; ",
                                                                            info.FileName,arguments));

                    process.Start();

                    //wait until execution completes
                    process.WaitForExit(MAXTIMEOUT);
                    //get the exit code from process execution.
                    if (process.HasExited)
                    {
                        // Null means the process did not finish in time; otherwise this is
                        // expand.exe's own exit code.
                        exitCode = new int?(process.ExitCode);
                    }
                   
                }

                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE07", string.Format("CAB extract result:{0}", exitCode.ToString()));
            }
            catch (System.ComponentModel.Win32Exception exception)
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE08", "An exception occurred:" + exception.Message);
                //Handle when user cancels the elevation question..
                throw new Exception("There was an error in opening the associated file.");
            }
            catch (ObjectDisposedException exception)
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE09", "An exception occurred:" + exception.Message);
                //Handle if dispose is called
                throw new Exception("The process object has already been disposed.");
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.NORMAL, "UTILS-CE10", string.Format("An exception occurred:{0}", exception.Message));
                throw exception;
            }

            return exitCode;

        }

    }

}
