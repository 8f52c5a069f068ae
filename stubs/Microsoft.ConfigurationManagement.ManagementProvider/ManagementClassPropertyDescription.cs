// Stand-in for the ConfigMgr SDK/console schema (Microsoft.ConfigurationManagement.AdminConsole.Schema):
// the data type of a property. A string is VALUE_STRING | VALUE_STRING_SUBTYPE (tested with
// HasFlag). Names the code spells two ways share one value; their order is the one under which
// Mono's ToString gives Integer, Long and Boolean, the names the code compares text with.
namespace Microsoft.ConfigurationManagement.AdminConsole.Schema
{
    public partial class ManagementClassPropertyDescription
    {
        public enum TypeOfData
        {
            None = 0,
            VALUE_STRING = 0x1,
            VALUE_STRING_SUBTYPE = 0x2,
            String = VALUE_STRING | VALUE_STRING_SUBTYPE,
            Int32 = 0x4,
            Integer = Int32,
            Long = 0x8,
            Int64 = Long,
            Boolean = 0x10,
            Bool = Boolean,
            DateTime = 0x20,
            InvariantInteger = 0x40,
            InvariantLong = 0x80,
            Int16 = 0x100,
            UInt32 = 0x200,
            Real = 0x400,
            Object = 0x800,
        }
    }
}
