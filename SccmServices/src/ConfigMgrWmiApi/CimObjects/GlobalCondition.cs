/*
 * Represents a ConfigMgr global condition by wrapping an SMS_GlobalCondition instance. It inherits
 * all configuration-item properties from ConfigurationItemLatestBaseClass and adds six of its own,
 * read and written through the same shared property helper. Its constructor makes the base create
 * an SMS_GlobalCondition instance rather than the base class's own. ToGlobalCondition copies every
 * value from an existing WMI result object into a newly created GlobalCondition, using the same
 * fallbacks for missing enum values as the getters. Only LocalizedEulas and LocalizedInformation
 * have setters outside code can use; the other four added properties can be set only inside this
 * class.
 */
namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class GlobalCondition : ConfigurationItemLatestBaseClass
    {
        /// <summary>
        /// The class the constructor asks the base to create.
        /// </summary>
        private new const string ClassName = "SMS_GlobalCondition";
        /// <summary>
        /// Names of the SMS_GlobalCondition-only properties. Unlike the base's names they are
        /// private, so only this class can see them.
        /// </summary>
        private const string PropertyDataType = "DataType";
        private const string PropertyGlobalConditionType = "GlobalConditionType";
        private const string PropertyInUse = "InUse";
        private const string PropertyIsReadOnly = "IsReadOnly";
        private const string PropertyLocalizedEulas = "LocalizedEulas";
        private const string PropertyLocalizedInformation = "LocalizedInformation";

        /// <summary>
        /// The private setter means only this class can assign the value; here only
        /// ToGlobalCondition's object initializer does.
        /// </summary>
        internal string DataType
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyDataType);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertyDataType, value);
            }
        }

        /// <summary>
        /// Same fallback as the base's enum getters: an unset value reads as
        /// GlobalConditionType.Expression, so a missing type and a stored Expression look
        /// identical.
        /// </summary>
        internal GlobalConditionType GlobalConditionType
        {
            get
            {
                uint? conditionType = _propertyHelper.GetNullableUintValue(PropertyGlobalConditionType);

                if (conditionType != null)
                {
                    return (GlobalConditionType)conditionType.Value;
                }
                else
                {
                    return global::SccmServices.ConfigMgrWmiApi.GlobalConditionType.Expression;
                }
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyGlobalConditionType, (uint)value);
            }
        }

        /// <summary>
        /// InUse and IsReadOnly are nullable on read; assigning null through their private setters
        /// stores false.
        /// </summary>
        internal bool? InUse
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyInUse);
            }
            private set
            {
                _propertyHelper.SetBoolValue(PropertyInUse, value ?? default);
            }
        }

        internal bool? IsReadOnly
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyIsReadOnly);
            }
            private set
            {
                _propertyHelper.SetBoolValue(PropertyIsReadOnly, value ?? default);
            }
        }

        /// <summary>
        /// Settable from outside, unlike the other properties added here. The array is converted to
        /// and from the WMI value by dedicated helper methods.
        /// </summary>
        internal LocalizedEulas[] LocalizedEulas
        {
            get
            {
                return _propertyHelper.GetLocalizedEulasValue(PropertyLocalizedEulas);
            }
            set
            {
                _propertyHelper.SetLocalizedEulasValue(PropertyLocalizedEulas, value);
            }
        }

        /// <summary>
        /// An array of LocalizedProperties stored under the WMI property LocalizedInformation and
        /// converted by the helper's LocalizedProperties methods.
        /// </summary>
        internal LocalizedProperties[] LocalizedInformation
        {
            get
            {
                return _propertyHelper.GetLocalizedProperties(PropertyLocalizedInformation);
            }
            set
            {
                _propertyHelper.SetLocalizedProperties(PropertyLocalizedInformation, value);
            }
        }

        /// <summary>
        /// Everything is built by the base constructor, which creates an instance of this class's
        /// own WMI class, SMS_GlobalCondition.
        /// </summary>
        internal GlobalCondition(Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager connection) : base(connection, ClassName) { }

        /// <summary>
        /// Builds a new GlobalCondition that holds the values of an existing WMI result object. It
        /// reads from wmiObject through a separate helper, creates a fresh SMS_GlobalCondition
        /// instance on this object's connection, and assigns every property through the setters.
        /// The result therefore wraps the new instance, not wmiObject. The method uses the instance
        /// it is called on only for its connection.
        /// </summary>
        internal GlobalCondition ToGlobalCondition(Microsoft.ConfigurationManagement.ManagementProvider.IResultObject wmiObject)
        {
            // A second helper bound to the source object, separate from this instance's
            // _propertyHelper, so reading does not touch the instance the method is called on.
            CimPropertyHelper propertyHelper = new CimPropertyHelper(wmiObject);

            // The three enum-typed values are resolved before the initializer, with the same
            // defaults the getters use. For example, a missing GlobalConditionType becomes
            // Expression, while a stored value passes through the cast unchanged.
            uint? gcType = propertyHelper.GetNullableUintValue(PropertyGlobalConditionType);
            GlobalConditionType conditionType = (GlobalConditionType)(gcType ?? (uint)global::SccmServices.ConfigMgrWmiApi.GlobalConditionType.Expression);

            uint? accepted = propertyHelper.GetNullableUintValue(PropertyEulaAccepted);
            EulaAccepted eulaAccepted = (EulaAccepted)(accepted ?? (uint)global::SccmServices.ConfigMgrWmiApi.EulaAccepted.Undetermined);

            uint? context = propertyHelper.GetNullableUintValue(PropertyExecutionContext);
            ExecutionContext executionContext = (ExecutionContext)(context ?? (uint)global::SccmServices.ConfigMgrWmiApi.ExecutionContext.System);

            // The constructor call creates another SMS_GlobalCondition instance. The initializer
            // then writes each value into it through the property setters, including the private
            // ones, which are reachable because this code is inside the class. Nullable values
            // read as null are written as the type's default by those setters, so an unset InUse
            // ends up as false on the copy.
            return new GlobalCondition(_wmiConnection)
            {
                DataType = propertyHelper.GetStringValue(PropertyDataType),
                GlobalConditionType = conditionType,
                InUse = propertyHelper.GetNullableBoolValue(PropertyInUse),
                IsReadOnly = propertyHelper.GetNullableBoolValue(PropertyIsReadOnly),
                LocalizedEulas = propertyHelper.GetLocalizedEulasValue(PropertyLocalizedEulas),
                LocalizedInformation = propertyHelper.GetLocalizedProperties(PropertyLocalizedInformation),

                ApplicabilityCondition = propertyHelper.GetStringValue(PropertyApplicabilityCondition),
                CategoryInstanceUniqueIDs = propertyHelper.GetStringArrayValue(PropertyCategoryInstanceUniqueIDs),
                CiId = propertyHelper.GetUintValue(PropertyCiId),
                CiUniqueId = propertyHelper.GetStringValue(PropertyCiUniqueId),
                CiTypeId = (ConfigurationItem)propertyHelper.GetUintValue(PropertyCiTypeId),
                CiVersion = propertyHelper.GetUintValue(PropertyCiVersion),
                ConfigurationFlags = propertyHelper.GetNullableUlongValue(PropertyConfigurationFlags),
                CreatedBy = propertyHelper.GetStringValue(PropertyCreatedBy),
                DateCreated = propertyHelper.GetDateTimeValue(PropertyDateCreated),
                DateLastModified = propertyHelper.GetNullableDateTimeValue(PropertyDateLastModified),
                EffectiveDate = propertyHelper.GetNullableDateTimeValue(PropertyEffectiveDate),
                EulaAccepted = eulaAccepted,
                EulaExists = propertyHelper.GetNullableBoolValue(PropertyEulaExists),
                EulaSignoffDate = propertyHelper.GetNullableDateTimeValue(PropertyEulaSignoffDate),
                EulaSignoffUser = propertyHelper.GetStringValue(PropertyEulaSignoffUser),
                ExecutionContext = executionContext,
                IsBundle = propertyHelper.GetBoolValue(PropertyIsBundle),
                IsDigest = propertyHelper.GetNullableBoolValue(PropertyIsDigest),
                IsEnabled = propertyHelper.GetBoolValue(PropertyIsEnabled),
                IsExpired = propertyHelper.GetBoolValue(PropertyIsExpired),
                IsHidden = propertyHelper.GetBoolValue(PropertyIsHidden),
                IsLatest = propertyHelper.GetNullableBoolValue(PropertyIsLatest),
                IsQuarantined = propertyHelper.GetNullableBoolValue(PropertyIsQuarantined),
                IsSuperseded = propertyHelper.GetBoolValue(PropertyIsSuperseded),
                IsUserDefined = propertyHelper.GetBoolValue(PropertyIsUserDefined),
                LastModifiedBy = propertyHelper.GetStringValue(PropertyLastModifiedBy),
                LocalizedCategoryInstanceNames = propertyHelper.GetStringArrayValue(PropertyLocalizedCategoryInstanceNames),
                LocalizedDescription = propertyHelper.GetStringValue(PropertyLocalizedDescription),
                LocalizedDisplayName = propertyHelper.GetStringValue(PropertyLocalizedDisplayName),
                LocalizedInformativeUrl = propertyHelper.GetStringValue(PropertyLocalizedInformativeUrl),
                LocalizedPropertyLocaleId = propertyHelper.GetNullableUintValue(PropertyLocalizedPropertyLocaleId),
                ModelName = propertyHelper.GetStringValue(PropertyModelName),
                ModelId = propertyHelper.GetUintValue(PropertyModelId),
                PermittedUses = propertyHelper.GetUintValue(PropertyPermittedUses),
                PlatformCategoryInstanceUniqueIDs = propertyHelper.GetStringArrayValue(PropertyPlatformCategoryInstanceUniqueIDs),
                PlatformType = propertyHelper.GetNullableUintValue(PropertyPlatformType),
                SdmPackageLocalizedData = propertyHelper.GetSdmPackageLocalizedDataArrayValue(PropertySdmPackageLocalizedData),
                SdmPackageVersion = propertyHelper.GetUintValue(PropertySdmPackageVersion),
                SdmPackageXml = propertyHelper.GetStringValue(PropertySdmPackageXml),
                SecuredScopeNames = propertyHelper.GetStringArrayValue(PropertySecuredScopeNames),
                SedoObjectVersion = propertyHelper.GetStringValue(PropertySedoObjectVersion),
                SourceSite = propertyHelper.GetStringValue(PropertySourceSite)
            };
        }
    }
}
