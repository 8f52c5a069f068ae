/*
 * Wraps a newly created SMS_CI_LocalizedEulas WMI instance in a property helper and carries a EULA
 * content unique ID and a locale ID as internal fields. The constructor creates the instance on
 * the given connection. The fields are read and written directly, not through the helper.
 */
namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class LocalizedEulas
    {
        private const string ClassName = "SMS_CI_LocalizedEulas";
        private const string PropertyEulaContentUniqueId = "EULAContentUniqueID";
        internal string EulaContentUniqueId;
        private const string PropertyLocaleId = "LocaleID";
        internal uint LocaleId;
        private readonly Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager _wmiConnection;
        private readonly CimPropertyHelper _propertyHelper;

        internal LocalizedEulas(Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager connection)
        {
            _wmiConnection = connection;
            Microsoft.ConfigurationManagement.ManagementProvider.IResultObject wmiObject = _wmiConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }
    }
}
