/*
 * Wraps one newly created ConfigMgr WMI instance and exposes its configuration-item properties as
 * typed C# properties. The instance is SMS_ConfigurationItemLatestBaseClass, or whatever class a
 * derived type names. Each getter and setter passes a fixed WMI property name to the shared
 * CimPropertyHelper, which reads or writes that value on the wrapped instance, so this object
 * keeps no copies of its own. The constructor must run first: it creates the instance through the
 * connection and builds the helper that every accessor depends on. Nullable properties read an
 * unset value as null but write null as the type's default. The enum-typed properties return a
 * fixed member when the stored value is missing.
 */
using System;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class ConfigurationItemLatestBaseClass
    {
        /// <summary>
        /// The class this constructor creates; a derived class passes its own class name.
        /// </summary>
        private const string ClassName = "SMS_ConfigurationItemLatestBaseClass";
        /// <summary>
        /// WMI property names used by the accessors below. They are protected so that derived
        /// classes can read the same names from other result objects, as
        /// GlobalCondition.ToGlobalCondition does. Each string must match the WMI property name
        /// exactly, because it is the only link between a C# property and the value it reads or
        /// writes.
        /// </summary>
        protected const string PropertyApplicabilityCondition = "ApplicabilityCondition";
        protected const string PropertyCategoryInstanceUniqueIDs = "CategoryInstance_UniqueIDs";
        protected const string PropertyCiId = "CI_ID";
        protected const string PropertyCiUniqueId = "CI_UniqueID";
        protected const string PropertyCiTypeId = "CIType_ID";
        protected const string PropertyCiVersion = "CIVersion";
        protected const string PropertyConfigurationFlags = "ConfigurationFlags";
        protected const string PropertyCreatedBy = "CreatedBy";
        protected const string PropertyDateCreated = "DateCreated";
        protected const string PropertyDateLastModified = "DateLastModified";
        protected const string PropertyEffectiveDate = "EffectiveDate";
        protected const string PropertyEulaAccepted = "EULAAccepted";
        protected const string PropertyEulaExists = "EULAExists";
        protected const string PropertyEulaSignoffDate = "EULASignoffDate";
        protected const string PropertyEulaSignoffUser = "EULASignoffUser";
        protected const string PropertyExecutionContext = "ExecutionContext";
        protected const string PropertyIsBundle = "IsBundle";
        protected const string PropertyIsDigest = "IsDigest";
        protected const string PropertyIsEnabled = "IsEnabled";
        protected const string PropertyIsExpired = "IsExpired";
        protected const string PropertyIsHidden = "IsHidden";
        protected const string PropertyIsLatest = "IsLatest";
        protected const string PropertyIsQuarantined = "IsQuarantined";
        protected const string PropertyIsSuperseded = "IsSuperseded";
        protected const string PropertyIsUserDefined = "IsUserDefined";
        protected const string PropertyLastModifiedBy = "LastModifiedBy";
        protected const string PropertyLocalizedCategoryInstanceNames = "LocalizedCategoryInstanceNames";
        protected const string PropertyLocalizedDescription = "LocalizedDescription";
        protected const string PropertyLocalizedDisplayName = "LocalizedDisplayName";
        protected const string PropertyLocalizedInformativeUrl = "LocalizedInformativeURL";
        protected const string PropertyLocalizedPropertyLocaleId = "LocalizedPropertyLocaleID";
        protected const string PropertyModelName = "ModelName";
        protected const string PropertyModelId = "ModelID";
        protected const string PropertyPermittedUses = "PermittedUses";
        protected const string PropertyPlatformType = "PlatformType";
        protected const string PropertySdmPackageLocalizedData = "SDMPackageLocalizedData";
        protected const string PropertySdmPackageVersion = "SDMPackageVersion";
        protected const string PropertySdmPackageXml = "SDMPackageXML";
        protected const string PropertySecuredScopeNames = "SecuredScopeNames";
        protected const string PropertySedoObjectVersion = "SedoObjectVersion";
        protected const string PropertyPlatformCategoryInstanceUniqueIDs = "PlatformCategoryInstance_UniqueIDs";
        protected const string PropertySourceSite = "SourceSite";
        /// <summary>
        /// Connection that created the wrapped instance. It is kept so that derived classes can
        /// create further instances on the same connection, as GlobalCondition does when it builds
        /// a copy.
        /// </summary>
        protected readonly Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager _wmiConnection;
        /// <summary>
        /// Helper bound to the one WMI instance created in the constructor. Every accessor in this
        /// class and its derived classes reads and writes through it. It is readonly and is
        /// assigned from a new object, so it is set for the object's whole lifetime.
        /// </summary>
        protected readonly CimPropertyHelper _propertyHelper;

        /// <summary>
        /// Each accessor goes to the helper on every call; nothing is cached in this object.
        /// </summary>
        internal string ApplicabilityCondition
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyApplicabilityCondition);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyApplicabilityCondition, value);
            }
        }

        internal string[] CategoryInstanceUniqueIDs
        {
            get
            {
                return _propertyHelper.GetStringArrayValue(PropertyCategoryInstanceUniqueIDs);
            }
            set
            {
                _propertyHelper.SetStringArrayValue(PropertyCategoryInstanceUniqueIDs, value);
            }
        }

        /// <summary>
        /// Non-nullable numeric properties use the plain getters, so unlike the nullable ones below
        /// they have no way to report an unset value as null.
        /// </summary>
        internal uint CiId
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyCiId);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyCiId, value);
            }
        }

        internal string CiUniqueId
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyCiUniqueId);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyCiUniqueId, value);
            }
        }

        /// <summary>
        /// Stored as a uint and cast to the ConfigurationItem enum in both directions. A C# enum
        /// cast does no range check, so a stored number with no named member comes back as that raw
        /// value rather than failing.
        /// </summary>
        internal ConfigurationItem CiTypeId
        {
            get
            {
                return (ConfigurationItem)_propertyHelper.GetUintValue(PropertyCiTypeId);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyCiTypeId, (uint)value);
            }
        }

        /// <summary>
        /// CiVersion is a plain uint like CiId; nothing here compares or increments it.
        /// </summary>
        internal uint CiVersion
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyCiVersion);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyCiVersion, value);
            }
        }

        /// <summary>
        /// Read as nullable so that an unset value shows up as null, but the setter writes value ??
        /// default. Assigning null therefore stores 0 through SetUlongValue, so null cannot be
        /// written back through this property. The same pattern holds for every nullable value-type
        /// property below.
        /// </summary>
        internal ulong? ConfigurationFlags
        {
            get
            {
                return _propertyHelper.GetNullableUlongValue(PropertyConfigurationFlags);
            }
            set
            {
                _propertyHelper.SetUlongValue(PropertyConfigurationFlags, value ?? default);
            }
        }

        internal string CreatedBy
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyCreatedBy);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyCreatedBy, value);
            }
        }

        /// <summary>
        /// DateCreated uses the non-nullable DateTime reader, while DateLastModified and
        /// EffectiveDate below use the nullable one.
        /// </summary>
        internal DateTime DateCreated
        {
            get
            {
                return _propertyHelper.GetDateTimeValue(PropertyDateCreated);
            }
            set
            {
                _propertyHelper.SetDateTimeValue(PropertyDateCreated, value);
            }
        }

        /// <summary>
        /// Example: reading an unset DateLastModified returns null, but assigning that null back
        /// writes default(DateTime), not an empty value.
        /// </summary>
        internal DateTime? DateLastModified
        {
            get
            {
                return _propertyHelper.GetNullableDateTimeValue(PropertyDateLastModified);
            }
            set
            {
                _propertyHelper.SetDateTimeValue(PropertyDateLastModified, value ?? default);
            }
        }

        internal DateTime? EffectiveDate
        {
            get
            {
                return _propertyHelper.GetNullableDateTimeValue(PropertyEffectiveDate);
            }
            set
            {
                _propertyHelper.SetDateTimeValue(PropertyEffectiveDate, value ?? default);
            }
        }

        /// <summary>
        /// Read as a nullable uint and cast to EulaAccepted. When the value is unset the getter
        /// returns EulaAccepted.Undetermined instead of null, so callers always receive an enum
        /// value. For example, a stored 2 comes back as (EulaAccepted)2, and a missing value comes
        /// back as Undetermined.
        /// </summary>
        internal EulaAccepted EulaAccepted
        {
            get
            {
                uint? eulaAccepted = _propertyHelper.GetNullableUintValue(PropertyEulaAccepted);

                if (eulaAccepted != null)
                {
                    return (EulaAccepted)eulaAccepted.Value;
                }
                else
                {
                    return global::SccmServices.ConfigMgrWmiApi.EulaAccepted.Undetermined;
                }
            }
            // Writes the enum's underlying number. Undetermined is written as its own number like
            // any other member, so a value read back as Undetermined because it was missing
            // becomes a stored value once it is assigned.
            set
            {
                _propertyHelper.SetUintValue(PropertyEulaAccepted, (uint)value);
            }
        }

        internal bool? EulaExists
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyEulaExists);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyEulaExists, value ?? default);
            }
        }

        internal DateTime? EulaSignoffDate
        {
            get
            {
                return _propertyHelper.GetNullableDateTimeValue(PropertyEulaSignoffDate);
            }
            set
            {
                _propertyHelper.SetDateTimeValue(PropertyEulaSignoffDate, value ?? default);
            }
        }

        internal string EulaSignoffUser
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyEulaSignoffUser);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyEulaSignoffUser, value);
            }
        }

        /// <summary>
        /// Same pattern as EulaAccepted: a missing value is reported as ExecutionContext.System, so
        /// a read cannot tell an unset value from a stored System.
        /// </summary>
        internal ExecutionContext ExecutionContext
        {
            get
            {
                uint? executionContext = _propertyHelper.GetNullableUintValue(PropertyExecutionContext);

                if (executionContext != null)
                {
                    return (ExecutionContext)executionContext.Value;
                }
                else
                {
                    return global::SccmServices.ConfigMgrWmiApi.ExecutionContext.System;
                }
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyExecutionContext, (uint)value);
            }
        }

        /// <summary>
        /// IsBundle, IsEnabled, IsExpired, IsHidden, IsSuperseded and IsUserDefined use the
        /// non-nullable bool reader. EulaExists, IsDigest, IsLatest and IsQuarantined are bool? and
        /// write false when assigned null.
        /// </summary>
        internal bool IsBundle
        {
            get
            {
                return _propertyHelper.GetBoolValue(PropertyIsBundle);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsBundle, value);
            }
        }

        internal bool? IsDigest
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyIsDigest);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsDigest, value ?? default);
            }
        }

        internal bool IsEnabled
        {
            get
            {
                return _propertyHelper.GetBoolValue(PropertyIsEnabled);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsEnabled, value);
            }
        }

        internal bool IsExpired
        {
            get
            {
                return _propertyHelper.GetBoolValue(PropertyIsExpired);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsExpired, value);
            }
        }

        internal bool IsHidden
        {
            get
            {
                return _propertyHelper.GetBoolValue(PropertyIsHidden);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsHidden, value);
            }
        }

        internal bool? IsLatest
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyIsLatest);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsLatest, value ?? default);
            }
        }

        internal bool? IsQuarantined
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertyIsQuarantined);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsQuarantined, value ?? default);
            }
        }

        internal bool IsSuperseded
        {
            get
            {
                return _propertyHelper.GetBoolValue(PropertyIsSuperseded);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsSuperseded, value);
            }
        }

        internal bool IsUserDefined
        {
            get
            {
                return _propertyHelper.GetBoolValue(PropertyIsUserDefined);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertyIsUserDefined, value);
            }
        }

        internal string LastModifiedBy
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyLastModifiedBy);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyLastModifiedBy, value);
            }
        }

        /// <summary>
        /// String and string-array properties pass the value to the helper unchanged. Unlike the
        /// nullable value types there is no ?? default, so a null reaches the helper as null.
        /// </summary>
        internal string[] LocalizedCategoryInstanceNames
        {
            get
            {
                return _propertyHelper.GetStringArrayValue(PropertyLocalizedCategoryInstanceNames);
            }
            set
            {
                _propertyHelper.SetStringArrayValue(PropertyLocalizedCategoryInstanceNames, value);
            }
        }

        internal string LocalizedDescription
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyLocalizedDescription);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyLocalizedDescription, value);
            }
        }

        internal string LocalizedDisplayName
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyLocalizedDisplayName);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyLocalizedDisplayName, value);
            }
        }

        internal string LocalizedInformativeUrl
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyLocalizedInformativeUrl);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyLocalizedInformativeUrl, value);
            }
        }

        /// <summary>
        /// Nullable locale identifier; assigning null writes 0 through SetUintValue.
        /// </summary>
        internal uint? LocalizedPropertyLocaleId
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertyLocalizedPropertyLocaleId);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyLocalizedPropertyLocaleId, value ?? default);
            }
        }

        internal string ModelName
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyModelName);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyModelName, value);
            }
        }

        /// <summary>
        /// ModelId, PermittedUses and SdmPackageVersion are plain uint with no nullable form, so
        /// their setters always write the given number.
        /// </summary>
        internal uint ModelId
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyModelId);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyModelId, value);
            }
        }

        internal uint PermittedUses
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyPermittedUses);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyPermittedUses, value);
            }
        }

        /// <summary>
        /// PlatformType is kept as a raw nullable uint rather than an enum; null on set becomes 0.
        /// </summary>
        internal uint? PlatformType
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertyPlatformType);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyPlatformType, value ?? default);
            }
        }

        /// <summary>
        /// An array of SdmPackageLocalizedData objects, converted to and from the WMI value by
        /// dedicated helper methods rather than the generic string or number ones.
        /// </summary>
        internal SdmPackageLocalizedData[] SdmPackageLocalizedData
        {
            get
            {
                return _propertyHelper.GetSdmPackageLocalizedDataArrayValue(PropertySdmPackageLocalizedData);
            }
            set
            {
                _propertyHelper.SetSdmPackageLocalizedDataArrayValue(PropertySdmPackageLocalizedData, value);
            }
        }

        internal uint SdmPackageVersion
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertySdmPackageVersion);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertySdmPackageVersion, value);
            }
        }

        /// <summary>
        /// Held as a single string; the accessor does no XML parsing or validation.
        /// </summary>
        internal string SdmPackageXml
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySdmPackageXml);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertySdmPackageXml, value);
            }
        }

        /// <summary>
        /// Passed through unchanged, so an empty array and null reach the helper as different
        /// values.
        /// </summary>
        internal string[] SecuredScopeNames
        {
            get
            {
                return _propertyHelper.GetStringArrayValue(PropertySecuredScopeNames);
            }
            set
            {
                _propertyHelper.SetStringArrayValue(PropertySecuredScopeNames, value);
            }
        }

        internal string SedoObjectVersion
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySedoObjectVersion);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertySedoObjectVersion, value);
            }
        }

        internal string[] PlatformCategoryInstanceUniqueIDs
        {
            get
            {
                return _propertyHelper.GetStringArrayValue(PropertyPlatformCategoryInstanceUniqueIDs);
            }
            set
            {
                _propertyHelper.SetStringArrayValue(PropertyPlatformCategoryInstanceUniqueIDs, value);
            }
        }

        internal string SourceSite
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySourceSite);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertySourceSite, value);
            }
        }

        /// <summary>
        /// Constructor for the base class itself. It chains to the protected constructor with this
        /// class's own ClassName, so the wrapped instance is an
        /// SMS_ConfigurationItemLatestBaseClass.
        /// </summary>
        internal ConfigurationItemLatestBaseClass(Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager connection)
            : this(connection, ClassName)
        {
        }

        /// <summary>
        /// Creates a fresh, unsaved instance of the derived class's WMI class, so that the derived
        /// class's own properties can be set and read.
        /// </summary>
        protected ConfigurationItemLatestBaseClass(Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager connection, string className)
        {
            _wmiConnection = connection;
            // className comes from the chained constructor, so a derived class decides the WMI
            // class at this point. The base's own ClassName is used only by the internal
            // constructor.
            Microsoft.ConfigurationManagement.ManagementProvider.IResultObject wmiObject = _wmiConnection.CreateInstance(className);
            // Every accessor depends on this helper, which is bound to exactly this instance for
            // the object's lifetime.
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }
    }
}
