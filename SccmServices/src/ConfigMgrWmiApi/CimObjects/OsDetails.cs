/*
 * Wraps one SMS_OS_Details WMI instance as four string properties, each reading and writing the
 * instance through a CimPropertyHelper. The constructor creates the instance on the connection,
 * and Put and Get forward to the helper. There is no mapping method, so values reach it only
 * through its setters or the helper's Get.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class OsDetails
    {
        #region Constant variables

        private const string ClassName = "SMS_OS_Details";

        private const string PropertyMaxVersion = "MaxVersion";
        private const string PropertyMinVersion = "MinVersion";
        private const string PropertyName = "Name";
        private const string PropertyPlatform = "Platform";

        #endregion

        #region Private variables

        /// <summary>
        /// Assigned in the constructor, which is also the only place here that reads it.
        /// </summary>
        private readonly WqlConnectionManager _wqlConnection;
        private readonly CimPropertyHelper _propertyHelper;

        #endregion

        #region Properties

        /// <summary>
        /// MinVersion and MaxVersion are kept as plain strings; nothing here parses or compares
        /// them, so their order is not checked.
        /// </summary>
        internal string MaxVersion
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyMaxVersion);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyMaxVersion, value);
            }
        }

        internal string MinVersion
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyMinVersion);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyMinVersion, value);
            }
        }

        internal string Name
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyName);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyName, value);
            }
        }

        internal string Platform
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyPlatform);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyPlatform, value);
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Each OsDetails gets its own new instance of the class from the connection before any
        /// property can be read.
        /// </summary>
        internal OsDetails(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var result = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(result);
        }

        #endregion

        #region Methdos

        /// <summary>
        /// Put and Get only forward to the helper for the wrapped instance.
        /// </summary>
        internal void Put()
        {
            _propertyHelper.Put();
        }

        internal void Get()
        {
            _propertyHelper.Get();
        }
        #endregion
    }
}
