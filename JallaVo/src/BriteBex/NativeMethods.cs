using System;
using System.Runtime.InteropServices;

namespace BriteBex
{
    /// <summary>
    /// Calls into advapi32 for the service control manager.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("advapi32.dll", EntryPoint = "SetServiceStatus", SetLastError = true)]
        private static extern bool SetServiceStatusNative(IntPtr hServiceStatus, ref ServiceStatus lpServiceStatus);

        /// <summary>
        /// Reports the service state to the service control manager. Where there is none to report
        /// to (not Windows, or no service handle) nothing is sent and false is returned.
        /// </summary>
        public static bool SetServiceStatus(IntPtr hServiceStatus, ref ServiceStatus lpServiceStatus)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || hServiceStatus == IntPtr.Zero)
            {
                return false;
            }
            return SetServiceStatusNative(hServiceStatus, ref lpServiceStatus);
        }
    }
}
