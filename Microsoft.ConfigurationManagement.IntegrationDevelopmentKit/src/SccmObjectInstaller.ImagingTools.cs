/*
 * Locates the Windows imaging command-line tools and drives imagex to mount, unmount and export
 * WIM images. Every tool lookup except the peimg one branches the same way: when
 * IsConfigMgr2012SP1AndAbove(Connection) holds, the ADK helper class is asked; otherwise the path
 * is built under the WAIK root that GetWaikPath reads from the registry. Mount, unmount and export
 * first validate their inputs and then resolve imagex for the current CPU architecture. They then
 * quote the paths into an argument string and run it through RunCommandLineWrapper, where any
 * nonzero exit code means Error. UnMountWimFile works on the directory that MountWimFile created
 * and removes that directory once the unmount succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using System.Xml;
using System.Management;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    public partial class SccmObjectInstaller
    {
        /// <summary>
        /// Checks run in order and the first failure returns. An empty wimFile or tempPath, or an
        /// index below 1, gives InvalidParameter. A missing WIM file, an unresolved tool root, a
        /// directory that cannot be created or a missing imagex gives Error. The image is mounted
        /// with /mountrw, so it is writable, and it stays mounted until UnMountWimFile is called
        /// with the same tempPath.
        /// </summary>
        private InstallerReturnValue MountWimFile(string wimFile, string tempPath, int imageIndex)
        {
            if (string.IsNullOrEmpty(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-MWF01", "wimFile parameter specified was null");
                return InstallerReturnValue.InvalidParameter;
            }
            if (!File.Exists(wimFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-MWF02", "Could not find the WIM file at : " + wimFile);
                return InstallerReturnValue.Error;
            }
            if (string.IsNullOrEmpty(tempPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-MWF03", "wimFile parameter specified (" + tempPath + ") was null");
                return InstallerReturnValue.InvalidParameter;
            }
            // WIM image indexes start at 1, so zero and negative values are rejected before any
            // tool is run.
            if (imageIndex < 1)
            {
                Log.Write(LogLevelEnum.Error, "SOI-MWF04", "imageIndex parameter specified (" + imageIndex.ToString() + ") was invalid");
                return InstallerReturnValue.InvalidParameter;
            }

            // Only the tool root is checked here. imagex itself is located separately below, and a
            // failure of either lookup stops the mount.
            if (String.IsNullOrEmpty(GetImagingToolPath()))
            {
                Log.Write(LogLevelEnum.Error, "SOI-MWF05", "Error! Could not get the path to the imaging utilities.");
                return InstallerReturnValue.Error;
            }

            // imagex needs an existing mount directory. If creating it fails, only the stack trace
            // is logged and the call returns Error.
            if (!Directory.Exists(tempPath))
            {
                try
                {
                    Directory.CreateDirectory(tempPath);
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-MWF06", "An exception occurred while trying to create the temporary mount directory:\n" + ex.StackTrace);
                    return InstallerReturnValue.Error;
                }
            }

            // The CPU architecture string selects the tools folder. A null or empty result becomes
            // Error here with no further log entry from this method.
            string exeFilePath = GetImagexPath(IntegrationKitUtilities.GetCPUArchitecture());
            if (string.IsNullOrEmpty(exeFilePath))
            {
                return InstallerReturnValue.Error;
            }
            // imagex is started with its own folder as the working directory.
            string currentDirectory = GetFileParentDirectory(exeFilePath);
            Log.Write(LogLevelEnum.Debug, "SOI-MWF07", "Running : " + exeFilePath);

            //build the arguments to pass to imagex
            string argumentString = "/mountrw \"" + wimFile + "\" " + imageIndex.ToString() + " \"" + tempPath + "\"";
            // Each path is wrapped in quotes so that spaces do not split it. For example,
            // C:\img\boot.wim, index 1 and C:\mnt give /mountrw "C:\img\boot.wim" 1 "C:\mnt".
            Log.Write(LogLevelEnum.Debug, "SOI-MWF08", "argument string : " + argumentString);

            int exitCode = 0;
            string stdMsg = string.Empty;
            // 30000 is passed as the timeout. Only exit code 0 counts as success, and the captured
            // output in stdMsg is not examined.
            exitCode = RunCommandLineWrapper(exeFilePath, currentDirectory, argumentString, 30000, ref stdMsg);
            if (exitCode != 0)
            {
                Log.Write(LogLevelEnum.Error, "SOI-MWF09", "Error mounting the file. The return code was '" + exitCode.ToString() + "'");
                return InstallerReturnValue.Error;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-MWF10", "Successfully mounted the file.");
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// With commit true, changes are written back into the WIM through /unmount /commit; with
        /// false, /unmount alone is used. After a zero exit code the mount directory is deleted
        /// recursively. A failed delete is only logged and the method still returns Success, so the
        /// directory can remain after a successful call.
        /// </summary>
        protected InstallerReturnValue UnMountWimFile(string tempPath, bool commit)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-UMWF01", "UntempPath: "+tempPath);
            // A directory that does not exist cannot hold a mount, so the call returns Error
            // before any tool runs.
            if (!Directory.Exists(tempPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-UMWF02", "UnCould not get the path to the mounted WIM file.");
                return InstallerReturnValue.Error;
            }
            if (String.IsNullOrEmpty(GetImagingToolPath()))
            {
                Log.Write(LogLevelEnum.Error, "SOI-UMWF03", "UnError! Could not get the path to the imaging utilities.");
                return InstallerReturnValue.Error;
            }
            string exeFilePath = GetImagexPath(IntegrationKitUtilities.GetCPUArchitecture());
            if (string.IsNullOrEmpty(exeFilePath))
            {
                return InstallerReturnValue.Error;
            }
            string currentDirectory = GetFileParentDirectory(exeFilePath);

            string argumentString = string.Empty;
            // For example, with C:\mnt and commit true the arguments are /unmount /commit
            // "C:\mnt".
            if (commit)
            {
                argumentString = "/unmount /commit \"" + tempPath + "\"";
            }
            else
            {
                argumentString = "/unmount \"" + tempPath + "\"";
            }

            string stdMsg = string.Empty;
            // On a nonzero exit the directory is left untouched, so another unmount attempt can
            // still target it.
            int result = RunCommandLineWrapper(exeFilePath, currentDirectory, argumentString, 30000, ref stdMsg);
            if (result != 0)
            {
                return InstallerReturnValue.Error;
            }

            try
            {
                // The delete runs only after imagex has reported success, so the contents of a
                // still-mounted directory are not removed by this method.
                if (Directory.Exists(tempPath))
                {
                    Log.Write(LogLevelEnum.Debug, "SOI-UMWF04", "UnDeleting the temp mount path directory : "+tempPath);
                    Directory.Delete(tempPath, true);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "SOI-UMWF05", "UnException while deleting the temp mount path directory. \n Details: " + ex.StackTrace + ex.Message);
            }
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Compares archType against the three architecture constants using ordinal,
        /// case-insensitive matching, so "X86" and "x86" both pass. A null value matches none of
        /// them and returns false. The WAIK path builders use this check as a gate; the ADK
        /// branches do not call it.
        /// </summary>
        private bool IsWaikArchStringValid(string archType)
        {
            if (string.Compare(archType, ARCHITECTURE_STRING_X86, StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(archType, ARCHITECTURE_STRING_AMD64, StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(archType, ARCHITECTURE_STRING_IA64, StringComparison.OrdinalIgnoreCase) == 0)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-IWASV01", "Architecture type specified (" + archType + ") was valid.");
                return true;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-IWASV02", "Architecture type specified (" + archType + ") was not valid.");
            return false;
        }

        /// <summary>
        /// Dispatches on the server version. The ADK branch passes archType on unchecked, while the
        /// WAIK branch resolves the root first and lets the overload validate the architecture.
        /// </summary>
        private string GetImagexPath(string archType)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GIP01", "Entering");
            string imagexPath = string.Empty;
            //Use the ADK on ConfigMgr 2012 SP1 and above, otherwise the WAIK
            if (IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(this.Connection))
            {
                TorritixIntegrationKitADKUtils adkUtils = new TorritixIntegrationKitADKUtils();
                imagexPath = adkUtils.GetADKImagexPath(archType);                
            }
            else
            {
                // GetWaikPath returns null when it fails, and the overload turns that into a
                // logged null result.
                imagexPath= GetImagexPath(archType, GetWaikPath());
            }
            return imagexPath;
        }

        /// <summary>
        /// Checks the architecture before the root, so an invalid archType returns null without the
        /// root being examined. The path is built as root\Tools\folder\imagex.exe, where folder is
        /// the name GetWaikToolsArchitecture gives for archType. The path is returned only if the
        /// file exists on disk; otherwise the result is null.
        /// </summary>
        private string GetImagexPath(string archType, string waikPath)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GIPTP01", "Entering");
            if (!IsWaikArchStringValid(archType))
            {
                return null;
            }
            if (string.IsNullOrEmpty(waikPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GIPTP02", "Path to the WAIK utilities passed in was null.");
                return null;
            }

            // For example, a root of C:\Kit and a folder name F give C:\Kit\Tools\F\imagex.exe.
            string exeFilePath = Path.Combine(new string[]
            {
                waikPath,               //the path to the WAIK root
                "Tools",                //WAIK "Tools" folder
                GetWaikToolsArchitecture(archType),         //architecture folder
                "imagex.exe"            //imagex executable file
            });

            if (!File.Exists(exeFilePath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GIPTP03", "Could not find the imagex.exe utility at : " + exeFilePath);
                return null;
            }
            return exeFilePath;
        }

        private string GetDismPath()
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GDP01", "Entering");
            string archType = IntegrationKitUtilities.GetCPUArchitecture();
            // In a 32-bit process (pointer size 4 bytes), the x86 tools are chosen whatever the
            // CPU is. GetImagexPath does not do this and uses the CPU architecture as it stands.
            if (IntPtr.Size == 4)
            {
                archType = SccmObjectInstaller.ARCHITECTURE_STRING_X86;
            }
            // The ADK branch returns the helper's result directly; the WAIK overload below is not
            // consulted.
            if (IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(this.Connection))
            {
                TorritixIntegrationKitADKUtils adkUtils = new TorritixIntegrationKitADKUtils();
                return adkUtils.GetADKDismPath(archType);
            }
            return GetDismPath(archType);
        }

        /// <summary>
        /// Looks only in the WAIK layout, root\Tools\folder\Servicing\dism.exe. It returns null for
        /// an invalid architecture, an unresolved root or a missing file.
        /// </summary>
        private string GetDismPath(string archType)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GDPOP01", "Entering");
            if (!IsWaikArchStringValid(archType))
            {
                return null;
            }

            string waikPath = GetWaikPath();
            if (string.IsNullOrEmpty(waikPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GDPOP02", "Could not get the path to the WAIK utilities.");
                return null;
            }
            string waikToolArchitecture = GetWaikToolsArchitecture(archType);

            string exeFilePath;
            exeFilePath = Path.Combine(new string[]
                {
                waikPath,               //the path to the WAIK root
                "Tools",                //WAIK "Tools" folder
                waikToolArchitecture,   //architecture folder
                "Servicing",                //DISM binaries folder
                "dism.exe"
                });
            if (File.Exists(exeFilePath))
            {
                Log.Write(LogLevelEnum.Debug, "SOI-GDPOP03", "Found the dism.exe utility at : " + exeFilePath);
                return exeFilePath;
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "SOI-GDPOP04", "Could not find the dism.exe utility at : " + exeFilePath);
                return null;
            }
        }

        /// <summary>
        /// Always uses the WAIK layout without checking the server version. There is no
        /// architecture folder, so the path is root\Tools\PETools\peimg.exe. The lookup therefore
        /// succeeds only when the WAIK registry entries can be read.
        /// </summary>
        private string GetPeImgPath()
        {
            string waikPath = GetWaikPath();
            if (string.IsNullOrEmpty(waikPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GPIP01", "Could not get the path to the WAIK utilities.");
                return null;
            }

            string path = Path.Combine(new string[]
            {
                waikPath,               //the path to the WAIK root
                "Tools",                //WAIK "Tools" folder
                "PETools",              //PE tools folder
                "peimg.exe"             //peimg executable file
            });
            if (File.Exists(path))
            {
                Log.Write(LogLevelEnum.Debug, "SOI-GPIP02", "Found the peimg.exe.exe utility at : " + path);
                return path;
            }
            else
            {
                Log.Write(LogLevelEnum.Error, "SOI-GPIP03", "Could not find the peimg.exe utility at : " + path);
                return null;
            }
        }

        /// <summary>
        /// Gets the path to the imaging tools (ADK or Windows Automated Installation Kit)
        /// </summary>
        /// <returns>null if there was an error it receiving the path</returns>
        private string GetImagingToolPath()
        {
            // Callers only test the result for null or empty. ExportWimFile also checks that the
            // directory exists.
            Log.Write(LogLevelEnum.Debug, "SOI-GITP01", "Entering");
            string retString = string.Empty;
            //Use the ADK on ConfigMgr 2012 SP1 and above, otherwise the WAIK
            if (IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(this.Connection))
            {
                TorritixIntegrationKitADKUtils adkUtils = new TorritixIntegrationKitADKUtils();
                retString= adkUtils.GetADKPath();
            }
            else
            {
                retString = GetWaikPath();
            }
            return retString;
        }

        /// <summary>
        /// Reads the WAIK root in two stages under HKLM\Software\Microsoft\ComponentStudio. Stage
        /// one uses the .NET registry API, takes the first subkey and reads its ServicingPath
        /// value. If any step of that fails, a fallback through the IntegrationKitUtilities
        /// helpers, called with a true flag, takes the last subkey instead. The ServicingPath found
        /// must exist as a directory and is cut before its last \Tools to give the root. The
        /// outcome is a path, null, or a rethrown exception.
        /// </summary>
        private string GetWaikPath()
        {
            try
            {
                // Every failure in stage one only sets this flag, so a single fallback block below
                // handles them all.
                bool failedRead = false;

                Log.Write(LogLevelEnum.Debug, "SOI-GWP01", "Getting the WAIK installation path");
                using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\ComponentStudio"))
                {
                    string servicingPath = string.Empty;
                    if (rootKey != null)
                    {
                        string[] Keys = rootKey.GetSubKeyNames();
                        if (Keys == null || Keys.Length < 1)
                        {
                            Log.Write(LogLevelEnum.Debug, "SOI-GWP02", "Failed to read the ComponentStudio subkeys");
                            failedRead = true;
                        }
                        else
                        {
                            // Stage one takes the first name returned by GetSubKeyNames, whereas
                            // the fallback takes the last one.
                            Log.Write(LogLevelEnum.Debug, "SOI-GWP03", "Found the ComponentStudio subkeys: " + string.Concat(Keys));

                            //find the first subkey name
                            string targetKey = Keys[0];

                            Log.Write(LogLevelEnum.Debug, "SOI-GWP04", "Found the target key: " + targetKey);
                            if (string.IsNullOrEmpty(targetKey))
                            {
                                Log.Write(LogLevelEnum.Debug, "SOI-GWP05", "Failed to read the registry key under ComponentStudio");
                                failedRead = true;
                            }
                            else
                            {
                                string regKeyName = "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\ComponentStudio\\" + targetKey;
                                Log.Write(LogLevelEnum.Debug, "SOI-GWP06", "Looking for path in: " + regKeyName);

                                // Registry.GetValue returns the supplied default null when the
                                // value is missing. The empty string that results is then treated
                                // as a failed read.
                                servicingPath = (string)Registry.GetValue(regKeyName, "ServicingPath", null);
                                if (string.IsNullOrEmpty(servicingPath))
                                {
                                    Log.Write(LogLevelEnum.Debug, "SOI-GWP07", "Failed to read the registry key");
                                    failedRead = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The root key cannot be opened in this process's registry view, so the
                        // fallback, which the log describes as 64-bit mode, is tried.
                        failedRead = true;
                    }

                    if (failedRead)
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-GWP08", "Failed to read the WAIK registry key. Trying 64-bit mode");
                        List<string> subkeys = new List<string>();
                        // A nonzero return from the helper is a failure and ends the lookup with
                        // null rather than an exception.
                        if (IntegrationKitUtilities.GetRegistrySubKeys
                            (IntegrationKitUtilities.HKLM, "Software\\Microsoft\\ComponentStudio", true, out subkeys) != 0)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-GWP09",
                                "Failed to read the subkeys for HKLM\\Software\\Microsoft\\ComponentStudio");
                            return null;

                        }
                        if (subkeys != null && subkeys.Count > 0)
                        {
                            // With subkeys A and B, stage one would choose A but this fallback
                            // chooses B.
                            string targetKey = subkeys[subkeys.Count - 1];
                            if (string.IsNullOrEmpty(targetKey))
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-GWP10", "Subkey value was blank!");
                                return null;
                            }
                            Log.Write(LogLevelEnum.Debug, "SOI-GWP11", "subkey[" + (subkeys.Count - 1) + "] = " + targetKey);

                            //Now read the value ServicingPath from the target key \\SOFTWARE\\Microsoft\\ComponentStudio\\{subkey[last]}
                            Log.Write(LogLevelEnum.Debug, "SOI-GWP11", "Now reading the value for 'ServicingPath\" from the subkey");
                            // The helper fills servicingPath in place. If it returns 0 but leaves
                            // the path empty, the empty check further down still yields null.
                            if (IntegrationKitUtilities.GetRegistryStringValue(IntegrationKitUtilities.HKLM,
                                "Software\\Microsoft\\ComponentStudio\\" + targetKey, "ServicingPath", true, ref servicingPath) != 0)
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-GWP12",
                                    "Failed to read the \"ServicingPath\" value from the subkey \"HKLM\\Software\\Microsoft\\ComponentStudio\\" + targetKey);
                                return null;
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-GWP13", "Failed to read the keys value for " + servicingPath);
                            return null;
                        }
                    }

                    if (!string.IsNullOrEmpty(servicingPath))
                    {
                        // Existence is checked on the full ServicingPath, before it is truncated
                        // to the root.
                        if (!Directory.Exists(servicingPath))
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-GWP14", "waikPath directory (" + servicingPath + ") does not exist");
                            return null;
                        }

                        Log.Write(LogLevelEnum.Debug, "SOI-GWP15", "Found the servicing path: " + servicingPath);
                        // The returned path will look like this:
                        // C:\Program Files\Windows AIK\Tools\ServicingTools\
                        // We end up truncating it before the Tools name in the path
                        int index = servicingPath.LastIndexOf("\\Tools");
                        // For the sample path above, LastIndexOf finds \Tools at position 28, so
                        // Substring(0, 28) yields C:\Program Files\Windows AIK with no trailing
                        // separator. Because only the last occurrence counts, a root that itself
                        // contains \Tools is kept.
                        string parentPath = servicingPath.Substring(0, index);
                        Log.Write(LogLevelEnum.Debug, "SOI-GWP16", "Path to WAIK tools: '" + parentPath + "'");
                        // GetWaikVersion is called here only for logging. Any exception from it is
                        // caught below and rethrown, which makes the path lookup fail as well.
                        Log.Write(LogLevelEnum.Debug, "SOI-GWP16", "WAIK version: " + GetWaikVersion().ToString());
                        return parentPath;
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-GWP17", "Failed to get the WAIK path");
                        return null;
                    }
                }
            }
            catch (Exception ex)
            { 
            // Logs every detail of the exception. The bare throw then rethrows it with its
            // original stack trace.
            Log.Write(LogLevelEnum.Error, "SOI-GWP17", "Exception occurred in GetWaikPath():"
                 + ex.Data + "\n" + ex.InnerException + "\n" + ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace + "\n" + ex.TargetSite);
                 throw;
            }
    }

        /// <summary>
        /// Returns the ADK helper's version or the WAIK version, either of which can be null.
        /// </summary>
        private Version GetImagingToolVersion()
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GITV01", "Entering");
            Version retVersion= null;
            //Use the ADK on ConfigMgr 2012 SP1 and above, otherwise the WAIK
            if (IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(this.Connection))
            {
                TorritixIntegrationKitADKUtils adkUtils = new TorritixIntegrationKitADKUtils();
                retVersion = adkUtils.GetADKVersion();
            }
            else
            {
                retVersion = GetWaikVersion();
            }
            return retVersion;
        }

        /// <summary>
        /// Selects a subkey with the same two-stage rule as GetWaikPath but reads no value: the
        /// subkey name itself is parsed as the version. For example, a subkey named 3.0 gives
        /// Version 3.0.
        /// </summary>
        private Version GetWaikVersion()
        {
            try
            {
                Log.Write(LogLevelEnum.Debug, "SOI-GWV01", "Starting...");
                bool failedRead = false;

                string productVersion = string.Empty;
                using (RegistryKey rootKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\ComponentStudio"))
                {
                    string targetKey = string.Empty;
                    if (rootKey != null)
                    {
                        string[] Keys = rootKey.GetSubKeyNames();
                        if (Keys == null || Keys.Length < 1)
                        {
                            Log.Write(LogLevelEnum.Debug, "SOI-GWV02", "Failed to read the ComponentStudio subkeys");
                            failedRead = true;
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Debug, "SOI-GWV03", "Found the ComponentStudio subkeys: " + string.Concat(Keys));

                            //find the first subkey name
                            targetKey = Keys[0];

                            Log.Write(LogLevelEnum.Debug, "SOI-GWV04", "Found the target key: " + targetKey);
                            if (string.IsNullOrEmpty(targetKey))
                            {
                                Log.Write(LogLevelEnum.Debug, "SOI-GWV05", "Failed to read the registry key under ComponentStudio");
                                failedRead = true;
                            }
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-GWV06", "Failed to read the base ComponentStudio registry key");
                        failedRead = true;
                    }

                    if (failedRead)
                    {
                        Log.Write(LogLevelEnum.Debug, "SOI-GWV07", "Failed to read the WAIK registry key. Trying 64-bit mode");
                        List<string> subkeys = new List<string>();
                        if (IntegrationKitUtilities.GetRegistrySubKeys
                            (IntegrationKitUtilities.HKLM, "Software\\Microsoft\\ComponentStudio", true, out subkeys) != 0)
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-GWV08",
                                "Failed to read the subkeys for HKLM\\Software\\Microsoft\\ComponentStudio");
                            return null;

                        }
                        if (subkeys != null && subkeys.Count > 0)
                        {
                            // As in GetWaikPath, the fallback takes the last subkey, not the
                            // first.
                            targetKey = subkeys[subkeys.Count - 1];
                            if (string.IsNullOrEmpty(targetKey))
                            {
                                Log.Write(LogLevelEnum.Error, "SOI-GWV09", "Subkey value was blank!");
                                return null;
                            }
                            Log.Write(LogLevelEnum.Debug, "SOI-GWV10", "subkey[" + (subkeys.Count - 1) + "] = " + targetKey);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Error, "SOI-GWV11", "Failed to read the keys value for " + productVersion);
                            return null;
                        }
                    }

                    // Both stages already reject an empty name; this is a final guard before
                    // parsing.
                    if (string.IsNullOrEmpty(targetKey))
                    {
                        Log.Write(LogLevelEnum.Error, "SOI-GWV12", "ERROR - Failed to read the registry key");
                        return null;
                    }

                    Log.Write(LogLevelEnum.Debug, "SOI-GWV13", "WAIK version found: '" + targetKey + "'");
                    // The Version constructor needs two to four numeric components and throws
                    // otherwise. The catch below logs that exception and rethrows it.
                    return new Version(targetKey);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "SOI-GWV14", "Exception occurred" + ex.StackTrace);
                throw;
            }
        }

        private string GetFileParentDirectory(string filePath)
        {
            string retString = string.Empty;
            // FileInfo takes DirectoryName from the path text, so the file does not have to exist.
            // For example, C:\Kit\Tools\F\imagex.exe gives C:\Kit\Tools\F.
            FileInfo fileInfo = new FileInfo(filePath);
            if (fileInfo == null)
            {
                Log.Write(LogLevelEnum.Debug, "SOI-GFPD01", "file specified does not currently exist. Trying to get directory name via string search");
                //need the file path minus the file name
                int index = filePath.LastIndexOf("\\");
                if (index == -1)
                {
                    Log.Write(LogLevelEnum.Error, "SOI-GFPD02", "file name specified does not contain a path structure. Can't find the parent directory.");
                    return null;
                }
                retString = filePath.Substring(0, index);
            }
            else
            {
                retString= fileInfo.DirectoryName;
            }
            return retString;
        }

        /// <summary>
        /// Exports image imageIndex of src_file into dest_file with the /boot option, using the
        /// image name from the WIM metadata as the description. Checks run in order and each one
        /// can stop the call. An existing destination is renamed at its own step, before the index,
        /// imagex and metadata checks, so it is already renamed if one of those later steps returns
        /// Error.
        /// </summary>
        private InstallerReturnValue ExportWimFile(string src_file, string dest_file, int imageIndex)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-EWF01", "Entering");
            string imagingToolPath = GetImagingToolPath();
            if (String.IsNullOrEmpty(imagingToolPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF02", "Error! Could not get the path to the imaging utilities.");
                return InstallerReturnValue.Error;
            }
            if (!Directory.Exists(imagingToolPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF03", "Path to the imaging utilities does not exist.");
                return InstallerReturnValue.Error;
            }

            if ((String.IsNullOrEmpty(src_file)) || (!File.Exists(src_file)))
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF04", "source file parameter specified (" + src_file + ") was invalid.");
                return InstallerReturnValue.Error;
            }
            if (String.IsNullOrEmpty(dest_file))
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF05", "destination file parameter specified (" + dest_file + ") was invalid.");
                return InstallerReturnValue.Error;
            }
            // MoveOldWimFile runs only when the destination exists, because && short-circuits. For
            // example, C:\out\boot.wim becomes C:\out\boot.wim.old, and a failed rename returns
            // Error.
            if ((File.Exists(dest_file) == true) && (MoveOldWimFile(dest_file, dest_file + ".old") != InstallerReturnValue.Success))
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF06", "Destination WIM file (" + dest_file + ")exists and an error occurred trying to rename it.");
                return InstallerReturnValue.Error;
            }
            if (imageIndex < 1)
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF07", "image index parameter specified (" + imageIndex.ToString() + ") was invalid.");
                return InstallerReturnValue.Error;
            }

            string exeFilePath = GetImagexPath(IntegrationKitUtilities.GetCPUArchitecture());
            if (string.IsNullOrEmpty(exeFilePath))
            {
                return InstallerReturnValue.Error;
            }

            // The XPath selects the IMAGE element whose INDEX attribute matches, for example
            // //IMAGE[@INDEX='2']. A missing node means no image has that index, which is how an
            // out-of-range index is caught.
            XmlDocument xmlDoc = GetWimInfo(src_file);
            if (xmlDoc == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF08", "Could not get the info from the WIM file: " + src_file);
                return InstallerReturnValue.Error;
            }

            Log.Write(LogLevelEnum.Debug, "SOI-EWF09", "Getting the image name from the WIM file");
            XmlNode xmlNode = IntegrationKitUtilities.GetXmlNode(xmlDoc, "//IMAGE[@INDEX='" + imageIndex.ToString() + "']");
            if (xmlNode == null)
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF10", "Could not get the info for image from the WIM file: " + src_file);
                return InstallerReturnValue.Error;
            }
            // NAME is searched only within the selected IMAGE node.
            string imageName = IntegrationKitUtilities.GetXmlNodeValue(xmlNode, ".//NAME");
            Log.Write(LogLevelEnum.Debug, "SOI-EWF11", "Image name is: " + imageName);

            string imageDescription = imageName;

            //surround all the strings in quotes in case they contain spaces
            src_file = "\"" + src_file + "\"";
            imageName = "\"" + imageName + "\"";
            // Embedded quotes are removed and a null name becomes empty, so the description forms
            // one quoted argument. For example, My "PE" image becomes "My PE image".
            imageDescription = "\"" + (imageDescription ?? string.Empty).Replace("\"", string.Empty) + "\"";
            dest_file = "\"" + dest_file + "\"";

            //build the arguments to pass to imagex
            string argumentString = @"/export " + src_file + " " + imageIndex.ToString() + " " + dest_file + " " + imageDescription + " /boot";

            // For index 1 the arguments look like /export "C:\a.wim" 1 "C:\b.wim" "Name" /boot.
            string stdMsg = string.Empty;
            string currentDirectory = GetFileParentDirectory(exeFilePath);
            // Passed as the timeout argument. Mount and unmount pass 30000 to the same parameter.
            int timeout = 120;

            Log.Write(LogLevelEnum.Debug, "SOI-EWF12", "Running : " + exeFilePath);
            Log.Write(LogLevelEnum.Debug, "SOI-EWF12", "argument string : " + argumentString);

            // On a nonzero exit the call returns Error, and any .old file renamed above is left in
            // place.
            int exitCode = RunCommandLineWrapper(exeFilePath, currentDirectory, argumentString, timeout, ref stdMsg);
            if (exitCode != 0)
            {
                Log.Write(LogLevelEnum.Error, "SOI-EWF13", "Error [" + exitCode.ToString() + "] occurred exporting the WIM file");
                return InstallerReturnValue.Error;
            }
            Log.Write(LogLevelEnum.Debug, "SOI-EWF14", "Successfully exported the WIM file");
            return InstallerReturnValue.Success;
        }

        /// <summary>
        /// Returns the ADK helper's package path or the WAIK layout path. Either can be null.
        /// </summary>
        private string GetPackagePath(string packageName, string archType)
        {
            Log.Write(LogLevelEnum.Debug, "SOI-GPP01", "Entering");
            string pkgPath = string.Empty;
            //Use the ADK on ConfigMgr 2012 SP1 and above, otherwise the WAIK
            if (IntegrationKitUtilities.IsConfigMgr2012SP1AndAbove(this.Connection))
            {   
                TorritixIntegrationKitADKUtils adkUtils = new TorritixIntegrationKitADKUtils();
                pkgPath= adkUtils.GetADKPackagePath(packageName,archType);
            }
            else
            {
                pkgPath = GetWaik3PackagePath(packageName, archType);
            }
            return pkgPath;
        }

        /// <summary>
        /// Removes every occurrence of "-Package" and "WAIK30-" from the name. For example,
        /// WAIK30-WinPE-Scripting-Package becomes WinPE-Scripting, giving
        /// root\Tools\PETools\archType\WinPE_FPs\WinPE-Scripting.cab. Here archType is used as the
        /// folder name as given, not mapped through GetWaikToolsArchitecture. The method returns
        /// null if that file is absent.
        /// </summary>
        private string GetWaik3PackagePath(string packageName, string archType)
        {
            if (string.IsNullOrEmpty(packageName))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GW3PP01", "package name was not specified!");
                return null;
            }
            if (!IsWaikArchStringValid(archType))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GW3PP02", "architecture type specified (" + archType + ") was not valid.");
                return null;
            }

            string waikPath = GetWaikPath();
            if (string.IsNullOrEmpty(waikPath))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GW3PP03", "Could not get the path to the WAIK utilities.");
                return null;
            }
            packageName = packageName.Replace("-Package", string.Empty);
            packageName = packageName.Replace("WAIK30-", string.Empty);

            string pkgFile = Path.Combine(new string[]
            {
                waikPath,   
                "Tools",    
                "PETools",  
                archType,   //architecture folder
                "WinPE_FPs",//packages folder
                packageName + ".cab"    //package file name
            });

            if (!File.Exists(pkgFile))
            {
                Log.Write(LogLevelEnum.Error, "SOI-GW3PP04", "Package file name specified (" + pkgFile + ") could not be found!");
                return null;
            }
            return pkgFile;
        }

    }
}
