/*
 * Declares kernel32 calls that turn WOW64 file-system redirection off for the calling thread and
 * restore it.
 */
using System;
using System.Runtime.InteropServices;

namespace InstallUtilDLL
{
    class WOW64Helper
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64DisableWow64FsRedirection(ref IntPtr ptr);
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Wow64RevertWow64FsRedirection(IntPtr ptr);
    }
}
