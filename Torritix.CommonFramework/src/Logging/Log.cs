using Torritix.CommonFramework.Files;
using Torritix.CommonFramework.Security;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Torritix.CommonFramework.Logging
{
    /// <summary>
    /// Provides a central location for production logging within applications.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Maps configuration text to a level; keys are case-sensitive, so "debug" is not found.
        /// </summary>
        public static Dictionary<string, LogLevelEnum> LogLevelDict = new Dictionary<string, LogLevelEnum>() { { "None", LogLevelEnum.NONE }, { "Normal", LogLevelEnum.NORMAL }, { "Debug", LogLevelEnum.DEBUG } };
        public static String LogFileName { get; set; }
        public static LogLevelEnum LogLevel { get; set; }
        public static String LogLocation { get; set; }
        public static String ProductName { get; set; }
        public static String ProductVersion { get; set; }
        public static StringBuilder ApplicationSpecificVersionString { get; set; }
        public static bool LogHeaderEnabled { get; set; }
        /// <summary>
        /// Holds the maximum size in bytes of an attempted logged entry. Archiving will occur after the write
        /// completes. If LogFileSize is zero, archiving is disabled.
        /// </summary>
        public static long LogFileSize { get; set; }
        /// <summary>
        /// When true, entries go through LogQueue, which gets the raw message without the timestamp
        /// header or separator newline.
        /// </summary>
        public static bool UseLogQueueing { get; set; }

        public static string CLASS_BEGIN = "{ ";
        public static string CLASS_END = " }";
        public static string STR_DELIM = " | ";
        /// <summary>
        /// Shared by both branches of WriteToLog; it is read and written without a lock, so
        /// concurrent writers can both emit a timestamp for the same second.
        /// </summary>
        static string __lastTimestamp = string.Empty;

        public static void Write(LogLevelEnum logLevel, string message)
        {
            try
            {
                // The level check runs inside the try so that a failure anywhere in logging never
                // reaches the caller.
                if (IsLogLevelSufficent(logLevel))
                {
                    WriteToLog(message);
                }
            }
            catch (Exception)
            {
                //intentionally suppressed exception
                //done to avoid undesired situation where log cannot be written to
                //and that cannot throw.
            }
        }

        public static void Write(LogLevelEnum logLevel, string prefix, string message)
        {
            try
            {
                if (IsLogLevelSufficent(logLevel))
                {
                    // Empty prefix still yields ": message", so callers wanting no prefix should
                    // use the two-argument overload.
                    message = string.Format("{0}: {1}", prefix, message);
                    WriteToLog(message);
                }
            }
            catch (Exception)
            {
                //intentionally suppressed exception
                //done to avoid undesired situation where log cannot be written to
                //and that cannot throw.
            }
        }

        public static void Write(LogLevelEnum logLevel, Exception err, String prefix = "")
        {
            try
            {
                if (IsLogLevelSufficent(logLevel))
                {
                    // When no prefix is given, the exception's Source is used, which may itself be
                    // null and print as blank.
                    if (string.IsNullOrEmpty(prefix))
                    {
                        prefix = err.Source;
                    }
                    string errorDetails = FormatExceptionDetail(err);
                    StringBuilder value = new StringBuilder();
                    value.AppendLine();
                    value.AppendFormat("Error ({0}) at {1}:", err.GetType(), prefix);
                    value.AppendLine();
                    value.AppendLine(errorDetails);
                    // Walks the full inner chain; err is reassigned, so after the loop it points
                    // at the innermost exception.
                    while (err.InnerException != null)
                    {
                        err = err.InnerException;
                        value.AppendFormat("Inner Error: ({0})", err.GetType());
                        value.AppendLine();
                        value.Append(FormatExceptionDetail(err));
                    }
                    WriteToLog(value.ToString());
                }
            }
            catch (System.Exception)
            {
                //intentionally suppressed exception
                //done to avoid undesired situation where log cannot be written to
                //and that cannot throw.
            }
        }

        private static string FormatExceptionDetail(Exception exception)
        {
            StringBuilder detail = new StringBuilder();
            detail.AppendLine(exception.Message);

            //log exception data
            if (exception.Data.Count > 0)
            {
                detail.AppendLine("Miscellaneous Error Information:");
                // Each Data entry is read in its own try so that one entry whose ToString throws
                // does not drop the rest.
                foreach (object key in exception.Data.Keys)
                {
                    try
                    {
                        if (exception.Data[key] != null)
                        {
                            detail.AppendFormat("{0}: {1}{2}", key, exception.Data[key], Environment.NewLine);
                        }
                    }
                    catch { } //move on
                }
            }

            return detail.ToString();
        }

        /// <summary>
        /// Writes a formatted message to the log file.
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="message"></param>
        /// <param name="values"></param>
        [Obsolete("Replace this call with one that specifies a prefix argument. e.g. Write(LogLevelEnum logLevel, string message, string prefix, params object[] values)")]
        public static void Write(LogLevelEnum logLevel, string message, params object[] values)
        {
            try
            {
                if (IsLogLevelSufficent(logLevel))
                {
                    // A message containing braces that are not format items makes string.Format
                    // throw, and the entry is silently dropped.
                    WriteToLog(string.Format(message, values));
                }
            }
            catch (Exception)
            {
                //intentionally suppressed exception
                //done to avoid undesired situation where log cannot be written to
                //and that cannot throw.
            }
        }

        /// <summary>
        /// Writes a prefixed, formatted message to the log file.
        /// </summary>
        /// <param name="logLevel"></param>
        /// <param name="prefix"></param>
        /// <param name="message"></param>
        /// <param name="values"></param>
        public static void Write(LogLevelEnum logLevel, string prefix, string message, params object[] values)
        {
            try
            {
                if (IsLogLevelSufficent(logLevel))
                {
                    // The message is formatted before the prefix is added, so braces in the prefix
                    // are never treated as format items.
                    string msg = string.Format(message, values);
                    WriteToLog(string.Format("{0}: {1}", prefix, msg));
                }
            }
            catch (Exception)
            {
                //intentionally suppressed exception
                //done to avoid undesired situation where log cannot be written to
                //and that cannot throw.
            }
        }

        /// <summary>
        /// Asserts that the directory for the log file exists. If it doesn't, we create it to avoid an exception.
        /// </summary>
        /// <returns></returns>
        public static bool AssureLogDirectoryExists()
        {
            return CreateLogDirectory();
        }

        /// <summary>
        /// Gets the full path to the log file
        /// </summary>
        /// <returns></returns>
        private static String GetLogPath()
        {
            return Path.Combine(LogLocation, LogFileName);
        }

        private static bool IsLogLevelSufficent(LogLevelEnum logLevel)
        {
            // NONE is never written, even when the configured LogLevel is also NONE.
            if (logLevel == LogLevelEnum.NONE)
            {
                return false;
            }

            // This comparison is a bit weird because of how I constructed the LogLevelEnum enumeration. It allows for easy checks
            // like this. Normal logging is a higher priority than debug logging and it has a higher enumeration value
            if (logLevel <= Log.LogLevel)
            {
                return true;
            }

            return false;
        }

        private static void WriteToLog(String message)
        {
            // Non-administrators only write if the directory already exists; administrators may
            // also create it, see the else branch.
            if (UserPrivileges.IsLocalAdministrator() == false)
            {
                String logPath = GetLogPath();
                // Rejects invalid path characters and any "..", so a relative climb out of
                // LogLocation is refused before any file access.
                if (FilePathHasInvalidChars(logPath))
                {
                    Console.Write("Invalid file Path " + logPath);
                    return;
                }

                string prefaceNewline = string.Empty;
                // typically, an app writes out multiple messages and currently these messages appear all mashed together when written in the log file.
                // to help address this we can insert a new line between each set of messages recvd within a second (or when the timestamp changes)
                // for display purposes the same timestamp for each message in the log messag will remain
                string currentTimestamp = string.Format("# {0} #{1}", DateTime.Now, Environment.NewLine);
                if (currentTimestamp != __lastTimestamp)
                {
                    __lastTimestamp = currentTimestamp;
                    prefaceNewline = Environment.NewLine;
                }
                else
                {
                    // Same second as the previous entry: no header and no blank line, so the group
                    // stays together.
                    currentTimestamp = string.Empty;
                }


                try
                {
                    if (Directory.Exists(LogLocation) == true)
                    {
                        string logMessage = string.Empty;
                        // A trailing newline is appended only when missing, so exception text
                        // ending in a newline is not followed by a blank line.
                        if (message.EndsWith(Environment.NewLine))
                        {
                            logMessage = string.Format("{0}{1}{2}", prefaceNewline, currentTimestamp, message);
                        }
                        else
                        {
                            logMessage = string.Format("{0}{1}{2}{3}", prefaceNewline, currentTimestamp, message, Environment.NewLine);
                        }

                        FileInfo file = new FileInfo(logPath);

                        //See if we need to archive the file!
                        //
                        //If we don't specify an archive size, we don't archive. If we have a file already and the file is already beyond the size limits, we archive.
                        //After we archive -- and only after we archive do we create the file, if it doesn't exist already.
                        if (file.Exists && LogFileSize < file.Length && LogFileIsArchivable())
                        {
                            // Generate a new filename
                            string archiveLogPath = Path.Combine(Path.GetDirectoryName(logPath), Path.GetFileNameWithoutExtension(logPath) + "-Archive" + Path.GetExtension(logPath));
                            try
                            {
                                // Only one archive is kept; the previous archive is deleted before
                                // the current log replaces it.
                                if (File.Exists(archiveLogPath))
                                    File.Delete(archiveLogPath);
                                File.Move(logPath, archiveLogPath);
                                // Refresh makes file.Exists false after the move, so the empty
                                // file is recreated in the next step.
                                file.Refresh();
                            }
                            catch (Exception e)
                            {
                                //attempting to move file failed..write error to console and carry on.
                                Console.Write("Error attempting to create an archive file " + e.Message);
                            }
                        }

                        try
                        {
                            //If the file does not exist, create it...
                            if (!file.Exists)
                            {
                                file.Create().Close();
                            }
                        }
                        catch (Exception exception)
                        {
                            //attempting to create file failed..write error to console and carry on.
                            Console.WriteLine(exception.Message.ToString());
                        }

                        // Must run after the file exists, because it calls Write recursively and
                        // the queue requires an existing file.
                        LogEnvironment();

                        if (!UseLogQueueing)
                        {
                            File.AppendAllText(logPath, logMessage);
                        }
                        else
                        {
                            //get an instance of the log queing utility
                            LogQueue logQueue = LogQueue.GetInstance(logPath);
                            // The queue receives the unformatted message, so queued entries carry
                            // no timestamp header.
                            logQueue?.WriteToLog(message);
                        }

                        //Make sure the logging directory is always protected from inheritance.
                        DirectoryUtilities.ProtectDirectoryFromInheritance(logPath);
                        // The permission changes are applied after every write, even when nothing
                        // was created.
                        DirectoryUtilities.RemoveBuiltinUsersGroupPermissionsFromDirectory(logPath);
                    }
                }
                catch (PlatformNotSupportedException)
                {
                    // Mono keeps no Windows ACLs: the entry is written, only the directory
                    // protection that follows it cannot be applied there.
                }
                catch (Exception e)
                {
                    Console.Write("Error attempting to write to log file: " + logPath + " " + e.ToString());
                    //unable to write to the log file at this time. 
                    //throw exception or let log go unwritten? for options for now i choose to silently return without writing to the log. 
                }
            }
            else
            {
                String logPath = GetLogPath();
                if (FilePathHasInvalidChars(logPath))
                {
                    Console.Write("Invalid file Path " + logPath);
                    return;
                }

                string prefaceNewline = string.Empty;
                // typically, an app writes out multiple messages and currently these messages appear all mashed together when written in the log file.
                // to help address this we can insert a new line between each set of messages recvd within a second (or when the timestamp changes)
                // for display purposes the same timestamp for each message in the log messag will remain
                string currentTimestamp = string.Format("# {0} #{1}", DateTime.Now, Environment.NewLine);
                if (currentTimestamp != __lastTimestamp)
                {
                    __lastTimestamp = currentTimestamp;
                    prefaceNewline = Environment.NewLine;
                }
                else
                {
                    currentTimestamp = string.Empty;
                }


                try
                {
                    // Unlike the non-administrator branch, this creates the directory when it is
                    // missing.
                    if (CreateLogDirectory() == true)
                    {
                        string logMessage = string.Empty;
                        if (message.EndsWith(Environment.NewLine))
                        {
                            logMessage = string.Format("{0}{1}{2}", prefaceNewline, currentTimestamp, message);
                        }
                        else
                        {
                            logMessage = string.Format("{0}{1}{2}{3}", prefaceNewline, currentTimestamp, message, Environment.NewLine);
                        }

                        FileInfo file = new FileInfo(logPath);

                        //See if we need to archive the file!
                        //
                        //If we don't specify an archive size, we don't archive. If we have a file already and the file is already beyond the size limits, we archive.
                        //After we archive -- and only after we archive do we create the file, if it doesn't exist already.
                        if (file.Exists && LogFileSize < file.Length && LogFileIsArchivable())
                        {
                            // Generate a new filename
                            string archiveLogPath = Path.Combine(Path.GetDirectoryName(logPath), Path.GetFileNameWithoutExtension(logPath) + "-Archive" + Path.GetExtension(logPath));
                            try
                            {
                                if (File.Exists(archiveLogPath))
                                    File.Delete(archiveLogPath);
                                File.Move(logPath, archiveLogPath);
                                file.Refresh();
                            }
                            catch (Exception e)
                            {
                                //attempting to move file failed..write error to console and carry on.
                                Console.Write("Error attempting to create an archive file " + e.Message);
                            }
                        }

                        try
                        {
                            //If the file does not exist, create it...
                            if (!file.Exists)
                            {
                                file.Create().Close();
                            }
                        }
                        catch (Exception exception)
                        {
                            //attempting to create file failed..write error to console and carry on.
                            Console.WriteLine(exception.Message.ToString());
                        }

                        LogEnvironment();

                        if (!UseLogQueueing)
                        {
                            File.AppendAllText(logPath, logMessage);
                        }
                        else
                        {
                            //get an instance of the log queing utility
                            LogQueue logQueue = LogQueue.GetInstance(logPath);
                            // Same as the non-administrator branch: the queue gets the raw
                            // message, not logMessage.
                            logQueue?.WriteToLog(message);
                        }

                        //Make sure the logging directory is always protected from inheritance.
                        DirectoryUtilities.ProtectDirectoryFromInheritance(logPath);
                        DirectoryUtilities.RemoveBuiltinUsersGroupPermissionsFromDirectory(logPath);
                    }
                }
                catch (PlatformNotSupportedException)
                {
                    // Mono keeps no Windows ACLs: the entry is written, only the directory
                    // protection that follows it cannot be applied there.
                }
                catch (Exception e)
                {
                    Console.Write("Error attempting to write to log file: " + logPath + " " + e.ToString());
                    //unable to write to the log file at this time. 
                    //throw exception or let log go unwritten? for options for now i choose to silently return without writing to the log. 
                }
            }
        }

        /// <summary>
        /// Returns true only if our log file size is not zero, which means we have an archive value specified.
        /// </summary>
        /// <returns></returns>
        static bool LogFileIsArchivable()
        {
            return LogFileSize != 0;
        }

        /// <summary>
        /// Log information about the hardware/software environment that each application is running on.
        /// </summary>
        private static void LogEnvironment()
        {
            if (!Log.LogHeaderEnabled) { return; }

            // Only the flag test-and-set is locked; the header lines are written outside the lock,
            // so recursive Write calls see the flag already set and do not loop.
            lock (_logHeaderLockObject)
            {
                if (_logHeaderAlreadyLogged) { return; }
                _logHeaderAlreadyLogged = true;
            }

            // These header lines pass through Write, so they are dropped when LogLevel is below
            // NORMAL.
            Write(LogLevelEnum.NORMAL, string.Empty, "-------------------------------------------------------------------------------------------");
            try
            {
                string logPath = GetLogPath();
                if (!string.IsNullOrEmpty(logPath))
                {
                    Write(LogLevelEnum.NORMAL, string.Empty, "Log File: " + logPath);
                }

                Write(LogLevelEnum.NORMAL, string.Empty, "Log Level: " + Log.LogLevel.ToString());

                if (!string.IsNullOrEmpty(Log.ProductName))
                {
                    Write(LogLevelEnum.NORMAL, string.Empty, "Product Name: " + Log.ProductName);
                }

                if (!string.IsNullOrEmpty(Log.ProductVersion))
                {
                    Write(LogLevelEnum.NORMAL, string.Empty, "Product Version: " + Log.ProductVersion);
                }


                // Convert.ToString turns a null value into an empty string, so this check is
                // null-safe.
                if (!string.IsNullOrEmpty(Convert.ToString(System.Environment.OSVersion)))
                {
                    Write(LogLevelEnum.NORMAL, string.Empty, "OS: " + System.Environment.OSVersion?.ToString());
                }

                if (!string.IsNullOrEmpty(Convert.ToString(Log.ApplicationSpecificVersionString)))
                {
                    Write(LogLevelEnum.NORMAL, string.Empty, "" + Log.ApplicationSpecificVersionString?.ToString());
                }

                if (!string.IsNullOrEmpty(Convert.ToString(System.Environment.UserDomainName))
                    && !string.IsNullOrEmpty(Convert.ToString(System.Environment.UserName)))
                {
                    Write(LogLevelEnum.NORMAL, string.Empty, "User: " + string.Format(@"{0}\{1}", System.Environment.UserDomainName, System.Environment.UserName));
                }

            }
            catch (Exception e)
            {
                // A failure partway through still writes this line and the closing separator, so
                // the header block is always closed.
                Write(LogLevelEnum.NORMAL, string.Empty, "Exception encountered while generating the log file header lines: " + e.Message);
            }

            Write(LogLevelEnum.NORMAL, string.Empty, "-------------------------------------------------------------------------------------------");
        }

        static bool _logHeaderAlreadyLogged = false;
        static object _logHeaderLockObject = new object();

        /// <summary>
        /// creates the directory that stores that log file
        /// </summary>
        /// <returns>true upon successful creation, 
        /// or if the directory already exists, false if creation failed</returns>
        static bool CreateLogDirectory()
        {
            bool returnvalue = true;
            string loggingDirectory = string.Empty;
            try
            {
                loggingDirectory = Log.LogLocation;

                // A null or empty LogLocation makes Exists false and CreateDirectory throw, so the
                // result is false.
                if (!Directory.Exists(loggingDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(loggingDirectory);
                    }
                    catch
                    {
                        returnvalue = false;
                        Console.Write("Error attempting to create log file directory: " + loggingDirectory);
                    }
                }
            }
            catch
            {
                returnvalue = false;
                Console.WriteLine("Error getting log file directory info: " + loggingDirectory);
            }

            return returnvalue;
        }

        /// <summary>
        /// Checks the path string to check if is has any reserved characters.
        /// </summary>
        /// <param name="path"></param>
        private static bool FilePathHasInvalidChars(string path)
        {
            string invalidCharString = string.Empty;

            foreach (char invalidChar in Path.GetInvalidPathChars())
            {
                invalidCharString += invalidChar.ToString();
            }

            Regex regex = new Regex("[" + Regex.Escape(invalidCharString) + "]");

            if (regex.IsMatch(path))
            {
                return true;
            }

            // Any "..", including one inside a file name like "a..log", is rejected.
            if (path.Contains(".."))
            {
                return true;
            }

            return false;
        }
    }
}
