/*
 * Wraps one SMS_Site WMI instance behind typed properties for build, install path, site codes,
 * names, status values and version. The constructor creates a new instance on the connection, and
 * every property reads and writes it through a CimPropertyHelper. MapIResultToSite copies a query
 * result into a new wrapper on the same connection; BuildNumber can be set only there, since its
 * setter is private. The class has no Put or Get, so it sends nothing back through the connection.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class Site
    {
        #region Constant variables

        /// <summary>
        /// Class name instantiated once per wrapper, including each mapped copy.
        /// </summary>
        private const string ClassName = "SMS_Site";

        private const string PropertyBuildNumber = "BuildNumber";
        private const string PropertyInstallDir = "InstallDir";
        private const string PropertyMode = "Mode";
        private const string PropertyReportingSiteCode = "ReportingSiteCode";
        private const string PropertyRequestedStatus = "RequestedStatus";
        private const string PropertySecondarySiteCmUpdateStatus = "SecondarySiteCMUpdateStatus";
        private const string PropertyServerName = "ServerName";
        private const string PropertySiteCode = "SiteCode";
        private const string PropertySiteName = "SiteName";
        private const string PropertyStatus = "Status";
        private const string PropertyTimeZoneInfo = "TimeZoneInfo";
        /// <summary>
        /// The WMI property named Type is exposed as ServerType, so code reading this class must
        /// look for ServerType, not Type.
        /// </summary>
        private const string PropertyType = "Type";
        private const string PropertyVersion = "Version";

        private const string MethodGetClientInfo = "GetClientInfo";
        private const string MethodImportMachineEntry = "ImportMachineEntry";
        private const string MethodIsUsedCert = "IsUsedCert";
        private const string MethodSubmitAmtCert = "SubmitAmtCert";
        private const string MethodSubmitRegistrationRecord = "SubmitRegistrationRecord";
        private const string MethodVerifyNoLoops = "VerifyNoLoops";

        #endregion

        #region Private variables

        /// <summary>
        /// Used by MapIResultToSite to create copies on the same connection.
        /// </summary>
        private readonly WqlConnectionManager _wqlConnection;
        private readonly CimPropertyHelper _propertyHelper;

        #endregion

        #region Properties

        /// <summary>
        /// Private setter, so only the mapping method can assign it; null is written as 0 through
        /// GetValueOrDefault.
        /// </summary>
        internal uint? BuildNumber
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertyBuildNumber);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyBuildNumber, value.GetValueOrDefault());
            }
        }

        internal string InstallDir
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyInstallDir);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyInstallDir, value);
            }
        }

        /// <summary>
        /// Mode, RequestedStatus, Status and ServerType are stored as int and cast to their enums;
        /// a value with no named member still casts and keeps its raw number.
        /// </summary>
        internal Mode Mode
        {
            get
            {
                return (Mode)_propertyHelper.GetIntValue(PropertyMode);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyMode, (int)value);
            }
        }

        internal string ReportingSiteCode
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyReportingSiteCode);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyReportingSiteCode, value);
            }
        }

        internal RequestStatus RequestedStatus
        {
            get
            {
                return (RequestStatus)_propertyHelper.GetIntValue(PropertyRequestedStatus);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyRequestedStatus, (int)value);
            }
        }

        /// <summary>
        /// Assigning null writes 0, so the nullable form only carries meaning on read.
        /// </summary>
        internal uint? SecondarySiteCmUpdateStatus
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertySecondarySiteCmUpdateStatus);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertySecondarySiteCmUpdateStatus, value.GetValueOrDefault());
            }
        }

        internal string ServerName
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyServerName);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyServerName, value);
            }
        }

        internal string SiteCode
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySiteCode);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertySiteCode, value);
            }
        }

        internal string SiteName
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySiteName);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertySiteName, value);
            }
        }

        internal Status Status
        {
            get
            {
                return (Status)_propertyHelper.GetIntValue(PropertyStatus);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyStatus, (int)value);
            }
        }

        /// <summary>
        /// Kept as the raw string from the instance; nothing here parses it into a time zone.
        /// </summary>
        internal string TimeZoneInfo
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyTimeZoneInfo);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyTimeZoneInfo, value);
            }
        }

        internal SiteServerType ServerType
        {
            get
            {
                return (SiteServerType)_propertyHelper.GetIntValue(PropertyType);
            }
            set
            {
                _propertyHelper.SetIntValue(PropertyType, (int)value);
            }
        }

        internal string Version
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyVersion);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyVersion, value);
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Each Site gets its own new instance of the class from the connection.
        /// </summary>
        internal Site(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var result = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(result);
        }

        #endregion


        #region Mapping methods

        /// <summary>
        /// Reads each value from result through a temporary helper and assigns it to a new wrapper,
        /// including through the private BuildNumber setter. Enum values are read as int and cast,
        /// so a Status of 1 in result becomes (Status)1 and is stored back as int 1. A BuildNumber
        /// or SecondarySiteCmUpdateStatus with no value in result becomes 0 in the copy.
        /// </summary>
        internal Site MapIResultToSite(IResultObject result)
        {
            var helper = new CimPropertyHelper(result);
            var site = new Site(_wqlConnection)
            {
                BuildNumber = helper.GetNullableUintValue(PropertyBuildNumber),
                InstallDir = helper.GetStringValue(PropertyInstallDir),
                Mode = (Mode)helper.GetIntValue(PropertyMode),
                ReportingSiteCode = helper.GetStringValue(PropertyReportingSiteCode),
                RequestedStatus = (RequestStatus)helper.GetIntValue(PropertyRequestedStatus),
                SecondarySiteCmUpdateStatus = helper.GetNullableUintValue(PropertySecondarySiteCmUpdateStatus),
                ServerName = helper.GetStringValue(PropertyServerName),
                SiteCode = helper.GetStringValue(PropertySiteCode),
                SiteName = helper.GetStringValue(PropertySiteName),
                Status = (Status)helper.GetIntValue(PropertyStatus),
                TimeZoneInfo = helper.GetStringValue(PropertyTimeZoneInfo),
                ServerType = (SiteServerType)helper.GetIntValue(PropertyType),
                Version = helper.GetStringValue(PropertyVersion),
            };
            return site;
        }

        #endregion
    }
}
