/*
 * Wraps one SMS_Application WMI instance in typed properties. Each getter reads its value from the
 * inherited _propertyHelper, and each private setter writes into it, so only code inside this
 * class can assign them. ToApplication is where those setters get used: it copies the listed
 * fields of a queried WMI result into a fresh Application on the same connection. That covers both
 * the application-specific fields declared here and the inherited configuration-item ones.
 * GetCiDocumentBody and GetCiDocuments call WMI methods on the object the helper wraps, reload it
 * with Get, and return the integer return value of the call. SetIsExpiredReInstate does the same
 * against a result object the caller supplies.
 */
using System;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    /// <summary>
    /// The class is not partial, so _propertyHelper, _wmiConnection and the property-name constants
    /// used in ToApplication but not declared below (PropertyCiId, PropertyEulaAccepted and the
    /// rest) all come from ConfigurationItemLatestBaseClass.
    /// </summary>
    internal class Application : ConfigurationItemLatestBaseClass
    {
        #region Class Members

        /// <summary>
        /// Handed to the base constructor as the WMI class name this wrapper stands for.
        /// </summary>
        private const string ClassName = "SMS_Application";
        /// <summary>
        /// These WMI property names are the keys used both by the property accessors below and by
        /// ToApplication when reading a query result. Renaming one changes which WMI property is
        /// read and written in both places at once.
        /// </summary>
        private const string PropertyFeatured = "Featured";
        private const string PropertyHasContent = "HasContent";
        private const string PropertyIsDeployable = "IsDeployable";
        private const string PropertyIsDeployed = "IsDeployed";
        private const string PropertyIsSuperseding = "IsSuperseding";
        private const string PropertyLogonRequirement = "LogonRequirement";
        private const string PropertyManufacturer = "Manufacturer";
        private const string PropertyNumberOfDependentDTs = "NumberOfDependentDTs";
        private const string PropertyNumberOfDependentTs = "NumberOfDependentTS";
        private const string PropertyNumberOfDeployments = "NumberOfDeployments";
        private const string PropertyNumberOfDeploymentTypes = "NumberOfDeploymentTypes";
        private const string PropertyNumberOfDevicesWithApp = "NumberOfDevicesWithApp";
        private const string PropertyNumberOfDevicesWithFailure = "NumberOfDevicesWithFailure";
        private const string PropertyNumberOfSettings = "NumberOfSettings";
        private const string PropertyNumberOfUsersWithApp = "NumberOfUsersWithApp";
        private const string PropertyNumberOfUsersWithFailure = "NumberOfUsersWithFailure";
        private const string PropertyNumberOfUsersWithRequest = "NumberOfUsersWithRequest";
        private const string PropertyNumberOfVirtualEnvironments = "NumberOfVirtualEnvironments";
        private const string PropertyPackageId = "PackageID";
        private const string PropertySoftwareVersion = "SoftwareVersion";
        private const string PropertySourceCiVersion = "SourceCIVersion";
        private const string PropertySourceModelName = "SourceModelName";
        private const string PropertySummarizationTime = "SummarizationTime";
        /// <summary>
        /// WMI method names given to ExecuteMethod, either on _propertyHelper or on a
        /// caller-supplied result object.
        /// </summary>
        private const string MethodGetCiDocumentBody = "GetCIDocumentBody";
        private const string MethodGetCiDocuments = "GetCIDocuments";
        private const string MethodInitiateUserInstall = "InitiateUserInstall";
        private const string MethodManageDeploymentForDevice = "ManageDeploymentForDevice";
        private const string MethodRestore = "Restore";
        private const string MethodSetIsExpired = "SetIsExpired";


        /// <summary>
        /// The nullable getters return whatever the helper reports for the key. The private setters
        /// store value.GetValueOrDefault(), so assigning null writes 0 rather than leaving the
        /// property empty. Every nullable bool and uint property below follows this pattern, with
        /// null becoming false for the bool ones.
        /// </summary>
        internal uint? Featured
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyFeatured);
            private set => _propertyHelper.SetUintValue(Application.PropertyFeatured, value.GetValueOrDefault());
        }

        internal bool? HasContent
        {
            get => _propertyHelper.GetNullableBoolValue(Application.PropertyHasContent);
            private set => _propertyHelper.SetBoolValue(Application.PropertyHasContent, value.GetValueOrDefault());
        }

        internal bool? IsDeployable
        {
            get => _propertyHelper.GetNullableBoolValue(Application.PropertyIsDeployable);
            private set => _propertyHelper.SetBoolValue(Application.PropertyIsDeployable, value.GetValueOrDefault());
        }

        internal bool? IsDeployed
        {
            get => _propertyHelper.GetNullableBoolValue(Application.PropertyIsDeployed);
            private set => _propertyHelper.SetBoolValue(Application.PropertyIsDeployed, value.GetValueOrDefault());
        }

        internal bool? IsSuperseding
        {
            get => _propertyHelper.GetNullableBoolValue(Application.PropertyIsSuperseding);
            private set => _propertyHelper.SetBoolValue(Application.PropertyIsSuperseding, value.GetValueOrDefault());
        }

        /// <summary>
        /// Unlike the plain nullable properties, the getter maps a missing value to
        /// LogonRequired.Others instead of returning null. The setter stores the enum's numeric
        /// value. ToApplication passes (LogonRequired)0 when its source has no LogonRequirement, so
        /// that path stores 0 rather than Others.
        /// </summary>
        internal LogonRequired LogonRequirement
        {
            get
            {
                var value = _propertyHelper.GetNullableUintValue(Application.PropertyLogonRequirement);
                return value.HasValue ? (LogonRequired)value.Value : LogonRequired.Others;
            }
            private set => _propertyHelper.SetUintValue(Application.PropertyLogonRequirement, (uint)value);
        }

        /// <summary>
        /// String properties are passed straight through to the helper with no conversion in either
        /// direction.
        /// </summary>
        internal string Manufacturer
        {
            get => _propertyHelper.GetStringValue(Application.PropertyManufacturer);
            private set => _propertyHelper.SetStringValue(Application.PropertyManufacturer, value);
        }

        internal uint? NumberOfDependentDTs
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfDependentDTs);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfDependentDTs, value.GetValueOrDefault());
        }

        internal uint? NumberOfDependentTs
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfDependentTs);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfDependentTs, value.GetValueOrDefault());
        }

        internal uint? NumberOfDeployments
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfDeployments);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfDeployments, value.GetValueOrDefault());
        }

        internal uint? NumberOfDeploymentTypes
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfDeploymentTypes);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfDeploymentTypes, value.GetValueOrDefault());
        }

        internal uint? NumberOfDevicesWithApp
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfDevicesWithApp);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfDevicesWithApp, value.GetValueOrDefault());
        }

        internal uint? NumberOfDevicesWithFailure
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfDevicesWithFailure);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfDevicesWithFailure, value.GetValueOrDefault());
        }

        internal uint? NumberOfSettings
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfSettings);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfSettings, value.GetValueOrDefault());
        }

        internal uint? NumberOfUsersWithApp
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfUsersWithApp);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfUsersWithApp, value.GetValueOrDefault());
        }

        internal uint? NumberOfUsersWithFailure
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfUsersWithFailure);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfUsersWithFailure, value.GetValueOrDefault());
        }

        internal uint? NumberOfUsersWithRequest
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfUsersWithRequest);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfUsersWithRequest, value.GetValueOrDefault());
        }

        internal uint? NumberOfVirtualEnvironments
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertyNumberOfVirtualEnvironments);
            private set => _propertyHelper.SetUintValue(Application.PropertyNumberOfVirtualEnvironments, value.GetValueOrDefault());
        }

        internal string PackageId
        {
            get => _propertyHelper.GetStringValue(Application.PropertyPackageId);
            private set => _propertyHelper.SetStringValue(Application.PropertyPackageId, value);
        }

        internal string SoftwareVersion
        {
            get => _propertyHelper.GetStringValue(Application.PropertySoftwareVersion);
            private set => _propertyHelper.SetStringValue(Application.PropertySoftwareVersion, value);
        }

        internal uint? SourceCiVersion
        {
            get => _propertyHelper.GetNullableUintValue(Application.PropertySourceCiVersion);
            private set => _propertyHelper.SetUintValue(Application.PropertySourceCiVersion, value.GetValueOrDefault());
        }

        internal string SourceModelName
        {
            get => _propertyHelper.GetStringValue(Application.PropertySourceModelName);
            private set => _propertyHelper.SetStringValue(Application.PropertySourceModelName, value);
        }

        /// <summary>
        /// A null assignment stores default(DateTime), which is DateTime.MinValue, because of
        /// GetValueOrDefault.
        /// </summary>
        internal DateTime? SummarizationTime
        {
            get => _propertyHelper.GetNullableDateTimeValue(Application.PropertySummarizationTime);
            private set => _propertyHelper.SetDateTimeValue(Application.PropertySummarizationTime, value.GetValueOrDefault());
        }

        /// <summary>
        /// Invokes GetCIDocumentBody on the object held by _propertyHelper, passing DocumentID and
        /// Document as input parameters. It then reloads that object and builds a second helper
        /// over the output parameters. Only IntReturnValue is read from that output and returned.
        /// </summary>
        internal int GetCiDocumentBody(string documentId, string document)
        {
            var inParams = new Dictionary<string, object>
            {
                { "DocumentID", documentId },
                { "Document", document }
            };

            // ExecuteMethod must run before Get, so the reload happens after the call and later
            // property reads on this instance see the state the method left behind.
            var outParams = _propertyHelper.ExecuteMethod(MethodGetCiDocumentBody, inParams);
            _propertyHelper.Get();
            // A separate CimPropertyHelper is used because the output parameters form their own
            // result object, distinct from the application instance.
            var resourceProperties = new CimPropertyHelper(outParams);

            return resourceProperties.IntReturnValue;
        }

        /// <summary>
        /// Sends the three arrays unchanged as DocCIID, DocumentID and DocumentType. It follows the
        /// same order as GetCiDocumentBody: execute, reload this instance, then read IntReturnValue
        /// from the output.
        /// </summary>
        internal int GetCiDocuments(int[] docCiId, string[] documentId, string[] documentType)
        {
            var inParams = new Dictionary<string, object>
            {
                { "DocCIID", docCiId },
                { "DocumentID", documentId },
                { "DocumentType", documentType }
            };

            var outParams = _propertyHelper.ExecuteMethod(MethodGetCiDocuments, inParams);
            _propertyHelper.Get();
            var resourceProperties = new CimPropertyHelper(outParams);

            return resourceProperties.IntReturnValue;
        }


        /// <summary>
        /// Runs SetIsExpired on the caller's appobject, not on this instance's _propertyHelper. The
        /// reload at Get therefore refreshes appobject, and this Application's own cached values
        /// are untouched. isExpired goes in as the Expired parameter, true or false.
        /// </summary>
        internal int SetIsExpiredReInstate(bool isExpired, IResultObject appobject)
        {
            var inParams = new Dictionary<string, object>
            {
                { "Expired", isExpired }
            };

            var outParams = appobject.ExecuteMethod(MethodSetIsExpired, inParams);
            appobject.Get();
            // Wrapping the output parameters gives access to IntReturnValue, the only value handed
            // back.
            var returnValue = new CimPropertyHelper(outParams);

            return returnValue.IntReturnValue;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The base class receives the connection together with ClassName, which binds this wrapper
        /// to SMS_Application.
        /// </summary>
        internal Application(WqlConnectionManager connection)
            : base(connection, ClassName)
        {
        }

        /// <summary>
        /// Reads everything from wmiObject, not from this instance. This Application only lends its
        /// _wmiConnection, and the returned object is a new instance filled through the private
        /// setters in the initializer. Enum-typed values are first read as nullable uints so that a
        /// missing one can fall back to a fixed number before the cast: LogonRequirement and
        /// ExecutionContext fall back to 0, EulaAccepted to 2. For example, a result with no
        /// EulaAccepted value yields (EulaAccepted)2.
        /// </summary>
        internal Application ToApplication(IResultObject wmiObject)
        {
            // Wraps the query result so the same typed readers the properties use can be applied
            // to it.
            var resourceProperties = new CimPropertyHelper(wmiObject);

            var logonRequirement = resourceProperties.GetNullableUintValue(Application.PropertyLogonRequirement);
            // When the source lacks the value, this casts 0, not LogonRequired.Others as the
            // LogonRequirement getter would return.
            var logonRequirementEnum = (LogonRequired)(logonRequirement.HasValue ? logonRequirement.Value : 0u);

            var eulaAccepted = resourceProperties.GetNullableUintValue(Application.PropertyEulaAccepted);
            var eulaAcceptedEnum = (EulaAccepted)(eulaAccepted.HasValue ? eulaAccepted.Value : 2u);

            var executionContext = resourceProperties.GetNullableUintValue(Application.PropertyExecutionContext);
            var executionContextEnum = (ExecutionContext)(executionContext.HasValue ? executionContext.Value : 0u);

            // Inherited fields are read with both nullable and non-nullable readers. For example,
            // CiId uses GetUintValue while ConfigurationFlags uses GetNullableUlongValue, and
            // CiTypeId is cast from a uint to the ConfigurationItem enum. When adding a field, the
            // reader chosen has to match the target property's type.
            var cimObjectApplication = new Application(_wmiConnection)
            {
                Featured = resourceProperties.GetNullableUintValue(Application.PropertyFeatured),
                HasContent = resourceProperties.GetNullableBoolValue(Application.PropertyHasContent),
                IsDeployable = resourceProperties.GetNullableBoolValue(Application.PropertyIsDeployable),
                IsDeployed = resourceProperties.GetNullableBoolValue(Application.PropertyIsDeployed),
                IsSuperseding = resourceProperties.GetNullableBoolValue(Application.PropertyIsSuperseding),
                LogonRequirement = logonRequirementEnum,
                Manufacturer = resourceProperties.GetStringValue(Application.PropertyManufacturer),
                NumberOfDependentDTs = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfDependentDTs),
                NumberOfDependentTs = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfDependentTs),
                NumberOfDeployments = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfDeployments),
                NumberOfDeploymentTypes = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfDeploymentTypes),
                NumberOfDevicesWithApp = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfDevicesWithApp),
                NumberOfDevicesWithFailure = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfDevicesWithFailure),
                NumberOfSettings = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfSettings),
                NumberOfUsersWithApp = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfUsersWithApp),
                NumberOfUsersWithFailure = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfUsersWithFailure),
                NumberOfUsersWithRequest = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfUsersWithRequest),
                NumberOfVirtualEnvironments = resourceProperties.GetNullableUintValue(Application.PropertyNumberOfVirtualEnvironments),
                PackageId = resourceProperties.GetStringValue(Application.PropertyPackageId),
                SoftwareVersion = resourceProperties.GetStringValue(Application.PropertySoftwareVersion),
                SourceCiVersion = resourceProperties.GetNullableUintValue(Application.PropertySourceCiVersion),
                SourceModelName = resourceProperties.GetStringValue(Application.PropertySourceModelName),
                SummarizationTime = resourceProperties.GetNullableDateTimeValue(Application.PropertySummarizationTime),

                ApplicabilityCondition = resourceProperties.GetStringValue(Application.PropertyApplicabilityCondition),
                CategoryInstanceUniqueIDs = resourceProperties.GetStringArrayValue(Application.PropertyCategoryInstanceUniqueIDs),
                CiId = resourceProperties.GetUintValue(Application.PropertyCiId),
                CiUniqueId = resourceProperties.GetStringValue(Application.PropertyCiUniqueId),
                CiTypeId = (ConfigurationItem)resourceProperties.GetUintValue(Application.PropertyCiTypeId),
                CiVersion = resourceProperties.GetUintValue(Application.PropertyCiVersion),
                ConfigurationFlags = resourceProperties.GetNullableUlongValue(Application.PropertyConfigurationFlags),
                CreatedBy = resourceProperties.GetStringValue(Application.PropertyCreatedBy),
                DateCreated = resourceProperties.GetDateTimeValue(Application.PropertyDateCreated),
                DateLastModified = resourceProperties.GetNullableDateTimeValue(Application.PropertyDateLastModified),
                EffectiveDate = resourceProperties.GetNullableDateTimeValue(Application.PropertyEffectiveDate),
                EulaAccepted = eulaAcceptedEnum,
                EulaExists = resourceProperties.GetNullableBoolValue(Application.PropertyEulaExists),
                EulaSignoffDate = resourceProperties.GetNullableDateTimeValue(Application.PropertyEulaSignoffDate),
                EulaSignoffUser = resourceProperties.GetStringValue(Application.PropertyEulaSignoffUser),
                ExecutionContext = executionContextEnum,
                IsBundle = resourceProperties.GetBoolValue(Application.PropertyIsBundle),
                IsDigest = resourceProperties.GetNullableBoolValue(Application.PropertyIsDigest),
                IsEnabled = resourceProperties.GetBoolValue(Application.PropertyIsEnabled),
                IsExpired = resourceProperties.GetBoolValue(Application.PropertyIsExpired),
                IsHidden = resourceProperties.GetBoolValue(Application.PropertyIsHidden),
                IsLatest = resourceProperties.GetNullableBoolValue(Application.PropertyIsLatest),
                IsQuarantined = resourceProperties.GetNullableBoolValue(Application.PropertyIsQuarantined),
                IsSuperseded = resourceProperties.GetBoolValue(Application.PropertyIsSuperseded),
                IsUserDefined = resourceProperties.GetBoolValue(Application.PropertyIsUserDefined),
                LastModifiedBy = resourceProperties.GetStringValue(Application.PropertyLastModifiedBy),
                LocalizedCategoryInstanceNames = resourceProperties.GetStringArrayValue(Application.PropertyLocalizedCategoryInstanceNames),
                LocalizedDescription = resourceProperties.GetStringValue(Application.PropertyLocalizedDescription),
                LocalizedDisplayName = resourceProperties.GetStringValue(Application.PropertyLocalizedDisplayName),
                LocalizedInformativeUrl = resourceProperties.GetStringValue(Application.PropertyLocalizedInformativeUrl),
                LocalizedPropertyLocaleId = resourceProperties.GetNullableUintValue(Application.PropertyLocalizedPropertyLocaleId),
                ModelName = resourceProperties.GetStringValue(Application.PropertyModelName),
                ModelId = resourceProperties.GetUintValue(Application.PropertyModelId),
                PermittedUses = resourceProperties.GetUintValue(Application.PropertyPermittedUses),
                PlatformCategoryInstanceUniqueIDs = resourceProperties.GetStringArrayValue(Application.PropertyPlatformCategoryInstanceUniqueIDs),
                PlatformType = resourceProperties.GetNullableUintValue(Application.PropertyPlatformType),
                SdmPackageLocalizedData = resourceProperties.GetSdmPackageLocalizedDataArrayValue(Application.PropertySdmPackageLocalizedData),
                SdmPackageVersion = resourceProperties.GetUintValue(Application.PropertySdmPackageVersion),
                SdmPackageXml = resourceProperties.GetStringValue(Application.PropertySdmPackageXml),
                SecuredScopeNames = resourceProperties.GetStringArrayValue(Application.PropertySecuredScopeNames),
                SedoObjectVersion = resourceProperties.GetStringValue(Application.PropertySedoObjectVersion),
                SourceSite = resourceProperties.GetStringValue(Application.PropertySourceSite)
            };

            // The returned instance is separate from this one. WqlRepository.GetApplicationById
            // creates a throwaway Application only to reach this method.
            return cimObjectApplication;
        }
        #endregion
    }
}
