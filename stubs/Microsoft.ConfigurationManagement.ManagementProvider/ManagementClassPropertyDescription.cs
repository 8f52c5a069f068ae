// Stand-in for the ConfigMgr SDK/console schema (Microsoft.ConfigurationManagement.AdminConsole.Schema):
// the data type of a property. Flags: a string is VALUE_STRING | VALUE_STRING_SUBTYPE; names the
// code spells two ways share one value.
using System;

namespace Microsoft.ConfigurationManagement.AdminConsole.Schema
{
    public partial class ManagementClassPropertyDescription
    {
        [Flags]
        public enum TypeOfData
        {
            None = 0,
            VALUE_STRING = 0x1,
            VALUE_STRING_SUBTYPE = 0x2,
            String = VALUE_STRING | VALUE_STRING_SUBTYPE,
            Integer = 0x4,
            Int32 = Integer,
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
