/*
 * Presents one SMS_ObjectContentInfo WMI instance as typed values that callers can only read:
 * counts, sizes, dates and identifiers. Every property reads through a CimPropertyHelper around an
 * instance the constructor creates on the connection. The setters are private, so the only code
 * here that fills them is MapToObjectContainerItem, which copies a query result into a new wrapper
 * through an object initializer. The class has no Put or Get, so nothing here writes values back
 * through the connection or reloads them.
 */
using System;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using ServiceContracts.Sccm;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class ObjectContentInfo
    {
        #region Constant variables

        /// <summary>
        /// Class name the constructor instantiates; each wrapper, including every mapped copy, gets
        /// its own new instance of it.
        /// </summary>
        private const string ClassName = "SMS_ObjectContentInfo";

        /// <summary>
        /// Property names shared by the getters, the private setters and the mapping method.
        /// </summary>
        private const string PropertyDateCreated = "DateCreated";
        private const string PropertyDescription = "Description";
        private const string PropertyFeatureType = "FeatureType";
        private const string PropertyLastUpdateDate = "LastUpdateDate";
        private const string PropertyNumberErrors = "NumberErrors";
        private const string PropertyNumberInProgress = "NumberInProgress";
        private const string PropertyNumberSuccess = "NumberSuccess";
        private const string PropertyNumberUnknown = "NumberUnknown";
        private const string PropertyObjectId = "ObjectID";
        private const string PropertyObjectType = "ObjectType";
        private const string PropertyObjectTypeId = "ObjectTypeID";
        private const string PropertyPackageId = "PackageID";
        private const string PropertySoftwareName = "SoftwareName";
        private const string PropertySourceSite = "SourceSite";
        private const string PropertySourceSize = "SourceSize";
        private const string PropertySourceVersion = "SourceVersion";
        private const string PropertyTargeted = "Targeted";
        #endregion

        #region Private variables

        /// <summary>
        /// Held only so the mapping method can build its copy on the same connection.
        /// </summary>
        private readonly WqlConnectionManager _wqlConnection;
        /// <summary>
        /// Wraps the instance that the properties read live, rather than reading from fields.
        /// </summary>
        private readonly CimPropertyHelper _propertyHelper;

        #endregion

        #region Properties

        /// <summary>
        /// Non-nullable, and this getter adds no fallback of its own: whatever GetDateTimeValue
        /// returns for an absent value is passed straight on; LastUpdateDate works the same way.
        /// </summary>
        internal DateTime DateCreated
        {
            get
            {
                return _propertyHelper.GetDateTimeValue(PropertyDateCreated);
            }
            // Private setters stop callers from changing values, while the object initializer in
            // MapToObjectContainerItem can still use them because it runs inside the class.
            private set
            {
                _propertyHelper.SetDateTimeValue(PropertyDateCreated, value);
            }
        }

        internal string Description
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyDescription);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertyDescription, value);
            }
        }

        internal uint FeatureType
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyFeatureType);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyFeatureType, value);
            }
        }

        internal DateTime LastUpdateDate
        {
            get
            {
                return _propertyHelper.GetDateTimeValue(PropertyLastUpdateDate);
            }
            private set
            {
                _propertyHelper.SetDateTimeValue(PropertyLastUpdateDate, value);
            }
        }

        /// <summary>
        /// NumberErrors, NumberInProgress, NumberSuccess and NumberUnknown are four separate uint
        /// values, each read on its own; nothing here totals them or checks them against Targeted.
        /// </summary>
        internal uint NumberErrors
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyNumberErrors);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyNumberErrors, value);
            }
        }

        internal uint NumberInProgress
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyNumberInProgress);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyNumberInProgress, value);
            }
        }

        internal uint NumberSuccess
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyNumberSuccess);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyNumberSuccess, value);
            }
        }

        internal uint NumberUnknown
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyNumberUnknown);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyNumberUnknown, value);
            }
        }

        internal string ObjectId
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyObjectId);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertyObjectId, value);
            }
        }

        /// <summary>
        /// ObjectType is cast to PackageType and ObjectTypeId to ObjectContainerType; both are
        /// stored as int, and an int with no matching member casts without error and keeps its raw
        /// value.
        /// </summary>
        internal PackageType ObjectType
        {
            get
            {
                return (PackageType)_propertyHelper.GetIntValue(PropertyObjectType);
            }
            private set
            {
                _propertyHelper.SetIntValue(PropertyObjectType, (int)value);
            }
        }

        internal ObjectContainerType ObjectTypeId
        {
            get
            {
                return (ObjectContainerType)_propertyHelper.GetIntValue(PropertyObjectTypeId);
            }
            private set
            {
                _propertyHelper.SetIntValue(PropertyObjectTypeId, (int)value);
            }
        }

        internal string PackageId
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertyPackageId);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertyPackageId, value);
            }
        }

        internal string SoftwareName
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySoftwareName);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertySoftwareName, value);
            }
        }

        internal string SourceSite
        {
            get
            {
                return _propertyHelper.GetStringValue(PropertySourceSite);
            }
            private set
            {
                _propertyHelper.SetStringValue(PropertySourceSite, value);
            }
        }

        /// <summary>
        /// SourceSize, SourceVersion and Targeted are plain uint with no nullable form, so an
        /// absent value surfaces as whatever GetUintValue returns for it.
        /// </summary>
        internal uint SourceSize
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertySourceSize);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertySourceSize, value);
            }
        }

        internal uint SourceVersion
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertySourceVersion);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertySourceVersion, value);
            }
        }

        internal uint Targeted
        {
            get
            {
                return _propertyHelper.GetUintValue(PropertyTargeted);
            }
            private set
            {
                _propertyHelper.SetUintValue(PropertyTargeted, value);
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Because every setter is private, an instance built here directly cannot be filled from
        /// outside; MapToObjectContainerItem is the path that populates one.
        /// </summary>
        internal ObjectContentInfo(WqlConnectionManager connection)

        {
            _wqlConnection = connection;
            var result = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(result);
        }

        #endregion

        #region Mapping methods

        /// <summary>
        /// Builds a filled copy: reads every value from result through a temporary helper and
        /// writes it through the private setters into a new wrapper on this object's connection, so
        /// the returned object does not refer to result. ObjectType and ObjectTypeId are read with
        /// GetUintValue and cast to their enums, while their getters use GetIntValue; a uint 2
        /// casts to the member with value 2, which the setter then stores as int 2.
        /// </summary>
        internal ObjectContentInfo MapToObjectContainerItem(IResultObject result)
        {
            var helper = new CimPropertyHelper(result);
            ObjectContentInfo containerItem = new ObjectContentInfo(_wqlConnection)
            {

                DateCreated = helper.GetDateTimeValue(PropertyDateCreated),
                Description = helper.GetStringValue(PropertyDescription),
                FeatureType = helper .GetUintValue(PropertyFeatureType),
                LastUpdateDate = helper.GetDateTimeValue(PropertyLastUpdateDate),
                NumberErrors = helper.GetUintValue(PropertyNumberErrors),
                NumberInProgress = helper.GetUintValue(PropertyNumberInProgress),
                NumberSuccess = helper.GetUintValue(PropertyNumberSuccess),
                NumberUnknown = helper.GetUintValue(PropertyNumberUnknown),
                ObjectId = helper.GetStringValue(PropertyObjectId),
                ObjectType = (PackageType)helper.GetUintValue(PropertyObjectType),
                ObjectTypeId = (ObjectContainerType)helper.GetUintValue(PropertyObjectTypeId),
                PackageId = helper.GetStringValue(PropertyPackageId),
                SoftwareName = helper.GetStringValue(PropertySoftwareName),
                SourceSite = helper.GetStringValue(PropertySourceSite),
                SourceSize = helper.GetUintValue(PropertySourceSize),
                SourceVersion = helper.GetUintValue(PropertySourceVersion),
                Targeted = helper.GetUintValue(PropertyTargeted)
            };

            return containerItem;
        }

        

        #endregion
    }
}
