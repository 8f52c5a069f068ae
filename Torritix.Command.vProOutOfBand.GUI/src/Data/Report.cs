/*
 * Abstract base for the export reports; Data holds the report's items.
 */
using System.Collections.Generic;

namespace Torritix.Command.vProOutOfBand.GUI.Data
{
    public abstract class Report
    {
        public IEnumerable<object> Data { get; set; }
    }
}
