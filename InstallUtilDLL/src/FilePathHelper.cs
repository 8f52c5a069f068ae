/*
 * Resolves Program Files folder locations for the running process. Each value comes first from an
 * environment variable and, when that is empty, from a folder on the system drive if that folder
 * exists. GetDefaultProgramFolderPath picks the folder that matches the process bitness, and
 * GetProgram_x86_FolderPath the 32-bit folder. GetProgram_x64_FolderPath picks the native 64-bit
 * folder and calls GetProgram_x86_FolderPath to reject a candidate that is really the 32-bit one.
 * Each value is recomputed on every read, and when neither source yields a path the result can be
 * empty or null.
 */
using System;
using System.IO;

namespace InstallUtilDLL
{
    class FilePathHelper
    {
        /// <summary>
        /// 64-bit process on 64-bit OS: the "Program Files" choice. 32-bit process on 64-bit OS:
        /// the "(x86)" choice. 32-bit OS: "Program Files". On a 64-bit OS with a pointer size other
        /// than 4 or 8, the result stays empty.
        /// </summary>
        private static string GetDefaultProgramFolderPath
        {
            get
            {
                string program_x86Path = string.Empty;
                // Despite its name, this holds the full system directory; only its root is used
                // below.
                string windowsInstallationDrivePath = Environment.SystemDirectory;
                //Extracting Windows Installation Drive Path. eg: It will return "C:\" if Windows Installation Drive Path is "C:\Windows\System32"
                string windowsInstallationDrive = string.Empty;
                if (!string.IsNullOrEmpty(windowsInstallationDrivePath))
                {
                    // Left empty when the system directory is empty, and the folder fallbacks then
                    // test bare relative names like "Program Files".
                    windowsInstallationDrive = Path.GetPathRoot(windowsInstallationDrivePath);
                }
                //For 64bit OS
                if (System.Environment.Is64BitOperatingSystem)
                {
                    //For 64bit OS running 64bit installer
                    if (8 == System.IntPtr.Size)
                    {
                        // The variable name is the enum member's name, so this looks up
                        // "ProgramFiles". GetEnvironmentVariable returns null when the variable is
                        // unset.
                        program_x86Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                        // The folder fallback applies only when the variable gave nothing and the
                        // folder exists; otherwise the variable's value, possibly null, is
                        // returned unchanged.
                        if (string.IsNullOrEmpty(program_x86Path) && Directory.Exists(windowsInstallationDrive + "Program Files"))
                        {
                            program_x86Path = windowsInstallationDrive + "Program Files";
                        }
                    }
                    //For 64bit OS running 32bit installer
                    else if (4 == System.IntPtr.Size)
                    {
                        // Looks up a variable named "ProgramFilesX86"; the fallback is the "(x86)"
                        // folder on the system drive.
                        program_x86Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFilesX86.ToString());
                        if (string.IsNullOrEmpty(program_x86Path) && Directory.Exists(windowsInstallationDrive + "Program Files (x86)"))
                        {
                            program_x86Path = windowsInstallationDrive + "Program Files (x86)";
                        }
                    }
                }
                // For 32bit OS
                else
                {
                    // A 32-bit OS has a single Program Files folder, so the plain variable and
                    // folder are used.
                    program_x86Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                    if (string.IsNullOrEmpty(program_x86Path) && Directory.Exists(windowsInstallationDrive + "Program Files"))
                    {
                        program_x86Path = windowsInstallationDrive + "Program Files";
                    }
                }
                return program_x86Path;
            }
        }

        /// <summary>
        /// On a 64-bit OS this chooses the "(x86)" folder whatever the process bitness; on a 32-bit
        /// OS the only Program Files folder is taken to be the 32-bit one.
        /// </summary>
        private static string GetProgram_x86_FolderPath
        {
            get
            {
                string windowsInstallationDrivePath = Environment.SystemDirectory;
                //Extracting Windows Installation Drive Path. eg: It will return "C:\" if Windows Installation Drive Path is "C:\Windows\System32"
                string windowsInstallationDrive = string.Empty;
                if (!string.IsNullOrEmpty(windowsInstallationDrivePath))
                {
                    windowsInstallationDrive = Path.GetPathRoot(windowsInstallationDrivePath);
                }
                string program_x86Path = string.Empty;
                //For 64bit OS
                if (System.Environment.Is64BitOperatingSystem)
                {
                    program_x86Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFilesX86.ToString());
                    if (string.IsNullOrEmpty(program_x86Path) && Directory.Exists(windowsInstallationDrive + "Program Files (x86)"))
                    {
                        program_x86Path = windowsInstallationDrive + "Program Files (x86)";
                    }
                }
                //For 32bit OS
                else
                {
                    program_x86Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                    if (string.IsNullOrEmpty(program_x86Path) && Directory.Exists(windowsInstallationDrive + "Program Files"))
                    {
                        program_x86Path = windowsInstallationDrive + "Program Files";
                    }
                }
                return program_x86Path;
            }
        }

        /// <summary>
        /// Returns the native 64-bit folder on a 64-bit OS and stays empty on a 32-bit OS, since no
        /// branch handles it.
        /// </summary>
        private static string GetProgram_x64_FolderPath
        {
            get
            {
                string windowsInstallationDrivePath = Environment.SystemDirectory;
                //Extracting Windows Installation Drive Path. eg: It will return "C:\" if Windows Installation Drive Path is "C:\Windows\System32"
                string windowsInstallationDrive = string.Empty;
                if (!string.IsNullOrEmpty(windowsInstallationDrivePath))
                {
                    windowsInstallationDrive = Path.GetPathRoot(windowsInstallationDrivePath);
                }
                string program_x64_Path = string.Empty;
                //For 64bit OS
                if (System.Environment.Is64BitOperatingSystem)
                {
                    //For 64bit OS running 32bit installer
                    if (4 == System.IntPtr.Size)
                    {
                        System.IntPtr oldValue = System.IntPtr.Zero;
                        // Redirection is turned off around the lookup and reverted afterward even
                        // if disabling failed. When it fails, the path stays empty.
                        bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                        System.Console.WriteLine("Is Wow64Fs Redirection disabled:\t" + result);
                        //For 64bit OS running 32bit installer
                        if (result || (8 == System.IntPtr.Size))
                        {
                            program_x64_Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                            // A value that equals the x86 path is treated as wrong. Example: a
                            // variable of "C:\Program Files (x86)" matching the x86 path is
                            // replaced by "C:\Program Files" if that folder exists, otherwise
                            // kept.
                            if (string.IsNullOrEmpty(program_x64_Path) || program_x64_Path.Equals(GetProgram_x86_FolderPath))
                            {
                                if (Directory.Exists(windowsInstallationDrive + "Program Files"))
                                {
                                    program_x64_Path = windowsInstallationDrive + "Program Files";
                                }
                            }
                        }
                        // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                        if (!WOW64Helper.Wow64RevertWow64FsRedirection(oldValue))
                        {

                        }

                    }
                    //For 64bit OS running 64bit installer
                    else if (8 == System.IntPtr.Size)
                    {
                        // Same rule for a 64-bit process, without any redirection change.
                        program_x64_Path = Environment.GetEnvironmentVariable(Environment.SpecialFolder.ProgramFiles.ToString());
                        if (string.IsNullOrEmpty(program_x64_Path) || program_x64_Path.Equals(GetProgram_x86_FolderPath))
                        {
                            if (Directory.Exists(windowsInstallationDrive + "Program Files"))
                            {
                                program_x64_Path = windowsInstallationDrive + "Program Files"; 
                            }
                        }
                    }
                }

                return program_x64_Path;
            }
        }
    }
}
