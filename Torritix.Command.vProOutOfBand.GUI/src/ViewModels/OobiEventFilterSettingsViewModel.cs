/*
 * Backs a filter window: it reads the senders and message IDs of stored events from the
 * indications API, preselects the filter passed in, and reports through CanSave whether that
 * filter can be applied. LoadEventFilterSettingsData has to run before the window is shown,
 * because both lists start empty. CanSave is computed rather than stored, so every setter that
 * affects it raises its change as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The event filter window: show all events, or only those of one client, of one message ID, or
    /// of both. The choices are those the stored events hold.
    /// </summary>
    public class OobiEventFilterSettingsViewModel : ViewModel
    {
        private EventFilterTypes _filterType;
        private List<OobiEventClientObject> _clientList = new List<OobiEventClientObject>();
        private List<OobiEventMessageIdObject> _messageIdList = new List<OobiEventMessageIdObject>();
        private OobiEventClientObject _selectedClientItem;
        private OobiEventMessageIdObject _selectedMessageIdItem;

        /// <summary>
        /// Fills the window: the senders and message IDs of the stored events, with the filter in
        /// force selected.
        /// </summary>
        public void LoadEventFilterSettingsData(EventFilterTypes filterType, string client, string messageId)
        {
            try
            {
                // A null result from the API becomes an empty list. If either call throws, the
                // error is reported and any list not yet replaced keeps its previous contents.
                ClientList = (MainViewModel.IndicationsApi.GetEventSenders() ?? new List<string>())
                    .Select(sender => new OobiEventClientObject(sender)).ToList();
                MessageIdList = (MainViewModel.IndicationsApi.GetMessageIds() ?? new List<string>())
                    .Select(id => new OobiEventMessageIdObject(id)).ToList();
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OEFSVM01", ApplicationErrorType.Error, true);
            }

            // Items are matched by exact, case-sensitive text. A client or message ID no longer
            // among the stored events leaves the selection null, so a filter that needs it cannot
            // be saved.
            SelectedClientItem = ClientList.FirstOrDefault(item => item.ClientName == client);
            SelectedMessageIdItem = MessageIdList.FirstOrDefault(item => item.MessageId == messageId);
            // Set last so that the CanSave it raises is computed with both selections already in
            // place.
            FilterType = filterType;
        }

        public EventFilterTypes FilterType
        {
            get { return _filterType; }
            set
            {
                _filterType = value;
                RaisePropertyChanged(() => FilterType);
                RaisePropertyChanged(() => CanSave);
            }
        }

        public List<OobiEventClientObject> ClientList
        {
            get { return _clientList; }
            private set
            {
                _clientList = value;
                RaisePropertyChanged(() => ClientList);
            }
        }

        public List<OobiEventMessageIdObject> MessageIdList
        {
            get { return _messageIdList; }
            private set
            {
                _messageIdList = value;
                RaisePropertyChanged(() => MessageIdList);
            }
        }

        public OobiEventClientObject SelectedClientItem
        {
            get { return _selectedClientItem; }
            set
            {
                _selectedClientItem = value;
                RaisePropertyChanged(() => SelectedClientItem);
                RaisePropertyChanged(() => CanSave);
            }
        }

        public OobiEventMessageIdObject SelectedMessageIdItem
        {
            get { return _selectedMessageIdItem; }
            set
            {
                _selectedMessageIdItem = value;
                RaisePropertyChanged(() => SelectedMessageIdItem);
                RaisePropertyChanged(() => CanSave);
            }
        }

        /// <summary>True when the chosen filter has what it filters by.</summary>
        public bool CanSave
        {
            get
            {
                // For example, ClientAndMessageId with a client chosen but no message ID gives
                // false. Any filter type not listed here needs no selection and gives true.
                switch (FilterType)
                {
                    case EventFilterTypes.Client: return SelectedClientItem != null;
                    case EventFilterTypes.MessageId: return SelectedMessageIdItem != null;
                    case EventFilterTypes.ClientAndMessageId: return SelectedClientItem != null && SelectedMessageIdItem != null;
                    default: return true;
                }
            }
        }
    }
}
