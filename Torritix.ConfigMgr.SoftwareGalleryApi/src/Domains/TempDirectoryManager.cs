using System;
using System.IO;
using Torritix.CommonFramework.Download;
using Torritix.CommonFramework.Logging;

namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains
{
    /// <summary>
    /// Wraps sandbox cleanup so that each file-system failure reaches callers as a single
    /// TempDirectoryCleanupFailedException, each with its own log code.
    /// </summary>
    internal class TempDirectoryManager
    {
        /// <summary>
        /// Every failure is logged twice, first the exception and then a readable message under the
        /// same code, and then rethrown. Nothing is swallowed.
        /// </summary>
        internal void CleanupTempDirectories()
        {
            try
            {
                // The catch order matters. PathTooLongException and DirectoryNotFoundException
                // both derive from IOException, so they must come before the IOException handler
                // or they would never be reached.
                UserSettings.Default.CleanupSandboxDirectory();
            }
            catch (PathTooLongException invalidPathEx) //Contains 1 or more chars that goes over the character limit.
            {
                // Logging the original exception keeps its stack trace, which the thrown
                // TempDirectoryCleanupFailedException does not carry.
                Log.Write(LogLevelEnum.Error, invalidPathEx, "TDM-CTD01");
                Log.Write(LogLevelEnum.Error, "TDM-CTD01", "Attempting to delete a directory failed: The specified path exceeded the maximum path character limit.");
                throw new TempDirectoryCleanupFailedException("Attempting to delete a directory failed: The specified path exceeded the maximum path character limit.");
            }
            catch (DirectoryNotFoundException dirNotFoundEx) //Directory does not exist.
            {
                Log.Write(LogLevelEnum.Error, dirNotFoundEx, "TDM-CTD02");
                Log.Write(LogLevelEnum.Error, "TDM-CTD02", "Attempting to delete a directory failed: The directory does not exist.");
                throw new TempDirectoryCleanupFailedException("Attempting to delete a directory failed: The directory does not exist.");
            }
            catch (IOException ioEx)
            {
                //  1. A file with the same name and location specified by the path exists.
                //  2. A directory or a recursive directory specified by the path is read-only.
                //  3. The directory specified is the application working directory.
                //  4. The directory or recursive directory contains a read-only file.
                //  5. The directory is being used by another process.
                Log.Write(LogLevelEnum.Error, ioEx, "TDM-CTD03");
                // These are the same five causes listed above, joined with CRLF so that each one
                // lands on its own line in the log.
                Log.Write(LogLevelEnum.Error, "TDM-CTD03", "Attempting to delete a directory failed: It could be any of the following reasons: \r\n    A file with the same name and location specified by the path exists.\r\n    A directory or a recursive directory specified by the path is read-only.\r\n    The directory specified is the application working directory.\r\n    The directory or recursive directory contains a read-only file.\r\n    The directory is being used by another process.");
                throw new TempDirectoryCleanupFailedException("Attempting to delete a directory failed: It could be any of the following reasons: \r\n    A file with the same name and location specified by the path exists.\r\n    A directory or a recursive directory specified by the path is read-only.\r\n    The directory specified is the application working directory.\r\n    The directory or recursive directory contains a read-only file.\r\n    The directory is being used by another process.");
            }
            catch (UnauthorizedAccessException authorizedEx) //  1. The caller does not have the required permission.
            {
                Log.Write(LogLevelEnum.Error, authorizedEx, "TDM-CTD04");
                Log.Write(LogLevelEnum.Error, "TDM-CTD04", "Attempting to delete a directory failed: The caller does not have the required permission.");
                throw new TempDirectoryCleanupFailedException("Attempting to delete a directory failed: The caller does not have the required permission.");
            }
            catch (ArgumentException argEx) //  1. The path is empty or contains invalid character(s).
            {
                // ArgumentException is caught last and separately because it does not derive from
                // IOException.
                Log.Write(LogLevelEnum.Error, argEx, "TDM-CTD05");
                Log.Write(LogLevelEnum.Error, "TDM-CTD05", "Attempting to delete a directory failed: The path is empty or contains invalid characters");
                throw new TempDirectoryCleanupFailedException("Attempting to delete a directory failed: The path is empty or contains invalid characters");
            }
        }
    }
}
