// Stands in for the Intel AMT SDK CIM framework's conversions (Intel.Manageability.Cim.CimTypesUtils):
// CIM array fields between their XML strings and typed arrays.
using System;
using System.Globalization;
using System.Linq;

namespace Intel.Manageability.Cim
{
    public static class CimTypesUtils
    {
        public static T[] StringArrayToArray<T>(string[] values)
        {
            return values?.Select(v => (T)(typeof(T) == typeof(bool) ? bool.Parse(v) : Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture))).ToArray();
        }

        public static string[] ArrayToStringArray<T>(T[] values)
        {
            return values?.Select(v => v is bool b ? (b ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}
