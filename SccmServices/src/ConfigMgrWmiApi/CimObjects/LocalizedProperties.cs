/*
 * Wraps a newly created SMS_CI_LocalizedProperties WMI instance and carries one locale's
 * description, display name, informative URL and locale ID as internal fields. The constructor
 * creates the instance through the connection and binds the helper to it. The fields themselves
 * are read and written directly rather than through that helper.
 */
namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class LocalizedProperties
    {
        private const string ClassName = "SMS_CI_LocalizedProperties";
        private const string PropertyDescription = "Description";
        internal string Description;
        private const string PropertyDisplayName = "DisplayName";
        internal string DisplayName;
        private const string PropertyInformativeUrl = "InformativeURL";
        internal string InformativeUrl;
        private const string PropertyLocaleId = "LocaleID";
        internal uint LocaleId;
        private readonly Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager _wmiConnection;
        private readonly CimPropertyHelper _propertyHelper;

        internal LocalizedProperties(Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager connection)
        {
            _wmiConnection = connection;
            Microsoft.ConfigurationManagement.ManagementProvider.IResultObject wmiObject = _wmiConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }
    }
}
