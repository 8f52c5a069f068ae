// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): named
// values a connection is made with and reports back.
using System;
using System.Collections.Generic;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public partial class SmsNamedValuesDictionary : Dictionary<string, object>
    {
        public SmsNamedValuesDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
