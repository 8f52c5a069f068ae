/*
 * Holds per-client subscription data and keeps running database write-time statistics. State pairs
 * a thread number with an AutoResetEvent, and ClientInfo bundles that State with an IndicationsAPI
 * handle and a task's subscription fields. CDBStatistics keeps its totals in static fields that
 * the whole process shares and writes a summary once per thousand timings.
 */
using System;

namespace JallaVo
{
    public class State
    {
        public int ThreadID = 0;
        public System.Threading.AutoResetEvent autoEvent;

        public State(int ThreadID, System.Threading.AutoResetEvent autoEvent)
        {
            this.ThreadID = ThreadID;
            this.autoEvent = autoEvent;
        }
    }

    public class ClientInfo
    {
        public Torritix.Command.vProOutOfBand.Indications.API.IndicationsAPI iAPI;
        public State state;

        public string ClientAddress = "";
        public int DaysRetried = 0;
        public int FilterId = 0;
        public string FilterName = "";
        public Torritix.Command.vProOutOfBand.Indications.API.OperationTypes Operation;
        public int RetriesToday = 0;
        public Torritix.Command.vProOutOfBand.Indications.API.StatusTypes Status;
        public Int64 StatusId = 0;
        public string SubscriptionName = "";
        public DateTime TimeStamp = new DateTime();
        public DateTime LastAccessTimeStamp = new DateTime();
        public DateTime PickUpTimeStamp = new DateTime();
        public string UserName = "admin";
        public string UserInfo = "<PASSWORD>";
        public bool Kerberos = false;
    }
    public class CDBStatistics
    {
        /// <summary>
        /// These counters cover the current batch only and are all reset together after each
        /// summary.
        /// </summary>
        private static int __Counter = 0;
        private static int __CumulativeWriteTime = 0;
        private static int __Min = int.MaxValue;
        private static int __Max = 0;

        /// <summary>
        /// Writes the given timing to the log at once, then adds it to the batch minimum, maximum,
        /// count and total.
        /// </summary>
        public static void Log(int TimeInMilliSec)
        {
            var PName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            // Min starts at int.MaxValue, so the first timing after a reset always replaces it.
            if (TimeInMilliSec < __Min)
            {
                __Min = TimeInMilliSec;
            }
            if (TimeInMilliSec > __Max)
            {
                __Max = TimeInMilliSec;
            }

            Torritix.CommonFramework.Logging.Log.Write(Torritix.CommonFramework.Logging.LogLevelEnum.Information, PName + ": CDBStatistics:Log() - ", "Time to write " + TimeInMilliSec.ToString() + " millisec");
            // The count is checked before it is incremented, so the summary comes on the 1001st
            // call after a reset and covers the previous 1000 timings. For example, 1000 writes of
            // 2 ms each report 2000 ms. The time from the call that triggers the summary becomes
            // the first timing of the next batch.
            if (__Counter == 1000)
            {
                Torritix.CommonFramework.Logging.Log.Write(Torritix.CommonFramework.Logging.LogLevelEnum.Information, PName + ": CDBStatistics:Log()", "Time to write 1000 rows to DB " + __CumulativeWriteTime.ToString() + " millisec" + " Min = " + __Min.ToString() + " Max = " + __Max.ToString());
                __Counter = 0;
                __CumulativeWriteTime = 0;
                __Min = int.MaxValue;
                __Max = 0;
            }
            __Counter++;
            __CumulativeWriteTime += TimeInMilliSec;
        }
    }
}
