using System.Collections.Generic;
using System.Linq;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// This is a common class item that will contain progress information we pass around from statesupplier, to
    ///  sequencedtasklist, and the UI while importing driver packages. This class is used in reporting the progress of
    ///  the import driver packages action.
    /// </summary>
    public class ProgressInformation
    {
        /// <summary>
        /// Only the fields passed to the chosen constructor are set; the others stay null, so
        /// readers must check for null.
        /// </summary>
        public string Status;                                   // top level
        public string StatusDetail;                             // sub status
        public List<DetailsSection> DetailsSectionList;         // Details blocks
        /// <summary>
        /// Used in place of DetailsSectionList when a prebuilt string is passed, so normally only
        /// one of the two is set.
        /// </summary>
        public string DetailsSectionString;                     // if not constructing, in the case of a state information request
        public int PercentCompleted;

        public ProgressInformation(string status, string statusDetail, int percentCompleted)
        {
            this.Status = status;
            this.StatusDetail = statusDetail;
            this.PercentCompleted = percentCompleted;
        }

        public ProgressInformation(string status, string statusDetail, List<DetailsSection> detailsSectionList, int percentCompleted)
        {
            Status = status;
            StatusDetail = statusDetail;
            DetailsSectionList = detailsSectionList;
            PercentCompleted = percentCompleted;
        }

        public ProgressInformation(string status, string statusDetail, string detailsSectionString, int percentCompleted)
        {
            this.Status = status;
            this.StatusDetail = statusDetail;
            this.PercentCompleted = percentCompleted;
            this.DetailsSectionString = detailsSectionString;
        }
    }
}
