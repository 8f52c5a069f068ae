/*
 * Abstract base whose only constructor creates an SMS_TaskSequence_Operand instance through the
 * connection and wraps it in a CimPropertyHelper, so every derived class must pass a connection to
 * it.
 */
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmServices.ConfigMgrWmiApi.CimObjects
{
    internal abstract class TaskSequenceConditionOperand
    {
        #region Constants

        private const string ClassName = "SMS_TaskSequence_Operand";

        #endregion Constants

        #region Fields

        private readonly CimPropertyHelper _propertyHelper;

        #endregion Fields

//References
        private readonly WqlConnectionManager _wqlConnection;

        #region Constructors

        internal TaskSequenceConditionOperand(WqlConnectionManager connection)
        {
            _wqlConnection = connection;
            var wmiObject = _wqlConnection.CreateInstance(ClassName);
            _propertyHelper = new CimPropertyHelper(wmiObject);
        }

        #endregion Constructors
    }
}
