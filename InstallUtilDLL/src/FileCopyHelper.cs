/*
 * Mirrors a source directory tree and copies files into a destination, choosing by OS and process
 * bitness whether WOW64 file-system redirection must be turned off first. TransferDirectories
 * walks subdirectories recursively and creates each missing one only when the process is elevated.
 * TransferFiles copies the files of one directory, replacing existing ones. A 32-bit process on
 * 64-bit Windows disables redirection around each create or copy and reverts it afterward, so the
 * item lands in the native folder rather than the redirected one. If disabling fails, that item is
 * skipped without an error.
 */
using System.IO;

namespace InstallUtilDLL
{
    internal class FileCopyHelper
    {
        /// <summary>
        /// A destDir that begins with the separator character, such as a UNC path like \\srv\share
        /// or a rooted "\work", makes the method return without doing anything. Otherwise each
        /// child directory of directoryInfo is mapped to destDir plus its name, then handled
        /// recursively.
        /// </summary>
        private void TransferDirectories(System.IO.DirectoryInfo directoryInfo, string destDir)
        {
            string path = string.Empty;
            if (!destDir.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                foreach (DirectoryInfo directory in directoryInfo.GetDirectories())
                {
                    path = destDir + System.IO.Path.DirectorySeparatorChar + directory.Name;
                    DirectoryInfo dirInfo = new System.IO.DirectoryInfo(path);
                    // Elevation is checked only when a directory is missing; existing directories
                    // are recursed into without it.
                    if (!dirInfo.Exists)
                    {
                        if (PriviligesHelper.IsElevated())
                        {
                            if (System.Environment.Is64BitOperatingSystem)
                            {
                                //For 64bit OS running 64bit installer
                                if (8 == System.IntPtr.Size)
                                {
                                    dirInfo.Create();
                                }
                                //For 64bit OS running 32bit installer
                                else if (4 == System.IntPtr.Size)
                                {
                                    System.IntPtr oldValue = System.IntPtr.Zero;
                                    // Disabling stores the previous redirection state in oldValue,
                                    // which the revert call needs to restore it. The result is
                                    // printed to the console.
                                    bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                                    System.Console.WriteLine("Is Wow64Fs Redirection disabled:\t" + result);
                                    if (result)
                                    {
                                        // Created only if redirection was actually disabled;
                                        // otherwise the directory is silently not made.
                                        dirInfo.Create();
                                    }
                                    // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                                    if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                                    {

                                    }
                                }
                            }
                            //For 32bit OS
                            else
                            {
                                dirInfo.Create();
                            }
                        }
                        else
                        {
                            // A non-elevated process stops the whole call at the first missing
                            // directory, so later siblings and their subtrees are not visited.
                            System.Console.WriteLine("not elevated");
                            return;
                        }

                    }

                    // Recursion happens whether or not this directory was created, with path as
                    // the new destination root.
                    TransferDirectories(directory, path);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Copies only the files directly inside directoryInfo, not its subfolders, and uses the
        /// same separator-prefix rule as TransferDirectories. No elevation check is made here.
        /// </summary>
        private void TransferFiles(System.IO.DirectoryInfo directoryInfo, string destDir)
        {
            string path = string.Empty;
            if (!destDir.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
            {
                foreach (FileInfo file in directoryInfo.GetFiles())
                {
                    FileInfo old_file = new System.IO.FileInfo(file.FullName);
                    // Example: destDir "D:\out" and file "a.txt" give "D:\out\a.txt"; CopyTo with
                    // true replaces an existing file.
                    path = destDir + System.IO.Path.DirectorySeparatorChar + file.Name;
                    //For 64bit OS
                    if (System.Environment.Is64BitOperatingSystem)
                    {
                        //For 64bit OS running 64bit installer
                        if (8 == System.IntPtr.Size)
                        {
                            old_file.CopyTo(path, true);
                        }
                        //For 64bit OS running 32bit installer
                        else if (4 == System.IntPtr.Size)
                        {
                            System.IntPtr oldValue = System.IntPtr.Zero;
                            // Redirection is disabled and reverted per file, so it never stays off
                            // between copies.
                            bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                            System.Console.WriteLine("Is Wow64Fs Redirection disabled:\t" + result);
                            if (result)
                            {
                                old_file.CopyTo(path, true);
                            }
                            // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                            if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                            {
                            }
                        }
                    }
                    //For 32bit OS
                    else
                    {
                        old_file.CopyTo(path, true);
                    }
                }
            }
        }

    }
}
