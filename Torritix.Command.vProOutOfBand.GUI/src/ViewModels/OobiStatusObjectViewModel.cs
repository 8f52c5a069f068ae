using System;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// One row of the subscription status list: where one client's subscribe or unsubscribe for one
    /// filter of a subscription stands.
    /// </summary>
    public class OobiStatusObjectViewModel : ViewModel
    {
        private readonly StatusObject _statusObject;

        public OobiStatusObjectViewModel(StatusObject statusObject)
        {
            _statusObject = statusObject;
        }

        public string SubscriptionName => _statusObject.SubscriptionName;

        public string Client => _statusObject.ClientName;

        public string FilterName => _statusObject.FilterName;

        public OperationTypes Operation => _statusObject.Operation;

        public OperationModifiers OperationModifier => _statusObject.OperationModifier;

        public StatusTypes Status => _statusObject.Status;

        public int DaysRetried => _statusObject.DaysRetried;

        public int RetriesToday => _statusObject.RetriesToday;

        public DateTime TimeStamp => _statusObject.TimeStamp;

        /// <summary>
        /// Asks the indications service to stop the subscription's pending operation.
        /// </summary>
        public bool SendStopSubscriptionCmdToAPI()
        {
            bool success = false;
            try
            {
                success = MainViewModel.IndicationsApi.SetSubscriptionModifier(SubscriptionName, OperationModifiers.StopSubscribe);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OSOVM01", ApplicationErrorType.Error, true);
            }
            return success;
        }
    }
}
