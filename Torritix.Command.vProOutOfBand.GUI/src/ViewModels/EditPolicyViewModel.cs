using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Torritix.Clarity.MVVM;
using Torritix.Clarity.Controls;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Backs the create and edit policy dialog. One instance is reused for every dialog, so
    /// InitCreatePolicyData or LoadEditPolicyData must run before each showing to reset state left
    /// over from the previous one.
    /// </summary>
    public class EditPolicyViewModel : ViewModel
    {
        // Object data
        private OobiPolicyObjectViewModel _oobiPolicyObject = null;
        /// <summary>
        /// Stays null when the filter list cannot be loaded, and then no optional filters are
        /// marked as supported.
        /// </summary>
        private List<FilterObject> _indicationFilters = null;

        // Filters
        Dictionary<IndicationFiltersFlags, string> _filtersDictionary = new Dictionary<IndicationFiltersFlags, string>
        {
            { IndicationFiltersFlags.IntelAmtCorePlatform, "Intel(r) AMT:CorePlatform" },
            { IndicationFiltersFlags.IntelAmtPlatform, "Intel(r) AMT:Platform" },
            { IndicationFiltersFlags.IntelAmtMePresence, "Intel(r) AMT:ME Presence" },
            { IndicationFiltersFlags.IntelAmtFeatures, "Intel(r) AMT:Features"},
            { IndicationFiltersFlags.IntelAmtUser, "Intel(r) AMT:User"},
            { IndicationFiltersFlags.IntelAmtFwProgressEvents, "Intel(r) AMT:FW ProgressEvents" },
            { IndicationFiltersFlags.IntelAmtAll, "Intel(r) AMT:All"},
        };

        /// <summary>
        /// Filter state as loaded for editing. UpdateCanSave compares against it so Save stays
        /// disabled until something actually changes.
        /// </summary>
        private bool _currentIsIntelAmtCoreFilterChecked = false;
        private bool _isIntelAmtCoreFilterChecked = false;

        /// <summary>
        /// An optional filter is a single flag value, not a combination: GenerateFiltersList looks
        /// it up in _filtersDictionary as a key, so a combined value would throw.
        /// </summary>
        private IndicationFiltersFlags _currentSelectedOptionalFilter = IndicationFiltersFlags.None;
        private IndicationFiltersFlags _selectedOptionalFilter = IndicationFiltersFlags.None;

        /// <summary>
        /// Built once in the constructor by matching backend filter names against the dictionary
        /// strings. Names that are not in the dictionary are ignored.
        /// </summary>
        private IndicationFiltersFlags _supportedOptionalFilters = IndicationFiltersFlags.None;

        // Name
        private string _errorMessage = string.Empty;
        private bool _isPolicyNameValid = true;

        // Caption Controls
        private bool _isCreatePolicyMode = true;
        private bool _canSave = false;
        /// <summary>
        /// Only reported to the view for its input limit; ValidatePolicyName does not check length.
        /// </summary>
        private int _nameMaximumLength = 64;
        private string _name = string.Empty;

        // Strings
        private string _noneFilterString = App.TryLoadResource<string>("localNone");

        // Constructor
        public EditPolicyViewModel()
        {
            // Order matters: the supported flags are derived from the list that this call loads.
            LoadIndicationsFilters();
            SetSupportedFiltersFlags();
        }

        /// <summary>
        /// The error text.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set 
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// Flag that indicates whether the policy name string is valid.
        /// </summary>
        public bool IsPolicyNameValid
        {
            get { return _isPolicyNameValid; }
            private set
            {
                _isPolicyNameValid = value;
                RaisePropertyChanged(() => IsPolicyNameValid);
            }
        }
       
        /// <summary>
        /// Flag that indicates whether this view model data is used to create a new policy.
        /// </summary>
        public bool IsCreatePolicyMode
        {
            get { return _isCreatePolicyMode; }
            private set
            {
                _isCreatePolicyMode = value;
                RaisePropertyChanged(() => IsCreatePolicyMode);
            }
        }

        /// <summary>
        /// The maximum number of characters allowed in the name field.
        /// </summary>
        public int NameMaximumLength
        {
            get { return _nameMaximumLength; }
            private set 
            { 
                _nameMaximumLength = value; 
                RaisePropertyChanged(() => NameMaximumLength);
            }
        }

        /// <summary>
        /// The entered name string.
        /// </summary>
        public string Name
        {
            // Holds the trimmed text, so it can differ from what was typed. For example, "Lab 1 "
            // is stored as "Lab 1".
            get { return (_name); }
            set
            {
                // Compares the untrimmed value with the stored trimmed one, so a value that
                // differs only by whitespace still validates again and raises the change
                // notification.
                if (value != _name)
                {
                    // Throws on null because Trim is called on the value.
                    _name = value.Trim();
                    RaisePropertyChanged(() => Name);
                    // Validation must run before UpdateCanSave, which reads _isPolicyNameValid.
                    ValidatePolicyName();
                    UpdateCanSave();
                }
            }
        }

        /// <summary>
        /// The state of the Intel basic filter CheckBox.
        /// </summary>
        public bool IsIntelAmtCoreFilterChecked
        {
            get { return _isIntelAmtCoreFilterChecked; }
            set
            {
                _isIntelAmtCoreFilterChecked = value;
                RaisePropertyChanged(() => IsIntelAmtCoreFilterChecked);
                // Unchecking this while the optional filter is None leaves no filters;
                // UpdateCanSave then disables Save.
                UpdateCanSave();
            }
        }

        /// <summary>
        /// The string of the None option filter.
        /// </summary>
        public string NoneFilterString
        {
            get { return _noneFilterString; }
        }

        /// <summary>
        /// The string of the Intel(r) AMT:CorePlatform option filter.
        /// </summary>
        public string IntelAmtCorePlatformFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtCorePlatform]; }
        }

        /// <summary>
        /// The string of the Intel AMT:All optional filter.
        /// </summary>
        public string IntelAmtAllFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtAll]; }
        }

        /// <summary>
        /// The string of the Intel AMT:FW ProgressEvents optional filter.
        /// </summary>
        public string IntelAmtFwProgressEventsFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtFwProgressEvents]; }
        }

        /// <summary>
        /// The string of the Intel AMT:User optional filter.
        /// </summary>
        public string IntelAmtUserFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtUser]; }
        }

        /// <summary>
        /// The string of the Intel AMT:Platform optional filter.
        /// </summary>
        public string IntelAmtPlatformFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtPlatform]; }
        }

        /// <summary>
        /// The string of the Intel AMT:Features optional filter.
        /// </summary>
        public string IntelAmtFeaturesFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtFeatures]; }
        }

        /// <summary>
        /// The string of the Intel AMT:ME Presence optional filter.
        /// </summary>
        public string IntelAmtPresenceFilterString
        {
            get { return _filtersDictionary[IndicationFiltersFlags.IntelAmtMePresence]; }
        }

        /// <summary>
        /// The state of the selected optional filter.
        /// </summary>
        public IndicationFiltersFlags SelectedOptionalFilter
        { 
            get { return _selectedOptionalFilter; } 
            set
            {
                _selectedOptionalFilter = value;
                RaisePropertyChanged(()=> SelectedOptionalFilter);

                // Intel AMT CorePlatform filter has to be selected if None option is selected.
                if (value == IndicationFiltersFlags.None && _isIntelAmtCoreFilterChecked == false)
                {
                    IsIntelAmtCoreFilterChecked = true;
                }

                UpdateCanSave();
            }
        }

        /// <summary>
        /// The state of the supported optional filters.
        /// </summary>
        public IndicationFiltersFlags SupportedOptionalFilters 
        {
            get { return _supportedOptionalFilters; }
            private set 
            {
                _supportedOptionalFilters = value;
                RaisePropertyChanged(() => SupportedOptionalFilters);
            }
        }

        /// <summary>
        /// The flag indicating whether the data model has enough data to perform an apply or save.
        /// </summary>
        public bool CanSave
        {
            get { return _canSave; }
            // Raises no change notification; the Save command's CanExecute reads this value when
            // commands are requeried.
            private set { _canSave = value; }
        }

        /// <summary>
        /// Load Intel(r) AMT Indications filters in the database
        /// </summary>
        private void LoadIndicationsFilters()
        {
            try
            {
                _indicationFilters = MainViewModel.IndicationsApi.IndicationFilters;
                if (_indicationFilters == null)
                {
                    Log.Write(LogLevelEnum.Error, "GUI-OPVM03", "No Indications filters exist in the database");
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPVM04", ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Set the supported Intel(r) AMT Optional filters.
        /// </summary>
        private void SetSupportedFiltersFlags()
        {
            if (_indicationFilters == null)
            {
                return;
            }

            foreach (FilterObject filterObject in _indicationFilters)
            {
                // FirstOrDefault on a dictionary returns default(KeyValuePair) when nothing
                // matches, so its Key is IndicationFiltersFlags.None. That is why None is treated
                // as "no match".
                IndicationFiltersFlags flags = _filtersDictionary.FirstOrDefault(item => item.Value == filterObject.Name).Key;
                if (flags != IndicationFiltersFlags.None)
                {
                    // Several filters OR together here, for example Platform | User, so the view
                    // can enable each option.
                    _supportedOptionalFilters |= flags;
                }
            }
        }

        /// <summary>
        /// Get the flag of the optional filter in the Filters list of the selected OOB Indications Policy data object.
        /// </summary>
        /// <returns></returns>
        private IndicationFiltersFlags GetOptionalFilterFlag()
        {
            IndicationFiltersFlags indicationFilterFlag = IndicationFiltersFlags.None;
            // Returns the first non-core filter found. Any further optional filters in a stored
            // policy are ignored.
            foreach(string filterString in _oobiPolicyObject.FiltersList)
            {
                IndicationFiltersFlags flags = _filtersDictionary.FirstOrDefault(item => item.Value == filterString).Key;
                // CorePlatform is skipped because it has its own checkbox rather than being an
                // optional choice.
                if (flags != IndicationFiltersFlags.None && flags != IndicationFiltersFlags.IntelAmtCorePlatform)
                {
                    indicationFilterFlag = flags;
                    break;
                }
            }
            return indicationFilterFlag;
        }

        /// <summary>
        /// Generate the block of filter strings to be used by the create policy or save policy logic.
        /// </summary>
        /// <returns></returns>
        private List<string> GenerateFiltersList()
        {
            List<string> filtersList = new List<string>();
            // CorePlatform, if checked, always comes first, followed by at most one optional
            // filter. An empty list is possible when neither is set.
            if (IsIntelAmtCoreFilterChecked)
            {
                filtersList.Add(_filtersDictionary[IndicationFiltersFlags.IntelAmtCorePlatform]);
            }
            if((uint)_selectedOptionalFilter != 0)
            {
                filtersList.Add(_filtersDictionary[_selectedOptionalFilter]);
            }
            return filtersList;
        }

        /// <summary>
        /// Initialize the data needed to create policy.
        /// </summary>
        public void InitCreatePolicyData()
        {
            // Sets the backing fields directly, so no change notifications are raised and no
            // validation runs here.
            _isCreatePolicyMode = true;
            _canSave = false;
            _errorMessage = string.Empty;
            _isPolicyNameValid = true;
            _name = string.Empty;
            // A new policy starts with CorePlatform checked and no optional filter, which still
            // does not allow Save because the name is empty.
            _isIntelAmtCoreFilterChecked = true;
            _selectedOptionalFilter = IndicationFiltersFlags.None;
        }

        /// <summary>
        /// Load the data model with the selected OOB Policy Indications data.
        /// </summary>
        /// <param name="oobiPolicyObject"></param>
        public void LoadEditPolicyData(OobiPolicyObjectViewModel oobiPolicyObject)
        {
            // A null argument leaves the previous dialog's state untouched.
            if (oobiPolicyObject == null)
            {
                return;
            }

            _oobiPolicyObject = oobiPolicyObject;
            // Backing fields are written without notifications. The dialog is expected to be
            // created afterwards and read these values fresh.
            _isCreatePolicyMode = false;
            _canSave = false;
            _errorMessage = string.Empty;
            _isPolicyNameValid = true;
            _name = _oobiPolicyObject.Name;
            _isIntelAmtCoreFilterChecked = _oobiPolicyObject.FiltersList.Contains(_filtersDictionary[IndicationFiltersFlags.IntelAmtCorePlatform]);
            // The snapshots are taken after the loaded values so that an unchanged dialog compares
            // equal and Save stays disabled.
            _currentIsIntelAmtCoreFilterChecked = _isIntelAmtCoreFilterChecked;
            _selectedOptionalFilter = GetOptionalFilterFlag();
            _currentSelectedOptionalFilter = _selectedOptionalFilter;
        }

        /// <summary>
        /// Get the current selected OOB Policy Indications object.
        /// </summary>
        /// <returns></returns>
        public OobiPolicyObjectViewModel GetOobiPolicyObject()
        {
            return _oobiPolicyObject;
        }

        /// <summary>
        /// Validate the name string based on validation rules.
        /// </summary>
        private void ValidatePolicyName()
        {
            // An empty name is reported as valid so no error text shows before typing.
            // UpdateCanSave still refuses an empty name.
            if (_name == string.Empty)
            {
                ErrorMessage = string.Empty;
                IsPolicyNameValid = true;
                return;
            }

            if (!IsPolicyNameCharacterSetValid(_name))
            {
                ErrorMessage = App.TryLoadResource<string>("localPolicyNameContainsInvalidCharacters");
                IsPolicyNameValid = false;
                return;
            }

            // When creating, any existing policy with this name is a clash.
            if (_isCreatePolicyMode && DoesPolicyNameExist(_name))
            {
                ErrorMessage = App.TryLoadResource<string>("localPolicyNameAlreadyExists");
                IsPolicyNameValid = false;
                return;
            }

            // When editing, keeping the policy's own name is not a clash; only a different name
            // that is already taken is. This dereferences _oobiPolicyObject, so edit mode requires
            // it to have been loaded.
            if (!_isCreatePolicyMode && _name != _oobiPolicyObject.Name && DoesPolicyNameExist(_name))
            {
                ErrorMessage = App.TryLoadResource<string>("localPolicyNameAlreadyExists");
                IsPolicyNameValid = false;
                return;
            }

            ErrorMessage = string.Empty;
            IsPolicyNameValid = true;
        }

        /// <summary>
        /// Check if the specified policy name string contains valid character set.
        /// </summary>
        /// <param name="policyName"></param>
        /// <returns></returns>
        private bool IsPolicyNameCharacterSetValid(string policyName)
        {
            // Allows only ASCII letters, digits and spaces, and at least one character. For
            // example, "Lab-1" fails.
            Regex regex = new Regex("^[a-zA-Z0-9 ]+$");
            bool isValid = false;
            // A whitespace-only name is rejected without running the regex.
            if (!string.IsNullOrWhiteSpace(policyName))
            {
                isValid = regex.IsMatch(policyName);
            }
            return isValid;
        }

        /// <summary>
        /// Check if the specified policy name string already exists in the system.
        /// </summary>
        /// <param name="policyName"></param>
        /// <returns></returns>
        private bool DoesPolicyNameExist(string policyName)
        {
            // If the lookup throws, the error is reported and the name is treated as free.
            bool nameExist = false;
            try
            {
                PolicyObject IndicationsPolicyObject = MainViewModel.IndicationsApi.GetPolicyByName(policyName);
                nameExist = (IndicationsPolicyObject != null);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPVM05", ApplicationErrorType.Error, true);
            }
            return nameExist;
        }

        /// <summary>
        /// Update the flag indicating that the data is valid for a save. This will determine the state of the Save button.
        /// </summary>
        private void UpdateCanSave()
        {
            // For creating a new policy.
            if (_isCreatePolicyMode)
            {
                if (_isPolicyNameValid && _name != string.Empty)
                {
                    if (_isIntelAmtCoreFilterChecked || _selectedOptionalFilter != IndicationFiltersFlags.None)
                    {
                        CanSave = true;
                    }
                    else
                    {
                        CanSave = false;
                    }
                }
                else
                {
                    CanSave = false;
                }
            }
            // For saving an existing policy.
            else
            {
                if (_isPolicyNameValid && _name != string.Empty)
                {
                    if (_isIntelAmtCoreFilterChecked || _selectedOptionalFilter != IndicationFiltersFlags.None)
                    {
                        // Save is enabled only when the name or either filter setting differs from
                        // what was loaded.
                        if (_name != _oobiPolicyObject.Name || _isIntelAmtCoreFilterChecked != _currentIsIntelAmtCoreFilterChecked || _selectedOptionalFilter != _currentSelectedOptionalFilter)
                        {
                            CanSave = true;
                        }
                        else
                        {
                            CanSave = false;
                        }
                    }
                    else
                    {
                        CanSave = false;
                    }
                }
                else
                {
                    CanSave = false;
                }
            }
        }

        /// <summary>
        /// Create a new policy object with the entered name and filters.
        /// </summary>
        /// <returns></returns>
        public OobiPolicyObjectViewModel CreateNewPolicy()
        {
            OobiPolicyObjectViewModel newOobiPolicyObject = null;
            try
            {
                // The returned object is null when the backend save fails or throws. The caller
                // uses that to decide whether to add it to the list.
                newOobiPolicyObject = new OobiPolicyObjectViewModel(new PolicyObject { Name = _name, Filters = GenerateFiltersList() });
                bool success = newOobiPolicyObject.SavePolicyToBackend();
                if (!success)
                {
                    newOobiPolicyObject = null;
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPVM06", ApplicationErrorType.Error, true);
                newOobiPolicyObject = null;
            }
            return newOobiPolicyObject;
        }

        /// <summary>
        /// Save the updated fields of the edited policy.
        /// </summary>
        /// <returns>IndicationsUpdateObjectResultFlags</returns>
        public IndicationsUpdateObjectResultFlags SaveUpdatedPolicy()
        {
            IndicationsUpdateObjectResultFlags resultFlags = IndicationsUpdateObjectResultFlags.None;
            try
            {
                // Renaming is done as delete-then-save under the new name. If the delete fails,
                // None is returned and nothing is changed.
                if (_name != _oobiPolicyObject.PolicyObject.Name)
                {
                    bool success = _oobiPolicyObject.DeletePolicyFromBackend();
                    if (!success)
                    {
                        Log.Write(LogLevelEnum.Error, "GUI-OPVM07", "Application was trying to delete the existing policy before creating a new policy with the updated policy name.");
                        return resultFlags;
                    }
                    // From this point the old policy is gone. If the following save fails, the
                    // result is Deleted without Saved, and the caller removes the entry from the
                    // list.
                    resultFlags |= IndicationsUpdateObjectResultFlags.Deleted;
                }

                // The name and filters are written to the held object before saving, so the
                // in-memory object shows the new values even if the save fails.
                _oobiPolicyObject.PolicyObject.Name = _name;
                _oobiPolicyObject.PolicyObject.Filters = GenerateFiltersList();
                if (_oobiPolicyObject.SavePolicyToBackend())
                {
                    resultFlags |= IndicationsUpdateObjectResultFlags.Saved;
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPVM08", ApplicationErrorType.Error, true);
            }
            return resultFlags;
        }
    }
}
