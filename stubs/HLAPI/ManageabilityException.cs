// Stands in for the Intel AMT SDK high-level API's error (Intel.Manageability.Exceptions.ManageabilityException).
using System;

namespace Intel.Manageability.Exceptions
{
    [Serializable]
    public class ManageabilityException : Exception
    {
        public ManageabilityException(string message, Exception inner) : base(message, inner) { }
    }
}
