using System;
using System.Linq;
using System.ServiceProcess;

namespace RalvaVik
{
    /// <summary>
    /// State of the Local Manageability Service (Windows service "LMS") and of MicroLMS, which
    /// carry the local WS-Management traffic to the ME.
    /// </summary>
    static class LMSTest
    {
        public enum LmsState
        {
            Unknown,
            NotInstalled,
            Stopped,
            Running
        }

        public static LmsState currentLMSState = LmsState.Unknown;
        public static LmsState currentMicroLMSState = LmsState.Unknown;

        public static void CheckLmsState()
        {
            currentLMSState = GetLmsServiceState();
            currentMicroLMSState = MicroLMS.IsMicroLmsRunning() ? LmsState.Running : LmsState.Stopped;
        }

        /// <summary>
        /// Unknown when the service list cannot be read.
        /// </summary>
        public static LmsState GetLmsServiceState()
        {
            try
            {
                ServiceController lms = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == "LMS");
                if (lms == null) { return LmsState.NotInstalled; }
                return lms.Status == ServiceControllerStatus.Running ? LmsState.Running : LmsState.Stopped;
            }
            catch (Exception)
            {
                return LmsState.Unknown;
            }
        }
    }
}
