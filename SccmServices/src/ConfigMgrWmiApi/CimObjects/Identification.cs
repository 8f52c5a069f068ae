/*
 * Exposes the Configuration Manager SMS_Identification class through typed properties and a call
 * to its GetSiteID method. Unlike the instance wrappers, it binds its CimPropertyHelper to the
 * class object fetched with GetClassObject instead of a newly created instance. GetSiteId runs the
 * method on that object and reads the output through a second helper wrapped around the result.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System.Collections.Generic;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class Identification
    {
        private const string PropertyLicense = "License";
        private const string PropertyLocaleId = "LocaleID";
        private const string PropertyMonthlyReleaseVersion = "MonthlyReleaseVersion";
        private const string PropertyReserved = "Reserved";
        private const string PropertyServiceAccountName = "ServiceAccountName";
        private const string PropertySmsAvailableConsoleVersion = "SMSAvailableConsoleVersion";
        private const string PropertySmsBuildNumber = "SMSBuildNumber";
        private const string PropertySmsMinBuildNumber = "SMSMinBuildNumber";
        private const string PropertySmsProviderServer = "SMSProviderServer";

        /// <summary>
        /// Method and parameter names as the provider spells them. GetSiteId uses MethodGetSiteId
        /// and ParameterSiteId.
        /// </summary>
        private const string MethodGetcurrentUser = "GetCurrentUser";
        private const string MethodGetFileBinary = "GetFileBinary";
        private const string MethodGetProviderVersion = "GetProviderVersion";
        private const string MethodGetSiteId = "GetSiteID";
        private const string ParameterSiteId = "SiteID";

        /// <summary>
        /// Used by the constructor to fetch the class object.
        /// </summary>
        private readonly WqlConnectionManager _wqlConnection;
        private readonly CimPropertyHelper _propertyHelper;

        /// <summary>
        /// Exposed as a static property rather than a constant. The constructor reads it to name
        /// the class to load.
        /// </summary>
        private static string ClassName
        {
            get { return "SMS_Identification"; }
        }

        /// <summary>
        /// A missing License value falls back to License.NonEvaltion instead of null. Otherwise the
        /// stored unsigned number is cast to the enum, so unknown numbers pass through unchanged.
        /// </summary>
        internal License License
        {
            get
            {
                var license = _propertyHelper.GetNullableUintValue(PropertyLicense);
                return license != null ? (License)license.Value : License.NonEvaltion;
            }
            set { _propertyHelper.SetUintValue(PropertyLicense, (uint)value); }
        }

        internal uint LocaleId
        {
            get { return _propertyHelper.GetUintValue(PropertyLocaleId); }
            set { _propertyHelper.SetUintValue(PropertyLocaleId, value); }
        }

        internal uint? MonthlyReleaseVersion
        {
            get { return _propertyHelper.GetNullableUintValue(PropertyMonthlyReleaseVersion); }
            set { _propertyHelper.SetUintValue(PropertyMonthlyReleaseVersion, value.GetValueOrDefault()); }
        }

        /// <summary>
        /// Declared nullable, but the getter uses GetUintValue, which yields a plain uint here, so
        /// this getter never returns null. The setter writes 0 when given null.
        /// </summary>
        internal uint? Reserved
        {
            get { return _propertyHelper.GetUintValue(PropertyReserved); }
            set { _propertyHelper.SetUintValue(PropertyReserved, value.GetValueOrDefault()); }
        }

        internal string ServiceAccountName
        {
            get { return _propertyHelper.GetStringValue(PropertyServiceAccountName); }
            set { _propertyHelper.SetStringValue(PropertyServiceAccountName, value); }
        }

        internal string SmsAvailableConsoleVersion
        {
            get { return _propertyHelper.GetStringValue(PropertySmsAvailableConsoleVersion); }
            set { _propertyHelper.SetStringValue(PropertySmsAvailableConsoleVersion, value); }
        }

        /// <summary>
        /// Assigning null writes 0, because the setter unwraps with GetValueOrDefault.
        /// SmsMinBuildNumber and MonthlyReleaseVersion behave the same way.
        /// </summary>
        internal uint? SmsBuildNumber
        {
            get { return _propertyHelper.GetNullableUintValue(PropertySmsBuildNumber); }
            set { _propertyHelper.SetUintValue(PropertySmsBuildNumber, value.GetValueOrDefault()); }
        }

        internal uint? SmsMinBuildNumber
        {
            get { return _propertyHelper.GetNullableUintValue(PropertySmsMinBuildNumber); }
            set { _propertyHelper.SetUintValue(PropertySmsMinBuildNumber, value.GetValueOrDefault()); }
        }

        internal string SmsProviderServer
        {
            get { return _propertyHelper.GetStringValue(PropertySmsProviderServer); }
            set { _propertyHelper.SetStringValue(PropertySmsProviderServer, value); }
        }

        /// <summary>
        /// Calls GetSiteID with no input parameters, passing null as the parameter dictionary. The
        /// returned output object is wrapped in a new helper, its SiteID string is copied into
        /// siteId, and the method's integer return value is handed back. The caller must check that
        /// return code to know whether siteId is meaningful.
        /// </summary>
        internal int GetSiteId(out string siteId)
        {
            Dictionary<string, object> inParams = null;

            var result = new CimPropertyHelper(
                    _propertyHelper.ExecuteMethod(
                            MethodGetSiteId,
                            inParams));

            siteId = result.GetStringValue(ParameterSiteId);
            return result.IntReturnValue;
        }

        /// <summary>
        /// Loads the SMS_Identification class object rather than an instance, so the properties and
        /// the method call above all act on the class itself.
        /// </summary>
        internal Identification(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var wmiObject = _wqlConnection.GetClassObject(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }
    }
}
