using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using Torritix.Clarity.MVVM;
using Torritix.Clarity.Controls;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Backs the policy list screen. Policies referenced by any subscription are marked active, and
    /// active ones can be neither edited nor deleted.
    /// </summary>
    public class OobiPoliciesViewModel : ViewModel
    {
        // Data and utilities
        private List<SubscriptionObject> _subscriptionObjectList;

        // Subsidiary ViewModels
        private EditPolicyViewModel _policyData;

        // List and content
        private ObservableCollection<OobiPolicyObjectViewModel> _policyList;
        private string _sortColumn = "Name";
        private ListSortDirection _sortDirection;

        // Commands
        private DelegateCommand<Torritix_ListView> _createPolicyCmd;
        private DelegateCommand<object> _editPolicyCmd;
        private DelegateCommand<object> _deletePolicyCmd;
        private DelegateCommand<Torritix_Window> _savesCmd;
        private DelegateCommand<Torritix_Window> _cancelCmd;

        public OobiPoliciesViewModel()
        {
            // A single edit view model is shared by the create and edit dialogs.
            _policyData = new EditPolicyViewModel();
            // Subscriptions are loaded before the policies, but IsActive is only set by
            // RefreshView, not by LoadPolicyData.
            LoadSubscriptionObjectList();
            LoadPolicyData();
        }

        // Subsidiary ViewModels
        /// <summary>
        /// The policy data set.
        /// </summary>
        public EditPolicyViewModel PolicyData
        {
            get { return _policyData; }
            private set
            {
                _policyData = value;
                RaisePropertyChanged(() => PolicyData);
            }
        }

        //Lists
        /// <summary>
        /// The list of policies currently in the database.
        /// </summary>
        public ObservableCollection<OobiPolicyObjectViewModel> PolicyList
        {
            get
            {
                // Loaded lazily in case the list is read while it is still null.
                if (_policyList == null)
                    LoadPolicyData();
                return _policyList;
            }
            private set
            {
                _policyList = value;
                RaisePropertyChanged(() => PolicyList);
            }
        }

        /// <summary>
        /// The column that the list view is sorted by.
        /// </summary>
        public string SortColumn
        {
            get { return _sortColumn; }

            set
            {
                _sortColumn = value;
                RaisePropertyChanged(() => SortColumn);
            }
        }

        /// <summary>
        /// Determines if sorting is being performed in an ascending or descending direction.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return _sortDirection; }

            set
            {
                _sortDirection = value;
                RaisePropertyChanged(() => SortDirection);
            }
        }

        /// <summary>
        /// Load all OOB Policy Indications.
        /// </summary>
        public void LoadPolicyData()
        {
            _policyList = PolicyUtilities.GetOobiPolicyObjectList();
            // Assigns the field directly, so this call is what notifies the view of the new list.
            // InvalidateRequerySuggested re-evaluates the edit, delete and save availability.
            RaiseAllPropertiesChanged();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Update all the policy data to reflect the latest status.
        /// </summary>
        public void RefreshView()
        {
            this.LoadSubscriptionObjectList();

            // A policy counts as active here if any subscription names it, whatever that
            // subscription's status is.
            if (_policyList != null && _policyList.Count > 0)
            {
                foreach (OobiPolicyObjectViewModel oobiPolicyObject in _policyList)
                {
                    if (oobiPolicyObject != null)
                        this.SetOobiPolicyObjectStatus(oobiPolicyObject);
                }
            }
        }

        /// <summary>
        /// Determine if each OOBI Policy has an active subscription.
        /// </summary>
        /// <param name="oobiPolicyObject"></param>
        private void SetOobiPolicyObjectStatus(OobiPolicyObjectViewModel oobiPolicyObject)
        {
            bool IsActive = false;
            if (_subscriptionObjectList != null && _subscriptionObjectList.Count > 0)
            {
                foreach (SubscriptionObject subscriptionObject in _subscriptionObjectList)
                {
                    // Matching is by exact, case-sensitive name equality.
                    if (subscriptionObject != null && oobiPolicyObject.Name == subscriptionObject.Policy)
                    {
                        IsActive = true;
                        break;
                    }
                }
            }
            oobiPolicyObject.IsActive = IsActive;
        }

        // Commands
        /// <summary>
        /// Loads the subscription list from the back end.
        /// </summary>
        private void LoadSubscriptionObjectList()
        {
            try
            {
                _subscriptionObjectList = MainViewModel.IndicationsApi.GetAllSubscriptions();
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPVM09", ApplicationErrorType.Error, true);
                // On failure the list becomes null, which marks every policy inactive on the next
                // refresh.
                _subscriptionObjectList = null;
            }
        }

        // Create
        /// <summary>
        /// Gets the command to create a new OOB policy.
        /// </summary>
        public ICommand CreatePolicyCommand
        {
            get
            {
                if (_createPolicyCmd == null)
                    _createPolicyCmd = new DelegateCommand<Torritix_ListView>(DoCreatePolicy);
                return _createPolicyCmd;
            }
        }

        /// <summary>
        /// Initiates OOB Policy creation process.
        /// </summary>
        /// <param name="listView">The current list view</param>
        private void DoCreatePolicy(Torritix_ListView listView)
        {
            PolicyData.InitCreatePolicyData();
            LaunchEditPolicyWindow();
        }

        /// <summary>
        /// Launch the Intel(r) AMT OOB Policy window.
        /// </summary>
        private void LaunchEditPolicyWindow()
        {
            Torritix_Window mainWindow = Application.Current.MainWindow as Torritix_Window;
            if (mainWindow == null)
                return;

            OobiEditPolicyView editPolicyView = new OobiEditPolicyView();

            // ShowDialog blocks until the dialog closes, so ShadeUp runs only after the dialog is
            // dismissed.
            mainWindow.ShadeDown();
            editPolicyView.ShowDialog(mainWindow);
            mainWindow.ShadeUp();
        }

        // Edit
        /// <summary>
        /// Gets the command to edit an existing OOB policy.
        /// </summary>
        public ICommand EditPolicyCommand
        {
            get
            {
                if (_editPolicyCmd == null)
                    _editPolicyCmd = new DelegateCommand<object>(DoEditPolicy, CanEditPolicyAddCanDeletePolicy);
                return _editPolicyCmd;
            }
        }

        /// <summary>
        /// Initiates OOB Policy edit process.
        /// </summary>
        /// <param name="selectedItem">The selected OOB Policy to be edited</param>
        private void DoEditPolicy(object selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            // A selection of another type passes null, which LoadEditPolicyData ignores. The
            // dialog still opens, showing the previous state.
            OobiPolicyObjectViewModel oobiPolicyObject = selectedItem as OobiPolicyObjectViewModel;

            PolicyData.LoadEditPolicyData(oobiPolicyObject);

            LaunchEditPolicyWindow();
        }

        /// <summary>
        /// Determine if an OOB Policy can be edited and deleted based on the selection.
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        private bool CanEditPolicyAddCanDeletePolicy(object selectedItem)
        {
            bool isValid = false;
            if(selectedItem == null)
            {
                return isValid;
            }

            OobiPolicyObjectViewModel oobiPolicyObject = selectedItem as OobiPolicyObjectViewModel;
            if(oobiPolicyObject == null)
            {
                return isValid;
            }

            // Edit and delete share this check: only a policy with no subscription is allowed.
            if (oobiPolicyObject.IsActive == false)
            {
                isValid = true;
            }

            return isValid;
        }

        // Delete
        /// <summary>
        /// Gets the command to delete policies.
        /// </summary>
        public ICommand DeletePolicyCommand
        {
            get
            {
                if (_deletePolicyCmd == null)
                    _deletePolicyCmd = new DelegateCommand<object>(DoDeletePolicy, CanEditPolicyAddCanDeletePolicy);
                return _deletePolicyCmd;
            }
        }

        /// <summary>
        /// Initiates the OOB Policy delete process.
        /// </summary>
        /// <param name="selectedObject">The OOB Policy object to be deleted.</param>
        private void DoDeletePolicy(object selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            OobiPolicyObjectViewModel oobiPolicyObject = selectedObject as OobiPolicyObjectViewModel;
            if (oobiPolicyObject == null)
            {
                return;
            }

            bool success = oobiPolicyObject.DeletePolicyFromBackend();
            if (success)
            {
                // The entry is removed from the list only if the backend delete succeeded.
                PolicyList.Remove(oobiPolicyObject);
            }
        }

        /// <summary>
        /// Get the save command
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if (_savesCmd == null)
                    _savesCmd = new DelegateCommand<Torritix_Window>(DoSave, CanSave);
                return _savesCmd;
            }
        }

        /// <summary>
        /// Determine the save command operation.
        /// </summary>
        /// <param name="dialog"></param>
        private void DoSave(Torritix_Window dialog)
        {
            if (PolicyData.IsCreatePolicyMode)
            {
                OobiPolicyObjectViewModel newOobiPolicyObject = _policyData.CreateNewPolicy();
                if (newOobiPolicyObject != null)
                {
                    PolicyList.Add(newOobiPolicyObject);
                }
            }
            else
            {
                IndicationsUpdateObjectResultFlags saveResultFlags = _policyData.SaveUpdatedPolicy();
                if (saveResultFlags.HasFlag(IndicationsUpdateObjectResultFlags.Saved))
                {
                    OobiPolicyObjectViewModel savedOobiPolicyObject = _policyData.GetOobiPolicyObject();
                    // Remove then Add moves the edited policy to the end of the list so the view
                    // picks up its changed values.
                    PolicyList.Remove(savedOobiPolicyObject);
                    PolicyList.Add(savedOobiPolicyObject);
                }
                else if (saveResultFlags.HasFlag(IndicationsUpdateObjectResultFlags.Deleted))
                {
                    OobiPolicyObjectViewModel deletedOobiPolicyObject = _policyData.GetOobiPolicyObject();
                    PolicyList.Remove(deletedOobiPolicyObject);
                    Log.Write(LogLevelEnum.Error, "GUI-OPVM10", "Removed the failed policy from the list of policies.");
                }
            }

            // The dialog is closed whatever the outcome; failures are only reported through
            // logging and error handling.
            if (dialog != null)
            {
                dialog.DialogResult = true;
                dialog.Close();
            }
        }

        /// <summary>
        /// Determine if save command can be performed.
        /// </summary>
        /// <param name="dialog"></param>
        /// <returns>A Boolean flag indicating if the save command can perform the action.</returns>
        private bool CanSave(Torritix_Window dialog)
        {
            return _policyData.CanSave;
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCmd == null)
                    _cancelCmd = new DelegateCommand<Torritix_Window>(DoCancel);
                return _cancelCmd;
            }
        }

        /// <summary>
        /// Cancel the dialog window.
        /// </summary>
        /// <param name="dialog"></param>
        private void DoCancel(Torritix_Window dialog)
        {
            if (dialog != null)
            {
                // Cancel also sets DialogResult to true, so callers cannot tell a cancel from a
                // save by this value.
                dialog.DialogResult = true;
                dialog.Close();
            }
        }
    }
}
