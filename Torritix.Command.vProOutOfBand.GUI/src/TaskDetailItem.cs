/*
 * A name/value row for task details, plus a shared export map in which each key is a property name
 * and each value is its column header; here the two are identical.
 */
using System.Collections.Generic;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.GUI
{
    public class TaskDetailItem
    {
        private static Dictionary<string, string> _exportColumns;

        public string Name { get; set; }
        public string Value { get; set; }

        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                // The map is built once on first access and then shared, so any edit a caller
                // makes to the returned dictionary shows up in every later use.
                if (_exportColumns == null)
                {
                    _exportColumns = new Dictionary<string, string>();
                    _exportColumns.Add("Name", "Name");
                    _exportColumns.Add("Value", "Value");
                }
                return _exportColumns;
            }
        }
    }
}
