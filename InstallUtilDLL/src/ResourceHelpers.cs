/*
 * Copies an assembly-embedded resource to a file on disk. ExtractResourceToFile first creates the
 * destination folder through FileSystemHelper, then resolves the full manifest name with
 * GetResourceFullName. It then streams the resource out in 1024-byte chunks, replacing any
 * existing file. A 32-bit process on 64-bit Windows writes with WOW64 file-system redirection
 * turned off and reverts it afterward.
 */
using System;
using System.IO;
using System.Reflection;

namespace InstallUtilDLL
{
    class ResourceHelpers
    {
        /// <summary>
        /// Returns the first manifest name ending with resName, or null if none does. For example,
        /// "CoreUtils.vbs" would match "InstallUtilDLL.Resources.CoreUtils.vbs". When several names
        /// match, the order from GetManifestResourceNames decides.
        /// </summary>
        private string GetResourceFullName(string resName)
        {
            Assembly _assembly = Assembly.GetExecutingAssembly();
            string[] resources = _assembly.GetManifestResourceNames();

            string ret = null;

            foreach (var resource in resources)
            {
                if (resource.EndsWith(resName))
                {
                    ret = resource;
                    break;
                }
            }

            return ret;
        }
        public void ExtractResourceToFile(string resourceFileName, string destinationFileName)
        {
            FileSystemHelper.CreateDirectory(Path.GetDirectoryName(destinationFileName));
            string resourceFullName = GetResourceFullName(resourceFileName);
            if (resourceFullName == null)
            {
                // Thrown after the destination folder has already been created but before any file
                // is opened.
                throw new Exception("Can not find " + resourceFileName + " resource in container file");
            }
            Stream sourcefile = Assembly.GetExecutingAssembly().
                GetManifestResourceStream(resourceFullName);

            //For 64bit OS
            if (System.Environment.Is64BitOperatingSystem)
            {
                //For 64bit OS running 64bit installer
                if (8 == System.IntPtr.Size)
                {
                    // FileMode.Create truncates an existing file at this path.
                    FileStream OutputFile = new FileStream(destinationFileName, FileMode.Create);
                    int bufferSize = 1024;
                    byte[] buffer = new byte[bufferSize];
                    int bytesRead = 0;
                    do
                    {
                        // The loop ends once Read returns 0; the last Write then copies zero
                        // bytes.
                        bytesRead = sourcefile.Read(buffer, 0, bufferSize);
                        OutputFile.Write(buffer, 0, bytesRead);
                    } while (bytesRead != 0);
                    OutputFile.Close();
                }
                //For 64bit OS running 32bit installer
                else if (4 == System.IntPtr.Size)
                {
                    IntPtr oldValue = System.IntPtr.Zero;
                    bool result = WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue);
                    // If redirection cannot be disabled, no file is written and no error is
                    // raised, though the revert still runs.
                    if (result)
                    {
                        FileStream OutputFile = new FileStream(destinationFileName, FileMode.Create);
                        int bufferSize = 1024;
                        byte[] buffer = new byte[bufferSize];
                        int bytesRead = 0;
                        do
                        {
                            bytesRead = sourcefile.Read(buffer, 0, bufferSize);
                            OutputFile.Write(buffer, 0, bytesRead);
                        } while (bytesRead != 0);
                        OutputFile.Close();
                    }
                    // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                    WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                }
            }
            //For 32bit OS
            else
            {
                FileStream OutputFile = new FileStream(destinationFileName, FileMode.Create);
                int bufferSize = 1024;
                byte[] buffer = new byte[bufferSize];
                int bytesRead = 0;
                do
                {
                    bytesRead = sourcefile.Read(buffer, 0, bufferSize);
                    OutputFile.Write(buffer, 0, bytesRead);
                } while (bytesRead != 0);
                OutputFile.Close();
            }

        }
    }
}
