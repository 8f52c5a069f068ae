// Stand-in for the ConfigMgr SDK/console schema (Microsoft.ConfigurationManagement.AdminConsole.Schema):
// the data type of a property. Flags: a string is VALUE_STRING | VALUE_STRING_SUBTYPE; names the
// code spells two ways share one value, declared so that ToString gives the name that callers
// compare with (Integer, Long, Boolean).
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
            Int32 = 0x4,
            Integer = Int32,
            Int64 = 0x8,
            Long = Int64,
            Bool = 0x10,
            Boolean = Bool,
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
