// Stands in for an Intel AMT device: the ways a device (or the way to it) says no.
using System;

namespace AmtDevice
{
    /// <summary>No device answers at this host name (a host not in the device file).</summary>
    public class DeviceUnreachableException : Exception
    {
        public DeviceUnreachableException(string host) : base("No Intel AMT device answers at " + host) { Host = host; }
        public string Host { get; }
    }

    /// <summary>The device refused the login (wrong user name or password): HTTP 401.</summary>
    public class AccessDeniedException : Exception
    {
        public AccessDeniedException(string host) : base("The Intel AMT device at " + host + " refused the login") { Host = host; }
        public string Host { get; }
    }

    /// <summary>A WS-Management fault returned by the device (for example DestinationUnreachable for an unknown instance).</summary>
    public class WsmanFault : Exception
    {
        public WsmanFault(string code, string reason) : base(reason + " (" + code + ")") { Code = code; }
        public string Code { get; }
    }
}
