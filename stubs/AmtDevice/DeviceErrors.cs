// Stands in for an Intel AMT device: the ways a device (or the way to it) says no. The message is the one
// the WS-Management client libraries report.
using System;

namespace AmtDevice
{
    public abstract class DeviceException : Exception
    {
        protected DeviceException(string message) : base(message) { }
    }

    /// <summary>No device answers at this host name (a host not in the device file).</summary>
    public class DeviceUnreachableException : DeviceException
    {
        public DeviceUnreachableException(string address) : base("Unable to connect to the remote server " + address) { }
    }

    /// <summary>The device refused the login (wrong user name or password): HTTP 401.</summary>
    public class AccessDeniedException : DeviceException
    {
        public AccessDeniedException() : base("The remote server returned an error: (401) Unauthorized.") { }
    }

    /// <summary>A WS-Management fault returned by the device (for example DestinationUnreachable for an unknown instance).</summary>
    public class WsmanFault : DeviceException
    {
        public WsmanFault(string code, string reason) : base(reason + " (" + code + ")") { }
    }
}
