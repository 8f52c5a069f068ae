// Stands in for the Intel WS-Management client library's error (Intel.Management.Wsman.WsmanConnectionException):
// the device cannot be reached, refused the login, or answered with a fault.
using System;

namespace Intel.Management.Wsman
{
    [Serializable]
    public class WsmanConnectionException : Exception
    {
        public WsmanConnectionException(string message, Exception inner) : base(message, inner) { }
    }
}
