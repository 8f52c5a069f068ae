/*
 * Helpers that rewrite a directory's access control list, copy and delete directory trees, and
 * test whether a file exists. Each ACL method reads the directory's ACL, changes it and writes it
 * back. Each one logs and returns without change when the path is null or white space.
 * CopyDirectory walks the tree through GetFileSystemEntries and CopyFile, calling itself for
 * subdirectories. The copy and delete methods log the file-system exceptions they catch instead of
 * throwing, so a caller cannot tell a partial result from the return value. FileExists rejects
 * malformed paths first, then searches the parent directory using the file name as a pattern.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommonFramework.Files
{
    /// <summary>Class of directory utility helpers</summary>
    public static class DirectoryUtilities
    {
        /// <summary>
        /// FileExists reports any path longer than this many characters as not existing, without
        /// touching the disk.
        /// </summary>
        private const int MaximumPathLength = 260;

        /// <summary>Protects directory from inheritence</summary>
        /// <param name="directory">The directory to protect</param>
        public static void ProtectDirectoryFromInheritance(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-PDFI01", "Warning: The \"directory\" input argument is null or white space. Ignoring request to protect directory from inheritance.");
                return;
            }

            var dirAcl = Directory.GetAccessControl(directory);

            // isProtected stops the directory from inheriting rules from its parent.
            // preserveInheritance copies the currently inherited rules in as explicit ones, so
            // effective access does not change at the moment of the call.
            dirAcl.SetAccessRuleProtection(isProtected: true, preserveInheritance: true);

            Directory.SetAccessControl(directory, dirAcl);
        }

        /// <summary>Protects directory from all inheritence</summary>
        /// <param name="directory">The directory to protect</param>
        public static void ProtectDirectoryFromAllInheritance(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-PDFI01", "Warning: The \"directory\" input argument is null or white space. Ignoring request to protect directory from inheritance.");
                return;
            }

            var dirAcl = Directory.GetAccessControl(directory);
            // With preserveInheritance false, the inherited rules are dropped and only explicit
            // rules remain. That is why an Administrators rule is added straight afterwards.
            dirAcl.SetAccessRuleProtection(isProtected: true, preserveInheritance: false);
            Directory.SetAccessControl(directory, dirAcl);

            // Set FullControl for BUILTIN\Administrators SID for the directory and any child folders and files.
            var user = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, domainSid: null);
            // ContainerInherit and ObjectInherit make the rule apply to subfolders and files. With
            // PropagationFlags.None it also applies to the directory itself and to every level
            // below it.
            var inheritance = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            var propogation = PropagationFlags.None;
            var rule = new FileSystemAccessRule(user, FileSystemRights.FullControl, inheritance, propogation, AccessControlType.Allow);
            // The ACL is read again after the first write, so the new rule is added to the stored,
            // already-protected state.
            var existingDirAcl = Directory.GetAccessControl(directory);
            existingDirAcl.AddAccessRule(rule);
            Directory.SetAccessControl(directory, existingDirAcl);
        }

        /// <summary>Removes the built-in/users permissions form directory</summary>
        /// <param name="directory">The directory from which to remove the permissions</param>
        public static void RemoveBuiltinUsersGroupPermissionsFromDirectory(string directory)
        {
            if (string.IsNullOrWhiteSpace(directory))
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RBUGPFD01", "Warning: The \"directory\" input argument is null or white space. Ignoring request to remove account permissions for the built-in users group from directory.");
                return;
            }

            var dirSec = Directory.GetAccessControl(directory);
            var users = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, domainSid: null);
            // Removes every access rule on this ACL for the built-in Users SID, whether allow or
            // deny, and then writes the result back.
            dirSec.PurgeAccessRules(users);
            Directory.SetAccessControl(directory, dirSec);
        }

        /// <summary>Copies the directory</summary>
        /// <param name="sourcePath">The source path</param>
        /// <param name="destinationPath">The destination path</param>
        public static void CopyDirectory(string sourcePath, string destinationPath)
        {
            Log.Write(LogLevelEnum.DEBUG, "DU-CD00", "Trying to copy contents from " + sourcePath + " to " + destinationPath);
            // If either path names an existing file, the method logs and returns without copying
            // anything.
            if (File.Exists(sourcePath) || File.Exists(destinationPath))
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD01", "Source and destination must be directories.");
                return;
            }

            // Unless the destination path is suffixed with a path separator we will lose the last directory.
            if (destinationPath[destinationPath.Length - 1] != Path.DirectorySeparatorChar)
            {
                destinationPath += Path.DirectorySeparatorChar;
            }

            // CreateDirectory also creates any missing parent directories of the destination.
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            // If the source cannot be listed, an empty array comes back, so that subtree is
            // skipped and only the log shows it.
            var files = GetFileSystemEntries(sourcePath);
            Log.Write(LogLevelEnum.DEBUG, "DU-CD06", $"Processing {files.Length} files.");

            foreach (string file in files)
            {
                // A subdirectory recurses with the destination plus the entry's own name. For
                // example, "C:\src\sub" copied under "C:\out\" goes to "C:\out\sub". Note that
                // CopyFile takes the destination first.
                if (Directory.Exists(file))
                {
                    CopyDirectory(file, destinationPath + Path.GetFileName(file));
                }
                else
                {
                    CopyFile(destinationPath, file);
                }
            }
        }

        /// <summary>Copies a file</summary>
        /// <param name="destinationPath">The full path of the destination directory for the file</param>
        /// <param name="sourceFilePath">The full path of the source file</param>
        public static void CopyFile(string destinationPath, string sourceFilePath)
        {
            // A missing source or destination is logged only at DEBUG level and the call returns
            // quietly.
            if (!File.Exists(sourceFilePath) || string.IsNullOrWhiteSpace(sourceFilePath))
            {
                Log.Write(LogLevelEnum.DEBUG, "DU-CF01", "Invalid source cannot find file to copy: " + sourceFilePath);
                return;
            }

            if (!Directory.Exists(destinationPath) || string.IsNullOrWhiteSpace(destinationPath))
            {
                Log.Write(LogLevelEnum.DEBUG, "DU-CF01", "Invalid destination cannot find directory: " + destinationPath);
                return;
            }

            Log.Write(LogLevelEnum.DEBUG, "DU-CF01", "Trying to copy file from " + sourceFilePath + " to " + destinationPath);
            string targetLocation = null;
            try
            {
                string filename = Path.GetFileName(sourceFilePath);
                targetLocation = Path.Combine(destinationPath, filename);
                // The overwrite flag replaces an existing file of the same name. Only the four
                // exception types below are caught, and any other IOException propagates to the
                // caller.
                File.Copy(sourceFilePath, targetLocation, true);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD07", "Caller does not have required permissions to access:" + targetLocation);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD07");
            }
            catch (DirectoryNotFoundException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD08", "Path is invalid (ex: it is on an unmapped drive): " + targetLocation);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD08");
            }
            catch (ArgumentException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD09", $"Destination or source contains invalid characters ({Path.GetInvalidPathChars()}): " + $"Source: {sourceFilePath} Destination: {targetLocation}");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD09");
            }
            catch (PathTooLongException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD10", "Path exceeds maximum directory length: " + targetLocation);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD10");
            }
        }

        private static string[] GetFileSystemEntries(string sourcePath)
        {
            // Starts as an empty array, so each caught failure below still returns something the
            // caller can loop over.
            string[] files = new string[0];
            try
            {
                files = Directory.GetFileSystemEntries(sourcePath);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD02", "Caller does not have required permissions to access:" + sourcePath);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD02");
            }
            catch (DirectoryNotFoundException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD03", "Path is invalid (ex: it is on an unmapped drive): " + sourcePath);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD03");
            }
            catch (ArgumentException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD04", $"Path contains invalid characters ({Path.GetInvalidPathChars()}): {sourcePath}");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD04");
            }
            catch (PathTooLongException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-CD05", "Path exceeds maximum directory length: " + sourcePath);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-CD06");
            }

            return files;
        }

        /// <summary> This method recursively delete all files + folders under the path</summary>
        /// <param name="directory">Absolute path of the directory to delete</param>
        public static void RecursiveDeleteDirectory(string directory)
        {
            Log.Write(LogLevelEnum.DEBUG, "DU-RDD01", "Trying to recursive delete directory: " + directory);
            // The null/empty check runs after the first log line, so that line may show an empty
            // path.
            if (string.IsNullOrEmpty(directory))
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RDD02", "Cannot delete empty directory: " + directory);
                return;
            }

            if (!Directory.Exists(directory))
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RDD03", "Cannot find directory to delete: " + directory);
                return;
            }

            try
            {
                // Passing true deletes all files and subdirectories as well. The failures caught
                // below are logged, not rethrown.
                Directory.Delete(directory, true);
            }
            catch (PathTooLongException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RDD04", "Path exceeds maximum directory length: " + directory);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-RDD04");
            }
            catch (DirectoryNotFoundException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RDD05", "Path is invalid (ex: it is on an unmapped drive): " + directory);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-RDD05");
            }
            catch (IOException e)
            {
                Log.Write(LogLevelEnum.NORMAL, e, "DU-RDD06");

                // Log some additional info to help with diagnosing why deletion failed
                Log.Write(LogLevelEnum.NORMAL, "TDM-CTD03", "Attempting to delete a directory failed: It could be any of the following reasons: \r\n" + "    A file with the same name and location specified by the path exists.\r\n" + "    A directory or a recursive directory specified by the path is read-only.\r\n" + "    The directory specified is the application working directory.\r\n" + "    The directory or recursive directory contains a read-only file.\r\n" + "    The directory is being used by another process.");
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RDD07", "Caller does not have required permissions to access:" + directory);
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-RDD07");
            }
            catch (ArgumentException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-RDD08", $"Path contains invalid characters ({Path.GetInvalidPathChars()}): {directory}");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-RDD08");
            }

            Log.Write(LogLevelEnum.DEBUG, "DU-RDD09", "Successfully deleted temporary directory");
        }

        /// <summary>Checks whether a file exists at the given path. </summary>
        /// <param name="fullyQualifiedFilePath">the fully qualified file path (including file name) to check if exists</param>
        /// <returns>True if a matching file is found</returns> 
        public static bool FileExists(string fullyQualifiedFilePath)
        {
            // Whitespace, any character from Path.GetInvalidPathChars, or a path longer than
            // MaximumPathLength all give false immediately.
            if (string.IsNullOrWhiteSpace(fullyQualifiedFilePath) || !IsValidPathString(fullyQualifiedFilePath) || fullyQualifiedFilePath.Length > MaximumPathLength)
            {
                return false;
            }

            // Remove a trailing "\" if one exists and then get the file name from "fullyQualifiedFilePath"
            string fileName = Path.GetFileName(fullyQualifiedFilePath.TrimEnd('\\'));

            // An empty file name means a drive root. For example, "C:\" trims to "C:", which has
            // no file name, so the method returns true without checking the disk.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return true;
            }

            string trimmedPath = fullyQualifiedFilePath.TrimStart('\\');

            trimmedPath = trimmedPath.TrimEnd('\\');
            // A bare name with no directory part is reported as existing without any disk check.
            // For example, "\setup.exe\" gives the file name "setup.exe" and the trimmed path
            // "setup.exe", so it returns true.
            if (fileName.Equals(trimmedPath))
            {
                return true;
            }

            // Remove the file name from the end of "fullyQulifiedFilePath" and then create a directory info class instance
            // using that result.
            string pathWithoutTrailingSeparator = fullyQualifiedFilePath.TrimEnd('\\');
            // Keeps the trailing separator of the parent. For example, "C:\a\b.txt" leaves
            // "C:\a\".
            string directory = pathWithoutTrailingSeparator.Substring(0, pathWithoutTrailingSeparator.Length - fileName.Length);
            DirectoryInfo file;
            FileInfo[] files;
            try
            {
                file = new DirectoryInfo(directory);
            }
            catch (System.Security.SecurityException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-FE01", "The caller does not have required permissions to " + directory + ".");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-FE01");
                return false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-FE02", "Exception observed during file path validation " + directory + ".");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-FE02");
                return false;
            }

            // Try and retrieve any files stored under the directory path that matches the filename string used
            // to create the directory info instance.
            try
            {
                // GetFiles treats the name as a search pattern, so '*' or '?' in it can match
                // other files. It also returns files only, so a directory with that name gives an
                // empty array and false.
                files = file.GetFiles(fileName);
            }
            catch (DirectoryNotFoundException ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-FE03", "Could not find " + directory + ".");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-FE03");
                return false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.NORMAL, "DU-FE04", "Could not find " + directory + ".");
                Log.Write(LogLevelEnum.NORMAL, ex, "DU-FE04");
                return false;
            }

            // If we got something then ok, so just return true even though we know it may not be 
            // the precise match indicated by "fullyQualifiedFilePath".
            return (files.Length > 0);
        }

        /// <summary>
        /// True only when none of the characters from Path.GetInvalidPathChars occurs anywhere in
        /// the string.
        /// </summary>
        private static bool IsValidPathString(string stringToCheck)
        {
            return Path.GetInvalidPathChars().Select(invalidCharacter => stringToCheck.IndexOf(invalidCharacter) > -1).All(isInvalidCharacterInString => !isInvalidCharacterInString);
        }
    }
}
