// Stands in for System.Core's System.Management.Instrumentation.InstanceNotFoundException, which
// Mono's System.Core does not hold. Compiled into the part that throws and catches it (005); the
// compiler takes this source definition before the reference assembly's (warning CS0436).
using System;

namespace System.Management.Instrumentation
{
    public class InstanceNotFoundException : SystemException
    {
        public InstanceNotFoundException(string message)
            : base(message)
        {
        }
    }
}
