namespace Torritix.CommonFramework.Services
{
    /// <summary>
    /// ServiceNotFound and Unknown are separate from Stopped, so a missing service is not reported
    /// as stopped.
    /// </summary>
    public enum ServiceState
    {
        Running,
        Stopped,
        ServiceNotFound,
        Unknown,
        // The name the GUI (015) uses for the member above.
        ServiceStateRunning = Running
    };
}
