using System;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// One row of the events list: an event an Intel AMT client sent, and whether it is checked (for
    /// the block list and the export).
    /// </summary>
    public class OobiEventObjectViewModel : ViewModel
    {
        private readonly EventObject _eventObject;
        private bool _isChecked;

        public OobiEventObjectViewModel(EventObject eventObject)
        {
            _eventObject = eventObject;
        }

        public DateTime TimeStamp => _eventObject.TimeStamp;

        public string Sender => _eventObject.Sender;

        public string MessageId => _eventObject.MessageId;

        public string Description => _eventObject.Description ?? string.Empty;

        public EventSeverityTypes Severity => _eventObject.Severity;

        public EventAlertTypes AlertType => _eventObject.AlertType;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }
    }
}
