/*
 * Exposes an SMS_TaskSequencePackage instance as typed properties layered on PackageBase, which
 * supplies the connection, the property helper and the shared package properties. Every property
 * here reads and writes the wrapped instance through PropertyHelper, casting integers to enums and
 * leaving array conversion to the helper. The constructor hands the connection and class name to
 * the base. MapIResultToPackage turns a query result into a separate package by reading each value
 * through a helper over the result and assigning it through these setters and the base's, so the
 * values land in the new package's instance and the result is only read.
 */
using System;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class TaskSequencePackage : PackageBase
    {
        #region Constants

        /// <summary>
        /// Class name handed to the base constructor.
        /// </summary>
        private const string ClassName = "SMS_TaskSequencePackage";

        #region Properties

        #region Properties

        /// <summary>
        /// Names of this class's own WMI properties; names such as PropertyName or
        /// PropertyPackageId used in MapIResultToPackage are inherited from PackageBase.
        /// </summary>
        private const string PropertyBootImageId = "BootImageID";
        private const string PropertyCategory = "Category";
        private const string PropertyCustomProgressMsg = "CustomProgressMsg";
        private const string PropertyDependentProgram = "DependentProgram";
        private const string PropertyDuration = "Duration";
        private const string PropertyProgramFlags = "ProgramFlags";
        private const string PropertyReferences = "References";
        private const string PropertyReserved = "Reserved";
        private const string PropertySequence = "Sequence";
        private const string PropertySupportedOperatingSystems = "SupportedOperatingSystems";
        private const string PropertyTaskSequenceFlags = "TaskSequenceFlags";

        private const string PropertyType = "Type";

        #endregion Properties

        #region Methods

        /// <summary>
        /// Names of methods on the WMI class, kept next to the property names.
        /// </summary>
        private const string MethodAddChangeNotification = "AddChangeNotification";
        private const string MethodAddDistributionPoints = "AddDistributionPoints";
        private const string MethodGetClientConfigPolicies = "GetClientConfigPolicies";
        private const string MethodGetPackageHash = "GetPackageHash";
        private const string MethodGetSequence = "GetSequence";
        private const string MethodGetTsPolicies = "GetTsPolicies";
        private const string MethodImportSequence = "ImportSequence";
        private const string MethodRefreshPkgSource = "RefreshPkgSource";
        private const string MethodSetSequence = "SetSequence";
        private const string MethodSetSourceSite = "SetSourceSite";
        private const string MethodUnlock = "Unlock";

        #endregion Methods

        #endregion Properties

        #endregion Constants

        #region Properties

        /// <summary>
        /// Like the other string properties here, it passes straight to the helper with no
        /// conversion; a null is handed to the helper as is.
        /// </summary>
        internal string BootImageId
        {
            get => PropertyHelper.GetStringValue(PropertyBootImageId);

            set => PropertyHelper.SetStringValue(PropertyBootImageId, value);
        }

        internal string Category
        {
            get => PropertyHelper.GetStringValue(PropertyCategory);

            set => PropertyHelper.SetStringValue(PropertyCategory, value);
        }

        internal string CustomProgressMsg
        {
            get => PropertyHelper.GetStringValue(PropertyCustomProgressMsg);

            set => PropertyHelper.SetStringValue(PropertyCustomProgressMsg, value);
        }

        internal string DependentProgram
        {
            get => PropertyHelper.GetStringValue(PropertyDependentProgram);

            set => PropertyHelper.SetStringValue(PropertyDependentProgram, value);
        }

        /// <summary>
        /// Read as nullable but written with GetValueOrDefault(), so assigning null stores 0; e.g.
        /// a null Duration read from a result is copied into the new package as 0.
        /// </summary>
        internal uint? Duration
        {
            get => PropertyHelper.GetNullableUintValue(PropertyDuration);

            set => PropertyHelper.SetUintValue(PropertyDuration, value.GetValueOrDefault());
        }

        /// <summary>
        /// Held as a signed int and cast to and from ProgramFlags; a stored number with no named
        /// member reads back as that number, since C# enum casts are unchecked.
        /// </summary>
        internal ProgramFlags ProgramFlags
        {
            get => (ProgramFlags)PropertyHelper.GetIntValue(PropertyProgramFlags);

            set => PropertyHelper.SetIntValue(PropertyProgramFlags, (int)value);
        }

        /// <summary>
        /// The helper converts between the WMI array property and TaskSequenceReference objects;
        /// this class adds no conversion of its own.
        /// </summary>
        internal TaskSequenceReference[] References
        {
            get => PropertyHelper.GetTaskSequenceReferenceArrayValue(PropertyReferences);

            set => PropertyHelper.SetTaskSequenceReferenceArrayValue(PropertyReferences, value);
        }

        internal string Reserved
        {
            get => PropertyHelper.GetStringValue(PropertyReserved);

            set => PropertyHelper.SetStringValue(PropertyReserved, value);
        }

        internal string Sequence
        {
            get => PropertyHelper.GetStringValue(PropertySequence);

            set => PropertyHelper.SetStringValue(PropertySequence, value);
        }

        /// <summary>
        /// Same pattern as References, with OsDetails elements converted by the helper.
        /// </summary>
        internal OsDetails[] SupportedOperatingSystems
        {
            get => PropertyHelper.GetOsDetailsArrayValue(PropertySupportedOperatingSystems);

            set => PropertyHelper.SetOsDetailsArrayValue(PropertySupportedOperatingSystems, value);
        }

        /// <summary>
        /// Int cast to the enum: 1 reads as PackageNotDefinedOnSite and 0 as PackageDefinedOnSite,
        /// which is also the enum's default value.
        /// </summary>
        internal TaskSequencePackageFlags TaskSequenceFlags
        {
            get => (TaskSequencePackageFlags)PropertyHelper.GetIntValue(PropertyTaskSequenceFlags);

            set => PropertyHelper.SetIntValue(PropertyTaskSequenceFlags, (int)value);
        }

        /// <summary>
        /// 1 reads as GenericTaskSequence and 2 as OperatingSystemDeploymentTaskSequence; 0 has no
        /// name but is the enum's default.
        /// </summary>
        internal TaskSequencePackageType Type
        {
            get => (TaskSequencePackageType)PropertyHelper.GetIntValue(PropertyType);

            set => PropertyHelper.SetIntValue(PropertyType, (int)value);
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// All setup happens in PackageBase, which receives the connection and this class's WMI
        /// class name.
        /// </summary>
        internal TaskSequencePackage(WqlConnectionManager connection) : base(connection, ClassName)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a new package from a query result instead of filling this one; this object
        /// supplies only its connection, from the base's WqlConnection.
        /// </summary>
        internal TaskSequencePackage MapIResultToPackage(IResultObject result)
        {
            // Helper over the result, used only to read; the result object isn't stored on the new
            // package.
            var newHelper = new CimPropertyHelper(result);
            // The object initializer runs after the constructor, so each assignment goes through a
            // setter and writes into the new package's own instance, and this class's Duration
            // turns a null into 0. Enum values are read as integers and cast, e.g.
            // TaskSequenceFlags 1 becomes PackageNotDefinedOnSite and Type 2 becomes
            // OperatingSystemDeploymentTaskSequence.
            var sequencePackage = new TaskSequencePackage(WqlConnection)
                                  {
                                      BootImageId = newHelper.GetStringValue(PropertyBootImageId),
                                      Category = newHelper.GetStringValue(PropertyCategory),
                                      CustomProgressMsg = newHelper.GetStringValue(PropertyCustomProgressMsg),
                                      DependentProgram = newHelper.GetStringValue(PropertyDependentProgram),
                                      Duration = newHelper.GetNullableUintValue(PropertyDuration),
                                      ProgramFlags = (ProgramFlags)newHelper.GetUintValue(PropertyProgramFlags),
                                      References = newHelper.GetTaskSequenceReferenceArrayValue(PropertyReferences),
                                      Sequence = newHelper.GetStringValue(PropertySequence),
                                      SupportedOperatingSystems =
                                          newHelper.GetOsDetailsArrayValue(PropertySupportedOperatingSystems),
                                      TaskSequenceFlags =
                                          (TaskSequencePackageFlags)newHelper.GetIntValue(PropertyTaskSequenceFlags),
                                      Type = (TaskSequencePackageType)newHelper.GetIntValue(PropertyType),
                                      ActionInProgress = (ActionInProgress)newHelper.GetIntValue(PropertyActionInProgress),
                                      AlternateContentProviders = newHelper.GetStringValue(PropertyAlternateContentProviders),
                                      Description = newHelper.GetStringValue(PropertyDescription),
                                      ExtendedData = newHelper.GetByteArrayValue(PropertyExtendedData),
                                      ExtendedDataSize = newHelper.GetUintValue(PropertyExtendedDataSize),
                                      ForcedDisconnectDelay = newHelper.GetNullableUintValue(PropertyForcedDisconnectDelay),
                                      ForcedDisconnectEnabled = newHelper.GetBoolValue(PropertyForcedDisconnectEnabled),
                                      ForcedDisconnectNumRetries = newHelper.GetNullableUintValue(PropertyForcedDisconnectNumRetries),
                                      Icon = newHelper.GetByteArrayValue(PropertyIcon),
                                      IconSize = newHelper.GetUintValue(PropertyIconSize),
                                      IgnoreAddressSchedule = newHelper.GetBoolValue(PropertyIgnoreAddressSchedule),
                                      IsvData = newHelper.GetByteArrayValue(PropertyIsvData),
                                      IsvDataSize = newHelper.GetUintValue(PropertyIsvDataSize),
                                      Language = newHelper.GetStringValue(PropertyLanguage),
                                      LastRefreshTime = newHelper.GetDateTimeValue(PropertyLastRefreshTime),
                                      Manufacturer = newHelper.GetStringValue(PropertyManufacturer),
                                      MifFilename = newHelper.GetStringValue(PropertyMifFileName),
                                      MifName = newHelper.GetStringValue(PropertyMifName),
                                      MifPublisher = newHelper.GetStringValue(PropertyMifPublisher),
                                      MifVersion = newHelper.GetStringValue(PropertyMifVersion),
                                      Name = newHelper.GetStringValue(PropertyName),
                                      PackageId = newHelper.GetStringValue(PropertyPackageId),
                                      PackageType = (PackageType)newHelper.GetIntValue(PropertyPackageType),
                                      PkgFlags = (PkgFlags)newHelper.GetIntValue(PropertyPkgFlags),
                                      PkgSourceFlag = (PkgSoruceFlag)newHelper.GetIntValue(PropertyPkgSourceFlag),
                                      PkgSourcePath = newHelper.GetStringValue(PropertyPkgSourcePath),
                                      PreferredAddressType = newHelper.GetStringValue(PropertyPreferredAddressType),
                                      Priority = newHelper.GetNullableUintValue(PropertyPriority),
                                      RefreshPkgSourceFlag = newHelper.GetBoolValue(PropertyRefreshPkgSourceFlag),
                                      RefreshSchedule = newHelper.GetScheduleTokenArrayValue(PropertyRefreshSchedule),
                                      ShareName = newHelper.GetStringValue(PropertyShareName),
                                      ShareType = (ShareType)newHelper.GetIntValue(PropertyShareType),
                                      SourceDate = newHelper.GetDateTimeValue(PropertySourceDate),
                                      SourceSite = newHelper.GetStringValue(PropertySourceSite),
                                      SourceVersion = newHelper.GetNullableUintValue(PropertySourceVersion),
                                      StoredPkgPath = newHelper.GetStringValue(PropertyStoredPkgPath),
                                      StoredPkgVersion = newHelper.GetNullableUintValue(PropertyStoredPkgVersion),
                                      Version = newHelper.GetStringValue(PropertyVersion)
                                  };
            return sequencePackage;
        }

        #endregion Methods
    }
}
