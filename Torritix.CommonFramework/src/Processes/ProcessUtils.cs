using System.Diagnostics;

namespace Torritix.CommonFramework.Processes
{
    /// <summary>
    /// This class provide various methods that are useful to test if other processes exist and
    /// if other processes are running without needing to use windows APIs.
    /// </summary>
    public static class ProcessUtils
    {
        /// <summary>
        /// Returns true if the current process already exists (multiple instances are running).
        /// This method will test for the presence of '.vshost' in the current process name to handle
        /// the case where the current process is not the actual process being executed by the
        /// system, but rather the host process created by the debugging tool after a debugging session
        /// is initiated.
        /// </summary>
        /// <returns>True if the current process already exists; otherwise, false.</returns>
        public static bool IsApplicationAlreadyRunning()
        {
            // Starts false so that a name that comes back empty after the replace reports "not
            // running" rather than failing the lookup.
            bool isApplicationAlreadyRunning = false;
            string currentProcessName = string.Empty;
            using (Process currentProcess = Process.GetCurrentProcess())
            {
                // handle: Updater.vshost.exe, Updater.exe
                currentProcessName = currentProcess.ProcessName.Replace(".vshost", string.Empty);
            }
            // An empty name would make GetProcessesByName useless, so the check is skipped
            // entirely in that case.
            if (!string.IsNullOrEmpty(currentProcessName))
            {
                Process[] processes = Process.GetProcessesByName(currentProcessName);
                // The list includes this process itself, so a count above one means another copy
                // is open, e.g. 2 processes gives true.
                isApplicationAlreadyRunning = processes.Length > 1;
                // Every returned Process holds a handle and is disposed here, after the count is
                // taken.
                foreach (Process process in processes)
                {
                    process.Dispose();
                }
            }
            return isApplicationAlreadyRunning;
        }
    }
}
