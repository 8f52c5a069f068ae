using Torritix.Command.vProOutOfBand.Indications.API;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Common policy utility functions.  It just made sense to put these static methods here.
    /// </summary>
    public class PolicyUtilities
    {
        /// <summary>
        /// fetch the policy list from Indications and return it
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<OobiPolicyObjectViewModel> GetOobiPolicyObjectList()
        {
            // Always returns a collection and never null. It is empty if Indications returns
            // nothing or the call fails, and the failure is reported under GUI-OPVM02.
            ObservableCollection<OobiPolicyObjectViewModel> tempPolicyList = new ObservableCollection<OobiPolicyObjectViewModel>();

            try
            {
                List<PolicyObject> policiesList = MainViewModel.IndicationsApi.GetAllPolicies();

                if (policiesList != null && policiesList.Count > 0)
                {
                    foreach (PolicyObject policyObject in policiesList)
                    {
                        // Null entries from Indications are skipped and never wrapped.
                        if (policyObject != null)
                        {
                            OobiPolicyObjectViewModel viewModel = new OobiPolicyObjectViewModel(policyObject);

                            tempPolicyList.Add(viewModel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-OPVM02", ApplicationErrorType.Error, true);
            }

            return tempPolicyList;
        }

        /// <summary>
        /// Used with the 'Intel(r) AMT:Platform' and other filters.  Loop through a list of strings and identify whether a filter other than the CorePlatform filter is in the list.
        /// </summary>
        /// <param name="filtersList">the list of filters</param>
        /// <returns></returns>
        public static bool DoesFiltersListContainAnOptionalFilter(List<string> filtersList)
        {
            bool result = false;
            // Returns false for an empty list. A null list throws, and a null entry throws on
            // Equals. The match is exact and case sensitive.
            foreach(string filterString in filtersList)
            {
                if(filterString.Equals(FilterStrings.INTEL_AMT_CORE_PLATFORM_FILTER) == false)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
