/*
 * Drives the subscriptions screen and the two-step window that creates a subscription, and one
 * instance serves both. The list is rebuilt from the indications API at construction, on refresh
 * and after each create or unsubscribe, with one status-rollup call per subscription. Creating
 * resets the window fields, shows the window, and reloads the list afterward. Next is allowed only
 * from step 0 with a valid name and policy, and Finish only from step 1 with at least one client
 * chosen. Unsubscribe, delete and finish also ask the policies view to refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.GUI.ViewModels.Settings;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "Configure Subscriptions" screen: the subscriptions (a policy applied to client systems),
    /// creating one (name and policy, then clients) and subscribing its clients, unsubscribing and
    /// deleting.
    /// </summary>
    public class OobiConfigureSubscriptionsViewModel : ViewModel
    {
        /// <summary>
        /// Replaced as a whole on each load rather than edited in place, except that a successful
        /// delete removes its row directly.
        /// </summary>
        private ObservableCollection<OobiSubscriptionObjectViewModel> _subscriptionList = new ObservableCollection<OobiSubscriptionObjectViewModel>();
        private OobiSubscriptionObjectViewModel _selectedItem;
        private List<string> _policyNames = new List<string>();
        /// <summary>
        /// Starts empty, and is reset by writing the field directly each time a new subscription
        /// begins.
        /// </summary>
        private string _name = string.Empty;
        private string _policy;
        private int _editStep;
        private string _errorMessage = string.Empty;
        /// <summary>
        /// A fresh instance is created for each new subscription, so no client choice carries over
        /// from an earlier window.
        /// </summary>
        private ClientsViewModel _clients;
        /// <summary>
        /// Each command is built on the first read of its property and reused after that.
        /// </summary>
        private DelegateCommand _createCmd;
        private DelegateCommand<object> _unsubscribeCmd;
        private DelegateCommand<object> _deleteCmd;
        private DelegateCommand _refreshCmd;
        private DelegateCommand _previousCmd;
        private DelegateCommand _nextCmd;
        private DelegateCommand<Torritix_Window> _finishCmd;
        private DelegateCommand<Torritix_Window> _cancelCmd;

        public OobiConfigureSubscriptionsViewModel()
        {
            // Errors from the API during this first load are reported through the application
            // error handler instead of being thrown from the constructor.
            LoadSubscriptionData();
        }

        #region Subscriptions list

        public ObservableCollection<OobiSubscriptionObjectViewModel> SubscriptionList
        {
            get { return _subscriptionList; }
            private set
            {
                _subscriptionList = value;
                RaisePropertyChanged(() => SubscriptionList);
            }
        }

        public OobiSubscriptionObjectViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public void RefreshView()
        {
            LoadSubscriptionData();
        }

        /// <summary>
        /// Builds the rows into a new collection and assigns it once at the end. Null subscriptions
        /// and those whose name is empty or whitespace are skipped. A null result gives an empty
        /// list. If a call throws, the error is reported and the rows added before it are still
        /// shown.
        /// </summary>
        private void LoadSubscriptionData()
        {
            var list = new ObservableCollection<OobiSubscriptionObjectViewModel>();
            try
            {
                List<SubscriptionObject> subscriptions = MainViewModel.IndicationsApi.GetAllSubscriptions();
                if (subscriptions != null)
                {
                    foreach (SubscriptionObject subscription in subscriptions.Where(s => s != null && !string.IsNullOrWhiteSpace(s.Name)))
                    {
                        // One status rollup is fetched per subscription, looked up by its name, so
                        // the row can show where its operation stands.
                        list.Add(new OobiSubscriptionObjectViewModel(subscription, MainViewModel.IndicationsApi.GetSubscriptionStatusRollup(subscription.Name)));
                    }
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OCSVM01", ApplicationErrorType.Error, true);
            }
            SubscriptionList = list;
            // The new list changes what Unsubscribe and Delete allow, so WPF is asked to query
            // every command's CanExecute again.
            CommandManager.InvalidateRequerySuggested();
        }

        public ICommand RefreshCommand
        {
            get { return _refreshCmd ?? (_refreshCmd = new DelegateCommand(LoadSubscriptionData)); }
        }

        public ICommand CreateSubscriptionCommand
        {
            get { return _createCmd ?? (_createCmd = new DelegateCommand(DoCreateSubscription, CanChangeSubscriptions)); }
        }

        /// <summary>Removes the subscription from its clients.</summary>
        public ICommand UnsubscribeCommand
        {
            get { return _unsubscribeCmd ?? (_unsubscribeCmd = new DelegateCommand<object>(DoUnsubscribe, CanUnsubscribe)); }
        }

        /// <summary>Deletes a subscription that no client holds any longer.</summary>
        public ICommand DeleteSubscriptionCommand
        {
            get { return _deleteCmd ?? (_deleteCmd = new DelegateCommand<object>(DoDelete, CanDelete)); }
        }

        /// <summary>
        /// Create and unsubscribe are blocked while the indications service is not running or while
        /// an unsubscribe of all subscriptions is under way.
        /// </summary>
        private bool CanChangeSubscriptions()
        {
            return OobiIndicationsSettingsUtilities.IsIndicationsServiceRunning()
                && !OobiIndicationsSettingsUtilities.IsUnsubscribeAllInProgress();
        }

        private void DoCreateSubscription()
        {
            InitCreateSubscriptionData();
            // The list is reloaded once this call returns, whether the window was finished or
            // cancelled.
            Dialogs.ShowOverMainWindow(new OobiEditSubscriptionView());
            LoadSubscriptionData();
        }

        /// <summary>
        /// Needs a selected row whose subscription is still active, on top of the conditions in
        /// CanChangeSubscriptions.
        /// </summary>
        private bool CanUnsubscribe(object selectedItem)
        {
            var subscription = selectedItem as OobiSubscriptionObjectViewModel;
            return subscription != null && CanChangeSubscriptions()
                && OobiSubscriptionsUtilities.IsSubscriptionActive(subscription.SubscriptionObject);
        }

        private void DoUnsubscribe(object selectedItem)
        {
            var subscription = selectedItem as OobiSubscriptionObjectViewModel;
            if (subscription == null)
                return;
            try
            {
                // Unsubscribing is sent as a DeleteSubscription operation on the subscription's
                // name. The row is then reloaded rather than removed, and deleting is a separate
                // step for inactive subscriptions.
                MainViewModel.IndicationsApi.PerformSubscriptionOperation(subscription.Name, OperationTypes.DeleteSubscription);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OCSVM02", ApplicationErrorType.Error, true);
            }
            // Reloaded even after an error, so the row shows whatever state the API now reports.
            LoadSubscriptionData();
            MainViewModel.OobiPolicies.RefreshView();
        }

        /// <summary>
        /// Only inactive subscriptions can be deleted. Unlike create and unsubscribe, this does not
        /// check whether the service is running.
        /// </summary>
        private bool CanDelete(object selectedItem)
        {
            var subscription = selectedItem as OobiSubscriptionObjectViewModel;
            return subscription != null && !OobiSubscriptionsUtilities.IsSubscriptionActive(subscription.SubscriptionObject);
        }

        private void DoDelete(object selectedItem)
        {
            var subscription = selectedItem as OobiSubscriptionObjectViewModel;
            if (subscription == null)
                return;
            try
            {
                // The row is removed in place only when the API reports success. A false result or
                // an exception leaves it listed.
                if (MainViewModel.IndicationsApi.DeleteSubscription(subscription.Name))
                {
                    SubscriptionList.Remove(subscription);
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OCSVM03", ApplicationErrorType.Error, true);
            }
            MainViewModel.OobiPolicies.RefreshView();
        }

        #endregion

        #region New subscription (OobiEditSubscriptionView)

        /// <summary>The step of the new-subscription window: 0 name and policy, 1 clients.</summary>
        public int EditStep
        {
            get { return _editStep; }
            private set
            {
                _editStep = value;
                RaisePropertyChanged(() => EditStep);
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Null becomes empty and the input is trimmed before it is stored, so " alerts "
                // is kept as "alerts" and then checked against the existing names.
                _name = (value ?? string.Empty).Trim();
                RaisePropertyChanged(() => Name);
                ValidateName();
            }
        }

        public List<string> PolicyNames
        {
            get { return _policyNames; }
            private set
            {
                _policyNames = value;
                RaisePropertyChanged(() => PolicyNames);
            }
        }

        public string Policy
        {
            get { return _policy; }
            set
            {
                _policy = value;
                RaisePropertyChanged(() => Policy);
            }
        }

        public ClientsViewModel Clients
        {
            get { return _clients; }
            private set
            {
                _clients = value;
                RaisePropertyChanged(() => Clients);
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        public ICommand PreviousCommand
        {
            // Going back keeps the name, policy and chosen clients as they are.
            get { return _previousCmd ?? (_previousCmd = new DelegateCommand(() => EditStep = 0, () => EditStep > 0)); }
        }

        public ICommand NextCommand
        {
            // Next is allowed only from step 0, and only while IsNameAndPolicyValid holds.
            get { return _nextCmd ?? (_nextCmd = new DelegateCommand(() => EditStep = 1, () => EditStep == 0 && IsNameAndPolicyValid())); }
        }

        /// <summary>Saves the subscription and subscribes its clients.</summary>
        public ICommand FinishCommand
        {
            // Finish needs step 1 and at least one client chosen in Clients.
            get { return _finishCmd ?? (_finishCmd = new DelegateCommand<Torritix_Window>(DoFinish, dialog => EditStep == 1 && Clients.SelectedList.Count > 0)); }
        }

        public ICommand CancelCommand
        {
            // Closes the window without saving anything.
            get { return _cancelCmd ?? (_cancelCmd = new DelegateCommand<Torritix_Window>(Dialogs.Close)); }
        }

        /// <summary>
        /// Runs before each showing of the window so that nothing from an earlier attempt remains.
        /// Writing _name directly skips ValidateName. The change to Name is raised at the end so
        /// the bound name box shows the empty value.
        /// </summary>
        private void InitCreateSubscriptionData()
        {
            EditStep = 0;
            _name = string.Empty;
            ErrorMessage = string.Empty;
            // The policy choices are read again each time and the first one is preselected. With
            // no policies, Policy is null and Next stays disabled.
            PolicyNames = PolicyUtilities.GetOobiPolicyObjectList().Select(p => p.Name).ToList();
            Policy = PolicyNames.FirstOrDefault();
            Clients = new ClientsViewModel();
            Clients.Initialize();
            RaisePropertyChanged(() => Name);
        }

        private bool IsNameAndPolicyValid()
        {
            // All three must hold. For example, the name "alerts" with no duplicate error and a
            // policy chosen passes, while an empty name or a null Policy fails.
            return !string.IsNullOrEmpty(Name) && string.IsNullOrEmpty(ErrorMessage) && !string.IsNullOrEmpty(Policy);
        }

        /// <summary>
        /// Compares the stored, trimmed name against the subscriptions currently listed, ignoring
        /// case. With "Alerts" listed, entering "ALERTS" sets the error and Next is blocked. An
        /// empty name clears the error, and IsNameAndPolicyValid rejects it separately.
        /// </summary>
        private void ValidateName()
        {
            ErrorMessage = string.Empty;
            if (SubscriptionList.Any(s => string.Equals(s.Name, _name, StringComparison.OrdinalIgnoreCase)))
            {
                ErrorMessage = App.TryLoadResource<string>("localSubscriptionNameAlreadyExists");
            }
        }

        private void DoFinish(Torritix_Window dialog)
        {
            try
            {
                var subscription = new SubscriptionObject
                {
                    Name = Name,
                    Policy = Policy,
                    Clients = Clients.SelectedList.Select(c => c.Name).ToList()
                };
                // The create operation is sent only when the save reports success. A false result
                // or an error skips it.
                if (MainViewModel.IndicationsApi.SaveSubscription(subscription))
                {
                    MainViewModel.IndicationsApi.PerformSubscriptionOperation(subscription.Name, OperationTypes.CreateSubscription);
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OCSVM04", ApplicationErrorType.Error, true);
            }
            // The policies are refreshed and the window is closed even when saving failed or
            // threw.
            MainViewModel.OobiPolicies.RefreshView();
            Dialogs.Close(dialog);
        }

        #endregion
    }
}
