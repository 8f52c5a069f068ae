/*
 * Wraps an SMS_ObjectContainerItem WMI instance in typed properties that read and write through
 * one CimPropertyHelper bound to a freshly created instance. Put and Get pass straight to that
 * helper. MapIResultToObjectContainerItem copies a queried result into a new wrapper and turns
 * integer fields it cannot read into 0. A logger set with SetLogger receives debug messages only
 * from that fallback.
 */
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using ServiceContracts.Logging;
using System;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class ObjectContainerItem
    {
        private const string ClassName = "SMS_ObjectContainerItem";
        private const string PropertyContainerNodeId = "ContainerNodeID";
        private const string PropertyInstanceKey = "InstanceKey";
        private const string PropertyMemberGuid = "MemberGuid";
        private const string PropertyMemberId = "MemberID";
        private const string PropertyObjectType = "ObjectType";
        private const string PropertySourceSite = "SourceSite";

        internal const string MethodMoveMembers = "MoveMembers";

        /// <summary>
        /// Kept so that MapIResultToObjectContainerItem can create new wrappers on the same
        /// connection.
        /// </summary>
        private readonly WqlConnectionManager _wqlConnection;
        private readonly CimPropertyHelper _propertyHelper;
        /// <summary>
        /// Optional and not readonly. It stays null until SetLogger is called, and the
        /// null-conditional call in TryParseIntForNewObject then skips logging.
        /// </summary>
        private IProvisioningLogger _logger;

        internal int ContainerNodeId
        {
            get { return _propertyHelper.GetIntValue(PropertyContainerNodeId); }
            set { _propertyHelper.SetIntValue(PropertyContainerNodeId, value); }
        }

        internal string InstanceKey
        {
            get { return _propertyHelper.GetStringValue(PropertyInstanceKey); }
            set { _propertyHelper.SetStringValue(PropertyInstanceKey, value); }
        }

        internal string MemberGuid
        {
            get { return _propertyHelper.GetStringValue(PropertyMemberGuid); }
            set { _propertyHelper.SetStringValue(PropertyMemberGuid, value); }
        }

        internal int MemberId
        {
            get { return _propertyHelper.GetIntValue(PropertyMemberId); }
            set { _propertyHelper.SetIntValue(PropertyMemberId, value); }
        }

        /// <summary>
        /// Stored as an integer and cast to the ServiceContracts enum, so numbers without a named
        /// member pass through.
        /// </summary>
        internal ServiceContracts.Sccm.ObjectContainerType ObjectType
        {
            get { return (ServiceContracts.Sccm.ObjectContainerType)_propertyHelper.GetIntValue(PropertyObjectType); }
            set { _propertyHelper.SetIntValue(PropertyObjectType, (int)value); }
        }

        internal string SourceSite
        {
            get { return _propertyHelper.GetStringValue(PropertySourceSite); }
            set { _propertyHelper.SetStringValue(PropertySourceSite, value); }
        }

        /// <summary>
        /// Creates a blank SMS_ObjectContainerItem instance on the connection. Nothing is loaded
        /// from the provider here.
        /// </summary>
        internal ObjectContainerItem(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var wmiObject = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }

        internal void SetLogger(IProvisioningLogger logger)
        {
            _logger = logger;
        }

        internal void Put()
        {
            _propertyHelper.Put();
        }

        internal void Get()
        {
            _propertyHelper.Get();
        }

        /// <summary>
        /// Builds a separate wrapper around a new instance and copies each field from result. The
        /// three integer fields go through TryParseIntForNewObject, so an unreadable
        /// ContainerNodeID gives ContainerNodeId 0, and an unreadable ObjectType gives
        /// (ObjectContainerType)0. String fields are copied as the helper returns them. The
        /// returned object has no logger, even when this one has.
        /// </summary>
        internal ObjectContainerItem MapIResultToObjectContainerItem(Microsoft.ConfigurationManagement.ManagementProvider.IResultObject result)
        {
            var propertyHelper = new CimPropertyHelper(result);
            return new ObjectContainerItem(_wqlConnection)
            {
                ContainerNodeId = TryParseIntForNewObject(propertyHelper, PropertyContainerNodeId),
                InstanceKey = propertyHelper.GetStringValue(PropertyInstanceKey),
                MemberGuid = propertyHelper.GetStringValue(PropertyMemberGuid),
                MemberId = TryParseIntForNewObject(propertyHelper, PropertyMemberId),
                ObjectType = (ServiceContracts.Sccm.ObjectContainerType)TryParseIntForNewObject(propertyHelper, PropertyObjectType),
                SourceSite = propertyHelper.GetStringValue(PropertySourceSite)
            };
        }

        /// <summary>
        /// Reads an integer field and turns a NullReferenceException from the helper into 0. It
        /// logs at debug level through this instance's logger. Other exceptions reach the caller. A
        /// stored 0 and an unreadable value therefore look the same to the caller.
        /// </summary>
        private int TryParseIntForNewObject(CimPropertyHelper resultValue, string valueName)
        {
            try
            {
                return resultValue.GetIntValue(valueName);
            }
            catch (NullReferenceException)
            {
                _logger?.Log(LogLevelEnum.Debug, "OCI-TPIFNO01", "Property " + valueName + " is null for new container item.");
                return 0;
            }
        }
    }
}
