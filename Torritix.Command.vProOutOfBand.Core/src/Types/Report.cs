using System.Data;
using Torritix.Command.vProOutOfBand.Defs;

namespace Torritix.Command.vProOutOfBand.Core.Types
{
    /// <summary>
    /// A report as a table: its kind and one row per client record.
    /// </summary>
    public class Report
    {
        public ReportType ReportType { get; set; }

        public DataTable Data { get; set; }
    }
}
