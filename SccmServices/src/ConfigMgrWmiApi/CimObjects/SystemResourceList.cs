/*
 * Wraps one SMS_SystemResourceList instance behind typed properties whose setters are private,
 * each reading and writing through a CimPropertyHelper. The constructor creates a fresh instance
 * via the connection and stores that connection in a static field shared by all instances.
 * ToSystemResourceList turns a query result into a new wrapper: it reads each value from the
 * result through a second helper and copies it, via the private setters, into the new object's own
 * instance, so the result object is only read.
 */
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class SystemResourceList
    {
        #region Constants

        private const string ClassName = "SMS_SystemResourceList";

        #region Properties

        /// <summary>
        /// Property names on the WMI class; each property below passes one of these to the helper.
        /// </summary>
        private const string PropertyInternetEnabled = "InternetEnabled";
        private const string PropertyInternetShared  = "InternetShared";
        private const string PropertyNalPath         = "NALPath";
        private const string PropertyResourceType    = "ResourceType";
        private const string PropertyRoleName        = "RoleName";
        private const string PropertyServerName      = "ServerName";
        private const string PropertyServerRemoteName = "ServerRemoteName";
        private const string PropertySiteCode = "SiteCode";
        private const string PropertySslState = "SslState";

        #endregion Properties

        #endregion Constants

        #region Fields

        private readonly CimPropertyHelper _propertyHelper;
        /// <summary>
        /// Static, so every constructor call overwrites it: it holds the connection from the most
        /// recent construction for all instances, and ToSystemResourceList builds new objects over
        /// it.
        /// </summary>
        private static WqlConnectionManager _wmiConnection;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Read through the nullable getter, but the setter stores GetValueOrDefault(), so
        /// assigning null writes false.
        /// </summary>
        internal bool? InternetEnabled
        {
            get => _propertyHelper.GetNullableBoolValue(PropertyInternetEnabled);

            private set => _propertyHelper.SetBoolValue(PropertyInternetEnabled, value.GetValueOrDefault());
        }

        /// <summary>
        /// Assigning null also writes false here, as for InternetEnabled.
        /// </summary>
        internal bool? InternetShared
        {
            get => _propertyHelper.GetBoolValue(PropertyInternetShared);

            private set => _propertyHelper.SetBoolValue(PropertyInternetShared, value.GetValueOrDefault());
        }

        internal string NalPath
        {
            get => _propertyHelper.GetStringValue(PropertyNalPath);

            private set => _propertyHelper.SetStringValue(PropertyNalPath, value);
        }

        internal string ResourceType
        {
            get => _propertyHelper.GetStringValue(PropertyResourceType);

            private set => _propertyHelper.SetStringValue(PropertyResourceType, value);
        }

        internal string RoleName
        {
            get => _propertyHelper.GetStringValue(PropertyRoleName);

            private set => _propertyHelper.SetStringValue(PropertyRoleName, value);
        }

        internal string ServerName
        {
            get => _propertyHelper.GetStringValue(PropertyServerName);

            private set => _propertyHelper.SetStringValue(PropertyServerName, value);
        }

        internal string ServerRemoteName
        {
            get => _propertyHelper.GetStringValue(PropertyServerRemoteName);

            private set => _propertyHelper.SetStringValue(PropertyServerRemoteName, value);
        }

        internal string SiteCode
        {
            get => _propertyHelper.GetStringValue(PropertySiteCode);

            private set => _propertyHelper.SetStringValue(PropertySiteCode, value);
        }

        /// <summary>
        /// Stored as a uint and cast both ways; e.g. stored 1 reads as Https, and a number outside
        /// 0 to 4 reads as an unnamed SslState value, since C# enum casts are unchecked.
        /// </summary>
        internal SslState SslState
        {
            get => (SslState)_propertyHelper.GetUintValue(PropertySslState);

            private set => _propertyHelper.SetUintValue(PropertySslState, (uint)value);
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates a new SMS_SystemResourceList instance through the connection and wraps it; the
        /// static connection is replaced here for all instances.
        /// </summary>
        internal SystemResourceList(WqlConnectionManager connection)
        {
            _wmiConnection = connection;
            var wmiObject = _wmiConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a separate wrapper from a query result: it constructs a new object, which creates
        /// its own fresh instance and reassigns the static connection to the same value, then
        /// copies all nine properties from the result into it through the private setters.
        /// </summary>
        internal SystemResourceList ToSystemResourceList(IResultObject wmiObject)
        {
            // Second helper over the result, used only for reading.
            var newHelper = new CimPropertyHelper(wmiObject);
            // The object initializer runs after the constructor, so each assignment overwrites the
            // fresh instance's value; null booleans from the result are written as false.
            var newSystemResourceList = new SystemResourceList(_wmiConnection)
                                        {
                                            InternetEnabled = newHelper.GetNullableBoolValue(PropertyInternetEnabled),
                                            InternetShared = newHelper.GetNullableBoolValue(PropertyInternetShared),
                                            NalPath = newHelper.GetStringValue(PropertyNalPath),
                                            ResourceType = newHelper.GetStringValue(PropertyResourceType),
                                            RoleName = newHelper.GetStringValue(PropertyRoleName),
                                            ServerName = newHelper.GetStringValue(PropertyServerName),
                                            ServerRemoteName = newHelper.GetStringValue(PropertyServerRemoteName),
                                            SiteCode = newHelper.GetStringValue(PropertySiteCode),
                                            SslState = (SslState)newHelper.GetUintValue(PropertySslState)
                                        };
            return newSystemResourceList;
        }

        #endregion Methods
    }
}
