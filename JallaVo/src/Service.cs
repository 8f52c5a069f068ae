/*
 * Defines custom service command codes, plus the Win32 service states and a status record laid out
 * for native interop.
 */
using System.Runtime.InteropServices;

#region Enums & Structures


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
/// Field order must stay as declared, because sequential layout copies the fields to native code in
/// this order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ServiceStatus
{
    /// <summary>
    /// The native fields are 32-bit values (DWORD).
    /// </summary>
    public int dwServiceType;
    public ServiceState dwCurrentState;
    public int dwControlsAccepted;
    public int dwWin32ExitCode;
    public int dwServiceSpecificExitCode;
    public int dwCheckPoint;
    public int dwWaitHint;
};

#endregion
