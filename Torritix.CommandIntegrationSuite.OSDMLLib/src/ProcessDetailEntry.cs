using System;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    /// <summary>An activity log entry of the current import, as a row of the progress page.</summary>
    public class ProcessDetailEntry
    {
        public DateTime DateTime { get; set; }

        public string Message { get; set; }
    }
}
