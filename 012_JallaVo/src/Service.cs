using System.Runtime.InteropServices;

#region Enums & Structures


/// <summary>
/// Custom service control codes; Windows accepts user-defined codes only in the range 128 to 255.
/// </summary>
public enum Commands
{

    SVC_PerfON = 132,
    SVC_PerfOFF = 133,
    SVC_LogIt = 255

};

public enum ServiceState
{
    SERVICE_STOPPED = 1,
    SERVICE_START_PENDING = 2,
    SERVICE_STOP_PENDING = 3,
    SERVICE_RUNNING = 4,
    SERVICE_CONTINUE_PENDING = 5,
    SERVICE_PAUSE_PENDING = 6,
    SERVICE_PAUSED = 7
}

/// <summary>
/// Laid out sequentially to match the native service status record when marshalled, so the field
/// order must not change.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ServiceStatus
{
    /// <summary>
    /// Declared as long, which is 8 bytes in C#, while the native fields are 32-bit values; any
    /// change here alters how the structure is marshalled.
    /// </summary>
    public long dwServiceType;
    public ServiceState dwCurrentState;
    public long dwControlsAccepted;
    public long dwWin32ExitCode;
    public long dwServiceSpecificExitCode;
    public long dwCheckPoint;
    public long dwWaitHint;
};

#endregion
