/*
 * Runs a Windows service that keeps event subscriptions on managed devices in step with status
 * rows in an indications database, and stores the events those devices push back. A primary thread
 * pages Queued and RetryPending rows and hands each valid one to the thread pool. There
 * ProcessClientTask subscribes or unsubscribes through the Manageability SDK and writes back
 * Success, RetryPending, Escalation or Stopped. Pushed events come in through a listener callback,
 * wait in a shared bounded queue, and are written to the database by a fixed set of save threads,
 * each with its own IndicationsAPI. A named-pipe thread turns integer messages into settings,
 * block-list, new-task and unsubscribe-all actions, mostly by setting the manual-reset events that
 * wake the primary thread. OnStart must run Initialize before any thread starts, because every
 * thread uses _IndicationsAPI and globalSettingsObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Configuration;
using System.ComponentModel;
using System.ServiceProcess;
using Microsoft.Win32;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Timers;
using System.Runtime.Serialization;

using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.Manageability.Events;
using HLAPI.Services;

using JallaVo;
using Torritix.Command.vProOutOfBand.Credentials.API;
using Torritix.Command.vProOutOfBand.Utils.Encryption;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;

namespace BriteBex
{
	public partial class BriteBex : ServiceBase
	{
		/// <summary>
		/// Thread-pool worker limits. MaxThreadCount also caps how many dispatched tasks
		/// ProcessAllRequests lets run at once. GetAppSettings loads both from global settings, and
		/// OnUnsubscribeAll lowers them.
		/// </summary>
		private static int MinThreadCount = 4;
		private static int MaxThreadCount = 10;
		/// <summary>
		/// Number of save threads that RunSaveEventThread starts and StopAddEvenThread joins. It is
		/// also added to the pool maximum in Initialize and OnUnsubscribeAll.
		/// </summary>
		private static int AddEventMaxThreadCount = 10;

		/// <summary>
		/// Backing queue of WSCallbackData items waiting to be written to the database; in this
		/// class it is reached only through AddEventSyncdQ.
		/// </summary>
		public static Queue AddEventQ = new Queue();
		/// <summary>
		/// Synchronized wrapper shared by the listener callback and every save thread. Both sides
		/// also lock on this wrapper object itself, so a Count check and the Enqueue or Dequeue
		/// that follows it happen as one step.
		/// </summary>
		public static Queue AddEventSyncdQ = Queue.Synchronized(AddEventQ);

		/// <summary>
		/// Auto-reset event that ProcessClientTask sets after each task ends; ProcessAllRequests
		/// waits on it when more than MaxThreadCount tasks are outstanding. Several Sets before one
		/// wait collapse into a single wake, which is enough because the loop re-reads ThreadsInQ.
		/// </summary>
		private AutoResetEvent _TaskCompleteEvent = new AutoResetEvent(false);		
		private Thread _PrimaryThread = null;
		private Thread _IpcPipeThread = null;
		private Thread _PurgeEventsThread = null;
		private Thread[] _SaveEventThread = null;
		private object _EventLock = new object();
		private object _StatusLock = new object();
		private object _TaskLock = new object();
		private object _UnsubscribeAllCounterLock = new object();

		private System.Timers.Timer _WaitForNextTasktimer = null;
		private System.Timers.Timer _WaitForNextPurgeEventsTimer = null;

		private String PerfDatabaseLocation = "";
		private String IndicationsDatabaseLocation = "";
		private String LogLocation = "";

		/// <summary>
		/// Device login filled by GetDigestUserCredential. DigestUserInfo holds the encrypted
		/// password, which ProcessOperation unprotects only when it makes the SDK call.
		/// </summary>
		private String DigestUserName = "";
		private String DigestUserInfo = "";

		/// <summary>
		/// Proxy host settings read from the registry in Initialize. Subscribe and UnSubscribe use
		/// them only when a direct connection fails and MPSHostAddress is not empty.
		/// </summary>
		private String MPSUserName = "";
		private String MPSUserInfo = "";

		private WSEventListener _WSEventListener;
		/// <summary>
		/// Page size for every status query, and the cap on fetched plus running tasks. The
		/// initializer reads the static MaxThreadCount at construction (5 × 10 = 50);
		/// GetAppSettings replaces it with MaximumQueueSize.
		/// </summary>
		int MaxQueueSize = 5 * MaxThreadCount;
		/// <summary>
		/// Percentage of MaximumThreadCount that OnUnsubscribeAll allows while unsubscribing all.
		/// </summary>
		int ThrottleForUnsubscribeAll = 10;
		/// <summary>
		/// Seconds before the primary thread wakes on its own when no task, unsubscribe-all or exit
		/// signal arrives.
		/// </summary>
		int TaskProbeTimeInSeconds = 10;
		SqlStoragePerf _PerfStorage = null;
		Torritix.Command.vProOutOfBand.Indications.API.IndicationsAPI _IndicationsAPI = null;

		/// <summary>
		/// Set and cleared by custom commands 132 and 133. When true, task and event timings are
		/// logged and written to _PerfStorage.
		/// </summary>
		private bool _IsPerfOn = false;

		/// <summary>
		/// Four manual-reset events the primary thread waits on, in the order of
		/// PrimaryThreadReleaseEvents. WaitAny reports the lowest signaled index, so an exit
		/// request wins over a pending task or timer signal. RunPrimaryThread replaces all four
		/// before it starts the thread.
		/// </summary>
		WaitHandle[] _WaitHandles = {
			new ManualResetEvent(false), //PrimaryThreadExitEvent
			new ManualResetEvent(false), //TaskAddedEvent
			new ManualResetEvent(false), //WaitForNextEvent
			new ManualResetEvent(false)  //UnSubscribeAllEvent	
		};

		/// <summary>
		/// Exit and data-added events for the save threads, in SaveEventThreadReleaseEvents order.
		/// Both stay null until RunSaveEventThread runs, and OnStart runs it before the listener
		/// can enqueue anything.
		/// </summary>
		WaitHandle[] _SaveEventThreadWaitHandles = new WaitHandle[2];

		/// <summary>
		/// Indexes into _WaitHandles; each value must match its array position.
		/// </summary>
		enum PrimaryThreadReleaseEvents
		{
			PrimaryThreadExitEvent = 0,
			TaskAddedEvent = 1,
			WaitForNextEvent = 2,
			UnSubscribeAllEvent = 3
		}

		enum SaveEventThreadReleaseEvents
		{
			SaveEventThreadExitEvent = 0,
			CallbackDataAddedEvent = 1,
		}

		/// <summary>
		/// Chooses Kerberos instead of Digest authentication for device connections; set by
		/// GetDigestUserCredential.
		/// </summary>
		bool Kerberos = false;
		string MPSHostAddress = "";
		int MPSPort = 0;
		/// <summary>
		/// Event counters kept under the AddEventSyncdQ lock. OnNewEventArrived adds one to
		/// EventDroppedCount for each event refused above the high watermark. AddEventFromQ reports
		/// both counters and zeroes them once the queue falls below the low watermark.
		/// </summary>
		static int EventReceivedCount = 0;
		static int EventDroppedCount = 0;
		/// <summary>
		/// True while an overflow may still be logged. It turns false once one has been logged and
		/// stays false until the queue drains below EVENT_LOW_WATERMARK. This gives one message per
		/// overflow episode instead of one per dropped event.
		/// </summary>
		bool _LogWaterMarkMessages = true;
		/// <summary>
		/// Queue length above which new events are dropped. An event is still accepted at 100000,
		/// so the queue peaks at 100001. The low mark re-arms overflow logging.
		/// </summary>
		const int EVENT_HIGH_WATERMARK = 100000;
		const int EVENT_LOW_WATERMARK = 40000;
		/// <summary>
		/// Current settings snapshot read by every thread; OnStart, OnSettingsChanged and
		/// ProcessAllRequests replace it as a whole.
		/// </summary>
		Torritix.Command.vProOutOfBand.Indications.API.GlobalSettingsObject globalSettingsObject = null;
		/// <summary>
		/// Tasks queued to the thread pool and not yet finished; changed only through Interlocked.
		/// ProcessAllRequests fetches at most MaxQueueSize minus this many rows.
		/// </summary>
		int ThreadsInQ = 0;
		/// <summary>
		/// Paging cursors kept across loops of ProcessAllRequests. In normal mode statusId is the
		/// last StatusId seen; in unsubscribe-all mode rowOffset counts the rows skipped. Both go
		/// back to 0 when a fetch returns nothing.
		/// </summary>
		long statusId = 0, rowOffset = 0;
		/// <summary>
		/// Unsubscribe-all rows still to complete. ProcessAllRequests sets it and ProcessClientTask
		/// decrements it, both under _UnsubscribeAllCounterLock.
		/// </summary>
		static int PendingUnsubscribeAllTask = 0;
		/// <summary>
		/// Blocked message identifiers. It is null until OnStart loads it, and OnBlockListChanged
		/// replaces it as a whole list.
		/// </summary>
		List<Torritix.Command.vProOutOfBand.Indications.API.BlockListObject> BlockList = null;
		/// <summary>
		/// Fixed margin added to the thread-pool maximum on top of task and save threads, for
		/// example 10 + 10 + 15 = 35 workers.
		/// </summary>
		const int INTERNAL_THREAD_COUNT = 15;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only sets the service name; all registry, database and thread setup waits for OnStart.
		/// </summary>
		public BriteBex(string[] args)
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "Enter...\n");
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ServiceName = "BriteBex";
		}

		/// <summary>
		/// On Waiting wait for next purge events, calls Purge Events By Age and Purge Events By Row Count
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		public void OnWaitForPurgeEventsTimer(object sender, ElapsedEventArgs args)
		{

			Log.Write(LogLevelEnum.Normal, "OWFPET", "Enter... as wait for next purge events is over \n");

			// Both purges share one try, so a failure in PurgeEventsByAge skips the row-count
			// purge for this round. Either failure is logged, and the next timer is still
			// scheduled.
			try
			{
				Log.Write(LogLevelEnum.Normal, "OWFPET", "Purging Events By Age \n");
				_IndicationsAPI.PurgeEventsByAge();

				Log.Write(LogLevelEnum.Normal, "OWFPET", "Purging Events By Row Count \n");
				_IndicationsAPI.PurgeEventsByRowCount();
			}
			catch (Exception exp1)
			{
				Log.Write(LogLevelEnum.Error, "OWFPET", "OnWaitForPurgeEventsTimer:" + exp1.Message);
			}

			Log.Write(LogLevelEnum.Normal, "OWFPET", "Preparing new timer which will fire after {0} hours \n", globalSettingsObject.PurgePeriodInHours);
			// Each run creates the next one-shot timer (AutoReset false). Purges therefore repeat
			// every 600000 ms and a run never overlaps the next; PurgeEventsThreadFunction starts
			// the first one.
			_WaitForNextPurgeEventsTimer = new System.Timers.Timer(10 * 60 * 1000); //10minutes = 600000 ms
			_WaitForNextPurgeEventsTimer.Elapsed += OnWaitForPurgeEventsTimer;
			_WaitForNextPurgeEventsTimer.AutoReset = false;
			_WaitForNextPurgeEventsTimer.Start();
		}
		
		/// <summary>
		/// Timer callback that wakes the primary thread by setting WaitForNextEvent. The event
		/// stays set until PrimaryThreadFunction resets it after waking.
		/// </summary>
		public void OnWaitForNextTaskTimer(object sender, ElapsedEventArgs args)
		{

			Log.Write(LogLevelEnum.Normal, "OWFNTT", "Enter... as wait for next task over \n");
			((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.WaitForNextEvent]).Set();
		}
		
		/// <summary>
		/// Runs for the life of the service. It makes one PrepareForUnsubscribeAll pass, then
		/// repeats rounds of ProcessAllRequests followed by a wait for a new task, the probe timer,
		/// an unsubscribe-all request or exit. Any exception leaves the loop and ends the thread.
		/// </summary>
		private void PrimaryThreadFunction()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: enter...");

			PrepareForUnsubscribeAll();

			while (true)
			{
				Log.Write(LogLevelEnum.Normal, "DAS", "BriteBex: PrimaryThreadFunction while enter...");

				try
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "BriteBex: PrimaryThreadFunction calling ProcessAllRequests()...");
					ProcessAllRequests();

					Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: Done Processing all tasks .");
					Log.Write(LogLevelEnum.Normal, "DAS", "So we will start waiting for new task , or timeout or  service shutdown...");

					Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: creating a wait timer for next task. ...");
					// A fresh repeating timer is made for each wait and stopped as soon as WaitAny
					// returns, so it only bounds this one wait to TaskProbeTimeInSeconds (10 gives
					// 10000 ms).
					_WaitForNextTasktimer = new System.Timers.Timer();
					_WaitForNextTasktimer.Interval = TaskProbeTimeInSeconds * 1000;
					_WaitForNextTasktimer.Elapsed += OnWaitForNextTaskTimer;
					_WaitForNextTasktimer.Start();

					Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: waiting for next task timer to expire or addition of new task or service exit...");
					// Because the events are manual-reset, a signal raised while
					// ProcessAllRequests was running is still set here and ends the wait at once.
					int WaitHandleNumber = WaitHandle.WaitAny(_WaitHandles);
					_WaitForNextTasktimer.Stop();

					if (WaitHandleNumber == (int)PrimaryThreadReleaseEvents.PrimaryThreadExitEvent)
					{  //_PrimaryThreadExitEvent                   
						Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: exit 2 because of _PrimaryThreadExitEvent occured...");
						return;
					}
					else if (WaitHandleNumber == (int)PrimaryThreadReleaseEvents.TaskAddedEvent)
					{ //_taskAddedEvent
						// Each branch resets the event that fired. If it were left set, every
						// later WaitAny would return immediately and the loop would spin.
						Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: exit 2 because of _taskAddedEvent occured...");
						((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.TaskAddedEvent]).Reset();
					}
					else if (WaitHandleNumber == (int)PrimaryThreadReleaseEvents.WaitForNextEvent)
					{ //_waitForNextEvent
						Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: exit 2 because of _waitForNextEvent occured...");
						((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.WaitForNextEvent]).Reset();
					}
					else if (WaitHandleNumber == (int)PrimaryThreadReleaseEvents.UnSubscribeAllEvent)
					{ //_UnSubscribeAllEvent
						Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: exit 2 because of _UnSubscribeAllEvent occured...");
						((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.UnSubscribeAllEvent]).Reset();
					}
				}
				catch (Exception exp)
				{
					Log.Write(LogLevelEnum.Error, exp, "BriteBex:PrimaryThreadFunction BREAK");
					break;
				}
			}
			Log.Write(LogLevelEnum.Normal, "DAS", "PrimaryThreadFunction: exit 2");
		}

		/// <summary>
		/// Linear scan by exact string match; a null or empty list blocks nothing.
		/// </summary>
		private bool IsMessageIdinBlockList(String MessageId)
		{
			if (BlockList != null && BlockList.Count > 0)
			{
				for (int i = 0; i < BlockList.Count; ++i)
				{
					if (BlockList[i].MessageId == MessageId)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Logs one aligned line per status row; a negative width such as {1,-20} left-aligns the
		/// value in that many characters.
		/// </summary>
		void DumpStatusObjectList(List<Torritix.Command.vProOutOfBand.Indications.API.StatusObject> statusObjectlist)
		{
			Log.Write(LogLevelEnum.Normal, "DSOL", "Status Object List : \n");
			foreach (Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject in statusObjectlist)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(string.Format("{0,-15} {1,-20} , ", "ClientName = ", statusObject.ClientName));
				sb.Append(string.Format("{0,-10} {1,-10} , ", "Status = ", statusObject.Status));
				sb.Append(string.Format("{0,-15} {1,-02} , ", "RetriesToday = ", statusObject.RetriesToday));
				sb.Append(string.Format("{0,-20} {1,-15} , ", "SubscriptionName = ", statusObject.SubscriptionName));
				sb.Append(string.Format("{0,-15} {1,-15} , ", "TimeStamp = ", statusObject.TimeStamp));
				sb.Append(string.Format("{0,-15} {1,-02} , ", "DaysRetried = ", statusObject.DaysRetried));
				sb.Append(string.Format("{0,-10} {1,-02} , ", "FilterId = ", statusObject.FilterId));
				sb.Append(string.Format("{0,-15} {1,-10} , ", "FilterName = ", statusObject.FilterName));
				sb.Append(string.Format("{0,-15} {1,-10} , ", "Operation = ", statusObject.Operation));

				Log.Write(LogLevelEnum.Normal, "DSOL", "{0}", sb.ToString());
				sb.Clear();
			}
		}

		/// <summary>
		/// Logs the retention, retry and sender settings on one line, with the same left-aligned
		/// layout.
		/// </summary>
		void DumpGlobalSettings(Torritix.Command.vProOutOfBand.Indications.API.GlobalSettingsObject globalSettingsObject)
		{
			Log.Write(LogLevelEnum.Normal, "DGS", "GlobalSettingsObject :  \n");
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format("{0,-10} {1,-03} , ", "MaxRetentionDays = ", globalSettingsObject.MaxRetentionDays));
			sb.Append(string.Format("{0,-10} {1,-10} , ", "MaxRetentionRows = ", globalSettingsObject.MaxRetentionRows));
			sb.Append(string.Format("{0,-10} {1,-03} , ", "MinRetentionRows = ", globalSettingsObject.MinRetentionRows));
			sb.Append(string.Format("{0,-10} {1,-02} , ", "RetentionDays = ", globalSettingsObject.RetentionDays));
			sb.Append(string.Format("{0,-10} {1,-03} , ", "RetentionRows = ", globalSettingsObject.RetentionRows));
			sb.Append(string.Format("{0,-10} {1,-02} , ", "RetriesPerDay = ", globalSettingsObject.RetriesPerDay));
			sb.Append(string.Format("{0,-10} {1,-02} , ", "RetryDays = ", globalSettingsObject.RetryDays));
			sb.Append(string.Format("{0,-10} {1,-02} , ", "RetryDelay = ", globalSettingsObject.RetryDelay));
			sb.Append(string.Format("{0,-10} {1,-05} , ", "SenderIdTypes = ", globalSettingsObject.SenderIdType));
			Log.Write(LogLevelEnum.Normal, "DGS", "{0}", sb.ToString());
			sb.Clear();
		}

		//********************database calls***************
		/// <summary>
		/// Save status to database
		/// </summary>
		/// <param name="statusObject"></param>
		/// <returns></returns>
		private bool SaveStatus(Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject)
		{
			// Serializes every status write through the shared _IndicationsAPI, which the primary
			// thread and the pool threads all use; the save threads use their own instances
			// instead.
			lock (_StatusLock)
			{
				return _IndicationsAPI.SaveStatus(statusObject);
			}
		}

		//******************database calls end

		private int UpdateStatusToStopForOpModStopped()
		{

			// Pages through Queued and RetryPending rows and marks as Stopped each one whose
			// operation modifier is Stopped, then returns how many changed. Normal-mode
			// ProcessAllRequests runs this first, so stopped rows are settled before dispatch.
			int retVal = 0;
			long startIndex = 0;
			int rowCount = MaxQueueSize;
			bool done = false;
			int totalRows = 0;

			while (!done)
			{

				List<Torritix.Command.vProOutOfBand.Indications.API.StatusObject> statusObjectList = _IndicationsAPI.GetStatusByStatusType(startIndex, rowCount, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Queued, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending);


				if (statusObjectList != null && statusObjectList.Count > 0)
				{
					totalRows += statusObjectList.Count;

					foreach (Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject in statusObjectList)
					{
						if (statusObject.OperationModifier == Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers.Stopped)
						{
							retVal++;
							statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped;
							SaveStatus(statusObject);
						}
					}

					// The last row's StatusId becomes the start index of the next page; the loop
					// ends on the first null or empty page.
					startIndex = statusObjectList.Last().StatusId;
				}
				else
				{
					done = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Requeues every Subscribe status, whatever its state, as an Unsubscribe for unsubscribe all
		/// </summary>
		/// <returns>number of statuses requeued</returns>
		private int HandleSubscribeCaseForUnsubscribeAll()
		{
			// Counters and timestamp are reset so each new unsubscribe gets a full retry budget
			// counted from today. The returned count covers only rows converted in this call, so
			// repeated calls find fewer as Subscribe rows run out.
			int retval = 0;
			long startIndex = 0;
			int rowCount = MaxQueueSize;
			bool done = false;

			while (!done)
			{

				List<Torritix.Command.vProOutOfBand.Indications.API.StatusObject> statusObjectList = _IndicationsAPI.GetStatusByStatusType(startIndex, rowCount, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Queued, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.InProgress, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Success, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Escalation, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped);

				if (statusObjectList != null && statusObjectList.Count > 0)
				{

					foreach (Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject in statusObjectList)
					{
						if (statusObject.Operation == Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.Subscribe)
						{
							retval++;
							statusObject.Operation = Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.Unsubscribe;
							statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Queued;
							statusObject.RetriesToday = 0;
							statusObject.DaysRetried = 0;
							statusObject.TimeStamp = DateTime.Now;
							SaveStatus(statusObject);
						}
					}
					startIndex = statusObjectList.Last().StatusId;
				}
				else
				{
					done = true;
				}
			}
			return retval;
		}

		private int HandleUnSubscribeCaseForUnsubscribeAll()
		{
			// Requeues Unsubscribe rows that were Stopped and resets their retry counters, so
			// unsubscribe-all also retries unsubscribes that had been stopped. Returns how many
			// were requeued.
			int retval = 0;
			long startIndex = 0;
			int rowCount = MaxQueueSize;
			bool done = false;

			while (!done)
			{

				List<Torritix.Command.vProOutOfBand.Indications.API.StatusObject> statusObjectList = _IndicationsAPI.GetStatusByStatusType(startIndex, rowCount, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped);

				if (statusObjectList != null && statusObjectList.Count > 0)
				{

					foreach (Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject in statusObjectList)
					{
						if (statusObject.Operation == Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.Unsubscribe)
						{
							retval++;
							statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Queued;
							statusObject.RetriesToday = 0;
							statusObject.DaysRetried = 0;
							statusObject.TimeStamp = DateTime.Now;
							SaveStatus(statusObject);
						}
					}
					startIndex = statusObjectList.Last().StatusId;
				}
				else
				{
					done = true;
				}
			}
			return retval;
		}
		/// <summary>
		/// Returns 0 outside unsubscribe-all mode. Otherwise it converts the remaining Subscribe
		/// rows, requeues Stopped Unsubscribe rows, and returns the total changed; 0 means neither
		/// kind was left. The local PendingUnsubscribeAllTask hides the static field, so only the
		/// caller's assignment updates the static counter.
		/// </summary>
		private int PrepareForUnsubscribeAll()
		{
			int PendingUnsubscribeAllTask = 0;
			if (!globalSettingsObject.UnsubscribeAll)
			{
				return 0;
			}

			int rv = HandleSubscribeCaseForUnsubscribeAll();
			PendingUnsubscribeAllTask = HandleUnSubscribeCaseForUnsubscribeAll();

			return rv + PendingUnsubscribeAllTask;
		}
		/// <summary>
		/// Fills the thread pool from the status table page by page until a fetch comes back empty.
		/// It keeps at most about MaxQueueSize tasks fetched or running, and blocks when more than
		/// MaxThreadCount are outstanding. Each accepted row is marked InProgress before its work
		/// item is queued, so later fetches for Queued or RetryPending rows no longer return it.
		/// </summary>
		private void ProcessAllRequests()
		{
			AutoResetEvent autoEvent = new AutoResetEvent(false);
			List<State> stateList = new List<State>();
			int ThreadNumber = 0;
			Log.Write(LogLevelEnum.Normal, "PAR", "enter...");

			if (globalSettingsObject.UnsubscribeAll)
			{
				Log.Write(LogLevelEnum.Normal, "PAR", "in UnsubscribeAll mode.");
				// The counter lock stops ProcessClientTask from decrementing
				// PendingUnsubscribeAllTask while it is being reset here.
				lock (_UnsubscribeAllCounterLock)
				{
					PendingUnsubscribeAllTask = PrepareForUnsubscribeAll();
					if (PendingUnsubscribeAllTask == 0)
					{
						Log.Write(LogLevelEnum.Normal, "PAR", "UnsubscribeAll is complete. Notify DCIV");
						_IndicationsAPI.UnsubscribeAllComplete();
						// Settings are read again after completion is reported, so the mode checks
						// later in this round use the stored value.
						globalSettingsObject = _IndicationsAPI.GetGlobalSettings();
					}
				}
			}
			else
			{
				int cnt = UpdateStatusToStopForOpModStopped();
				Log.Write(LogLevelEnum.Normal, "PAR", "ProcessAllRequests: Status of " + cnt.ToString() + " changed to Stopped due to Op Mod set to Stop, so far.");
			}

			try
			{
				int rowCount = MaxQueueSize;
				bool done = false;
			

				while (!done)
				{

					Log.Write(LogLevelEnum.Normal, "PAR", "ProcessAllRequests: ThreadsInQ = " + ThreadsInQ.ToString() + " MaxThreadCount" + MaxThreadCount.ToString());
					// Fetch only while no more than MaxThreadCount tasks are outstanding. The
					// fetch size tops up the queue: MaxQueueSize 50 with 8 outstanding asks for 42
					// rows.
					if (ThreadsInQ <= MaxThreadCount)
					{
						Log.Write(LogLevelEnum.Normal, "DAS", "PAR#10 :statusId =  " + statusId.ToString());
						Log.Write(LogLevelEnum.Normal, "DAS", "PAR#11 :task count to fetch to saturate the queue, rowCount =  " +  (rowCount - ThreadsInQ).ToString()); 

						List<Torritix.Command.vProOutOfBand.Indications.API.StatusObject> statusList = null;
						if (!globalSettingsObject.UnsubscribeAll)
						{
							// Normal mode pages by the last StatusId seen; unsubscribe-all mode
							// orders by filter priority and pages by row offset instead.
							statusList = _IndicationsAPI.GetStatusByStatusType(statusId, rowCount - ThreadsInQ, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Queued, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending);
						}
						else
						{
							statusList = _IndicationsAPI.GetStatusByStatusTypeOrderByFilterPriority(rowOffset, rowCount - ThreadsInQ, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Queued, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending);
						}

						if (statusList != null && statusList.Count > 0)
						{
							Log.Write(LogLevelEnum.Normal, "DAS", "ProcessAllRequests :statusList.Count =  " + statusList.Count.ToString());
							DumpStatusObjectList(statusList);
							int retainedRows = 0;
							foreach (Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject in statusList)
							{
								// Rows whose modifier is Stopped are not dispatched; they are
								// marked Stopped here instead.
								if (statusObject.OperationModifier != Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers.Stopped)
								{
									// Each task gets its own AutoResetEvent and a sequential
									// number in its State; the number appears in
									// ProcessClientTask's start and end log lines.
									autoEvent = new AutoResetEvent(false);
									State stateObj = new State(ThreadNumber++, autoEvent);
									stateList.Add(stateObj);

									ClientInfo clientInfo = new ClientInfo();
									clientInfo.state = stateObj;
									clientInfo.ClientAddress = statusObject.ClientName;
									clientInfo.DaysRetried = statusObject.DaysRetried;
									clientInfo.FilterId = statusObject.FilterId;
									clientInfo.FilterName = statusObject.FilterName;
									clientInfo.Operation = statusObject.Operation;
									clientInfo.RetriesToday = statusObject.RetriesToday;
									clientInfo.Status = statusObject.Status;
									clientInfo.SubscriptionName = statusObject.SubscriptionName;
									clientInfo.TimeStamp = statusObject.TimeStamp;
									// Both timestamps start as the row's stored time.
									// ProcessClientTask compares LastAccessTimeStamp with the
									// pickup time saved below to count retry days.
									clientInfo.LastAccessTimeStamp = statusObject.TimeStamp;
									// Credentials are copied into each task, so a later
									// GetDigestUserCredential affects only tasks dispatched after
									// it.
									clientInfo.UserName = DigestUserName;
									clientInfo.UserInfo = DigestUserInfo;
									clientInfo.Kerberos = Kerberos;

									// The row is marked InProgress and saved before the work item
									// is queued, so neither the next page nor the next round
									// fetches it again while it runs.
									if (ValidateTask(clientInfo))
									{
										statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.InProgress;
										statusObject.TimeStamp = DateTime.Now;
										SaveStatus(statusObject);
										clientInfo.PickUpTimeStamp = DateTime.Now;
										// Incrementing before queueing keeps ThreadsInQ from
										// dipping below zero when a fast task finishes and
										// decrements first.
										Interlocked.Increment(ref ThreadsInQ);
										Log.Write(LogLevelEnum.Normal, "DAS", "ProcessAllRequests : Add Threads in Q = {0} " + ThreadsInQ.ToString());
										ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessClientTask), clientInfo);
									}
									else
									{
										// Rows refused by ValidateTask stay Queued or RetryPending
										// and so remain in the result set; only they advance
										// rowOffset.
										retainedRows++;
									}
								}
								else
								{
									Log.Write(LogLevelEnum.Normal, "DAS", "ProcessAllRequests : Operation modifier is stopped, change status to stop.");
									statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped;
									SaveStatus(statusObject);
								}
							}
							if (!globalSettingsObject.UnsubscribeAll)
							{
								statusId = statusList.Last().StatusId;
							}
							else
							{
								// Dispatched and stopped rows leave the Queued/RetryPending set,
								// so the offset moves only past rows left in place. A page of 42
								// with 2 refused moves rowOffset by 2.
								rowOffset += retainedRows;
							}
						}
						else
						{
							// An empty page ends the round and rewinds both cursors, so the next
							// round scans from the start and picks up rows that are now due for
							// retry.
							done = true;
							statusId = 0;
							rowOffset = 0;
						}
					}
					else
					{
						//wait for at least one request to done
						Log.Write(LogLevelEnum.Normal, "DAS", "ProcessAllRequests : waiting for at least one task to be done...");
						// Blocks until ProcessClientTask finishes any task, then the loop tests
						// ThreadsInQ again.
						_TaskCompleteEvent.WaitOne();
						Log.Write(LogLevelEnum.Normal, "DAS", "ProcessAllRequests : Task is complete, we can fetch new task and queue it, if queue is nearly emply");
					}
				}
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "ProcessAllRequests");
			}

			Log.Write(LogLevelEnum.Normal, "DAS", "ProcessAllRequests: Done...");
		}

		/// <summary>
		/// True when the two times are less than windowInSeconds apart in either direction; seconds
		/// are truncated to whole numbers first. Example: 299.9 s apart with a 300 s window gives
		/// 299 &lt; 300, so true.
		/// </summary>
		private static bool TooSoon(DateTime time, DateTime timeWithWindow, int windowInSeconds)
		{
			return Math.Abs((long)(timeWithWindow - time).TotalSeconds) < windowInSeconds;
		}

		/// <summary>
		/// Re-reads the row and refuses only RetryPending tasks whose last timestamp is within
		/// RetryDelay minutes of now; every other status is accepted. With RetryDelay 5 the window
		/// is 300 s, so a row stamped 120 s ago stays queued for a later round.
		/// </summary>
		private bool ValidateTask(ClientInfo clientInfo)
		{
			Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject = _IndicationsAPI.GetStatus(clientInfo.SubscriptionName, clientInfo.FilterId, clientInfo.ClientAddress);
			Log.Write(LogLevelEnum.Normal, "DAS", "ValidateTask: clientInfo.ClientAddress : " + clientInfo.ClientAddress + " statusObject.Status : " + statusObject.Status.ToString());
			if (statusObject.Status == Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending)
			{
				DateTime LastAccessTime = statusObject.TimeStamp;
				DateTime Now = DateTime.Now;
				bool isTooSoon = false;

				isTooSoon = TooSoon(LastAccessTime, Now, globalSettingsObject.RetryDelay * 60);

				Log.Write(LogLevelEnum.Normal, "DAS", "LastAccessTime : " + LastAccessTime.ToString() + " Now : " + Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffff") + " RetryDelay :" + globalSettingsObject.RetryDelay.ToString() + " TooSoon : " + isTooSoon.ToString());
				if (isTooSoon == true)
				{
					return false;
				}
			}

			Log.Write(LogLevelEnum.Normal, "DAS", "ValidateTask : Task is valid...");
			return true;
		}

		/// <summary>
		/// Runs one Subscribe or UnSubscribe call for the task and returns true when that call left
		/// no error message; any other operation returns false. When performance recording is on,
		/// it also records three intervals: last access to pickup, pickup to SDK call, and SDK call
		/// to completion.
		/// </summary>
		private bool ProcessOperation(object clientInfoObj)
		{
			ClientInfo clientInfo = (ClientInfo)clientInfoObj;
			string errMsg = "";
			bool retStatus = false;

			DateTime LastAccessTimestamp = clientInfo.LastAccessTimeStamp;
			DateTime PickUpTimeStamp = clientInfo.PickUpTimeStamp;
			DateTime TaskSentToSDKAt = DateTime.Now;
			DateTime TaskCompletedBySDKAt = DateTime.Now;

			double durationFromLastAccessToTaskPickup = 0, durationFromTaskPickToTaskSentToSDK = 0, durationFromTaskSentToSDKtoTaskComplete = 0;
			string SenderIdType = "";
			// The setting becomes the name that Subscribe hands to Enum.Parse for the SDK's
			// SenderIDType; values not listed fall through to None.
			switch (globalSettingsObject.SenderIdType)
			{
				case Torritix.Command.vProOutOfBand.Indications.API.SenderIdTypes.FQDN: SenderIdType = "FQDN"; break;
				case Torritix.Command.vProOutOfBand.Indications.API.SenderIdTypes.Current_Address: SenderIdType = "CurrentAddress"; break;
				case Torritix.Command.vProOutOfBand.Indications.API.SenderIdTypes.UUID: SenderIdType = "UUID"; break;
				default:
				case Torritix.Command.vProOutOfBand.Indications.API.SenderIdTypes.None: SenderIdType = "None"; break;
			}

			durationFromLastAccessToTaskPickup = (PickUpTimeStamp - LastAccessTimestamp).TotalMilliseconds;

			if (clientInfo.Operation == Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.Subscribe)
			{
				TaskSentToSDKAt = DateTime.Now;
				durationFromTaskPickToTaskSentToSDK = (TaskSentToSDKAt - PickUpTimeStamp).TotalMilliseconds;
				// The stored password is unprotected here, right before the call.
				Subscribe(clientInfo.ClientAddress,
							clientInfo.UserName, Cryptor.UnprotectPassword(clientInfo.UserInfo),
							globalSettingsObject.ListenerIP,
							globalSettingsObject.ListenerPort,
							(FilterName)clientInfo.FilterId, true, clientInfo.Kerberos, SenderIdType, MPSHostAddress, MPSPort, MPSUserName, MPSUserInfo, out errMsg);

				// Subscribe sets errMsg to null on entry and fills it only from a caught
				// exception, so null is the success test and its int result plays no part.
				if (errMsg != null)
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "ProcessOperation: ->Subscribe: errMsg : " + errMsg);
					retStatus = false;
				}
				else
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "ProcessOperation: ->Subscribe: success!");
					retStatus = true;
				}
				TaskCompletedBySDKAt = DateTime.Now;
				durationFromTaskSentToSDKtoTaskComplete = (TaskCompletedBySDKAt - TaskSentToSDKAt).TotalMilliseconds;
			}

			if (clientInfo.Operation == Torritix.Command.vProOutOfBand.Indications.API.OperationTypes.Unsubscribe)
			{
				TaskSentToSDKAt = DateTime.Now;
				durationFromTaskPickToTaskSentToSDK = (TaskSentToSDKAt - PickUpTimeStamp).TotalMilliseconds;

				// Same flow and success rule as the subscribe branch.
				UnSubscribe(clientInfo.ClientAddress, clientInfo.UserName, Cryptor.UnprotectPassword(clientInfo.UserInfo), globalSettingsObject.ListenerIP, globalSettingsObject.ListenerPort, (FilterName)clientInfo.FilterId, true, clientInfo.Kerberos, SenderIdType, MPSHostAddress, MPSPort, MPSUserName, MPSUserInfo, out errMsg);

				if (errMsg != null)
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "ProcessOperation: ->UnSubscribe: errMsg : " + errMsg);
					retStatus = false;
				}
				else
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "ProcessOperation: ->UnSubscribe: success!");
					retStatus = true;
				}
				TaskCompletedBySDKAt = DateTime.Now;
				durationFromTaskSentToSDKtoTaskComplete = (TaskCompletedBySDKAt - TaskSentToSDKAt).TotalMilliseconds;
			}

			// Timings go to both the log and _PerfStorage, which OnPerfON creates.
			if (_IsPerfOn == true)
			{
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessTask: TaskPickedupAt =" + PickUpTimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"));
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessTask: TaskSentToSDKAt =" + TaskSentToSDKAt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"));
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessTask: TaskCompletedBySDKAt =" + TaskCompletedBySDKAt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"));
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessTask: DurationFromLastAccessToTaskPickup =" + durationFromLastAccessToTaskPickup.ToString());
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessTask: durationFromTaskPickToTaskSentToSDK =" + durationFromTaskPickToTaskSentToSDK.ToString());
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessTask: durationFromTaskSentToSDKtoTaskComplete =" + durationFromTaskSentToSDKtoTaskComplete.ToString());
				
				_PerfStorage.AddTaskPerfTiming(clientInfo, clientInfo.Status.ToString(),
								LastAccessTimestamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"),
								PickUpTimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"),
								TaskSentToSDKAt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"),
								TaskCompletedBySDKAt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"));
			}
			return retStatus;
		}

		/// <summary>
		/// Pool work item for one dispatched row. It re-reads the row, applies the per-day and
		/// per-run retry limits, runs the operation, and saves Success, RetryPending, Escalation or
		/// Stopped. Both exit paths decrement ThreadsInQ and set _TaskCompleteEvent so
		/// ProcessAllRequests can fetch more.
		/// </summary>
		private void ProcessClientTask(Object clientInfoObj)
		{
			ClientInfo clientInfo = (ClientInfo)clientInfoObj;
			bool retStatus = false;
			Log.Write(LogLevelEnum.Normal, "DAS", "ProcessClientTask : Starting WorkItem = " + clientInfo.state.ThreadID.ToString() + "\n");

			int maxWorkThreads;
			int maxIOThreads;
			// Free pool thread counts are read only for logging.
			ThreadPool.GetAvailableThreads(out maxWorkThreads, out maxIOThreads);
			Log.Write(LogLevelEnum.Normal, "PCT", "Available worker threads: {0}, completion port threads: {1}\n", maxWorkThreads, maxIOThreads);

			Log.Write(LogLevelEnum.Normal, "PCT", "ClientAddress =  {0}\n", clientInfo.ClientAddress);


			Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject = _IndicationsAPI.GetStatus(clientInfo.SubscriptionName, clientInfo.FilterId, clientInfo.ClientAddress);


			//if the user stopped the operation meanwhile, mark the task as stopped.
			if (statusObject.OperationModifier == Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers.Stopped)
			{
				statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped;
				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessClientTask : ***ClientAddress : " + clientInfo.ClientAddress + " Operation  : " + clientInfo.Operation.ToString() + " statusObject.Status =  " + statusObject.Status.ToString() + "***");
				statusObject.TimeStamp = DateTime.Now;
				retStatus = SaveStatus(statusObject);
				clientInfo.state.autoEvent.Set();
				// The early exit releases the same counters as the normal end; otherwise
				// ProcessAllRequests would keep counting this task as running.
				Interlocked.Decrement(ref ThreadsInQ);
				_TaskCompleteEvent.Set();
				return;
			}

			DateTime LastAccessTimestamp = clientInfo.LastAccessTimeStamp;
			// Counts whole days from midnight of the last-access day to the row's stored
			// timestamp, which ProcessAllRequests set to the pickup time. Last access at 23:50 and
			// pickup at 00:10 the next day gives 1 day 0:10, so Days is 1; both on the same day
			// give 0.
			TimeSpan ts3 = statusObject.TimeStamp - LastAccessTimestamp.Date;
			int elapsedTimeInDays = ts3.Days;

			string strTime = string.Format("ProcessClientTask: Total Elapsed Time {0}, Elapsed days {1} ", ts3.ToString(), elapsedTimeInDays);
			Log.Write(LogLevelEnum.Normal, "DAS", strTime);

			// A new day counts as another retry day and refills the daily attempts.
			if (elapsedTimeInDays != 0)
			{
				statusObject.DaysRetried++;
				statusObject.RetriesToday = 0;
			}

			retStatus = false;
			// An attempt is made only while both budgets remain. For example, RetryDays 3 and
			// RetriesPerDay 4 allow up to four attempts on each of three days. Without an attempt,
			// retStatus stays false.
			if (statusObject.DaysRetried < globalSettingsObject.RetryDays)
			{

				Log.Write(LogLevelEnum.Normal, "DAS", "ProcessClientTask : statusObject.RetriesToday =  " + statusObject.RetriesToday.ToString() + "globalSettingsObject.RetriesPerDay =  " + globalSettingsObject.RetriesPerDay.ToString());
				if (statusObject.RetriesToday < globalSettingsObject.RetriesPerDay)
				{
					retStatus = ProcessOperation(clientInfo);
					statusObject.RetriesToday++;
				}
			}
			
			if (!retStatus)
			{
				// A failure with retry days left becomes RetryPending; once DaysRetried reaches
				// RetryDays it stays Escalation.
				statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Escalation;
				if (statusObject.DaysRetried < globalSettingsObject.RetryDays)
				{
					statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending;
					if (statusObject.OperationModifier == Torritix.Command.vProOutOfBand.Indications.API.OperationModifiers.Stopped)
					{
						statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Stopped;
					}
				}
			}
			else
			{

				statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.Success;
				// In unsubscribe-all mode each success counts down the pending total. Reaching
				// zero calls OnUnsubscribeAll, which wakes the primary thread; its next round
				// re-runs PrepareForUnsubscribeAll and reports completion if nothing is left.
				if (globalSettingsObject.UnsubscribeAll)
				{
					lock (_UnsubscribeAllCounterLock)
					{
						PendingUnsubscribeAllTask--;

						if (PendingUnsubscribeAllTask == 0)
						{
							Log.Write(LogLevelEnum.Normal, "DAS", "ProcessClientTask, looks like all unsubscrbe task are done, check one more time before sending final notification.");
							OnUnsubscribeAll();
						}
					}
				}
			}

			Log.Write(LogLevelEnum.Normal, "DAS", "ProcessClientTask : ***ClientAddress : " + clientInfo.ClientAddress + " Operation  : " + clientInfo.Operation.ToString() + " statusObject.Status =  " + statusObject.Status.ToString() + "***");
			// The saved timestamp is the completion time, and ValidateTask measures RetryDelay
			// from it.
			statusObject.TimeStamp = DateTime.Now;
			retStatus = SaveStatus(statusObject);

			Log.Write(LogLevelEnum.Normal, "PCT", "\nEnding WorkItem. {0} \n", clientInfo.state.ThreadID);
			clientInfo.state.autoEvent.Set();
			Interlocked.Decrement(ref ThreadsInQ);
			_TaskCompleteEvent.Set();
		}

		/// <summary>
		/// Drains the shared queue one event at a time into the database through this thread's
		/// localIAPI, and returns when the queue is empty. Block-listed events are skipped, a
		/// failed AddEvent is logged and the loop goes on, and the thread sleeps 5 ms after each
		/// processed event.
		/// </summary>
		private void AddEventFromQ(Torritix.Command.vProOutOfBand.Indications.API.IndicationsAPI localIAPI)
		{
			while (true)
			{
				try
				{
					WSCallbackData cbData = null;
					Boolean logDropEventMessage = false;
					Boolean logSaveEventMessage = false;
					int recieved = 0;
					int dropped = 0;
					string msg;

					// The count test, dequeue and watermark bookkeeping share one lock with
					// OnNewEventArrived, so no other thread can take the same item or change the
					// counters in between.
					lock (AddEventSyncdQ)
					{
						if (AddEventSyncdQ.Count == 0)
						{
							break;
						}
						else if (AddEventSyncdQ.Count > 0)
						{
							cbData = (WSCallbackData)AddEventSyncdQ.Dequeue();

							// The queue is below the low mark after an overflow was logged. The
							// counters are captured and zeroed for a one-time recovery message,
							// and overflow logging is re-armed.
							if ((AddEventSyncdQ.Count < EVENT_LOW_WATERMARK) && (_LogWaterMarkMessages == false))
							{
								logSaveEventMessage = true;
								recieved = EventReceivedCount;
								dropped = EventDroppedCount;
								EventReceivedCount = 0;
								EventDroppedCount = 0;
								_LogWaterMarkMessages = true;
							}

							// The first dequeue after a drop, while armed, logs one overflow
							// message and disarms until the queue drains. For example, a drop at
							// 100001 queued logs once; further drops log nothing until fewer than
							// 40000 remain.
							if ((EventDroppedCount > 0) && (_LogWaterMarkMessages == true))
							{
								logDropEventMessage = true;
								_LogWaterMarkMessages = false;
							}
						}

					}

					if (cbData == null)
					{
						break;
					}

					// Block-listed events are discarded; continue also skips the 5 ms pause.
					if (IsMessageIdinBlockList(cbData.EventObject.MessageId))
					{
						Log.Write(LogLevelEnum.Error, "ONEA", "Block listed Message received,  SenderID: {0}, MessageID: {1}, Message: {2} \n",
							cbData.EventObject.Sender, cbData.EventObject.MessageId, cbData.EventObject.Description);
						continue;
					}

					// Both messages are written after the lock is released, so logging does not
					// hold up the listener callback.
					if (logSaveEventMessage)
					{
						msg = string.Format("Event queue fell below EVENT_LOW_WATERMARK: EventReceivedCount = {0}, EventDroppedCount = {1} ", recieved, dropped);
						Log.Write(LogLevelEnum.Error, "ONEA", msg);
					}

					if (logDropEventMessage)
					{
						msg = string.Format("Event queue exceeds EVENT_HIGH_WATERMARK");
						Log.Write(LogLevelEnum.Error, "ONEA", msg);
					}

					try
					{
						// A failure saving one event is logged and that event is lost; the drain
						// continues.
						localIAPI.AddEvent(cbData.EventObject);
					}
					catch (Exception exp)
					{
						Log.Write(LogLevelEnum.Error, "AEFQ", "AddEventFromQ: catch " + exp.Message);
					}

					//**************performance start***********
					if (_IsPerfOn == true)
					{
						DateTime CallBackStopTime = DateTime.Now;
						// span runs from event generation to arrival and spanPerformance from
						// arrival to save, both in milliseconds.
						double span = (cbData.EventArrivedAt - cbData.EventObject.TimeStamp).TotalMilliseconds;
						double spanPerformance = (CallBackStopTime - cbData.EventArrivedAt).TotalMilliseconds;


						string[] ReceptientList = new string[1];
						ReceptientList[0] = "";

						Log.Write(LogLevelEnum.Normal, "ONEA", "EventGenerated @ : {0}, Received @ :  {1}, Saved @ : {2})",
									cbData.EventObject.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"), cbData.EventArrivedAt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"), CallBackStopTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"));
						Log.Write(LogLevelEnum.Normal, "ONEA", "Received event in (millisec = {0}), saved to DB in (millisec = {1}) \n", span, spanPerformance); 
						
						_PerfStorage.AddEventPerfTiming(cbData.EventObject.Sender, cbData.EventObject.MessageId, cbData.EventObject.AlertType.ToString(), ((int)cbData.EventObject.AlertType).ToString(), "", cbData.EventObject.TimeStamp.Ticks.ToString(), cbData.EventObject.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"), String.IsNullOrEmpty(cbData.EventObject.Description) ? "" : cbData.EventObject.Description, ReceptientList, cbData.EventObject.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"), cbData.EventArrivedAt.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"), CallBackStopTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffff"));
					}
					//**************performance end*************

					cbData.EventObject = null;
					cbData = null;
				}
				catch (Exception exp)
				{
					Log.Write(LogLevelEnum.Error, "AEFQ", "AddEventFromQ: Exception... ", exp.Message);
				}

				Thread.Sleep(5);
			}
		}

		/// <summary>
		/// Serves the named pipe one client at a time. It creates a server stream, waits for a
		/// connection, reads newline-terminated integers, maps each to an IPCMessages value and
		/// calls its handler, then closes the stream and starts over. A line that is not an integer
		/// ends that connection.
		/// </summary>
		private void IpcPipeThreadFunction()
		{
			Log.Write(LogLevelEnum.Normal, "IPTF", "PipeName = {0}", Torritix.Command.vProOutOfBand.Indications.API.IndicationsIPCClient.PipeName);

			// Pipe access rules are Windows' own; elsewhere the pipe is made without them.
			bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
			PipeSecurity pipeSecurity = null;
			if (windows)
			{
				// Grants the local Users group read and write on the pipe.
				PipeAccessRule pipeAccessRule = new PipeAccessRule("Users", PipeAccessRights.ReadWrite, AccessControlType.Allow);

				pipeSecurity = new PipeSecurity();
				pipeSecurity.AddAccessRule(pipeAccessRule);
			}

			// A new server instance is made for each connection. On Windows, ChangePermissions is
			// requested so the server can apply pipeSecurity with SetAccessControl just after.
			while (true)
			{
				// Create an instance of NamedPipeServerStream
				NamedPipeServerStream pipeStream = new NamedPipeServerStream(Torritix.Command.vProOutOfBand.Indications.API.IndicationsIPCClient.PipeName,
					PipeDirection.InOut, // Pipe can be read and write to.
					NamedPipeServerStream.MaxAllowedServerInstances, // Max number of server instances.
					PipeTransmissionMode.Byte, // Byte mode.
					PipeOptions.None, // No additional parameters.
					1, // Input buffer.
					1, // Output buffer.
					pipeSecurity, // Pipe access rights.
					HandleInheritability.None, // Cannot be inheritted by child processes.
					windows ? PipeAccessRights.ChangePermissions : 0); // Additional access rights

				// Bind pipeAccessRule to pipe stream
				if (windows)
					pipeStream.SetAccessControl(pipeSecurity);

				// Wait for a connection
				Log.Write(LogLevelEnum.Normal, "DAS", "wait for connection");
				pipeStream.WaitForConnection();

				Log.Write(LogLevelEnum.Normal, "DAS", "have connection");

				try
				{
					// Read from the pipe
					using (StreamReader reader = new StreamReader(pipeStream))
					{
						string line;
						// Each line is one message; ReadLine returns null when the client closes
						// its end, which ends this connection.
						while ((line = reader.ReadLine()) != null)
						{
							Log.Write(LogLevelEnum.Normal, "IPTF", "Received from server: {0}", line);

							Torritix.Command.vProOutOfBand.Indications.API.IPCMessages? ipcMessage = null;
							try
							{
								// The line must be the decimal value of an IPCMessages member;
								// numbers that match no case land in default and are only logged.
								ipcMessage = (Torritix.Command.vProOutOfBand.Indications.API.IPCMessages)int.Parse(line);
							}
							catch (FormatException fex)
							{
								Log.Write(LogLevelEnum.Error, "IPTF", fex.Message + " FormatExceptionReceived thrown and caught from the  following msg: " + line);
								// Non-numeric input ends reading for this connection, not the
								// thread.
								break;
							}

							if (ipcMessage != null)
							{
								switch (ipcMessage)
								{
									case Torritix.Command.vProOutOfBand.Indications.API.IPCMessages.BlocklistChanged: // blockListChanged
										Log.Write(LogLevelEnum.Normal, "IPTF", "BlocklistChanged!");
										OnBlockListChanged();
										break;
									case Torritix.Command.vProOutOfBand.Indications.API.IPCMessages.OperationReady: // operationReady
										Log.Write(LogLevelEnum.Normal, "IPTF", "OperationReady: New task added!");
										OnOperationReady();
										break;
									case Torritix.Command.vProOutOfBand.Indications.API.IPCMessages.SettingsChanged: // settingsChanged
										Log.Write(LogLevelEnum.Normal, "IPTF", "SettingsChanged!");
										Log.Write(LogLevelEnum.Normal, "DAS", "IpcPipeThreadFunction: Received from server : SettingsChanged ");
										OnSettingsChanged();
										break;
									case Torritix.Command.vProOutOfBand.Indications.API.IPCMessages.UnsubscribeAll: // unsubscribeAll
										Log.Write(LogLevelEnum.Normal, "IPTF", "UnsubscribeAll!");
										OnUnsubscribeAll();
										break;
									default:
										Log.Write(LogLevelEnum.Normal, "IPTF", "Invalid IPCMessages msg");
										break;
								}
							}
							else
							{
								Log.Write(LogLevelEnum.Normal, "IPTF", "Invalid IPCMessages msg");
							}
						}
					}
				}
				catch (IOException e)
				{

					Log.Write(LogLevelEnum.Normal, "DAS", "ERROR: {0}", e.Message);
				}
				catch (SerializationException s)
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "ERROR:Serialization {0}", s.Message);
				}
				finally
				{
					pipeStream.Close();
				}
			}
		}

		/// <summary>
		/// Only starts the first one-shot purge timer, 10000 ms out, and returns. The thread then
		/// ends, while later purges run on timer callbacks that reschedule themselves.
		/// </summary>
		private void PurgeEventsThreadFunction()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "PurgeEventsThreadFunction: enter...");

			Log.Write(LogLevelEnum.Normal, "DAS", "PuPrimaryrgeEventsThreadFunction: creating first timer to be fired after 10 sec...");
			_WaitForNextPurgeEventsTimer = new System.Timers.Timer(10000); //10 sec
			_WaitForNextPurgeEventsTimer.Elapsed += OnWaitForPurgeEventsTimer;
			_WaitForNextPurgeEventsTimer.AutoReset = false;
			_WaitForNextPurgeEventsTimer.Start();
		}

		/// <summary>
		/// Loop for one save thread: drain the queue, then wait for new data or exit. The
		/// data-added event is manual-reset, so one Set wakes every save thread; each resets it and
		/// drains, and the queue lock gives each event to just one of them. Exit is index 0, so it
		/// wins even when data is also signaled, and the queue is drained once more first because
		/// AddEventFromQ runs before each wait.
		/// </summary>
		private void SaveEventThreadFunction()
		{
			Log.Write(LogLevelEnum.Normal, "SETF", "SaveEventThreadFunction: enter...");

			//To avoid sync issues use local connection for each thread
			Torritix.Command.vProOutOfBand.Indications.API.IndicationsAPI localIAPI = new Torritix.Command.vProOutOfBand.Indications.API.IndicationsAPI(IndicationsDatabaseLocation);
			
			while (true)
			{

				try
				{
					AddEventFromQ(localIAPI);
				// Waits only after AddEventFromQ has found the queue empty.
				int ReleaseEvent = WaitHandle.WaitAny(_SaveEventThreadWaitHandles);

				if (ReleaseEvent == (int)SaveEventThreadReleaseEvents.SaveEventThreadExitEvent)
				{  //_SaveEventThreadExitEvent                   
					Log.Write(LogLevelEnum.Normal, "SETF", "SaveEventThreadFunction: exit 2 because of _SaveEventThreadExitEvent occured...");
					return;
				}
				else if (ReleaseEvent == (int)SaveEventThreadReleaseEvents.CallbackDataAddedEvent)
				{
					((ManualResetEvent)_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.CallbackDataAddedEvent]).Reset();
				}
				else
				{
					Log.Write(LogLevelEnum.Normal, "SETF", "SaveEventThreadFunction: event index " + ReleaseEvent.ToString());
				}
			}
			catch (Exception exp)
			{
				// Any exception outside AddEventFromQ ends this save thread; the others keep
				// running.
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:SaveEventThreadFunction BREAK");
				break;
			}
			}
			Log.Write(LogLevelEnum.Normal, "SETF", "SaveEventThreadFunction: exit 2");
		}

		/// <summary>
		/// Starts the pipe reader as a background MTA thread, which does not keep the process alive
		/// at shutdown; returns false if the thread could not be created.
		/// </summary>
		private bool RunIpcPipeThread()
		{
			Log.Write(LogLevelEnum.Normal, "RIPT#01", "BriteBex: RunIpcPipeThread Enter...");
			try
			{
				//Start pipe client thread
				_IpcPipeThread = new Thread(new ThreadStart(IpcPipeThreadFunction));
				_IpcPipeThread.Name = "IpcPipeThread";
				_IpcPipeThread.IsBackground = true;
				_IpcPipeThread.SetApartmentState(ApartmentState.MTA);
				_IpcPipeThread.Start();
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Normal, "RIPT#02", "RunIpcPipeThread failed: " + exp.Message);
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:RunIpcPipeThread");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Starts the purge starter thread the same way.
		/// </summary>
		private bool RunPurgeEventsThread()
		{
			Log.Write(LogLevelEnum.Normal, "RPET", "BriteBex: RunPurgeEventsThread Enter...");
			try
			{
				_PurgeEventsThread = new Thread(new ThreadStart(PurgeEventsThreadFunction));
				_PurgeEventsThread.Name = "RunPurgeEventsThread";
				_PurgeEventsThread.IsBackground = true;
				_PurgeEventsThread.SetApartmentState(ApartmentState.MTA);
				_PurgeEventsThread.Start();
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:RunPurgeEventsThread");

				return (false);
			}
			return true;
		}
		
		/// <summary>
		/// Gives the primary thread fresh unsignaled events, so nothing left set earlier wakes it
		/// at start, then starts it in the background.
		/// </summary>
		private bool RunPrimaryThread()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "BriteBex: RunPrimaryThread Enter...");
			try
			{
				//Start primary thread
				_WaitHandles[(int)PrimaryThreadReleaseEvents.PrimaryThreadExitEvent] = new ManualResetEvent(false);
				_WaitHandles[(int)PrimaryThreadReleaseEvents.TaskAddedEvent] = new ManualResetEvent(false);
				_WaitHandles[(int)PrimaryThreadReleaseEvents.WaitForNextEvent] = new ManualResetEvent(false);
				_WaitHandles[(int)PrimaryThreadReleaseEvents.UnSubscribeAllEvent] = new ManualResetEvent(false);

				_PrimaryThread = new Thread(new ThreadStart(PrimaryThreadFunction));
				_PrimaryThread.Name = "PrimaryThread";
				_PrimaryThread.IsBackground = true;
				_PrimaryThread.SetApartmentState(ApartmentState.MTA);
				_PrimaryThread.Start();
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:RunPrimaryThread");
				return (false);
			}
			return true;
		}

		/// <summary>
		/// Creates both save-thread events before any thread starts, then starts
		/// AddEventMaxThreadCount background threads, each opening its own IndicationsAPI. A
		/// failure part way leaves the earlier threads running and returns false.
		/// </summary>
		private bool RunSaveEventThread()
		{
			Log.Write(LogLevelEnum.Normal, "RSET", "BriteBex: RunSaveEventThread Enter...");
			try
			{
				//Start save event thread
				_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.SaveEventThreadExitEvent] = new ManualResetEvent(false);
				_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.CallbackDataAddedEvent] = new ManualResetEvent(false);

				//Create thread pool
				_SaveEventThread = new Thread[AddEventMaxThreadCount];

				for (int i = 0; i < AddEventMaxThreadCount; ++i)
				{
					_SaveEventThread[i] = new Thread(new ThreadStart(SaveEventThreadFunction));
					_SaveEventThread[i].Name = "SaveThread" + i.ToString();
					_SaveEventThread[i].IsBackground = true;
					_SaveEventThread[i].SetApartmentState(ApartmentState.MTA);
					_SaveEventThread[i].Start();
				}
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:RunSaveEventThread");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Creates and initializes a new performance store before turning timing on, so
		/// ProcessOperation and AddEventFromQ find it ready.
		/// </summary>
		private void OnPerfON()
		{
			_PerfStorage = new SqlStoragePerf();
			_PerfStorage.Initialize();
			_PerfStorage.Perf = "ON";
			_IsPerfOn = true;
		}

		/// <summary>
		/// Marks the store off but keeps it; OnStop destroys it.
		/// </summary>
		private void OnPerfOFF()
		{
			if (_PerfStorage != null)
				_PerfStorage.Perf = "OFF";

			_IsPerfOn = false;
		}

		private void OnBlockListChanged()
		{
			// Runs on the pipe thread; save threads read BlockList concurrently and use the new
			// list from their next lookup.
			BlockList = 	_IndicationsAPI.GetBlockListEntries();
		}
		/// <summary>
		/// Handles OperationReady by setting TaskAddedEvent, so the primary thread starts a round
		/// without waiting for the probe timer.
		/// </summary>
		private void OnOperationReady()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "OOR01: new subscription added...");
			NotifyTaskAdded();
		}

		/// <summary>
		/// on Setting Change
		/// read global settings
		///check if Listner IP or port is modified
		///		if (modified)
		///			stop and start the listner
		/// check if UnsubscribeAll is newly requested
		///		if (so)
		///			start unsubscribing all
		/// then reload the settings and the digest credentials
		/// </summary>
		private void OnSettingsChanged()
		{
			// The local copy holds the new settings while the field still holds the old ones; the
			// comparisons need both, so the field is replaced only at the end. OnUnsubscribeAll
			// called below therefore sizes threads from the old MaximumThreadCount.
			Torritix.Command.vProOutOfBand.Indications.API.GlobalSettingsObject globalSettingsObject = _IndicationsAPI.GetGlobalSettings();
			Log.Write(LogLevelEnum.Normal, "DAS", "OSC01: process setting change ");

			if ((this.globalSettingsObject.ListenerIP != globalSettingsObject.ListenerIP) || (this.globalSettingsObject.ListenerPort != globalSettingsObject.ListenerPort))
			{
				Log.Write(LogLevelEnum.Normal, "DAS", "OSC02: stop and start the listener");
				StopStartListener();
			}

			// Only an off-to-on change of UnsubscribeAll starts it here; an on-to-off change does
			// nothing here.
			if ((this.globalSettingsObject.UnsubscribeAll != globalSettingsObject.UnsubscribeAll) && (globalSettingsObject.UnsubscribeAll == true))
			{
				Log.Write(LogLevelEnum.Normal, "DAS", "OSC03: unsubscribeAll requested");
				OnUnsubscribeAll();
			}

			this.globalSettingsObject = _IndicationsAPI.GetGlobalSettings();

			GetDigestUserCredential();
		}

		/// <summary>
		/// on Unsubscribe all
		/// throttles the thread pool and signals the primary thread
		/// </summary>
		private void OnUnsubscribeAll()
		{
			// Integer percentage of the configured maximum: a throttle of 10 with a maximum of 25
			// gives 250 / 100 = 2 tasks. Nothing but GetAppSettings, called from Initialize,
			// restores the configured value.
			MaxThreadCount = ((ThrottleForUnsubscribeAll * globalSettingsObject.MaximumThreadCount) / 100);

			// The minimum is clamped so it never exceeds the new maximum.
			if (MinThreadCount > MaxThreadCount)
				MinThreadCount = MaxThreadCount;

			Log.Write(LogLevelEnum.Normal, "DAS", "OnUnsubscribeAll : setting MinThreadCount = " + MinThreadCount.ToString() + " MaxThreadCount = 1" + MaxThreadCount.ToString());

			SetMinThread(MinThreadCount);
			// The pool maximum adds the save and internal margins, for example 2 + 10 + 15 = 27.
			// ThreadPool.SetMaxThreads returns false for a value below the processor count or the
			// current minimum, and SetMaxThread logs that.
			SetMaxThread(MaxThreadCount + AddEventMaxThreadCount +  INTERNAL_THREAD_COUNT);

			// Setting UnSubscribeAllEvent makes the primary thread start a round at once.
			NotifyUnSubscribeAllEventOccured();
		}
		




		/// <summary>
		/// Stops the listener, reads settings again and restarts it on the new address and port. If
		/// ListenerIP does not parse as an IP address, the listener stays stopped.
		/// </summary>
		private void StopStartListener()
		{
			Torritix.Command.vProOutOfBand.Indications.API.GlobalSettingsObject globalSettingsObject = _IndicationsAPI.GetGlobalSettings();


			Log.Write(LogLevelEnum.Normal, "SSL", "Stoping Listener ...");
			StopListener();

			//for safety
			Log.Write(LogLevelEnum.Normal, "SSL", "get global settings ...");
			globalSettingsObject = _IndicationsAPI.GetGlobalSettings();

			IPAddress ipAddress;
			if (IPAddress.TryParse(globalSettingsObject.ListenerIP, out ipAddress))
			{
				Log.Write(LogLevelEnum.Normal, "SSL", "Starting Listener again...");
				StartListener(ipAddress, globalSettingsObject.ListenerPort);
			}
		}

		private void NotifyTaskAdded()
		{
			((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.TaskAddedEvent]).Set();
		}

		private void NotifyUnSubscribeAllEventOccured()
		{
			((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.UnSubscribeAllEvent]).Set();
		}

		/// <summary>
		/// Sets the exit event and joins. The thread sees the event at its next WaitAny, so Join
		/// also waits out any round in progress. The null check makes a second call do nothing.
		/// </summary>
		private void StopPrimaryThread()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "BriteBex: StopPrimaryThread Enter...");
			//Release all threads
			if (_WaitHandles[(int)PrimaryThreadReleaseEvents.PrimaryThreadExitEvent] != null)
			{
				((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.PrimaryThreadExitEvent]).Set();

				if (_PrimaryThread != null)
				{
					_PrimaryThread.Join();
					_PrimaryThread = null;
				}
				((ManualResetEvent)_WaitHandles[(int)PrimaryThreadReleaseEvents.PrimaryThreadExitEvent]).Close();
				_WaitHandles[(int)PrimaryThreadReleaseEvents.PrimaryThreadExitEvent] = null;
			}
		}

		/// <summary>
		/// The exit event is manual-reset, so one Set reaches all save threads; each drains the
		/// queue once more before exiting, and each is joined in turn.
		/// </summary>
		private void StopAddEvenThread()
		{
			Log.Write(LogLevelEnum.Normal, "SAET", "BriteBex: StopAddEventThread Enter...");
			//Release all threads
			if (_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.SaveEventThreadExitEvent] != null)
			{
				((ManualResetEvent)_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.SaveEventThreadExitEvent]).Set();
				if (_SaveEventThread != null)
				{
					for (int i = 0; i < AddEventMaxThreadCount; ++i)
					{
						_SaveEventThread[i].Join();
						_SaveEventThread[i] = null;
					}
				}
				((ManualResetEvent)_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.SaveEventThreadExitEvent]).Close();
				_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.SaveEventThreadExitEvent] = null;
			}
		}

		/// <summary>
		/// Listener callback. It copies the event into an EventObject with Information severity,
		/// stamps its arrival time and enqueues it for the save threads. When more than
		/// EVENT_HIGH_WATERMARK items are queued, the event is counted and dropped instead.
		/// Exceptions are logged, not passed back to the listener.
		/// </summary>
		private void OnNewEventArrived(object sender, HLAPI.Services.WSEventArgs e)
		{
			DateTime CallBackStartTime = DateTime.Now;

			try
			{

				Torritix.Command.vProOutOfBand.Indications.API.EventObject eventObject =
				//DO NOT REMOVE deap copy of strings, as these strings are disposable in nature..
				new Torritix.Command.vProOutOfBand.Indications.API.EventObject(string.Copy(e.EventData.MessageID), string.Copy(e.EventData.MessageDescription), string.Copy(e.Sender), (Torritix.Command.vProOutOfBand.Indications.API.EventAlertTypes)e.EventData.AlertType,
					Torritix.Command.vProOutOfBand.Indications.API.EventSeverityTypes.Information, e.EventData.IndicationTime);

				WSCallbackData cbData = new WSCallbackData();
				cbData.EventObject = eventObject;
				cbData.EventArrivedAt = CallBackStartTime;

				lock (AddEventSyncdQ)
				{
					if (AddEventSyncdQ.Count > EVENT_HIGH_WATERMARK)
					{
						EventDroppedCount += 1;
						return;
					}
					// The data-added event is set only after the item is queued, and under the
					// same lock.
					AddEventSyncdQ.Enqueue(cbData);
					//Release all threads
					((ManualResetEvent)_SaveEventThreadWaitHandles[(int)SaveEventThreadReleaseEvents.CallbackDataAddedEvent]).Set();
				}
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, "DAS", "ONEA: exception :" + exp.Message);
			}
		}

		/// <summary>
		/// Runs once at start-up, before any task is dispatched, so no row marked InProgress can
		/// belong to work running in this process; each is set back to RetryPending for normal
		/// retry handling. After paging to the end it rescans from StatusId 0, and it stops only
		/// when a scan from the start finds no InProgress row. Returns the total changed.
		/// </summary>
		private int UpdateInProgressToRetryPending()
		{

			int retVal = 0;
			long startIndex = 0;
			int rowCount = MaxQueueSize;
			bool done = false;

			while (!done)
			{

				List<Torritix.Command.vProOutOfBand.Indications.API.StatusObject> statusObjectList = _IndicationsAPI.GetStatusByStatusType(startIndex, rowCount, Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.InProgress);


				if (statusObjectList != null && statusObjectList.Count > 0)
				{
					retVal += statusObjectList.Count;

					if (statusObjectList.Count >= MaxThreadCount)
						Log.Write(LogLevelEnum.Normal, "UIPTRP : ", "Inprogress threads should not be more than number of threads!");

					foreach (Torritix.Command.vProOutOfBand.Indications.API.StatusObject statusObject in statusObjectList)
					{

						statusObject.Status = Torritix.Command.vProOutOfBand.Indications.API.StatusTypes.RetryPending;
						SaveStatus(statusObject);
					}
					startIndex = statusObjectList.Last().StatusId;
				}
				else if (startIndex == 0)
				{
					done = true;
				}
				else
				{
					startIndex = 0;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Changes only the worker-thread minimum and passes the current completion-port minimum
		/// back unchanged; returns whether the pool accepted the value.
		/// </summary>
		private bool SetMinThread(int WorkerCount)
		{

			bool retVal = false;
			int MaxWorkThreads = 0;
			int MaxCompletionPortThreads = 0;

			ThreadPool.GetMinThreads(out MaxWorkThreads, out MaxCompletionPortThreads);

			if (ThreadPool.SetMinThreads(WorkerCount, MaxCompletionPortThreads))
			{
				retVal = true;
				Log.Write(LogLevelEnum.Normal, "SMnT", "WorkItem = {0}", WorkerCount);
			}
			else
			{
				Log.Write(LogLevelEnum.Error, "SMnT", "Failed! \n");
			}
			return retVal;

		}

		/// <summary>
		/// Same as SetMinThread, for the maximum.
		/// </summary>
		private bool SetMaxThread(int WorkerCount)
		{
			bool retVal = false;
			int MaxWorkThreads = 0;
			int MaxCompletionPortThreads = 0;
			ThreadPool.GetMaxThreads(out MaxWorkThreads, out MaxCompletionPortThreads);

			if (ThreadPool.SetMaxThreads(WorkerCount, MaxCompletionPortThreads))
			{
				retVal = true;
				Log.Write(LogLevelEnum.Normal, "SMxT", "WorkItem = {0}", WorkerCount);
			}
			else
			{
				Log.Write(LogLevelEnum.Error, "SMxT", "Failed! \n");
			}
			return retVal;
		}

		/// <summary>
		/// Returns the first registry key if it exists. Otherwise it switches to the second key and
		/// writes default database and log locations, log level Normal and log size 8 into it
		/// before returning it.
		/// </summary>
		private string GetInstallRegPath()
		{
			SystemRegistry regObj = new SystemRegistry();
			string regPath = @"HKLM\Software\Torritix\CommandIntelvProOutOfBand";

			if (!regObj.RegKeyExists(regPath))
			{
				//Older Client
				regPath = @"HKLM\Software\Torritix\TorritixAWE";

				// The default locations are built from the common application data folder.
				String _AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				Log.Write(LogLevelEnum.Normal, "DAS", "GetInstallRegPath: _AppDataPath = " + _AppDataPath);

				if (TorritixAWE.Utility.Utils.HasContent(_AppDataPath))
				{
					_AppDataPath += @"/Torritix/TorritixAWE";
				}

				regObj.CreateRegKey(regPath);
				regObj.SetRegValue(regPath + @"\IndicationsDatabaseLocation", _AppDataPath + @"\Indications");
				regObj.SetRegValue(regPath + @"\LogLocation", _AppDataPath + @"\Logs");
				regObj.SetRegValue(regPath + @"\LogLevel", "Normal");
				regObj.SetRegValue(regPath + @"\LogSize", 8, RegistryValueKind.DWord);
			}
			return regPath;
		}

		/// <summary>
		/// Loads settings and copies the thread, queue, throttle and probe values into fields;
		/// AddEventMaxThreadCount is fixed at 10, not read.
		/// </summary>
		private void GetAppSettings()
		{

			globalSettingsObject = _IndicationsAPI.GetGlobalSettings();
			DumpGlobalSettings(globalSettingsObject);

			MinThreadCount = globalSettingsObject.MinimumThreadCount;
			MaxThreadCount = globalSettingsObject.MaximumThreadCount;
			AddEventMaxThreadCount = 10;
			MaxQueueSize = globalSettingsObject.MaximumQueueSize;
			ThrottleForUnsubscribeAll = globalSettingsObject.ThrottleForUnsubscribeAll;
			TaskProbeTimeInSeconds = globalSettingsObject.TaskProbeTimeInSeconds;

			Log.Write(LogLevelEnum.Normal, "DAS", "GetAppSettings: MPSHostAddress: " + MPSHostAddress + " MPSPort: " + MPSPort.ToString());
			Log.Write(LogLevelEnum.Normal, "DAS", "GetAppSettings: MinThreadCount: " + MinThreadCount.ToString() + " MaxThreadCount: " + MaxThreadCount.ToString());
			Log.Write(LogLevelEnum.Normal, "DAS", "GetAppSettings: MaxQueueSize: " + MaxQueueSize.ToString() + " ThrottleForUnsubscribeAll: " + ThrottleForUnsubscribeAll.ToString());
			Log.Write(LogLevelEnum.Normal, "DAS", "GetAppSettings: TaskProbeTimeInSeconds: " + TaskProbeTimeInSeconds.ToString());
		}

		/// <summary>
		/// Loads the device user name, encrypted password and Kerberos flag. If reading fails, the
		/// previous values are kept and nothing is logged.
		/// </summary>
		private void GetDigestUserCredential()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "GDUC01: Enter...");
			try
			{
				CredentialsInformation ci = new CredentialsInformation();
				Credentials c = ci.GetCredentialInformation();

				Log.Write(LogLevelEnum.Normal, "DAS", "GDUC02: MEUName = {0}", c.MEUserName);
				Log.Write(LogLevelEnum.Normal, "DAS", "GDUC03: MEUPass = ********");

				DigestUserName = c.MEUserName;
				DigestUserInfo = c.MEEncryptedPassword;
				Kerberos = c.Kerberos;
			}
			catch (Exception)
			{

			}

		}


		/// <summary>
		/// This method Initializes the Database variables.
		/// </summary>
		private void Initialize()
		{
			// Order matters here. The registry gives the database and log settings, the database
			// gives the app settings, and the thread-pool limits are set from those. Rows left
			// InProgress are reset last, before the primary thread can fetch anything.
			Log.Write(LogLevelEnum.Normal, "Init", "enter");

			SystemRegistry regObject = new SystemRegistry();
			string regPath = GetInstallRegPath();
			IndicationsDatabaseLocation = regObject.GetRegValue(regPath, "IndicationsDatabaseLocation", null) as string;

			if (IndicationsDatabaseLocation != null)
			{
				// Keeps the path up to and including its last backslash, so a\b\Indications
				// becomes a\b\ and then a\b\Perf below. With no backslash, LastIndexOf gives -1,
				// Remove(0) gives an empty string, and the result is just Perf.
				PerfDatabaseLocation = IndicationsDatabaseLocation.Remove(IndicationsDatabaseLocation.LastIndexOf('\\') + 1);
			}

			LogLocation = regObject.GetRegValue(regPath, "LogLocation", null) as string;
			PerfDatabaseLocation += "Perf";

			_IndicationsAPI = new Torritix.Command.vProOutOfBand.Indications.API.IndicationsAPI(IndicationsDatabaseLocation);
			// LogSize is in megabytes: 8 becomes 8 × 1024 × 1024 = 8388608 bytes a few lines
			// below.
			int logFileSize = (int)regObject.GetRegValue(regPath + @"\LogSize");
			Log.LogLevel = (LogLevelEnum)Enum.Parse(typeof(LogLevelEnum), regObject.GetRegValue(regPath, "LogLevel", null) as string, true);
			// A configured Normal level is replaced by Error.
			if (Log.LogLevel == LogLevelEnum.Normal)
				Log.LogLevel = LogLevelEnum.Error;
			Log.LogFileName = regObject.GetRegValue(regPath, "LogFile", null) as string;
			Log.LogLocation = LogLocation;
			Log.LogFileSize = logFileSize * 1024 * 1024;

			GetAppSettings();

			MPSHostAddress = regObject.GetRegValue(regPath, "MPSHostAddress", null) as string;
			// A missing or non-numeric MPSPort leaves MPSPort at 0.
			Int32.TryParse(regObject.GetRegValue(regPath, "MPSPort", null) as string, out MPSPort);
			MPSUserName = regObject.GetRegValue(regPath, "MPSUserName", null) as string;
			MPSUserInfo = regObject.GetRegValue(regPath, "MPSUserInfo", null) as string;

			GetDigestUserCredential();
			SetMinThread(MinThreadCount);
			// The pool maximum covers task workers, save threads and the internal margin.
			SetMaxThread(MaxThreadCount + AddEventMaxThreadCount + INTERNAL_THREAD_COUNT);
			UpdateInProgressToRetryPending();
		}

		/// <summary>
		/// The handler is attached before StartListening, so events that arrive right away reach
		/// the queue.
		/// </summary>
		private void StartListener(IPAddress ListnerAddress, Int32 ListnerPort)
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "StartListener: ListnerAddress: " + ListnerAddress?.ToString() + " ListnerPort: " + ListnerPort.ToString());
			_WSEventListener = new WSEventListener(ListnerAddress, ListnerPort);
			_WSEventListener.OnNewEventArrived += new EventHandler<WSEventArgs>(this.OnNewEventArrived);
			_WSEventListener.StartListening();
		}

		/// <summary>
		/// Does nothing when no listener exists, so stop and restart can both call it.
		/// </summary>
		private void StopListener()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "StopListener: enter...");

			if (_WSEventListener != null)
			{
				_WSEventListener.StopListening();
				_WSEventListener.Dispose();
				_WSEventListener = null;
			}
		}

		/// <summary>
		/// Reports start-pending with a 100000 ms wait hint, then starts the parts in dependency
		/// order. That order is Initialize, the save threads before the listener that feeds them,
		/// the block list, the pipe thread, the purge timer and finally the primary thread; then it
		/// reports running. An exception is logged and skips the remaining steps.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "OS01: Enter...");
			try
			{
				ServiceStatus myServiceStatus = new ServiceStatus();
				myServiceStatus.dwCurrentState = ServiceState.SERVICE_START_PENDING;
				myServiceStatus.dwWaitHint = 100000;
				NativeMethods.SetServiceStatus(ServiceHandle, ref myServiceStatus);

				Log.Write(LogLevelEnum.Normal, "DAS", "OS02: doing init...");
				Initialize();

				Log.Write(LogLevelEnum.Normal, "DAS", "OS03: Starting Add Event Primary thread...");
				RunSaveEventThread();

				globalSettingsObject = _IndicationsAPI.GetGlobalSettings();
				DumpGlobalSettings(globalSettingsObject);

				IPAddress ipAddress;
				if (IPAddress.TryParse(globalSettingsObject.ListenerIP, out ipAddress))
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "OS03: Starting Listener ...");
					StartListener(ipAddress, globalSettingsObject.ListenerPort);
				}
				// The list is loaded after the listener has started; events saved before this
				// point see a null list and are not filtered.
				BlockList = _IndicationsAPI.GetBlockListEntries();

				Log.Write(LogLevelEnum.Normal, "DAS", "OS04: Starting IPC Pipe Thread...");
				RunIpcPipeThread();

				Log.Write(LogLevelEnum.Normal, "DAS", "OS05: Starting Purge Events Thread...");
				RunPurgeEventsThread();

				Log.Write(LogLevelEnum.Normal, "DAS", "OS06: Starting Primary Thread...");
				RunPrimaryThread();

				myServiceStatus.dwCurrentState = ServiceState.SERVICE_RUNNING;
				NativeMethods.SetServiceStatus(ServiceHandle, ref myServiceStatus);
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "DAS:OS10");
			}
			Log.Write(LogLevelEnum.Normal, "DAS", "BriteBex: OnStart Exit...");
		}

		/// <summary>
		/// Stops the primary thread first so no new tasks are dispatched, then the save threads,
		/// then the listener, and finally destroys the performance store.
		/// </summary>
		protected override void OnStop()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "OSTP01: Enter...");
			Log.Write(LogLevelEnum.Normal, "DAS", "OSTP02: Stopping Primary Thread...");
			StopPrimaryThread();

			Log.Write(LogLevelEnum.Normal, "DAS", "OSTP02: Stopping Add Event Thread...");
			StopAddEvenThread();

			Log.Write(LogLevelEnum.Normal, "DAS", "OSTP03: Stopping Listener...");
			StopListener();
			if (_PerfStorage != null)
				_PerfStorage.Destroy();
			_PerfStorage = null;
		}

		protected override void OnContinue()
		{
			Log.Write(LogLevelEnum.Normal, "DAS", "OC01: Enter...");
		}

		private int Subscribe(String ClientAddress, String UserName, String Password, String ListenerIpAddress, Int32 ListnerPort, FilterName Filter, Boolean Secure, bool Kerberos, string SenderIDType, string MPSHostAddress, int MPSPort, string MPSUserName, string MPSUserInfo, out String ErrMsg)
		{
			int retVal = -1;
			ErrMsg = null;
			try
			{
				// An unknown sender-type name throws here and is caught by the outermost handler.
				SenderIDType type = (SenderIDType)Enum.Parse(typeof(SenderIDType), SenderIDType);

				try
				{
					ConnectionInfoEX conInfoEX = new ConnectionInfoEX();
					conInfoEX.Host = ClientAddress;
					conInfoEX.UserName = UserName;
					conInfoEX.Password = Password;
					conInfoEX.Secure = Secure;
					conInfoEX.Certificate = String.Empty;
					if (!Kerberos)
						conInfoEX.Auth = ConnectionInfoEX.AuthMethod.Digest;
					else
						conInfoEX.Auth = ConnectionInfoEX.AuthMethod.Kerberos;

					IAMTInstance host;
					try
					{
						host = AMTInstanceFactory.CreateEX(conInfoEX);
					}
					catch (ManageabilityException ex1)
					{
						// A failed connect is retried only when it carries an InnerException and a
						// proxy host is configured; anything else is rethrown to the handler
						// below.
						if (ex1.InnerException != null && !String.IsNullOrEmpty(MPSHostAddress))
						{
							conInfoEX.Proxy = new ConnectionInfoEX.SocksProxy {
							Host = MPSHostAddress,
							Port = MPSPort,
							UserName = MPSUserName,
							Password = MPSUserInfo
							};
							try
							{
								host = AMTInstanceFactory.CreateEX(conInfoEX);
							}
							catch (Exception exp1)
							{
								Log.Write(LogLevelEnum.Error, exp1, "BriteBex:Subscribe");
								throw;
							}
						}
						else
							throw;
					}

					using (host)
					{
						Subscription subscription = new Subscription("http://" + ListenerIpAddress + ":" + ListnerPort, Filter, type)
						{
							SenderIDPlacing = SenderIDPlacing.SOAP
						};
						host.Events.WSEvents.Subscribe(subscription, null, null);
						retVal = 0;
					}
				}
				catch (ManageabilityException ex)
				{
					ErrMsg = ex.Message;
				}
				catch (Exception exp2)
				{
					Log.Write(LogLevelEnum.Error, exp2, "BriteBex:Subscribe");
					ErrMsg = exp2.Message;
				}
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:Subscribe");
				ErrMsg = exp.Message;
			}
			return retVal;
		}

		/// <summary>
		/// Connects the same way as Subscribe, then removes each push subscription whose listener
		/// URL and filter match this service's. Finding none still returns 0 with ErrMsg null, so
		/// ProcessClientTask records Success.
		/// </summary>
		private int UnSubscribe(String ClientAddress, String UserName, String Password, String ListenerIpAddress, Int32 ListnerPort, FilterName Filter, Boolean Secure, bool Kerberos, string SenderIDType, string MPSHostAddress, int MPSPort, string MPSUserName, string MPSUserInfo, out String ErrMsg)
		{
			int retVal = -1;
			ErrMsg = null;
			try
			{
				try
				{
					ConnectionInfoEX conInfoEX = new ConnectionInfoEX();
					conInfoEX.Host = ClientAddress;
					conInfoEX.UserName = UserName;
					conInfoEX.Password = Password;
					conInfoEX.Secure = Secure;
					conInfoEX.Certificate = String.Empty;
					if (!Kerberos)
						conInfoEX.Auth = ConnectionInfoEX.AuthMethod.Digest;
					else
						conInfoEX.Auth = ConnectionInfoEX.AuthMethod.Kerberos;

					IAMTInstance host;
					try
					{
						host = AMTInstanceFactory.CreateEX(conInfoEX);
					}
					catch (ManageabilityException ex1)
					{
						if (ex1.InnerException != null && !String.IsNullOrEmpty(MPSHostAddress))
						{
							conInfoEX.Proxy = new ConnectionInfoEX.SocksProxy
							{
								Host = MPSHostAddress,
								Port = MPSPort,
								UserName = MPSUserName,
								Password = MPSUserInfo
							};
							try
							{
								host = AMTInstanceFactory.CreateEX(conInfoEX);
							}
							catch (Exception exp1)
							{
								Log.Write(LogLevelEnum.Error, exp1, "BriteBex:UnSubscribe");
								throw;
							}
						}
						else
							throw;
					}

					using (host)
					{
						int cnt = 0;
						Collection<Subscription> subscriptions = host.Events.WSEvents.EnumerateSubscriptions();

						Log.Write(LogLevelEnum.Normal, "DAS", "UnSubscribe: Number of subscription found: " + subscriptions.Count.ToString());
						if (subscriptions.Count == 0)
						{
							Log.Write(LogLevelEnum.Normal, "DAS", "UnSubscribe: No subscribed machine found!");
						}

						foreach (Subscription subscription in subscriptions)
						{
							Log.Write(LogLevelEnum.Normal, "DAS", "Listener address:  " + subscription.ListenerAddress);
							Log.Write(LogLevelEnum.Normal, "DAS", "DeliveryMode: " + subscription.DeliveryMode.ToString());
							Log.Write(LogLevelEnum.Normal, "DAS", "Type of Filter: " + subscription.Filter.ToString());
							Log.Write(LogLevelEnum.Normal, "DAS", "Sender address: " + subscription.Sender);
							Log.Write(LogLevelEnum.Normal, "DAS", "Filter: " + Filter.ToString());
							// Subscriptions to other listeners, or for other filters, on the same
							// device are left in place.
							if (subscription.DeliveryMode == DeliveryMode.Push &&
								subscription.ListenerAddress == "http://" + ListenerIpAddress + ":" + ListnerPort &&
								subscription.Filter == Filter)
							{
								host.Events.WSEvents.UnSubscribe(subscription);
								cnt++;
							}
						}
						retVal = 0;
					}
				}
				catch (ManageabilityException ex)
				{
					ErrMsg = ex.Message;
				}
				catch (Exception exp2)
				{
					Log.Write(LogLevelEnum.Error, exp2, "BriteBex:UnSubscribe");
					ErrMsg = exp2.Message;
				}
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:UnSubscribe");
				ErrMsg = exp.Message;
			}
			return retVal;
		}
		
		/// <summary>
		/// Service control command 132 turns performance recording on and 133 turns it off; other
		/// values do nothing beyond the base call.
		/// </summary>
		protected override void OnCustomCommand(int Command)
		{
			base.OnCustomCommand(Command);
			try
			{
				if (Command == 132)
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "SVC_PerfON");
					OnPerfON();
				}

				if (Command == 133)
				{
					Log.Write(LogLevelEnum.Normal, "DAS", "SVC_PerfOFF");
					OnPerfOFF();
				}
			}
			catch (Exception exp)
			{
				Log.Write(LogLevelEnum.Error, exp, "BriteBex:OnCustomCommand");
			}
		}
	}
}
