/*
 * Wraps one SMS_SDMPackageLocalizedData WMI instance as a locale ID and its localized string, both
 * read through a CimPropertyHelper and settable only inside the class. ToSdmPackageLocalizedData
 * is how values get in: it copies the two values from a query result into a new wrapper created on
 * the same connection.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class SdmPackageLocalizedData
    {
        #region Constant variables

        private const string ClassName = "SMS_SDMPackageLocalizedData";

        private const string PropertyLocaleId = "LocaleID";
        private const string PropertyLocalizedData = "LocalizedData";

        #endregion

        #region Private variables

        /// <summary>
        /// Kept so ToSdmPackageLocalizedData can create its copy on the same connection.
        /// </summary>
        private readonly WqlConnectionManager _wmiConnection;
        private readonly CimPropertyHelper _propertyHelper;

        #endregion

        #region Properties

        internal uint LocaleId
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyLocaleId);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyLocaleId, value);
            }
        }

        internal string LocalizedData
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyLocalizedData);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertyLocalizedData, value);
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Creates a new instance of the class for this wrapper; with private setters, a wrapper
        /// built here directly is only filled by the mapping method.
        /// </summary>
        internal SdmPackageLocalizedData(WqlConnectionManager connection)
        {
            _wmiConnection = connection;
            var localPackage = _wmiConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(localPackage);
        }

        #endregion

        #region Mapping methods

        /// <summary>
        /// The returned copy wraps a newly created instance, not wmiObject; only the two values
        /// read here are carried over.
        /// </summary>
        internal SdmPackageLocalizedData ToSdmPackageLocalizedData(IResultObject wmiObject)
        {
            var helper = new CimPropertyHelper(wmiObject);
            var sdmPackageLocalizedData = new SdmPackageLocalizedData(_wmiConnection)
            {
                LocaleId = helper.GetUintValue(PropertyLocaleId),
                LocalizedData = helper.GetStringValue(PropertyLocalizedData)
            };
            return sdmPackageLocalizedData;
        }
        #endregion
    }
}
