// Stands in for System.Core's System.Management.Instrumentation.InstanceNotFoundException, which
// Mono's System.Core does not hold. Compiled into the part that throws and catches it (005); the
// compiler takes this source definition before the reference assembly's (warning CS0436).
using System;
using System.Runtime.Serialization;

namespace System.Management.Instrumentation
{
    [Serializable]
    public class InstanceNotFoundException : SystemException
    {
        public InstanceNotFoundException()
        {
        }

        public InstanceNotFoundException(string message)
            : base(message)
        {
        }

        public InstanceNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InstanceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
