/*
 * Wraps one SMS_ObjectContainerNode WMI instance behind typed properties. The constructor creates
 * a new instance of that class on the connection and hands it to a CimPropertyHelper. Every
 * property then reads and writes that instance's named values through the helper instead of
 * keeping fields. MapIResultToObjectContainerNode builds a fresh wrapper on the same connection
 * and copies each value out of a query result into it, so callers get an object separate from the
 * result they passed in.
 */
using System.Collections.Generic;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using ServiceContracts.Sccm;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class ObjectContainerNode
    {
        #region Constant variables

        /// <summary>
        /// WMI class name the constructor instantiates; the property constants below are names on
        /// this class and are looked up by these exact strings.
        /// </summary>
        private const string ClassName = "SMS_ObjectContainerNode";

        /// <summary>
        /// The getters, the setters and the mapping method all use these same constants, so
        /// changing one changes both the read path and the write path.
        /// </summary>
        private const string PropertyContainerNodeId = "ContainerNodeID";
        private const string PropertyFolderFlags = "FolderFlags";
        private const string PropertyFolderGuid = "FolderGuid";
        private const string PropertyName = "Name";
        private const string PropretyObjectType = "ObjectType";
        private const string PropertyParentContainerNodeId = "ParentContainerNodeID";
        private const string PropertySearchFolder = "SearchFolder";
        private const string PropertySearchString = "SearchString";
        private const string PropertySourceSite = "SourceSite";

        private const string MethodMoveFolders = "MoveFolders";

        #endregion

        #region Private variables

        /// <summary>
        /// Kept so MapIResultToObjectContainerNode can create new wrappers on the same connection.
        /// </summary>
        private readonly WqlConnectionManager _wqlConnection;
        /// <summary>
        /// Holds the wrapped instance; all property access and Put/Get go through it, so this
        /// object keeps no copies of the values.
        /// </summary>
        private readonly CimPropertyHelper _propertyHelper;

        #endregion

        #region Properties

        /// <summary>
        /// Nullable on read, but the setter writes value.GetValueOrDefault(), so assigning null
        /// stores 0 rather than clearing the value; FolderFlags and ParentContainerNodeId behave
        /// the same way.
        /// </summary>
        internal uint? ContainerNodeId
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertyContainerNodeId);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyContainerNodeId, value.GetValueOrDefault());
            }
        }

        internal uint? FolderFlags
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertyFolderFlags);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyFolderFlags, value.GetValueOrDefault());
            }
        }

        internal string FolderGuid
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyFolderGuid);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertyFolderGuid, value);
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

        /// <summary>
        /// Stored as an int and cast both ways; an int with no matching ObjectContainerType member
        /// still casts and comes back as that raw number.
        /// </summary>
        internal ObjectContainerType ObjectType
        {
            get
            {
                return (ObjectContainerType)_propertyHelper.GetIntValue(PropretyObjectType);
            }
            set
            {
                _propertyHelper.SetIntValue(PropretyObjectType, (int)value);
            }
        }

        internal uint? ParentContainerNodeId
        {
            get
            {
                return _propertyHelper.GetNullableUintValue(PropertyParentContainerNodeId);
            }
            set
            {
                _propertyHelper.SetUintValue(PropertyParentContainerNodeId, value.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Assigning null writes false, because the setter takes value.GetValueOrDefault().
        /// </summary>
        internal bool? SearchFolder
        {
            get
            {
                return _propertyHelper.GetNullableBoolValue(PropertySearchFolder);
            }
            set
            {
                _propertyHelper.SetBoolValue(PropertySearchFolder, value.GetValueOrDefault());
            }
        }

        internal string SearchString
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySearchString);
            }
            set
            {
                _propertyHelper.SetStringValue(PropertySearchString, value);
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

        #endregion

        #region Contructors

        /// <summary>
        /// Each wrapper gets its own new instance of the class from the connection, including every
        /// one built by the mapping method.
        /// </summary>
        internal ObjectContainerNode(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var result = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(result);
        }

        #endregion

        #region Methdos

        /// <summary>
        /// Put and Get add nothing of their own: each forwards to the helper method of the same
        /// name for the wrapped instance.
        /// </summary>
        internal void Put()
        {
            _propertyHelper.Put();
        }

        internal void Get()
        {
            _propertyHelper.Get();
        }

        #region Mapping methods

        /// <summary>
        /// Reads each value from result through a temporary helper and assigns it through this
        /// class's setters on a new wrapper, so the copy lives in a newly created instance, not in
        /// result. Nullable values lose their null on the way: a result with no
        /// ParentContainerNodeId gives a copy holding 0, and a missing SearchFolder gives false.
        /// Only this object's connection is used, not its values.
        /// </summary>
        internal ObjectContainerNode MapIResultToObjectContainerNode(IResultObject result)
        {
            var helper = new CimPropertyHelper(result);
            var containerNode = new ObjectContainerNode(_wqlConnection)
            {
                ContainerNodeId = helper.GetNullableUintValue(PropertyContainerNodeId),
                FolderFlags = helper.GetNullableUintValue(PropertyFolderFlags),
                FolderGuid = helper.GetStringValue(PropertyFolderGuid),
                Name = helper.GetStringValue(PropertyName),
                ObjectType = (ObjectContainerType)helper.GetIntValue(PropretyObjectType),
                ParentContainerNodeId = helper.GetNullableUintValue(PropertyParentContainerNodeId),
                SearchFolder = helper.GetNullableBoolValue(PropertySearchFolder),
                SearchString = helper.GetStringValue(PropertySearchString),
                SourceSite = helper.GetStringValue(PropertySourceSite)
            };
            return containerNode;
        }

        #endregion
        #endregion
    }
}
