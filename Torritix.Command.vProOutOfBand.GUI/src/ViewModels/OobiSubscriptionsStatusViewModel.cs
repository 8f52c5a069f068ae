/*
 * View model for a WPF window that lists the status records of every indications subscription and
 * lets the user refresh the list or stop a subscription. The constructor builds the list
 * synchronously, while a refresh saves the selected record's keys, rebuilds the list on a
 * thread-pool task, then returns to the UI thread to raise property changes, reselect the matching
 * record and clear IsUpdating. IsUpdating blocks overlapping refreshes and disables both commands
 * meanwhile. Sort column and direction live in static fields, so every instance and the static
 * list builder share them.
 */
namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Collections.ObjectModel;
    using Torritix.Clarity.MVVM;
    using Indications.API;
    using Torritix.Command.vProOutOfBand.GUI;
    using Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings;

    public class OobiSubscriptionsStatusViewModel : ViewModel
    {
        // Per-view backing fields
        private ObservableCollection<OobiStatusObjectViewModel> _subscriptionStatusList;
        private OobiStatusObjectViewModel _selectedItem;
        /// <summary>
        /// True from the start of a refresh until DoRefreshComplete finishes on the UI thread;
        /// DoRefresh, CanRefresh and CanStopSubscription all read it.
        /// </summary>
        private bool _isUpdating;

        // Browse/Stop actions
        private string _savedSubscriptionName = string.Empty;
        private string _savedClient = string.Empty;
        private string _savedFilterName = string.Empty;
        private DelegateCommand<object> _stopSubscription;
        private DelegateCommand _refreshCmd;
        /// <summary>
        /// Holds the construction time until the first refresh completes, since LoadStatusData does
        /// not set it.
        /// </summary>
        private DateTime _lastUpdated = DateTime.Now;

        public OobiSubscriptionsStatusViewModel()
        {
            // Loads on the constructing thread, so the API calls block construction; failures are
            // reported inside GetOobiStatusObjectList and leave an empty list.
            LoadStatusData();
        }

        /// <summary>
        /// List of OOBI Subscription Status's
        /// </summary>
        public ObservableCollection<OobiStatusObjectViewModel> SubscriptionStatusList
        {
            get
            {
                // Loads synchronously on the calling thread if the backing field is null, without
                // raising a change notification.
                if (_subscriptionStatusList == null)
                {
                    LoadStatusData();
                }
                return _subscriptionStatusList;
            }
            private set
            {
                _subscriptionStatusList = value;
                RaisePropertyChanged(() => SubscriptionStatusList);
            }
        }

        /// <summary>
        /// Selected OOBI Status Object
        /// </summary>
        public OobiStatusObjectViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public DateTime LastUpdated
        {
            get
            {
                return _lastUpdated;
            }
            private set
            {
                _lastUpdated = value;
                RaisePropertyChanged(() => LastUpdated);
            }
        }

        /// <summary>
        /// IsUpdating
        /// </summary>
        public bool IsUpdating
        {
            get { return _isUpdating; }
            private set
            {
                _isUpdating = value;
                RaisePropertyChanged(() => IsUpdating);
            }
        }

        /// <summary>
        /// Status Column we are sorting on.
        /// </summary>
        private static string _sortColumn = "SubscriptionName";

        /// <summary>
        /// Property for the sort column.
        /// </summary>
        public string SortColumn
        {
            get { return _sortColumn; }
            // Writes a static field, so the change applies to every instance; the list is not
            // re-sorted until the next load.
            set
            {
                _sortColumn = value;
                RaisePropertyChanged(() => SortColumn);
            }
        }

        /// <summary>
        /// Current column sort direction
        /// </summary>
        private static ListSortDirection _sortDirection = ListSortDirection.Ascending;

        /// <summary>
        /// Property for the sort direction.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }
            // Like SortColumn, this is shared across instances and only takes effect on the next
            // load.
            set
            {
                _sortDirection = value;
                RaisePropertyChanged(() => SortDirection);
            }
        }

        /// <summary>
        /// Gets the list of subscriptions' status for use within the OOBI UI window.
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<OobiStatusObjectViewModel> GetOobiStatusObjectList()
        {
            // Never returns null: with no subscriptions, no statuses or an exception, the caller
            // gets an empty or partly filled collection.
            var retVal = new ObservableCollection<OobiStatusObjectViewModel>();
            try
            {
                var statuses = new List<StatusObject>();

                List<SubscriptionObject> subscriptions = MainViewModel.IndicationsApi.GetAllSubscriptions();
                if (subscriptions != null && subscriptions.Count > 0)
                {
                    foreach (SubscriptionObject subscription in subscriptions)
                    {
                        // Subscriptions that are null or have a blank name are skipped, since the
                        // name is the key for fetching their statuses.
                        if (subscription != null && !string.IsNullOrWhiteSpace(subscription.Name))
                        {
                            var statusList = MainViewModel.IndicationsApi.GetAllStatusesBySubscription(subscription.Name);
                            if (statusList != null && statusList.Count > 0)
                            {
                                statuses.AddRange(statusList);
                            }
                        }
                    }
                    // Only the "SubscriptionName" column is sorted; any other value leaves records
                    // in the order the API returned them, grouped by subscription.
                    if (!string.IsNullOrEmpty(_sortColumn) && _sortColumn.Equals("SubscriptionName"))
                    {
                        if (_sortDirection == ListSortDirection.Ascending)
                        {
                            // string.CompareTo uses a culture-sensitive comparison of the current
                            // culture.
                            statuses.Sort((lower, higher) => lower.SubscriptionName.CompareTo(higher.SubscriptionName));
                        }
                        else
                        {
                            // The lambda parameters are swapped, so this computes
                            // second.CompareTo(first): for "A" and "B" it gives a positive result
                            // and "B" sorts first.
                            statuses.Sort((higher, lower) => lower.SubscriptionName.CompareTo(higher.SubscriptionName));
                        }
                    }

                    if (statuses != null && statuses.Count > 0)
                    {
                        foreach (var status in statuses)
                        {
                            // Null status entries are dropped rather than wrapped.
                            if (status != null)
                            {
                                var statusObject = new OobiStatusObjectViewModel(status);
                                retVal.Add(statusObject);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any records added before the exception remain in the returned collection.
                MainViewModel.ApplicationError(e, "GUI-OSSVM02", ApplicationErrorType.Error, true);
            }

            return retVal;
        }
        
        /// <summary>
        /// Method that affords the calling environment the ability to instruct
        /// the OobiSubscriptionsStatusViewModel instance to update its view of the status data.
        /// </summary>
        public void RefreshView()
        {
            // Returns before new data arrives because the load runs on a background task; it does
            // nothing if a refresh is already running.
            DoRefresh();
        }

        /// <summary>
        /// Load / Refresh the entire OOBI Subscriptions Status List
        /// </summary>
        private void LoadStatusData()
        {
            // Assigns the field directly with no notification, because during a refresh this runs
            // off the UI thread; DoRefreshComplete raises the change afterwards.
            _subscriptionStatusList = GetOobiStatusObjectList();
        }

        /// <summary>
        /// Backup the selected item's SubscriptionName so that it 
        /// can be reconstituted after a refresh.
        /// </summary>
        private void SaveSelectedItemData()
        {
            // Put the <SelectedItem>'s SubscriptionName in the temp holder for future restoration
            if (_selectedItem == null)
            {
                // Only the name is cleared; client and filter keep stale values, but
                // RestoreSelectedItem returns early on an empty name, so they are never compared.
                _savedSubscriptionName = string.Empty;
            }
            else
            {
                _savedSubscriptionName = _selectedItem.SubscriptionName;
                _savedClient = _selectedItem.Client;
                _savedFilterName = _selectedItem.FilterName;
            }
        }

        /// <summary>
        /// Restore the selected item we had saved off during the refresh, but now match the 
        /// OobiStatusObjectViewModel to its current representation (including any changes) in the updated list.
        /// </summary>
        private void RestoreSelectedItem()
        {
            OobiStatusObjectViewModel tempSelItem = null;

            // With no saved name, SelectedItem keeps whatever object it already held.
            if (string.IsNullOrEmpty(_savedSubscriptionName))
            {
                return;
            }

            if (_subscriptionStatusList == null || _subscriptionStatusList.Count == 0)
            {
                return;
            }

            // The null/empty check above keeps this property read from triggering a reload; the
            // first record matching all three keys wins.
            foreach (OobiStatusObjectViewModel item in SubscriptionStatusList)
            {
                if (item != null)
                {
                    if (item.SubscriptionName == _savedSubscriptionName
                        && item.Client == _savedClient
                        && item.FilterName == _savedFilterName)
                    {
                        tempSelItem = item;
                        break;
                    }
                }
            }

            // If no record matches, SelectedItem still refers to the object from the previous
            // list.
            if (tempSelItem != null)
            {
                SelectedItem = tempSelItem;
            }
        }

        #region Browse/Stop Actions
        /// <summary>
        /// The Stop subscription command
        /// </summary>
        public ICommand StopSubscriptionCommand
        {
            get
            {
                if (_stopSubscription == null)
                {
                    // Created once on first access and reused.
                    _stopSubscription = new DelegateCommand<object>(DoStopSubscription, CanStopSubscription);
                }
                return _stopSubscription;
            }
        }

        /// <summary>
        /// The stop subscription command method.
        /// </summary>
        /// <param name="selectedItem"></param>
        private void DoStopSubscription(object selectedItem)
        {
            // The argument is the command parameter from the view, expected to be an
            // OobiStatusObjectViewModel.
            if (selectedItem == null)
            {
                return;
            }

            OobiStatusObjectViewModel selectedStatusObjectVm = selectedItem as OobiStatusObjectViewModel;
            if (selectedStatusObjectVm == null)
            {
                return;
            }

            // The list is refreshed only when the stop request reports success; on failure the
            // current list stays.
            if (selectedStatusObjectVm.SendStopSubscriptionCmdToAPI())
            {
                DoRefresh();
            }
        }

        /// <summary>
        /// Can the stop subscription command execute?
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        private bool CanStopSubscription(object selectedItem)
        {
            // The cheap checks come first so the API rollup call is made only when the command
            // could otherwise be enabled.
            if (IsUpdating || selectedItem == null)
            {
                return false;
            }

            // Stopping is not allowed while the indications service is down or an unsubscribe-all
            // is running.
            if (!OobiIndicationsSettingsUtilities.IsIndicationsServiceRunning() || OobiIndicationsSettingsUtilities.IsUnsubscribeAllInProgress())
            {
                return false;
            }

            OobiStatusObjectViewModel selectedStatusObjectVm = selectedItem as OobiStatusObjectViewModel;
            if (selectedStatusObjectVm == null)
            {
                return false;
            }

            // Records the user has already canceled cannot be stopped again.
            if (selectedStatusObjectVm.OperationModifier == OperationModifiers.UserCanceled)
            {
                return false;
            }

            StatusRollupObject subscriptionRollup = null;

            try
            {
                // The rollup is per subscription name, so the decision covers the whole
                // subscription, not just the selected record.
                subscriptionRollup = MainViewModel.IndicationsApi.GetSubscriptionStatusRollup(selectedStatusObjectVm.SubscriptionName);
                if (subscriptionRollup == null)
                {
                    return false;
                }
            }
            catch (Exception eIgnore)
            {
                // A failed rollup call is reported and the command is disabled.
                MainViewModel.ApplicationError(eIgnore, "GUI-OSSVM03", ApplicationErrorType.Error, true);
                return false;
            }

            // Enabled only when the subscription's rollup includes scheduled-unsubscribed,
            // subscribed or I/O-failure status.
            if (subscriptionRollup.StatusList.Contains(StatusTypes.ScheduledUnsubscribed)
                || subscriptionRollup.StatusList.Contains(StatusTypes.Subscribed)
                || subscriptionRollup.StatusList.Contains(StatusTypes.IoFailure))
            {
                return true;
            }

            return false;
        }

        #endregion  // Browse/Stop Actions

        #region Global Actions
        /// <summary>
        /// The Refresh command
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                // Created once; CanRefresh disables it while IsUpdating is true.
                if (_refreshCmd == null)
                    _refreshCmd = new DelegateCommand(DoRefresh, CanRefresh);
                return _refreshCmd;
            }
        }

        /// <summary>
        /// Handle the refresh
        /// </summary>
        private void DoRefresh()
        {
            // The null argument selects the object overload, so the two methods do not recurse
            // into each other.
            DoRefresh(null);
        }

        /// <summary>
        /// Refresh the cache, retaining the current selection.
        /// </summary>
        /// <param name="state"></param>
        private void DoRefresh(object state = null)
        {
            // Ignores the request while a refresh is running, so two workers never replace the
            // list at once.
            if (IsUpdating)
            {
                return;
            }

            try
            {
                IsUpdating = true;
                // The keys must be saved before the worker replaces the list, because the old
                // objects are needed to read them.
                SaveSelectedItemData();
                System.Threading.Tasks.Task.Factory.StartNew(DoRefreshWorker);
            }
            catch (Exception e)
            {
                MainViewModel.ApplicationError(e, "GUI-OSSVM04", ApplicationErrorType.Error, true);
                // Clears the flag when the task cannot be started, so later refreshes are not
                // blocked.
                IsUpdating = false;
            }
        }

        private bool CanRefresh()
        {
            return !IsUpdating;
        }

        /// <summary>
        /// Dispatch the work to a background thread.
        /// </summary>
        private void DoRefreshWorker()
        {
            // Runs on a thread-pool thread; UI-bound property changes are deferred to
            // DoRefreshComplete on the dispatcher.
            LoadStatusData();

            // Complete the update on the UI thread
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DoRefreshComplete));
        }

        private void DoRefreshComplete()
        {
            // Save the date & time that the data was refreshed
            LastUpdated = DateTime.Now;
            // Raises change notifications for all properties so bindings pick up the list that
            // LoadStatusData assigned without notifying.
            RaiseAllPropertiesChanged();
            // Makes WPF query CanExecute again so command-bound controls reflect the new data.
            CommandManager.InvalidateRequerySuggested();

            // Reset the selected item
            RestoreSelectedItem();

            // Cleared last so a new refresh cannot begin until the selection is restored.
            IsUpdating = false;
        }
        #endregion   // Global Actions
    }
}
