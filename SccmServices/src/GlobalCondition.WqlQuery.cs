using System.Text.RegularExpressions;
using ServiceContracts.Sccm;

namespace SccmServices
{
    internal partial class GlobalCondition
    {
        /// <summary>
        /// Brings a catalog WMI query into the parts a WQL query setting takes: a query given whole
        /// ("SELECT Property FROM Class WHERE ...") is split into Property, Class and WhereClause, a
        /// leading WHERE is dropped from the clause, and an empty namespace becomes root\cimv2.
        /// </summary>
        private void ParseWqlQuery(WmiQuery wmiQuery)
        {
            Match whole = Regex.Match(wmiQuery.WhereClause ?? string.Empty, @"^\s*SELECT\s+(?<property>[\w*]+)\s+FROM\s+(?<class>\w+)(\s+WHERE\s+(?<where>.*))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (string.IsNullOrWhiteSpace(wmiQuery.Class) && whole.Success)
            {
                wmiQuery.Property = whole.Groups["property"].Value;
                wmiQuery.Class = whole.Groups["class"].Value;
                wmiQuery.WhereClause = whole.Groups["where"].Value;
            }

            wmiQuery.WhereClause = Regex.Replace(wmiQuery.WhereClause ?? string.Empty, @"^\s*WHERE\s+", string.Empty, RegexOptions.IgnoreCase).Trim();
            wmiQuery.Namespace = string.IsNullOrWhiteSpace(wmiQuery.Namespace) ? @"root\cimv2" : wmiQuery.Namespace.Trim();
        }
    }
}
