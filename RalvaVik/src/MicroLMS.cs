using System;
using System.Diagnostics;
using System.IO;

namespace RalvaVik
{
    /// <summary>
    /// MicroLMS serves the local WS-Management port when the LMS service does not run. It is
    /// started from the application folder, and only the process started here is stopped.
    /// </summary>
    static class MicroLMS
    {
        private const string ProcessName = "MicroLMS";
        private static Process startedProcess;

        public static bool IsMicroLmsRunning()
        {
            return Process.GetProcessesByName(ProcessName).Length > 0;
        }

        public static bool IsLmsOruLmsRunning()
        {
            return LMSTest.GetLmsServiceState() == LMSTest.LmsState.Running || IsMicroLmsRunning();
        }

        public static void StartMicroLms()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProcessName + ".exe");
            if (File.Exists(path))
            {
                startedProcess = Process.Start(path);
            }
        }

        public static void StopMicroLms()
        {
            if (startedProcess != null && !startedProcess.HasExited)
            {
                startedProcess.Kill();
            }
            startedProcess = null;
        }
    }
}
