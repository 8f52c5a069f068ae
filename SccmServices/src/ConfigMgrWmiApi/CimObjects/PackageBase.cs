/*
 * Serves as the shared base for Configuration Manager package wrappers. A derived class passes its
 * WMI class name to the protected constructor, which creates a blank instance of that class and
 * binds one CimPropertyHelper to it. Every property then reads and writes the named package field
 * on that instance through the helper. Protected Put and Get pass through to the helper for
 * derived classes to expose. The name constants and both fields are protected, so derived classes
 * can add their own properties and calls on the same instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    /// <summary>
    /// Abstract, so an object exists only through a derived class that supplies the WMI class name.
    /// </summary>
    internal abstract class PackageBase
    {
        /// <summary>
        /// Neither field is readonly, so a derived class may replace them. Every property reads the
        /// current PropertyHelper on each access, so a replacement takes effect at once.
        /// </summary>
        protected WqlConnectionManager WqlConnection;
        protected CimPropertyHelper PropertyHelper;

        /// <summary>
        /// Field names as the provider spells them. The properties pass them to the helper, and
        /// derived classes can reuse them for their own members.
        /// </summary>
        protected const string PropertyActionInProgress = "ActionInProgress";
        protected const string PropertyAlternateContentProviders = "AlternateContentProviders";
        protected const string PropertyDescription = "Description";
        protected const string PropertyExtendedData = "ExtendedData";
        protected const string PropertyExtendedDataSize = "ExtendedDataSize";
        protected const string PropertyForcedDisconnectDelay = "ForcedDisconnectDelay";
        protected const string PropertyForcedDisconnectEnabled = "ForcedDisconnectEnabled";
        protected const string PropertyForcedDisconnectNumRetries = "ForcedDisconnectNumRetries";
        protected const string PropertyIcon = "Icon";
        protected const string PropertyIconSize = "IconSize";
        protected const string PropertyIgnoreAddressSchedule = "IgnoreAddressSchedule";
        protected const string PropertyIsvData = "ISVData";
        protected const string PropertyIsvDataSize = "ISVDataSize";
        protected const string PropertyLanguage = "Language";
        protected const string PropertyLastRefreshTime = "LastRefreshTime";
        protected const string PropertyLocalizedCategoryInstanceNames = "LocalizedCategoryInstanceNames";
        protected const string PropertyManufacturer = "Manufacturer";
        protected const string PropertyMifFileName = "MIFFilename";
        protected const string PropertyMifName = "MIFName";
        protected const string PropertyMifPublisher = "MIFPublisher";
        protected const string PropertyMifVersion = "MIFVersion";
        protected const string PropertyName = "Name";
        protected const string PropertyNumOfPrograms = "NumOfPrograms";
        protected const string PropertyPackageId = "PackageID";
        protected const string PropertyPackageType = "PackageType";
        protected const string PropertyPkgFlags = "PkgFlags";
        protected const string PropertyPkgSourceFlag = "PkgSourceFlag";
        protected const string PropertyPkgSourcePath = "PkgSourcePath";
        protected const string PropertyPreferredAddressType = "PreferredAddressType";
        protected const string PropertyPriority = "Priority";
        protected const string PropertyRefreshPkgSourceFlag = "RefreshPkgSourceFlag";
        protected const string PropertyRefreshSchedule = "RefreshSchedule";
        protected const string PropertyShareName = "ShareName";
        protected const string PropertyShareType = "ShareType";
        protected const string PropertySourceDate = "SourceDate";
        protected const string PropertySourceSite = "SourceSite";
        protected const string PropertySourceVersion = "SourceVersion";
        protected const string PropertyStoredPkgPath = "StoredPkgPath";
        protected const string PropertyStoredPkgVersion = "StoredPkgVersion";
        protected const string PropertyVersion = "Version";

        /// <summary>
        /// The stored integer is cast to the enum without a range check, so unknown numbers pass
        /// through.
        /// </summary>
        internal ActionInProgress ActionInProgress
        {
            get { return (ActionInProgress)PropertyHelper.GetIntValue(PropertyActionInProgress); }
            set { PropertyHelper.SetIntValue(PropertyActionInProgress, (int)value); }
        }

        internal string AlternateContentProviders
        {
            get { return PropertyHelper.GetStringValue(PropertyAlternateContentProviders); }
            set { PropertyHelper.SetStringValue(PropertyAlternateContentProviders, value); }
        }

        internal string Description
        {
            get { return PropertyHelper.GetStringValue(PropertyDescription); }
            set { PropertyHelper.SetStringValue(PropertyDescription, value); }
        }

        /// <summary>
        /// Setting the byte array leaves ExtendedDataSize as it was; nothing here keeps the two
        /// fields in step. The same holds for Icon with IconSize, and IsvData with IsvDataSize.
        /// </summary>
        internal byte[] ExtendedData
        {
            get { return PropertyHelper.GetByteArrayValue(PropertyExtendedData); }
            set { PropertyHelper.SetByteArrayValue(PropertyExtendedData, value); }
        }

        internal uint ExtendedDataSize
        {
            get { return PropertyHelper.GetUintValue(PropertyExtendedDataSize); }
            set { PropertyHelper.SetUintValue(PropertyExtendedDataSize, value); }
        }

        /// <summary>
        /// Reads as nullable, but the setter unwraps with GetValueOrDefault, so assigning null
        /// writes 0. ForcedDisconnectNumRetries, Priority, SourceVersion and StoredPkgVersion also
        /// write 0. ForcedDisconnectEnabled and IgnoreAddressSchedule write false. LastRefreshTime
        /// and SourceDate write default(DateTime).
        /// </summary>
        internal uint? ForcedDisconnectDelay
        {
            get { return PropertyHelper.GetNullableUintValue(PropertyForcedDisconnectDelay); }
            set { PropertyHelper.SetUintValue(PropertyForcedDisconnectDelay, value.GetValueOrDefault()); }
        }

        internal bool? ForcedDisconnectEnabled
        {
            get { return PropertyHelper.GetNullableBoolValue(PropertyForcedDisconnectEnabled); }
            set { PropertyHelper.SetBoolValue(PropertyForcedDisconnectEnabled, value.GetValueOrDefault()); }
        }

        internal uint? ForcedDisconnectNumRetries
        {
            get { return PropertyHelper.GetNullableUintValue(PropertyForcedDisconnectNumRetries); }
            set { PropertyHelper.SetUintValue(PropertyForcedDisconnectNumRetries, value.GetValueOrDefault()); }
        }

        internal byte[] Icon
        {
            get { return PropertyHelper.GetByteArrayValue(PropertyIcon); }
            set { PropertyHelper.SetByteArrayValue(PropertyIcon, value); }
        }

        internal uint IconSize
        {
            get { return PropertyHelper.GetUintValue(PropertyIconSize); }
            set { PropertyHelper.SetUintValue(PropertyIconSize, value); }
        }

        internal bool? IgnoreAddressSchedule
        {
            get { return PropertyHelper.GetNullableBoolValue(PropertyIgnoreAddressSchedule); }
            set { PropertyHelper.SetBoolValue(PropertyIgnoreAddressSchedule, value.GetValueOrDefault()); }
        }

        internal byte[] IsvData
        {
            get { return PropertyHelper.GetByteArrayValue(PropertyIsvData); }
            set { PropertyHelper.SetByteArrayValue(PropertyIsvData, value); }
        }

        /// <summary>
        /// Unsigned here, while DistributionPoint exposes the same ISVDataSize field as int. The
        /// two wrappers therefore hand out different C# types for one provider field name.
        /// </summary>
        internal uint IsvDataSize
        {
            get { return PropertyHelper.GetUintValue(PropertyIsvDataSize); }
            set { PropertyHelper.SetUintValue(PropertyIsvDataSize, value); }
        }

        internal string Language
        {
            get { return PropertyHelper.GetStringValue(PropertyLanguage); }
            set { PropertyHelper.SetStringValue(PropertyLanguage, value); }
        }

        internal DateTime? LastRefreshTime
        {
            get { return PropertyHelper.GetNullableDateTimeValue(PropertyLastRefreshTime); }
            set { PropertyHelper.SetDateTimeValue(PropertyLastRefreshTime, value.GetValueOrDefault()); }
        }
        /// <summary>
        /// Protected, unlike the other properties, so only derived classes can read or replace the
        /// localized category name array.
        /// </summary>
        protected string[] LocalizedCategoryInstanceNames
        {
            get { return PropertyHelper.GetStringArrayValue(PropertyLocalizedCategoryInstanceNames); }
            set { PropertyHelper.SetStringArrayValue(PropertyLocalizedCategoryInstanceNames, value); }
        }

        internal string Manufacturer
        {
            get { return PropertyHelper.GetStringValue(PropertyManufacturer); }
            set { PropertyHelper.SetStringValue(PropertyManufacturer, value); }
        }

        internal string MifFilename
        {
            get { return PropertyHelper.GetStringValue(PropertyMifFileName); }
            set { PropertyHelper.SetStringValue(PropertyMifFileName, value); }
        }

        internal string MifName
        {
            get { return PropertyHelper.GetStringValue(PropertyMifName); }
            set { PropertyHelper.SetStringValue(PropertyMifName, value); }
        }

        internal string MifPublisher
        {
            get { return PropertyHelper.GetStringValue(PropertyMifPublisher); }
            set { PropertyHelper.SetStringValue(PropertyMifPublisher, value); }
        }

        internal string MifVersion
        {
            get { return PropertyHelper.GetStringValue(PropertyMifVersion); }
            set { PropertyHelper.SetStringValue(PropertyMifVersion, value); }
        }

        internal string Name
        {
            get { return PropertyHelper.GetStringValue(PropertyName); }
            set { PropertyHelper.SetStringValue(PropertyName, value); }
        }

        internal uint NumOfPrograms
        {
            get { return PropertyHelper.GetUintValue(PropertyNumOfPrograms); }
            set { PropertyHelper.SetUintValue(PropertyNumOfPrograms, value); }
        }

        internal string PackageId
        {
            get { return PropertyHelper.GetStringValue(PropertyPackageId); }
            set { PropertyHelper.SetStringValue(PropertyPackageId, value); }
        }

        /// <summary>
        /// Fully qualified because this file does not import the ManagementProvider namespace. The
        /// stored integer is cast to that enum as is.
        /// </summary>
        internal Microsoft.ConfigurationManagement.ManagementProvider.PackageType PackageType
        {
            get { return (Microsoft.ConfigurationManagement.ManagementProvider.PackageType)PropertyHelper.GetIntValue(PropertyPackageType); }
            set { PropertyHelper.SetIntValue(PropertyPackageType, (int)value); }
        }

        /// <summary>
        /// Read and written as one integer. To change a single flag, read the value, alter it and
        /// assign the whole value back.
        /// </summary>
        internal PkgFlags PkgFlags
        {
            get { return (PkgFlags)PropertyHelper.GetIntValue(PropertyPkgFlags); }
            set { PropertyHelper.SetIntValue(PropertyPkgFlags, (int)value); }
        }

        /// <summary>
        /// Cast to the PkgSoruceFlag enum in the same way, with no range check.
        /// </summary>
        internal PkgSoruceFlag PkgSourceFlag
        {
            get { return (PkgSoruceFlag)PropertyHelper.GetIntValue(PropertyPkgSourceFlag); }
            set { PropertyHelper.SetIntValue(PropertyPkgSourceFlag, (int)value); }
        }

        internal string PkgSourcePath
        {
            get { return PropertyHelper.GetStringValue(PropertyPkgSourcePath); }
            set { PropertyHelper.SetStringValue(PropertyPkgSourcePath, value); }
        }

        internal string PreferredAddressType
        {
            get { return PropertyHelper.GetStringValue(PropertyPreferredAddressType); }
            set { PropertyHelper.SetStringValue(PropertyPreferredAddressType, value); }
        }

        internal uint? Priority
        {
            get { return PropertyHelper.GetNullableUintValue(PropertyPriority); }
            set { PropertyHelper.SetUintValue(PropertyPriority, value.GetValueOrDefault()); }
        }

        /// <summary>
        /// Unlike the neighbouring flags, this one is non-nullable and is written exactly as given.
        /// </summary>
        internal bool RefreshPkgSourceFlag
        {
            get { return PropertyHelper.GetBoolValue(PropertyRefreshPkgSourceFlag); }
            set { PropertyHelper.SetBoolValue(PropertyRefreshPkgSourceFlag, value); }
        }

        /// <summary>
        /// Read and written as a whole ScheduleToken array through dedicated helper methods rather
        /// than as a single value.
        /// </summary>
        internal ScheduleToken[] RefreshSchedule
        {
            get { return PropertyHelper.GetScheduleTokenArrayValue(PropertyRefreshSchedule); }
            set { PropertyHelper.SetScheduleTokenArrayValue(PropertyRefreshSchedule, value); }
        }

        internal string ShareName
        {
            get { return PropertyHelper.GetStringValue(PropertyShareName); }
            set { PropertyHelper.SetStringValue(PropertyShareName, value); }
        }

        /// <summary>
        /// The stored integer is cast to ShareType without a range check.
        /// </summary>
        internal ShareType ShareType
        {
            get { return (ShareType)PropertyHelper.GetIntValue(PropertyShareType); }
            set { PropertyHelper.SetIntValue(PropertyShareType, (int)value); }
        }

        internal DateTime? SourceDate
        {
            get { return PropertyHelper.GetNullableDateTimeValue(PropertySourceDate); }
            set { PropertyHelper.SetDateTimeValue(PropertySourceDate, value.GetValueOrDefault()); }
        }

        internal string SourceSite
        {
            get { return PropertyHelper.GetStringValue(PropertySourceSite); }
            set { PropertyHelper.SetStringValue(PropertySourceSite, value); }
        }

        internal uint? SourceVersion
        {
            get { return PropertyHelper.GetNullableUintValue(PropertySourceVersion); }
            set { PropertyHelper.SetUintValue(PropertySourceVersion, value.GetValueOrDefault()); }
        }

        internal string StoredPkgPath
        {
            get { return PropertyHelper.GetStringValue(PropertyStoredPkgPath); }
            set { PropertyHelper.SetStringValue(PropertyStoredPkgPath, value); }
        }

        internal uint? StoredPkgVersion
        {
            get { return PropertyHelper.GetNullableUintValue(PropertyStoredPkgVersion); }
            set { PropertyHelper.SetUintValue(PropertyStoredPkgVersion, value.GetValueOrDefault()); }
        }

        internal string Version
        {
            get { return PropertyHelper.GetStringValue(PropertyVersion); }
            set { PropertyHelper.SetStringValue(PropertyVersion, value); }
        }

        /// <summary>
        /// Runs before any derived constructor body, so PropertyHelper is ready for derived code.
        /// className decides which WMI class the blank instance belongs to, and nothing is loaded
        /// from the provider here.
        /// </summary>
        protected PackageBase(WqlConnectionManager connection, string className)
        {
            WqlConnection = connection;
            var wmiObject = WqlConnection.CreateInstance(className);
            PropertyHelper = new CimPropertyHelper(wmiObject);
        }

        /// <summary>
        /// Passes to the helper's Put. It is protected, so each derived class decides whether and
        /// how saving is exposed.
        /// </summary>
        protected void Put()
        {
            PropertyHelper.Put();
        }

        /// <summary>
        /// Passes to the helper's Get. It is protected, like Put, so derived classes choose when to
        /// expose it.
        /// </summary>
        protected void Get()
        {
            PropertyHelper.Get();
        }
    }
}
