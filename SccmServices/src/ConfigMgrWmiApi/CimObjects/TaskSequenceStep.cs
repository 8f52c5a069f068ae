/*
 * Wraps a new SMS_TaskSequence_Step instance created through the connection in the constructor; it
 * exposes no properties, and Put and Get forward to the CimPropertyHelper holding that instance.
 */
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class TaskSequenceStep
    {
        #region Constants

        private const string ClassName = "SMS_TaskSequence_Step";

        #endregion Constants

        #region Fields

        private readonly CimPropertyHelper _propertyHelper;

        #endregion Fields

//References
        private readonly WqlConnectionManager _wqlConnection;

        #region Constructors

        /// <summary>
        /// Creates the instance of ClassName and wraps it for Put and Get.
        /// </summary>
        internal TaskSequenceStep(WqlConnectionManager connection)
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
            // Forwards to the wrapped instance's helper.
            _propertyHelper.Put();
        }

        internal void Get()
        {
            _propertyHelper.Get();
        }
    }
}
