/*
 * Exposes the task history limit and the auto-refresh settings stored in ProgramConfigData,
 * together with fixed bounds: 7 to 1095 days for history and 15 to 900 seconds for the refresh
 * period. Save writes all three values without checking them against these bounds.
 */
using Torritix.Command.vProOutOfBand.Utils.Settings;

namespace Torritix.Command.vProOutOfBand.Core.Settings
{
    public class TaskQueue
    {
        public TaskQueue()
        {

        }

        public int TaskQueueLimit
        {
            get
            {
                return ProgramConfigData.TaskHistoryLimit;
            }
        }

        public int TaskQueueLimitMinimum
        {
            get
            {
                return 7; //Days
            }
        }

        public int TaskQueueLimitMaximum
        {
            get
            {
                return 1095; //Days
            }
        }

        public bool IsAutoRefreshEnabled
        {
            get
            {
                return ProgramConfigData.TaskQueueRefresh;
            }
        }

        public int AutoRefreshPeriod
        {
            get
            {
                return ProgramConfigData.TaskQueueRefreshPeriod;
            }
        }

        public int AutoRefreshPeriodMinimum
        {
            get
            {
                return 15; //Seconds
            }
        }

        public int AutoRefreshPeriodMaximum
        {
            get
            {
                return 900; //Seconds
            }
        }


        /// <summary>
        /// queuerefreshRate is a flag that turns auto-refresh on or off, not a rate; period is the
        /// refresh interval in seconds.
        /// </summary>
        public void Save(int limit, bool queuerefreshRate, int period)
        {
            ProgramConfigData.TaskHistoryLimit = limit;
            ProgramConfigData.TaskQueueRefresh = queuerefreshRate;
            ProgramConfigData.TaskQueueRefreshPeriod = period;
        }
    }
}
