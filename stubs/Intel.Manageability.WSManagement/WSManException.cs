// Stands in for the Intel AMT SDK WS-Management client's error (Intel.Manageability.WSManagement.WSManException).
using System;

namespace Intel.Manageability.WSManagement
{
    [Serializable]
    public class WSManException : Exception
    {
        public WSManException(string message, Exception inner) : base(message, inner) { }
    }
}
