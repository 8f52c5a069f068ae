using System;
using System.Collections.Generic;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// One row of the policies list: a policy (a name and the indication filters it subscribes to)
    /// and whether a subscription uses it.
    /// </summary>
    public class OobiPolicyObjectViewModel : ViewModel
    {
        private bool _isActive;

        public OobiPolicyObjectViewModel(PolicyObject policyObject)
        {
            PolicyObject = policyObject;
        }

        public PolicyObject PolicyObject { get; }

        public string Name => PolicyObject.Name;

        public List<string> FiltersList => PolicyObject.Filters ?? new List<string>();

        /// <summary>The filters as the list shows them.</summary>
        public string Filters => FilterStrings.ConvertFiltersListToString(PolicyObject.Filters);

        /// <summary>True while a subscription uses the policy (it can then be neither edited nor deleted).</summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                RaisePropertyChanged(() => IsActive);
            }
        }

        /// <summary>Saves the policy in the indications database.</summary>
        public bool SavePolicyToBackend()
        {
            bool success = false;
            try
            {
                success = MainViewModel.IndicationsApi.SavePolicy(PolicyObject);
                RaiseAllPropertiesChanged();
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPOVM01", ApplicationErrorType.Error, true);
            }
            return success;
        }

        /// <summary>Deletes the policy from the indications database.</summary>
        public bool DeletePolicyFromBackend()
        {
            bool success = false;
            try
            {
                success = MainViewModel.IndicationsApi.DeletePolicy(PolicyObject);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPOVM02", ApplicationErrorType.Error, true);
            }
            return success;
        }
    }
}
