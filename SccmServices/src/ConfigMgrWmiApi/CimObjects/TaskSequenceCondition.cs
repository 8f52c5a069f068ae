/*
 * Wraps a new SMS_TaskSequence_Condition instance created through the connection in the
 * constructor; Put and Get forward to the CimPropertyHelper that holds that instance.
 */
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal class TaskSequenceCondition
    {
        #region Constants

        private const string ClassName = "SMS_TaskSequence_Condition";

        #region Properties

        private const string PropertyOperands = "Operands";

        #endregion Properties

        #endregion Constants

        #region Fields

        private readonly CimPropertyHelper _propertyHelper;

        #region Properties

        internal TaskSequenceConditionOperand[] Operands;

        #endregion Properties

        #endregion Fields

//References
        private readonly WqlConnectionManager _wqlConnection;

        #region Constructors

        /// <summary>
        /// Creates the instance of ClassName through the connection and wraps it; Put and Get act
        /// only on this instance.
        /// </summary>
        internal TaskSequenceCondition(WqlConnectionManager connection)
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
