using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Indications.API;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Microsoft.Win32;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Class to handle Indications Events MVVM pattern operations
    /// </summary>
    public class OobiEventsViewModel : ViewModel
    {
        #region Class members

        private bool _isBlocklistEmpty;  // flag to enable/disable UI buttons; updated asynchronously

        /// <summary>
        /// Recreated at the start of each Add To Blocklist action, so a message ID is sent to
        /// Indications at most once per action even when several checked events share it.
        /// </summary>
        private List<string> _messageIdsAddedToBlocklistList;   //  list of Message IDs that were added to the blocklist during an Add To BlockList UI action

        private OobiEventFilterSettingsViewModel _eventFilterSettingsData;  // data for the Event Filter Settings Window (EFS); set the selected items in the EFS window's item controls via data binding 

        private ObservableCollection<OobiEventObjectViewModel> _eventsList;  // collection for items in the events list; must be observable for data bindings to work

        private int _eventCount;    //  property's private field, UI: MainView.OobiEventCount

        private OobiEventObjectViewModel _selectedItem; // property's private field, UI: MainView.EventsListView

        private bool _isUpdating;   //  property's private field;  true if we are currently refreshing data async; modifies the UI 

        private EventFilterTypes _filterType;  //  property's private field;  set by the EFS dialog, when 'OK' is pressed

        private string _filterClient;  // property's private field; set by the EFS dialog, when 'OK' is pressed

        private string _filterMessageId;  // property's private field; set by the EFS dialog, when 'OK' is pressed

        private bool _isPrimaryCheckboxChecked; // property's private field, UI: OobiEventObjectTemplate.tPrimaryCheckBox

        /// <summary>
        /// Recorded at load time so Add To Blocklist and Export can tell whether the stored list
        /// order matches what the grid shows; it is set again on every load, before the query runs.
        /// </summary>
        private QuerySortingOptions _eventsListSortDirection = QuerySortingOptions.Descending;  // the order in which Indications returned the events

        #region ICommand private members

        private DelegateCommand _filterSettingsCmd;  // see FilterSettingsCommand property

        private DelegateCommand<Torritix_Window> _saveFilterSettingsCmd;    // see SaveFilterSettingsCommand property

        private DelegateCommand<Torritix_Window> _cancelCmd;    // see CancelCommand property

        private DelegateCommand _manageBlocklistCmd;    // see ManageBlocklistCommand property

        private DelegateCommand<Torritix_ListView> _AddToBlockListCmd;  // see AddToBlockListCommand property

        private DelegateCommand<Torritix_ListView> _exportCmd;    // see ExportCommand property

        #endregion

        #region Export private members

        private const string EVENTS_EXPORT_DEFAULT_FILENAME_FORMAT = "DormeRo_Events_{0:yyyy_MM_dd}"; // filename is a minimum of {8} alphanumeric characters, the '_' character, and the file extension

        private const string EVENTS_EXPORT_DEFAULT_FILE_EXTENSION = ".csv";

        private const string CSV_FILE_HEADER = "Date,Client,Message ID,Description,Severity,Alert Type"; // for export to CSV

        private const string UNKNOWN_VALUE_FORMAT = "Unknown ({0})";

        #endregion

        #endregion        // Class members

        #region Constructor

        /// <summary>
        /// Extends the constructor adding support for datatbinding; load the data
        /// </summary>
        public OobiEventsViewModel()
        {
            _eventFilterSettingsData = new OobiEventFilterSettingsViewModel();

            _isBlocklistEmpty = IsBlocklistEmpty();
        }

        #endregion // Constructor

        #region Data Binding Support

        public OobiEventFilterSettingsViewModel EventFilterSettingsData
        {
            get => _eventFilterSettingsData;
            private set
            {
                _eventFilterSettingsData = value;

                RaisePropertyChanged(() => EventFilterSettingsData);
            }
        }

        public ObservableCollection<OobiEventObjectViewModel> EventsList
        {
            get
            {
                // The first read of EventsList starts a background refresh and returns null at
                // once; the list shows up only when the refresh finishes and raises all properties
                // changed.
                if (_eventsList == null)
                {
                    DoRefresh();       // Get the data for the first item on the page; a Refresh button is visible on the page to user initiated additional refreshes
                }

                return _eventsList;
            }
            private set
            {
                _eventsList = value;

                RaisePropertyChanged(() => EventsList);
            }
        }

        public int EventCount
        {
            get => _eventCount;
            set
            {
                _eventCount = value;

                RaisePropertyChanged(() => EventCount);
            }
        }

        public OobiEventObjectViewModel SelectedItem
        {
            get => _selectedItem;
            // Selecting a row also checks it, and clearing the selection unchecks the previously
            // selected row; checking or unchecking rows never changes the selection.
            set
            {
                if (value != null)
                {
                    if (value.IsChecked == false)
                    {
                        value.IsChecked = true;
                    }
                }
                else
                {
                    if (_selectedItem != null && _selectedItem.IsChecked == true)
                    {
                        _selectedItem.IsChecked = false;
                    }
                }

                _selectedItem = value;

                RaisePropertyChanged(() => SelectedItem);
            }
        }

        #region Support Sorting in the grid control: http://www.wpf-tutorial.com/listview-and-gridview/sorting-items-in-a-gridview/; DataGridView supports sorting natively, but is not available in the Framework version required by this solution

        private string _sortColumn = "TimeStamp";

        public string SortColumn
        {
            get => _sortColumn;
            set
            {
                _sortColumn = value;

                RaisePropertyChanged(() => SortColumn);
            }
        }

        private ListSortDirection _sortDirection = ListSortDirection.Descending;

        public ListSortDirection SortDirection
        {
            get => _sortDirection;
            set
            {
                _sortDirection = value;

                RaisePropertyChanged(() => SortDirection);
            }
        }

        #endregion // Support Sorting in the grid control

        private DateTime _lastUpdated = DateTime.Now;

        public DateTime LastUpdated
        {
            get => _lastUpdated;
            private set
            {
                _lastUpdated = value;

                RaisePropertyChanged(() => LastUpdated);
            }
        }

        public bool IsUpdating
        {
            get => _isUpdating;
            private set
            {
                _isUpdating = value;

                RaisePropertyChanged(() => IsUpdating);
            }
        }

        public EventFilterTypes FilterType
        {
            get => _filterType;
            set
            {
                _filterType = value;

                RaisePropertyChanged(() => FilterType);
            }
        }

        public string FilterClient
        {
            get => _filterClient;
            private set
            {
                _filterClient = value;

                RaisePropertyChanged(() => FilterClient);
            }
        }

        public string FilterMessageId
        {
            get => _filterMessageId;
            private set
            {
                _filterMessageId = value;

                RaisePropertyChanged(() => FilterMessageId);
            }
        }

        public bool IsPrimaryCheckboxChecked
        {
            get => _isPrimaryCheckboxChecked;
            set
            {
                // Setting this property, whether from the UI or from code, overwrites the
                // IsChecked state of every loaded row, so any per-row checks made earlier are
                // lost.
                _isPrimaryCheckboxChecked = value;

                RaisePropertyChanged(() => IsPrimaryCheckboxChecked);

                UpdateIsCheckedStates();
            }
        }

        #endregion // Data Binding Support

        #region ICommand Support

        /// <summary>
        /// Receive messages from Indications
        /// </summary>
        private void LoadEventData()
        {
            // Runs on a worker thread. It writes the backing fields rather than the properties so
            // that no change notifications are raised off the UI thread; DoRefreshComplete then
            // raises them all on the dispatcher.
            try
            {
                // Falls back to Descending unless the grid is Ascending, so the query order always
                // mirrors SortDirection at the moment of the load.
                _eventsListSortDirection = QuerySortingOptions.Descending;

                if (_sortDirection == ListSortDirection.Ascending)
                {
                    _eventsListSortDirection = QuerySortingOptions.Ascending;
                }

                List<EventObject> eventsList = MainViewModel.IndicationsApi.GetEvents(_filterMessageId, _filterClient, _eventsListSortDirection);

                ObservableCollection<OobiEventObjectViewModel> tempEventsList = new ObservableCollection<OobiEventObjectViewModel>();

                if (eventsList != null && eventsList.Count > 0)
                {
                    foreach (EventObject eventObject in eventsList)
                    {
                        if (eventObject != null)
                        {
                            OobiEventObjectViewModel viewModel = new OobiEventObjectViewModel(eventObject);

                            tempEventsList.Add(viewModel);
                        }
                    }
                }

                // The new list is built fully before it replaces the field, so readers always see
                // either the old list or the complete new one. If an error occurs, the previous
                // list and count stay in place.
                _eventsList = tempEventsList;
                // The count comes from a separate call to Indications, so it may differ from the
                // number of loaded rows; it drives CanDoFilterSettings.
                _eventCount = GetEventCount();
                // The field is reset directly, without UpdateIsCheckedStates, because the newly
                // built rows have not been checked yet.
                _isPrimaryCheckboxChecked = false;
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OEVM01", ApplicationErrorType.Error, true);
            }
        }

        private int GetEventCount()
        {
            int result = 0;
            try
            {
                result = MainViewModel.IndicationsApi.GetEventCount();
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OEVM02", ApplicationErrorType.Error, true);
            }
            return result;
        }

        /// <summary>
        /// Clears/Sets all the event objects' IsChecked property based on the state of the dashboard 'Select All' checkbox
        /// </summary>
        private void UpdateIsCheckedStates()
        {
            if (_eventsList == null || _eventsList.Count == 0)
            {
                return;
            }

            foreach (OobiEventObjectViewModel item in _eventsList)
            {
                item.IsChecked = _isPrimaryCheckboxChecked;
            }
        }

        /// <summary>
        /// Determines if the blocklist is empty; if so, it is disabled in the UI
        /// </summary>
        /// <returns>
        /// true - no entries; false - some entries
        /// </returns>
        private bool IsBlocklistEmpty()
        {
            // Defaults to empty, so if the Indications call fails the Manage Blocklist button is
            // disabled instead of enabled.
            bool result = true;
            try
            {
                List<BlockListObject> blocklist = null;

                blocklist = MainViewModel.IndicationsApi.GetBlockListEntries();

                if (blocklist != null && blocklist.Count > 0)
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OEVM03", ApplicationErrorType.Error, true);
            }
            return result;
        }

        /// <summary>
        /// Identifies whether all events in the list are selected (checked); used to warn the user if they check all then the click Add To Blocklist
        /// </summary>
        /// <returns>
        /// true if all items in the list are checked; otherwise false
        /// </returns>
        private bool AreAllEventsSelected()
        {
            // An empty list counts as all selected. DoAddToBlockList never reaches this method
            // with an empty list because it returns first, and null rows are ignored.
            bool result = true;

            foreach (OobiEventObjectViewModel item in _eventsList)
            {
                if (item != null && item.IsChecked == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        #region Filter Settings Command Support; calls EFS dialog window

        /// <summary>
        /// Backs the UI, 'Filter Settings' button, to call settings win
        ///  UI: OobiEventsView.xaml
        /// </summary>
        public ICommand FilterSettingsCommand
        {
            get
            {
                if (_filterSettingsCmd == null)
                {
                    _filterSettingsCmd = new DelegateCommand(
                                                       () => DoFilterSettings(),
                                                       () => CanDoFilterSettings(),
                                                       false
                                                     );
                }

                return _filterSettingsCmd;
            }
        }

        /// <summary>
        /// Open the Event Filter Settings window
        /// </summary>
        private void DoFilterSettings()
        {
            // Fills the dialog's view model from the filter currently applied so the dialog opens
            // with those choices; edits are applied only through SaveFilterSettingsCommand.
            _eventFilterSettingsData.LoadEventFilterSettingsData(_filterType, _filterClient, _filterMessageId);

            LaunchEventFilterSettingsWindow();
        }

        private void LaunchEventFilterSettingsWindow()
        {
            // If the main window is not a Torritix_Window, the dialog is not shown at all.
            Torritix_Window mainWin = Application.Current.MainWindow as Torritix_Window;  // set the main window so we can provide shade

            if (mainWin == null)
            {
                return;
            }

            OobiEventFilterSettingsMainView window = new OobiEventFilterSettingsMainView();

            mainWin.ShadeDown();

            window.ShowDialog(mainWin);

            mainWin.ShadeUp();
        }

        private bool CanDoFilterSettings()
        {
            // Relies on the total count from the last load; while it is zero, or before the first
            // load finishes, filtering is disabled.
            return _eventCount > 0;
        }

        #endregion // Filter Settings Command Support

        #region Save Filter Settings (EFS) Command Support: provide the new to the events view model

        /// <summary>
        /// Handler for 'Ok' button in Event Filter Settings Window
        ///  UI: OobiEventFilterSettingsView.xaml
        /// </summary>
        public ICommand SaveFilterSettingsCommand
        {
            get
            {
                if (_saveFilterSettingsCmd == null)
                {
                    _saveFilterSettingsCmd = new DelegateCommand<Torritix_Window>(
                                                       p => DoSaveFilterSettings(p),
                                                       p => CanSaveFilterSettings(p),
                                                       false
                                                     );
                }

                return _saveFilterSettingsCmd;
            }
        }

        /// <summary>
        /// Called when the Event Filter Settings window's Ok button is pressed
        /// </summary>
        /// <param name="dialog"></param>
        private void DoSaveFilterSettings(Torritix_Window dialog)  // must have an argument to match the : Action' Delegate
        {
            // Every path leaves FilterType, FilterClient and FilterMessageId consistent with each
            // other. When a required selection is missing or the type is unknown, the filter falls
            // back to None, and the fallback is logged.
            switch (_eventFilterSettingsData.FilterType)
            {
                case EventFilterTypes.None:
                    ClearFilterSettings();
                    break;
                case EventFilterTypes.Client:
                    if (_eventFilterSettingsData.SelectedClientItem == null)
                    {
                        ClearFilterSettings();  // back to default
                        Log.Write(LogLevelEnum.ERROR, "GUI-OEVM04", "Warning: The Event Filter Settings dialog window returned with a null value for the selected client; setting the event filter method to 'None.'");
                        break;
                    }

                    FilterType = EventFilterTypes.Client;
                    FilterClient = _eventFilterSettingsData.SelectedClientItem.ClientName;
                    FilterMessageId = null;
                    break;
                case EventFilterTypes.MessageId:
                    if (_eventFilterSettingsData.SelectedMessageIdItem == null)
                    {
                        ClearFilterSettings();  // back to default
                        Log.Write(LogLevelEnum.ERROR, "GUI-OEVM05", "Warning: The Event Filter Settings dialog window returned with a null value for the selected message ID; setting the event filter method to 'None.'");
                        break;
                    }

                    FilterType = EventFilterTypes.MessageId;
                    FilterClient = null;
                    FilterMessageId = _eventFilterSettingsData.SelectedMessageIdItem.MessageId;
                    break;
                case EventFilterTypes.ClientAndMessageId:
                    if (_eventFilterSettingsData.SelectedClientItem == null)
                    {
                        ClearFilterSettings();  // back to default
                        Log.Write(LogLevelEnum.ERROR, "GUI-OEVM06", "Warning: The Event Filter Settings dialog window returned with a null value for the selected client; setting the event filter method to 'None.'");
                        break;
                    }
                    if (_eventFilterSettingsData.SelectedMessageIdItem == null)
                    {
                        ClearFilterSettings();
                        Log.Write(LogLevelEnum.ERROR, "GUI-OEVM07", "Warning: The Event Filter Settings dialog window returned with a null value for the selected message ID; setting the event filter method to 'None.'");
                        break;
                    }

                    FilterType = EventFilterTypes.ClientAndMessageId;
                    FilterClient = _eventFilterSettingsData.SelectedClientItem.ClientName;
                    FilterMessageId = _eventFilterSettingsData.SelectedMessageIdItem.MessageId;

                    break;
                default:
                    ClearFilterSettings();  // back to default
                    Log.Write(LogLevelEnum.ERROR, "GUI-OEVM08", "Warning: The Event Filter Settings dialog window returned with an unknown value ({0}) for the filter method; setting the event filter method to 'None.'", _eventFilterSettingsData.FilterType);
                    break;
            }

            // The refresh starts before the dialog closes and reads the filter fields on the
            // worker thread, so the filter values must be set first. If a refresh is already
            // running, this call is ignored.
            DoRefresh();

            if (dialog != null)
            {
                // Trigger the close of the EFS Settings Dialog
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        private void ClearFilterSettings()
        {
            FilterType = EventFilterTypes.None;
            FilterClient = null;
            FilterMessageId = null;
        }

        private bool CanSaveFilterSettings(Torritix_Window dialog)
        {
            return _eventFilterSettingsData.CanSave;
        }

        #endregion // Save Filter Settings (EFS) Command Support

        #region Cancel Filter Settings Command Support: close the EFS Settings dialog

        /// <summary>
        /// Handler for 'Cancel' button in Event Filter Settings Window
        ///  UI: OobiEventFilterSettingsView.xaml
        /// </summary>
        public ICommand CancelFilterSettingsCommand
        {
            get
            {
                if (_cancelCmd == null)
                {
                    _cancelCmd = new DelegateCommand<Torritix_Window>(
                                                       p => DoCancelFilterSettings(p),
                                                       null,
                                                       false
                                                     );
                }

                return _cancelCmd;
            }
        }

        /// <summary>
        /// Called when the 'Event Filter Settings' window's 'Cancel' button is pressed
        /// </summary>
        /// <param name="dialog"></param>
        private void DoCancelFilterSettings(Torritix_Window dialog)
        {
            if (dialog != null)
            {
                // Trigger the close of the EFS Settings Dialog
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        #endregion // Cancel Filter Settings Command Support

        #region Manage Blocklist Command Support; call the OobiManageBlockListView dialog

        /// <summary>
        /// Backs the UI, 'Manage Blocklist' button
        ///  UI: OobiEventsView.xaml
        /// </summary>
        public ICommand ManageBlocklistCommand
        {
            get
            {
                if (_manageBlocklistCmd == null)
                {
                    _manageBlocklistCmd = new DelegateCommand(
                                                       () => DoManageBlocklist(),
                                                       () => CanManageBlocklist(),
                                                       false
                                                     );
                }

                return _manageBlocklistCmd;
            }
        }
        
        /// <summary>
        /// Open the Manage Blocklist window
        /// </summary>
        private void DoManageBlocklist()
        {
            MainViewModel.OobiManageBlocklist.LoadEventBlocklistData();

            OobiManageBlocklistView window = new OobiManageBlocklistView();

            window.ShowDialog();

            // The dialog is modal, so the state is checked again only after it closes; then
            // requery is forced so the button's CanExecute is evaluated again.
            _isBlocklistEmpty = IsBlocklistEmpty(); // in case list was cleared of items, update to disable, re-enable manage blocklist button as needed

            CommandManager.InvalidateRequerySuggested();
        }

        private bool CanManageBlocklist()
        {
            // Also disabled while a refresh is in progress.
            return _isBlocklistEmpty == false && IsUpdating == false;  // nothing to manage if the list is empty; sending data elsewhere
        }

        #endregion // Manage Blocklist Command Support

        #region Add to Blocklist Command Support

        /// <summary>
        ///  Backs the UI control needed to drive the module command: 'Add To Blocklist'
        /// </summary>
        public ICommand AddToBlockListCommand
        {
            get
            {
                if (_AddToBlockListCmd == null)
                {
                    _AddToBlockListCmd = new DelegateCommand<Torritix_ListView>(
                                                       p => DoAddToBlockList(p),
                                                       p => CanAddToBlockListAndCanExport(p),
                                                       false
                                                     );
                }

                return _AddToBlockListCmd;
            }
        }

        /// <summary>
        /// Add To Blocklist_Click implementation
        /// </summary>
        private void DoAddToBlockList(Torritix_ListView listView)
        {
            if(_eventsList == null || _eventsList.Count == 0)
            {
                return;
            }

            // Asks for confirmation only when there is no filter and every row is checked, meaning
            // the whole event list would be blocked. A filtered list with every row checked is
            // blocked without asking.
            if(_filterType == EventFilterTypes.None && AreAllEventsSelected())
            {
                if(ConfirmAddAllToBlocklistWithUser() == false)
                {
                    return; // abort
                }
            }

            _messageIdsAddedToBlocklistList = new List<string>();

            // Walks the rows newest first in both branches, assuming Descending results put the
            // newest first, so when several checked rows share a message ID the description sent
            // with the first add comes from the newest event.
            if ( _eventsListSortDirection == QuerySortingOptions.Ascending )
            {
                for ( int index = _eventsList.Count - 1; index >= 0; index-- )
                {
                    if ( _eventsList[ index ] != null && _eventsList[ index ].IsChecked == true )
                    {
                        AddItemToBlocklist( _eventsList[ index ] );
                    }
                }
            }
            else
            {
                for ( int index = 0; index < _eventsList.Count; index++ )
                {
                    if ( _eventsList[ index ] != null && _eventsList[ index ].IsChecked == true )
                    {
                        AddItemToBlocklist( _eventsList[ index ] );
                    }
                }
            }

            // reset the primary checkbox control
            IsPrimaryCheckboxChecked = false;

            // now that we have the list, reset the Manage Blocklist button as needed; when the user adds to a cleared list, enable the button
            _isBlocklistEmpty = IsBlocklistEmpty();

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Warns the user that all events are about to be added to the blocklist
        /// </summary>
        /// <returns>true if the user confirmed; otherwise false</returns>
        private bool ConfirmAddAllToBlocklistWithUser()
        {
            string title = (string)Application.Current.FindResource("localConfirm");
            string text = (string)Application.Current.FindResource("localAddToBlockListWarning");

            Size dialogSize = new Size();
            dialogSize.Width = 450;
            dialogSize.Height = 200;

            if (Torritix_MessageBox.Show(string.Empty, title, text, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.None, false, dialogSize) == MessageBoxResult.Yes)
            {
                return true;
            }

            return false;
        }

        private void AddItemToBlocklist(OobiEventObjectViewModel item)
        {
            if (item == null)
            {
                return;
            }

            try
            {
                // make sure we did not just add this ID to the blocklist
                if(_messageIdsAddedToBlocklistList.Contains(item.MessageId))
                {
                    return;
                }

                MainViewModel.IndicationsApi.AddToBlockList(item.MessageId, item.Description);
                // An ID is recorded only after AddToBlockList succeeds, so an ID that failed can
                // be tried again by a later row with the same ID.
                _messageIdsAddedToBlocklistList.Add(item.MessageId);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OEVM09", ApplicationErrorType.Error, true);
            }
        }

        private bool CanAddToBlockListAndCanExport(Torritix_ListView listView)
        {
            bool result = false;

            if(IsUpdating || listView == null)
            {
                return result;
            }

            // Assumes the bound ItemsSource is an ObservableCollection of event view models; any
            // other source type throws an InvalidCastException here. CanExecute is true only when
            // at least one row is checked.
            ObservableCollection<OobiEventObjectViewModel> listSource = (ObservableCollection<OobiEventObjectViewModel>)listView.ItemsSource;

            if (listSource != null && listSource.Count > 0)
            {
                foreach (OobiEventObjectViewModel item in listSource)
                {
                    if (item != null && item.IsChecked == true)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion // Add to Blocklist Command Support

        #region Export Command Support

        /// <summary>
        ///  Backs the UI control needed to drive the module command: 'Export'
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                if ( _exportCmd == null )
                {
                    _exportCmd = new DelegateCommand<Torritix_ListView>(
                                                       p => DoExport( p ),
                                                       p => CanAddToBlockListAndCanExport( p ),
                                                       false
                                                     );
                }

                return _exportCmd;
            }
        }

        /// <summary>
        /// Handles 'Export' button click event in Indications Evets
        /// </summary>
        private void DoExport( Torritix_ListView listView )
        {
            if (_eventsList == null || _eventsList.Count == 0 )
            {
                return;
            }


            Torritix_Window mainWin = Application.Current.MainWindow as Torritix_Window;  // set the main window so we can provide shade

            if ( mainWin == null ) { return; }


            // now get the file from the user
            mainWin.ShadeDown();

            // Saves the current directory because the file dialog can change it; it is restored
            // after the dialog for both a saved and a cancelled export.
            string useForInitialDir = System.Environment.CurrentDirectory;  // needed for SaveFileDialog; now default to the My Docs folder, scenario: first attempt to save after install, using non-Admin Use Account

            SaveFileDialog ofd = new SaveFileDialog();

            ofd.Title = App.LoadResource<string>("localEventsExportDialogTitle");
            // The date is formatted from the local time, for example DormeRo_Events_2024_03_05
            // for the fifth of March 2024.
            ofd.FileName = string.Format(EVENTS_EXPORT_DEFAULT_FILENAME_FORMAT, DateTime.Now);
            ofd.DefaultExt = EVENTS_EXPORT_DEFAULT_FILE_EXTENSION;
            ofd.Filter = App.LoadResource<string>("localEventsExportFileFilter");
            // The filter list is 1-based, so 0 selects the first entry, the same as 1.
            ofd.FilterIndex = 0;  // default index is zero (first); CSV file
            ofd.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            ofd.CheckPathExists = true;
            ofd.OverwritePrompt = true;

            bool? result = ofd.ShowDialog(mainWin);

            if (result == true)
            {
                try
                {
                    SaveToCsvFile(ofd.FileName);
                    IsPrimaryCheckboxChecked = false;
                }
                catch (Exception ex)
                {
                    // Data.Add throws if the exception already carries a SourceFile key, and that
                    // second exception escapes this handler.
                    ex.Data.Add("SourceFile", ofd.FileName);

                    MainViewModel.ApplicationError(ex, "GUI-OEVM10", ApplicationErrorType.Error, true);
                }
            }

            System.Environment.CurrentDirectory = useForInitialDir;   // need to return to this dir or SaveFileDialog will throw and exception
            mainWin.ShadeUp();
        }

        private void SaveToCsvFile(string path)
        {
            StringBuilder sb = new StringBuilder();

            // set the column headers to use in the first row
            sb.AppendLine(CSV_FILE_HEADER);

            // The rows are reversed when the grid direction and the direction used to load the
            // data differ, so the file follows the order the grid displays. Only checked rows are
            // written.
            if ((_sortDirection == ListSortDirection.Ascending && _eventsListSortDirection == QuerySortingOptions.Descending) ||
                 (_sortDirection == ListSortDirection.Descending && _eventsListSortDirection == QuerySortingOptions.Ascending)) // UI says Ascending, but Indications has sent them Descending OR vice-versa
            {
                for (int index = _eventsList.Count - 1; index >= 0; index--)
                {
                    if(_eventsList[index] != null && _eventsList[index].IsChecked == true)
                    {
                        sb.AppendLine(OobiEventObjectToCsvData(_eventsList[index]));
                    }
                }
            }
            else  // UI is in sync with Indications ordering
            {
                for (int index = 0; index < _eventsList.Count; index++)
                {
                    if (_eventsList[index] != null && _eventsList[index].IsChecked == true)
                    {
                        sb.AppendLine(OobiEventObjectToCsvData(_eventsList[index]));
                    }
                }
            }

            // Writes with File.WriteAllText's default UTF-8 encoding without a byte order mark and
            // replaces any existing file; the Save dialog has already asked before overwriting.
            File.WriteAllText(path, sb.ToString());
        }

        private string OobiEventObjectToCsvData(OobiEventObjectViewModel item)
        {
            StringBuilder sb = new StringBuilder();

            // Date
            sb.Append(item.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Append(",");

            // Client
            sb.Append(item.Sender);
            sb.Append(",");

            // Message ID
            sb.Append(item.MessageId);
            sb.Append(",");

            // Description
            if (item.Description.Contains(",") || item.Description.Contains("\"")) // um, yes(!!), CSV files: gotta deal w/ it; the UX Designers add commas in the message text - 
                                                                                   //   For example: MessageID 1011 - Received User Agent Alert as Periodic notification containing startup completed
            {
                sb.Append("\"");
                if (item.Description.Contains("\""))
                {
                    string descriptionText = item.Description.Replace("\"", "\"\"");  
                    sb.Append(descriptionText);
                }
                else
                {
                    sb.Append(item.Description);
                }
                sb.Append("\"");
            }
            else  // usual case
            {
                sb.Append(item.Description);
            }
            sb.Append(",");

            // Severity
            sb.Append(ConvertSeverityToString(item.Severity));
            sb.Append(",");

            // Alert Type
            sb.Append(ConvertAlertTypeToString(item.AlertType));

            return sb.ToString();
        }


        private Dictionary<EventAlertTypes, string> _alertTypesDictionary = new Dictionary<EventAlertTypes, string>()
                                                                            {
                                                                                {   EventAlertTypes.Other, "Other" },
                                                                                {   EventAlertTypes.Communications, "Communications" },
                                                                                {   EventAlertTypes.QualityOfService, "Quality Of Service" },
                                                                                {   EventAlertTypes.ProcessingError, "Processing Error" },
                                                                                {   EventAlertTypes.Device, "Device" },
                                                                                {   EventAlertTypes.Environmental, "Environmental" },
                                                                                {   EventAlertTypes.ModelChange, "Model Change" },
                                                                                {   EventAlertTypes.Security, "Security" }
                                                                            };

        private string ConvertAlertTypeToString(EventAlertTypes alertType)
        {
            string result = string.Empty;

            if (_alertTypesDictionary.Keys.Contains(alertType))
            {
                result = _alertTypesDictionary[alertType];
            }
            else
            {
                // An enum value without a label is written with its number, for example Unknown
                // (9) for 9.
                int alertTypeValue = (int)alertType;
                result = string.Format( UNKNOWN_VALUE_FORMAT, alertTypeValue);
            }

            return result;
        }


        private Dictionary<EventSeverityTypes, string> _severityTypesDictionary = new Dictionary<EventSeverityTypes, string>()
                                                                                    {
                                                                                        {   EventSeverityTypes.Unknown, "Unknown" }, 
                                                                                        {   EventSeverityTypes.Other, "Other" }, 
                                                                                        {   EventSeverityTypes.Information, "Information" },
                                                                                        {   EventSeverityTypes.Warning, "Warning" },
                                                                                        {   EventSeverityTypes.Minor, "Minor" }, 
                                                                                        {   EventSeverityTypes.Major, "Major" }, 
                                                                                        {   EventSeverityTypes.Critical, "Critical" }, 
                                                                                        {   EventSeverityTypes.Fatal, "Fatal" } 
                                                                                    };

        private string ConvertSeverityToString(EventSeverityTypes severity)
        {
            string result = string.Empty;

            if (_severityTypesDictionary.Keys.Contains(severity))
            {
                result = _severityTypesDictionary[severity];
            }
            else
            {
                // Written the same way as an unknown alert type, for example Unknown (12).
                int severityValue = (int)severity;
                result = string.Format(UNKNOWN_VALUE_FORMAT, severityValue);
            }

            return result;
        }

        #endregion // Export Command Support

        #region Refresh Command Support

        private DelegateCommand _refreshCmd;

        /// <summary>
        /// UI trigger to re-fetch com.torritix.cmd.indications.api.event-list items from Indications Service
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                if (_refreshCmd == null)
                {
                    _refreshCmd = new DelegateCommand(
                                                    () => DoRefresh(),
                                                    () => CanRefresh(),
                                                    false
                                                 );
                }

                return _refreshCmd;
            }
        }

        private void DoRefresh()
        {
            DoRefresh(null);
        }

        /// <summary>
        /// Refresh the Events List
        /// </summary>
        private void DoRefresh(object state = null)
        {
            // The guard and IsUpdating are used without a lock, so they only keep refreshes from
            // overlapping when called from the UI thread.
            if(IsUpdating == true)
            {
                return; // busy 
            }

            try
            {
                IsUpdating = true;

                // Errors inside the worker are caught by LoadEventData, so the completion step
                // still runs and clears IsUpdating. A failure at this point clears it instead.
                Task.Factory.StartNew(DoRefreshWorker);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OEVM11", ApplicationErrorType.Error, true);
                IsUpdating = false;
            }
        }

        private bool CanRefresh()
        {
            return IsUpdating == false;
        }

        /// <summary>
        /// Do work: get events from Indications Indications Service
        /// </summary>
        private void DoRefreshWorker()
        {
            LoadEventData();

            // BeginInvoke puts the completion onto the UI thread, where property notifications and
            // requery must be raised.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoRefreshComplete));
        }

        private void DoRefreshComplete()
        {
            LastUpdated = DateTime.Now;
            IsUpdating = false;
            // Announces the new list and count, which LoadEventData placed straight into the
            // backing fields.
            RaiseAllPropertiesChanged();
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion // Refresh Command Support

        #endregion // ICommand Support
    }
}
