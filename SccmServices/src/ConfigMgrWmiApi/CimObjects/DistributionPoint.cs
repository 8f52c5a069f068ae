/*
 * Wraps a Configuration Manager SMS_DistributionPoint WMI instance in typed properties. The
 * properties read and write named fields through one CimPropertyHelper bound to that instance.
 * Each new object starts from a fresh instance created on the shared WqlConnectionManager.
 * ToDistributionPoint copies a queried result into such a fresh wrapper, and AddPackage fills the
 * fields needed to place a package on a distribution point. Save is the only member that calls
 * Put, so the expected order is construct, AddPackage, then Save.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using ServiceContracts.Sccm;
using System;
using System.Collections.Generic;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    /// <summary>
    /// Setters are private, so outside code changes an instance only through AddPackage or gets a
    /// filled copy through ToDistributionPoint.
    /// </summary>
    internal class DistributionPoint
    {
        /// <summary>
        /// These are the WMI class and field names. Each property passes its string to the helper,
        /// so a misspelt name is not caught by the compiler.
        /// </summary>
        private const string ClassName = "SMS_DistributionPoint";
        private const string PropertyBitsEnabled = "BitsEnabled";
        private const string PropertyIsPeerDp = "IsPeerDP";
        private const string PropertyIsProtected = "IsProtected";
        private const string PropertyIsvData = "ISVData";
        private const string PropertyIsvDataSize = "ISVDataSize";
        private const string PropertyIsvString = "ISVString";
        private const string PropertyLastRefreshTime = "LastRefreshTime";
        private const string PropertyObjectTypeId = "ObjectTypeID";
        private const string PropertyPackageId = "PackageID";
        private const string PropertyPackageType = "PackageType";
        private const string PropertyRefreshNow = "RefreshNow";
        private const string PropertyResourceType = "ResourceType";
        private const string PropertySecureObjectId = "SecureObjectID";
        private const string PropertyServerNalPath = "ServerNALPath";
        private const string PropertySiteCode = "SiteCode";
        private const string PropertySiteName = "SiteName";
        private const string PropertySourceSite = "SourceSite";
        private const string PropertyStatus = "Status";

        private const string MethodVerifyPackage = "VerifyPackage";
        private const string CancelDistribution = "CancelDistribution";

        /// <summary>
        /// Kept so that ToDistributionPoint can build new wrappers on the same connection and
        /// AddPackage can read the connection's named values.
        /// </summary>
        private readonly WqlConnectionManager _wmiConnection;
        /// <summary>
        /// Bound to the instance created in the constructor. Every getter and setter goes through
        /// it, so values live on that WMI object rather than in fields of this class.
        /// </summary>
        private readonly CimPropertyHelper _propertyHelper;

        /// <summary>
        /// Reads as nullable, but the setter stores value.GetValueOrDefault(), so assigning null
        /// writes false. A copy made by ToDistributionPoint therefore turns an unset flag into an
        /// explicit false. IsPeerDp, IsProtected and RefreshNow follow the same pattern.
        /// </summary>
        internal bool? BitsEnabled
        {
            get { return _propertyHelper.GetNullableBoolValue(PropertyBitsEnabled); }
            private set { _propertyHelper.SetBoolValue(PropertyBitsEnabled, value.GetValueOrDefault()); }
        }

        internal bool? IsPeerDp
        {
            get { return _propertyHelper.GetNullableBoolValue(PropertyIsPeerDp); }
            private set { _propertyHelper.SetBoolValue(PropertyIsPeerDp, value.GetValueOrDefault()); }
        }

        internal bool? IsProtected
        {
            get { return _propertyHelper.GetNullableBoolValue(PropertyIsProtected); }
            private set { _propertyHelper.SetBoolValue(PropertyIsProtected, value.GetValueOrDefault()); }
        }

        /// <summary>
        /// Setting the byte array leaves IsvDataSize untouched; the two are separate fields, and
        /// nothing here keeps them in step.
        /// </summary>
        internal byte[] IsvData
        {
            get { return _propertyHelper.GetByteArrayValue(PropertyIsvData); }
            private set { _propertyHelper.SetByteArrayValue(PropertyIsvData, value); }
        }

        internal int IsvDataSize
        {
            get { return _propertyHelper.GetIntValue(PropertyIsvDataSize); }
            private set { _propertyHelper.SetIntValue(PropertyIsvDataSize, value); }
        }

        internal string IsvString
        {
            get { return _propertyHelper.GetStringValue(PropertyIsvString); }
            private set { _propertyHelper.SetStringValue(PropertyIsvString, value); }
        }

        /// <summary>
        /// Assigning null stores default(DateTime), because the setter unwraps with
        /// GetValueOrDefault.
        /// </summary>
        internal DateTime? LastRefreshTime
        {
            get { return _propertyHelper.GetNullableDateTimeValue(PropertyLastRefreshTime); }
            private set { _propertyHelper.SetDateTimeValue(PropertyLastRefreshTime, value.GetValueOrDefault()); }
        }

        /// <summary>
        /// The stored integer is cast straight to the enum, so a number with no named member comes
        /// back without error. PackageType and Status use the same cast.
        /// </summary>
        internal ObjectContainerType ObjectTypeId
        {
            get { return (ObjectContainerType)(_propertyHelper.GetIntValue(PropertyObjectTypeId)); }
            private set { _propertyHelper.SetIntValue(PropertyObjectTypeId, (int)value); }
        }

        internal string PackageId
        {
            get { return _propertyHelper.GetStringValue(PropertyPackageId); }
            private set { _propertyHelper.SetStringValue(PropertyPackageId, value); }
        }

        internal PackageType PackageType
        {
            get { return (PackageType)_propertyHelper.GetIntValue(PropertyPackageType); }
            private set { _propertyHelper.SetIntValue(PropertyPackageType, (int)value); }
        }

        internal bool? RefreshNow
        {
            get { return _propertyHelper.GetNullableBoolValue(PropertyRefreshNow); }
            private set { _propertyHelper.SetBoolValue(PropertyRefreshNow, value.GetValueOrDefault()); }
        }

        internal string ResourceType
        {
            get { return _propertyHelper.GetStringValue(PropertyResourceType); }
            private set { _propertyHelper.SetStringValue(PropertyResourceType, value); }
        }

        internal string SecureObjectId
        {
            get { return _propertyHelper.GetStringValue(PropertySecureObjectId); }
            private set { _propertyHelper.SetStringValue(PropertySecureObjectId, value); }
        }

        internal string ServerNalPath
        {
            get { return _propertyHelper.GetStringValue(PropertyServerNalPath); }
            private set { _propertyHelper.SetStringValue(PropertyServerNalPath, value); }
        }

        internal string SiteCode
        {
            get { return _propertyHelper.GetStringValue(PropertySiteCode); }
            private set { _propertyHelper.SetStringValue(PropertySiteCode, value); }
        }

        internal string SiteName
        {
            get { return _propertyHelper.GetStringValue(PropertySiteName); }
            private set { _propertyHelper.SetStringValue(PropertySiteName, value); }
        }

        internal string SourceSite
        {
            get { return _propertyHelper.GetStringValue(PropertySourceSite); }
            private set { _propertyHelper.SetStringValue(PropertySourceSite, value); }
        }

        internal ActionInProgress Status
        {
            get { return (ActionInProgress)_propertyHelper.GetIntValue(PropertyStatus); }
            private set { _propertyHelper.SetIntValue(PropertyStatus, (int)value); }
        }

        /// <summary>
        /// Creates a blank SMS_DistributionPoint instance on the connection. Nothing is loaded from
        /// the provider here, so reads return whatever the new instance holds until values are set.
        /// </summary>
        internal DistributionPoint(WqlConnectionManager connection)
        {
            _wmiConnection = connection;
            var wmiObject = _wmiConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }

        /// <summary>
        /// Builds a second wrapper rather than filling this one. The constructor creates a fresh
        /// instance, and each listed field is read from wmiObject through its own helper and
        /// assigned through the private setters. Save on the returned object then acts on that new
        /// instance, not on the source. The nullable setters apply during the copy, so a null
        /// BitsEnabled in the source becomes false in the result.
        /// </summary>
        internal DistributionPoint ToDistributionPoint(IResultObject wmiObject)
        {
            var propertyHelper = new CimPropertyHelper(wmiObject);

            return new DistributionPoint(_wmiConnection)
            {
                BitsEnabled = propertyHelper.GetNullableBoolValue(PropertyBitsEnabled),
                IsPeerDp = propertyHelper.GetNullableBoolValue(PropertyIsPeerDp),
                IsProtected = propertyHelper.GetNullableBoolValue(PropertyIsProtected),
                IsvData = propertyHelper.GetByteArrayValue(PropertyIsvData),
                IsvDataSize = propertyHelper.GetIntValue(PropertyIsvDataSize),
                IsvString = propertyHelper.GetStringValue(PropertyIsvString),
                LastRefreshTime = propertyHelper.GetNullableDateTimeValue(PropertyLastRefreshTime),
                ObjectTypeId = (ObjectContainerType)propertyHelper.GetIntValue(PropertyObjectTypeId),
                PackageId = propertyHelper.GetStringValue(PropertyPackageId),
                PackageType = (PackageType)propertyHelper.GetIntValue(PropertyPackageType),
                RefreshNow = propertyHelper.GetNullableBoolValue(PropertyRefreshNow),
                ResourceType = propertyHelper.GetStringValue(PropertyResourceType),
                SecureObjectId = propertyHelper.GetStringValue(PropertySecureObjectId),
                ServerNalPath = propertyHelper.GetStringValue(PropertyServerNalPath),
                SiteCode = propertyHelper.GetStringValue(PropertySiteCode),
                SiteName = propertyHelper.GetStringValue(PropertySiteName),
                SourceSite = propertyHelper.GetStringValue(PropertySourceSite),
                Status = (ActionInProgress)propertyHelper.GetIntValue(PropertyStatus)
            };
        }

        /// <summary>
        /// Sets up this instance to carry a package. The package ID, server NAL path and site code
        /// come from the caller; the site name comes from the connection. RefreshNow is then set to
        /// true, and nothing is written until Save.
        /// </summary>
        internal void AddPackage(string appPackageId, string nalPath, string siteCode)
        {
            PackageId = appPackageId;
            ServerNalPath = nalPath;
            SiteCode = siteCode;
            // Reads the SiteName entry of the connection's named values. If that entry holds null,
            // ToString throws a NullReferenceException before RefreshNow is set.
            SiteName = _wmiConnection.NamedValueDictionary[PropertySiteName].ToString();
            RefreshNow = true;
        }

        /// <summary>
        /// Passes to the helper's Put. No other member here calls it, so values set by AddPackage
        /// or the setters are committed only through this method.
        /// </summary>
        internal void Save()
        {
            _propertyHelper.Put();
        }
    }
}
