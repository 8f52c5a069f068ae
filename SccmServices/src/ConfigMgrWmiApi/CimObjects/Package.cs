/*
 * Adds the SMS_Package values to PackageBase: default image flags, a predefined-package flag, and
 * transform analysis date and readiness, each read and written through the inherited
 * PropertyHelper. The class name goes to the base constructor together with the connection.
 * MapIResultToPackage copies a query result into a new Package on the inherited WqlConnection,
 * filling these values and the inherited ones in one object initializer. Two getters return a
 * fallback enum member when the stored value is absent, and the mapping method applies the same
 * fallbacks.
 */
using System;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class Package : PackageBase
    {
        #region Class name

        /// <summary>
        /// Read in the constructor initializer, where only static members can be used; it returns
        /// the same string on every call.
        /// </summary>
        protected static string ClassName
        {
            get
            {
                return "SMS_Package";
            }
        }

        #endregion

        #region Constant variables

        /// <summary>
        /// Property names for SMS_Package only; the other property constants in the mapping method
        /// are not declared here and come through PackageBase.
        /// </summary>
        private const string PropertyDefaultImageFlags = "DefaultImageFlags";
        private const string PropertyIsPredefinedPackage = "IsPredefinedPackage";
        private const string PropertyTransformAnalysisDate = "TransformAnalysisDate";
        private const string PropertyTransformReadiness = "TransformReadiness";
        #endregion

        #region Method names

        private const string METHOD_ADD_CHANGE_NOTIFICATION = "AddChangeNotification";
        private const string METHOD_ADD_DISTRIBUTION_POINTS = "AddDistributionPoints";
        private const string METHOD_CHECK_DUPLICATE_SHARE_NAME = "CheckDuplicateShareName";
        private const string METHOD_CHECK_DUPLICATE_SOURCE_NAME = "CheckDuplicateSourceName";
        private const string METHOD_REFRESH_PKG_SOURCE = "RefreshPkgSource";
        private const string METHOD_SET_SOURCE_SITE = "SetSourceSite";
        private const string METHOD_UNLOCK = "Unlock";

        #endregion

        #region Properties

        /// <summary>
        /// A missing value reads as DefaultImage.Other instead of null or 0; the setter always
        /// stores the enum's int, so once Other is assigned, its own number is stored.
        /// </summary>
        internal DefaultImage DefaultImageFlags
        {
            get
            {
                int? defaultImageFlags = PropertyHelper.GetNullableIntValue(PropertyDefaultImageFlags);
                return defaultImageFlags.HasValue
                    ? (DefaultImage)defaultImageFlags.Value
                    : DefaultImage.Other;
            }
            set
            {
                PropertyHelper.SetIntValue(PropertyDefaultImageFlags, (int)value);
            }
        }

        /// <summary>
        /// Null is written as false through GetValueOrDefault.
        /// </summary>
        internal bool? IsPredefinedPackage
        {
            get
            {
                return PropertyHelper.GetNullableBoolValue(PropertyIsPredefinedPackage);
            }
            set
            {
                PropertyHelper.SetBoolValue(PropertyIsPredefinedPackage, value.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Null is written as default(DateTime), which is DateTime.MinValue.
        /// </summary>
        internal DateTime? TransformAnlaysisDate
        {
            get
            {
                return PropertyHelper.GetNullableDateTimeValue(PropertyTransformAnalysisDate);
            }
            set
            {
                PropertyHelper.SetDateTimeValue(PropertyTransformAnalysisDate, value.GetValueOrDefault());
            }
        }

        /// <summary>
        /// A missing value reads as TransformReadiness.Unknown. The enum is named with its
        /// namespace because a property of the same name is in scope here; the setter stores the
        /// value as uint.
        /// </summary>
        internal TransformReadiness TransformReadiness
        {
            get
            {
                uint? transformReadiness = PropertyHelper.GetNullableUintValue(PropertyTransformReadiness);
                return transformReadiness.HasValue
                    ? (TransformReadiness)transformReadiness.Value
                    : ConfigMgrWmiApi.TransformReadiness.Unknown;
            }
            set
            {
                PropertyHelper.SetUintValue(PropertyTransformReadiness, (uint)value);
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Passes the connection and the static ClassName to PackageBase; this class adds no setup
        /// of its own.
        /// </summary>
        internal Package(WqlConnectionManager connection)
            : base(connection, ClassName)
        {
        }

        #endregion

        #region Mapping methods

        /// <summary>
        /// Works out the two fallback values first, using the same rules as the getters. It then
        /// builds a new Package on the inherited WqlConnection and copies every value from result
        /// through the setters, so the returned object wraps a separate instance. For example, a
        /// result with no DefaultImageFlags gives DefaultImage.Other, which the setter stores as
        /// that member's int. Nullable values for this class's own properties lose their null,
        /// because their setters write GetValueOrDefault.
        /// </summary>
        internal Package MapIResultToPackage(IResultObject result)
        {
            var helper = new CimPropertyHelper(result);
            int? defaultImageFlags = helper.GetNullableIntValue(PropertyDefaultImageFlags);
            var defaultImageFlagsValue = defaultImageFlags.HasValue
                    ? (DefaultImage)defaultImageFlags.Value
                    : DefaultImage.Other;
            uint? transformReadiness = helper.GetNullableUintValue(PropertyTransformReadiness);
            TransformReadiness transformReadinessValue = transformReadiness.HasValue
                    ? (TransformReadiness)transformReadiness.Value
                    : ConfigMgrWmiApi.TransformReadiness.Unknown;

            var package = new Package(WqlConnection)
            {
                DefaultImageFlags = defaultImageFlagsValue,
                IsPredefinedPackage = helper.GetNullableBoolValue(PropertyIsPredefinedPackage),
                TransformAnlaysisDate = helper.GetNullableDateTimeValue(PropertyTransformAnalysisDate),
                TransformReadiness = transformReadinessValue,
                ActionInProgress = (ActionInProgress)helper.GetIntValue(PropertyActionInProgress),
                AlternateContentProviders = helper.GetStringValue(PropertyAlternateContentProviders),
                Description = helper.GetStringValue(PropertyDescription),
                ExtendedData = helper.GetByteArrayValue(PropertyExtendedData),
                ExtendedDataSize = helper.GetUintValue(PropertyExtendedDataSize),
                ForcedDisconnectDelay = helper.GetNullableUintValue(PropertyForcedDisconnectDelay),
                ForcedDisconnectEnabled = helper.GetBoolValue(PropertyForcedDisconnectEnabled),
                ForcedDisconnectNumRetries = helper.GetNullableUintValue(PropertyForcedDisconnectNumRetries),
                Icon = helper.GetByteArrayValue(PropertyIcon),
                IconSize = helper.GetUintValue(PropertyIconSize),
                IgnoreAddressSchedule = helper.GetBoolValue(PropertyIgnoreAddressSchedule),
                IsvData = helper.GetByteArrayValue(PropertyIsvData),
                IsvDataSize = helper.GetUintValue(PropertyIsvDataSize),
                Language = helper.GetStringValue(PropertyLanguage),
                LastRefreshTime = helper.GetDateTimeValue(PropertyLastRefreshTime),
                Manufacturer = helper.GetStringValue(PropertyManufacturer),
                MifFilename = helper.GetStringValue(PropertyMifFileName),
                MifName = helper.GetStringValue(PropertyMifName),
                MifPublisher = helper.GetStringValue(PropertyMifPublisher),
                MifVersion = helper.GetStringValue(PropertyMifVersion),
                Name = helper.GetStringValue(PropertyName),
                PackageId = helper.GetStringValue(PropertyPackageId),
                PackageType = (PackageType)helper.GetIntValue(PropertyPackageType),
                PkgFlags = (PkgFlags)helper.GetIntValue(PropertyPkgFlags),
                PkgSourceFlag = (PkgSoruceFlag)helper.GetIntValue(PropertyPkgSourceFlag),
                PkgSourcePath = helper.GetStringValue(PropertyPkgSourcePath),
                PreferredAddressType = helper.GetStringValue(PropertyPreferredAddressType),
                Priority = helper.GetNullableUintValue(PropertyPriority),
                RefreshPkgSourceFlag = helper.GetBoolValue(PropertyRefreshPkgSourceFlag),
                RefreshSchedule = helper.GetScheduleTokenArrayValue(PropertyRefreshSchedule),
                ShareName = helper.GetStringValue(PropertyShareName),
                ShareType = (ShareType)helper.GetIntValue(PropertyShareType),
                SourceDate = helper.GetDateTimeValue(PropertySourceDate),
                SourceSite = helper.GetStringValue(PropertySourceSite),
                SourceVersion = helper.GetNullableUintValue(PropertySourceVersion),
                StoredPkgPath = helper.GetStringValue(PropertyStoredPkgPath),
                StoredPkgVersion = helper.GetNullableUintValue(PropertyStoredPkgVersion),
                Version = helper.GetStringValue(PropertyVersion)
            };

            return package;
        }

        #endregion
    }
}
