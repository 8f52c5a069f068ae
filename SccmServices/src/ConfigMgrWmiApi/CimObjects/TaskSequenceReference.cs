/*
 * Wraps a new SMS_TaskSequence_Reference instance created through the connection and exposes its
 * Package and Program values, which are read from and written to that instance through a
 * CimPropertyHelper on every access, with no local copy. Put and Get forward to the same helper.
 */
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class TaskSequenceReference
    {
        #region Constants

        private const string ClassName = "SMS_TaskSequence_Reference";

        #region Properties

        private const string PropertyPackage = "Package";

        #endregion Properties

        private const string PropertyProgram = "Program";

        #endregion Constants

        #region Fields

        private readonly CimPropertyHelper _propertyHelper;

        #endregion Fields

        #region Properties

        /// <summary>
        /// No caching: each get asks the helper and each set writes to it.
        /// </summary>
        internal string Package
        {
            get { return _propertyHelper.GetStringValue(PropertyPackage); }
            set { _propertyHelper.SetStringValue(PropertyPackage, value); }
        }

        internal string Program
        {
            get { return _propertyHelper.GetStringValue(PropertyProgram); }
            set { _propertyHelper.SetStringValue(PropertyProgram, value); }
        }

        #endregion Properties

//References
        private readonly WqlConnectionManager _wqlConnection;

        #region Constructors

        /// <summary>
        /// Creates the instance that Package and Program read and write, so it must run before
        /// either is used.
        /// </summary>
        internal TaskSequenceReference(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var wmiObject = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }

        #endregion Constructors

/// <summary>
///     Put_
/// </summary>
        internal void Put()
        {
            // Forwards to the helper that holds the instance created in the constructor.
            _propertyHelper.Put();
        }

        internal void Get()
        {
            // Forwards to the same helper as Put.
            _propertyHelper.Get();
        }
    }
}
