/*
 * Wraps a new SMS_TaskSequence instance created through the connection in the constructor; Put and
 * Get forward to the CimPropertyHelper that holds that instance.
 */
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class TaskSequence
    {
        #region Constants

        private const string ClassName = "SMS_TaskSequence";

        #region Properties

        private const string PropertySchemaVersion = "SchemaVersion";

        #endregion Properties

        #endregion Constants

        #region Fields

        private readonly CimPropertyHelper _propertyHelper;

        #region Properties

        internal string SchemaVersion;

        #endregion Properties

        #endregion Fields

        private const string PeropertySteps = "Steps";

//References
        private readonly WqlConnectionManager _wqlConnection;

        #region Constructors

        /// <summary>
        /// Creates the instance of ClassName through the connection and wraps it; Put and Get act
        /// only on this instance.
        /// </summary>
        internal TaskSequence(WqlConnectionManager connection)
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
            // Forwards to the helper, which owns the wrapped instance.
            _propertyHelper.Put();
        }

        internal void Get()
        {
            // Forwards to the same helper as Put.
            _propertyHelper.Get();
        }
    }
}
