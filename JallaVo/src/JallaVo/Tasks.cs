/*
 * String-only records for one subscription task, holding its client, filter, operation, retry
 * counters and status.
 */
using System;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace JallaVo
{
    public class CTask
    {
            public String _Id;
            public String _SubscriptionName;
            public String _Operation;
            public String _ClientAddress;
            public String _FilterName;
            public String _RetriesToday;
            public String _DaysRetried;
            public String _LastAccessTime;
            public String _Status;
    }

    /// <summary>
    /// Adds pickup, sent-to-SDK and SDK-completion times, and the durations between last access,
    /// pickup, sending and completion.
    /// </summary>
    public class CTaskTiming : CTask
    {
        public String _TaskPickedupTime;
        public String _TaskSentToSDKTime;
        public String _TaskCompletedBySDKTime;
        public String _DurationFromLastAccessToTaskPickup;
        public String _DurationFromTaskPickToTaskSentToSDK;
        public String _DurationFromTaskSentToSDKtoTaskComplete;
    }
}
