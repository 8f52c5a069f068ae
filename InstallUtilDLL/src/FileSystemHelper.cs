using System.IO;

namespace InstallUtilDLL
{
    class FileSystemHelper
    {
        /// <summary>
        /// Creates the folder and any missing parents. A 32-bit process on 64-bit Windows creates
        /// nothing if redirection cannot be disabled, and reports no error.
        /// </summary>
        public static void CreateDirectory(string destinationFileName)
        {
            //For 64bit OS
            if (System.Environment.Is64BitOperatingSystem)
            {
                //For 64bit OS running 64bit installer
                if (8 == System.IntPtr.Size)
                {
                    System.IO.Directory.CreateDirectory(destinationFileName);
                }
                //For 64bit OS running 32bit installer
                else if (4 == System.IntPtr.Size)
                {
                    System.IntPtr oldValue = System.IntPtr.Zero;
                    if (WOW64Helper.Wow64DisableWow64FsRedirection(ref oldValue))
                    {
                        System.IO.Directory.CreateDirectory(destinationFileName);
                    }
                    // Restoring WowFsRedirection on DCH SDP Package on WIn64 system.
                    WOW64Helper.Wow64RevertWow64FsRedirection(oldValue);
                }
            }
            //For 32bit OS
            else
            {
                System.IO.Directory.CreateDirectory(destinationFileName);
            }
            
        }

    }
}
