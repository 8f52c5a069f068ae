using System.Collections.Generic;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    // Indications Policies: Applies-To, Event Filters strings
    public class FilterStrings
    {
        /// <summary>
        /// Both "None" constants have the same text, so NONE_FILTER also matches what an empty list
        /// produces.
        /// </summary>
        public const string NONE_FILTER = "None"; // if the list has only one item and it is this, just display it
        public const string INTEL_AMT_CORE_PLATFORM_FILTER = "Intel(r) AMT:CorePlatform"; // core platform filter (shown if present in the list)
        public const string INTEL_AMT_PLATFORM_FILTER = "Intel(r) AMT:Platform"; // optional platform filter (shown if present in the list)
        public const string INTEL_AMT_ME_PRESENCE_FILTER = "Intel(r) AMT:ME Presence"; // optional platform filter (shown if present in the list)
        public const string INTEL_AMT_FEATURES_FILTER = "Intel(r) AMT:Features"; // optional platform filter (shown if present in the list)
        public const string INTEL_AMT_USER_FILTER = "Intel(r) AMT:User"; // optional platform filter (shown if present in the list)
        public const string INTEL_AMT_FW_PROGRESS_EVENTS_FILTER = "Intel(r) AMT:FW ProgressEvents"; // optional platform filter (shown if present in the list)
        public const string INTEL_AMT_ALL_FILTER = "Intel(r) AMT:All"; // optional platform filter (shown if present in the list)

        private const string NO_FILTERS = "None";

        /// <summary>
        /// Converts a list of filters to a user-friendly string for the UI.
        /// For example, if there is one filter in the list, the list and all optional filters are "None".
        /// You would want to display None to the user.  If a list has more than one filter, the list
        /// will show "Intel(r) AMT:CorePlatform [,Intel(r) AMT:Platform|Intel(r) AMT:CorePlatform|etc. option]", 
        /// so we would want to show "Intel(r) AMT:CorePlatform" and the first available option in the list.
        /// If the list has multiple filters, and CorePlatform is not in it, just show the first filter.  
        /// </summary>
        /// <param name="filtersList">the generic message list returned by indications that contain the Intel(r) AMT:CorePlatform, etc.</param>
        /// <returns>a user-friendly string</returns>
        public static string ConvertFiltersListToString(List<string> filtersList)
        {
            // A null or empty list is shown as "None".
            if (filtersList == null || filtersList.Count == 0)
            {
                return NO_FILTERS;
            }

            // Adds a comma between the "CorePlatform" item and the first other option in the list
            string result = string.Empty;
            // When CorePlatform is present, the text shows it plus one other entry, taken from
            // index 1 if CorePlatform is at index 0 and otherwise from index 0. For example,
            // [Platform, CorePlatform, User] gives "Intel(r) AMT:CorePlatform, Intel(r)
            // AMT:Platform".
            if (filtersList.Contains(INTEL_AMT_CORE_PLATFORM_FILTER))
            {
                result = INTEL_AMT_CORE_PLATFORM_FILTER;
                // When just one filter, only display CorePlatform
                if (filtersList.Count > 1)
                {
                    result += ", ";

                    // Display the filter in List[1]
                    if (filtersList[0].Equals(INTEL_AMT_CORE_PLATFORM_FILTER))
                    {
                        result += filtersList[1];
                    }
                    // Display the only other available option in the list ("Intel(r) AMT:Platform", for example)
                    else 
                    {
                        result += filtersList[0];
                    }
                }   
            }
            else 
            {
                // Get the first element for the UI if the list does not contain only the CorePlatform filter
                result = filtersList[0];
            }
            
            return result;
        }
    }

}
