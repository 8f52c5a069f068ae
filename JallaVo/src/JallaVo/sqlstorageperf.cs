/*
 * Keeps performance timings in a local SQL Server Compact database. Initialize() finds a folder
 * through the registry, creates Perf.sdf and its three tables on first use, and opens one
 * connection that every other member then shares. AddEventPerfTiming and AddTaskPerfTiming each
 * insert one row and store every value as text, timestamps included, logging how long the write
 * took. GetEventsTimings and GetTaskTimings read those rows back, parse the stored timestamps and
 * compute the gaps between stages in milliseconds. The Perf property reads or rewrites the switch
 * row in perfConfig, which is seeded to OFF when the database is created. Uninitialize, Destroy
 * and the finalizer close the connection.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Common;
using UnifledAlert.Utility;
using TorritixCMSvc.Utility;
using System.Security.Principal;
using TorritixAWE.Utility;
using System.Security.AccessControl;
using System.Security;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Registry;
using System.Globalization;


namespace JallaVo
{
     /// <summary>
    /// Provide access to SQL DB Perf data
    /// </summary>
    
  public class SqlStoragePerf
    {
        /// <summary>
        /// Folder that holds Perf.sdf, derived in Initialize() from the registry's database
        /// location. It has no trailing separator, and the database file name relies on that.
        /// </summary>
        private string        _AppDataPath;

        /// <summary>
        /// Built by InitializePerfDB. Besides the file path, it sets the database and buffer size
        /// limits passed to SQL Server Compact.
        /// </summary>
        private string        _ConnectionStringPerf;

        /// <summary>
        /// The one open connection used by every query and insert. It stays null until
        /// InitializePerfDB opens it and becomes null again after Uninitialize. The Perf property
        /// and the Add methods use it directly, so Initialize() must have returned true before they
        /// are called; the Get methods call Initialize() themselves.
        /// </summary>
        private SqlCeConnection _ConnectionPerf = null;
        /// <summary>
        /// Set only when Initialize() succeeds. Once it is true, Initialize() returns at once
        /// without touching the registry or the connection.
        /// </summary>
        private bool          _InitDone;
        #region Constructors

        /// <summary>
        /// Only logs; nothing is opened or created until Initialize() is called.
        /// </summary>
        public SqlStoragePerf()
        {
            Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:SqlStoragePerf()", "Constructor");

           
        }


        /// <summary>
        /// Closes the connection through Destroy when the object is finalized. If Destroy or
        /// Uninitialize ran earlier, this call finds a null connection and does nothing more.
        /// </summary>
        ~SqlStoragePerf()
        {
            Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:~SqlStoragePerf()", "Destructor");
            Destroy();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Create a new Perf database.
        /// </summary>
        private bool InitializePerfDB(string dataPath)
        {
            // The leading backslash joins the name to dataPath, which has no trailing separator,
            // so a folder such as C:\Data\Perf gives C:\Data\Perf\Perf.sdf.
            const String PerfDBName = "\\Perf.sdf";
            #region Create the database
            _ConnectionStringPerf = "Data Source=\"" + dataPath + PerfDBName + "\"; Max Database Size = 4091; Max Buffer Size = 1024";
            try
            {
                bool bNew = false;
                //// Create the engine and the Perf database if necessary
                if (!File.Exists(dataPath + PerfDBName))
                {
                    // The engine only creates the empty file and is disposed before the connection
                    // opens. bNew records that the tables still have to be created.
                    SqlCeEngine engine = new SqlCeEngine(_ConnectionStringPerf);
                    engine.CreateDatabase();
                    engine.Dispose();
                    bNew = true;
                }

                // This connection stays open in _ConnectionPerf and is reused by every later call
                // until Uninitialize closes it.
                _ConnectionPerf = new SqlCeConnection(_ConnectionStringPerf);
                _ConnectionPerf.Open();

                // Setup the database structure, if necessary
                if (bNew)
                {
                    // Tables are created only for a file made during this call. An existing
                    // Perf.sdf is used as found, so schema changes made here never reach databases
                    // already on disk.
                    SqlCeCommand cmd = (SqlCeCommand) _ConnectionPerf.CreateCommand();
                    cmd.CommandText = "CREATE TABLE perfConfig(id int IDENTITY(1,1) PRIMARY KEY, Perf nvarchar(255) NOT NULL)";
                    cmd.ExecuteNonQuery();
                    SqlCeCommand cmd2 = (SqlCeCommand) _ConnectionPerf.CreateCommand();
                    // Every column is nvarchar, time columns included, and the Get methods parse
                    // those back with the invariant culture. Arguments is wider than the other
                    // columns because it holds the joined argument list built by
                    // AddEventPerfTiming.
                    cmd2.CommandText = "CREATE TABLE eventPerf(id int IDENTITY(1,1) PRIMARY KEY, SenderID nvarchar(255) NOT NULL, MessageId nvarchar(255) NOT NULL, AlertType nvarchar(255) NOT NULL, AlertTypeNumber nvarchar(255) NOT NULL, IndicationFilterName nvarchar(255) NOT NULL, IndicationTimeTicks nvarchar(255) NOT NULL, IndicationTime nvarchar(255) NOT NULL, MessageDescription nvarchar(255) NOT NULL, Arguments nvarchar(3072) NOT NULL,EventGeneratedTime nvarchar(255) NOT NULL,EventReceivedTime nvarchar(255) NOT NULL,EventSavedTime nvarchar(255) NOT NULL)";
                    cmd2.ExecuteNonQuery();
                    SqlCeCommand cmd3 = (SqlCeCommand) _ConnectionPerf.CreateCommand();
                    cmd3.CommandText = "CREATE TABLE taskPerf(id int IDENTITY(1,1) PRIMARY KEY, SubscriptionName nvarchar(255) NOT NULL, Operation nvarchar(255) NOT NULL, ClientAddress nvarchar(255) NOT NULL , FilterName nvarchar(255) NOT NULL, RetriesToday nvarchar(255) NOT NULL, DaysRetried nvarchar(255) NOT NULL,  Status nvarchar(255) NOT NULL, LastAccessTime nvarchar(255) NOT NULL, TaskPickedupTime nvarchar(255) NOT NULL,TaskSentToSDKTime nvarchar(255) NOT NULL,TaskCompletedBySDKTime nvarchar(255) NOT NULL)";
                    cmd3.ExecuteNonQuery();

                    // Seeds the perfConfig row that the Perf property reads and updates. Without
                    // this row the getter returns an empty string and the setter changes nothing.
                    String insCmd = "insert into perfConfig (Perf) values (@Perf)";
                    SqlCeCommand cmd0 = _ConnectionPerf.CreateCommand();
                    cmd0.CommandText = insCmd;
                    cmd0.Parameters.AddWithValue("@Perf", "OFF");

                    // Same timing pattern as after each write. CDBStatistics.Log receives
                    // TimeSpan.Milliseconds, the milliseconds part of the duration (0–999), not
                    // TotalMilliseconds, so a write taking 1.2 s logs 200.
                    DateTime start = System.DateTime.Now;
                    cmd0.ExecuteNonQuery();
                    TimeSpan duration = DateTime.Now.Subtract(start);
                    CDBStatistics.Log(duration.Milliseconds);
                }


                // Reached once the connection is open, whether the file was new or already
                // existed.
                return true;
            }
            catch (Exception E)
            {
                // Catches failures in file creation, opening or table setup. A file created before
                // the failure now exists, so a later call skips table setup for it.
                // _ConnectionPerf may already hold an open connection if a later step threw.
                Log.Write(LogLevelEnum.Error, "SqlStoragePerf:InitializePerfDB()", "Exception ->" + E.Message);
            }
            return false;
            #endregion
        }
        /// <summary>
        /// Returns the registry key to read the database location from. This is the primary key if
        /// it exists; otherwise it is the fallback key, which this method creates and fills with a
        /// default location and log level every time it takes that path.
        /// </summary>
        private string GetInstallRegPath()
        {
            // Check and create AWE INSTALL location
            SystemRegistry Reg = new SystemRegistry();
            string sRegStorePath = @"HKLM\Software\Torritix\CommandIntelvProOutOfBand";

            if (!Reg.RegKeyExists(sRegStorePath))
            {
                    // Only the fallback key gets default values. When the primary key exists it is
                    // returned unchanged, and if it has no location value Initialize() falls back
                    // to a relative Perf folder.
                    sRegStorePath = @"HKLM\Software\Torritix\TorritixAWE";

                // Default location is the common application data folder plus a fixed subfolder,
                // then \Indications. Initialize() strips that last segment, so the Perf folder
                // ends up as a sibling of Indications. If the folder lookup yields no content, the
                // value is just \Indications, and Initialize() turns it into \Perf.
                string sPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                if (sPath.HasContent())
                    sPath += "/Torritix/TorritixAWE";
                Reg.CreateRegKey(sRegStorePath);
                Reg.SetRegValue(sRegStorePath + "\\IndicationsDatabaseLocation", sPath + "\\Indications");
                Reg.SetRegValue(sRegStorePath + "\\LogLevel", "Normal");

            }
            return sRegStorePath;
        }
        /// <summary>
        /// Wraps InitializePerfDB with its own logging and exception catch. Called only by the
        /// public Initialize() once the folder exists.
        /// </summary>
        private bool Initialize(string dataPath)
        {
            try
            {
                Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:Initialize()", "call InitializePerfDB()");
                    // The result of InitializePerfDB is returned, so this returns false when
                    // the database could not be created or opened.
                    bool bOk = InitializePerfDB(dataPath);

                return bOk;
            }
            catch (Exception E)
            {
                Log.Write(LogLevelEnum.Error, "SqlStoragePerf:Initialize()", "Exception ->" + E.Message);
            }
            return false;
        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the cached result once a call has succeeded. Otherwise it derives the folder,
        /// creates it if needed and opens the database. A failure leaves _InitDone false, so the
        /// next call, including the one each Get method makes, tries again from the start.
        /// </summary>
        public bool Initialize()
        {
            bool bRet = false;
            if (_InitDone)
                return _InitDone;

            SystemRegistry Reg = new SystemRegistry();
            string keyDbLocation = GetInstallRegPath();
            // The "as string" cast makes any value that is not a string come back as null.
            string RegDataPath = Reg.GetRegValue(keyDbLocation, "IndicationsDatabaseLocation", null) as string;
            string sPerfPATH="";
            if (RegDataPath != null)
            {
                // Keeps everything up to and including the last backslash: C:\Data\Indications
                // becomes C:\Data\, and appending Perf gives C:\Data\Perf. With no backslash,
                // LastIndexOf gives -1, Remove(0) empties the string, and the result is the
                // relative folder Perf, the same as when the value is null.
                sPerfPATH = RegDataPath.Remove(RegDataPath.LastIndexOf('\\')+1);
            }
            sPerfPATH = sPerfPATH + "Perf";

            _AppDataPath = sPerfPATH;
            Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:Initialize()", "_AppDataPath = " + _AppDataPath);
            try
            {
                // The folder must exist before SqlCeEngine can create the database file inside it.
                if (!System.IO.Directory.Exists(_AppDataPath))
                    System.IO.Directory.CreateDirectory(_AppDataPath);

                bRet = Initialize(_AppDataPath);
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, "Storage:Create", "Exception ->" + e.Message);
                bRet = false;
            }
            // Only a true result makes later calls skip the work.
            _InitDone = bRet;
            return bRet;
        }

        /// <summary>
        /// Closes the shared connection and clears the field. A second call finds null and does
        /// nothing.
        /// </summary>
        public void Uninitialize()
        {
            if (_ConnectionPerf != null)
            {

                Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:UnInitialize()", "Close SQL connection");
                _ConnectionPerf.Close();
                _ConnectionPerf = null;
            }
        }


        /// <summary>
        /// Kept as the teardown entry point that the finalizer calls; it only delegates to
        /// Uninitialize.
        /// </summary>
        public void Destroy()
        {
            Uninitialize();
        }


        // Perf ON or OFF
        public string Perf
        {
            // Returns the Perf text of the first perfConfig row, or an empty string when the table
            // has no rows. It needs the connection opened by Initialize().
            get
            {
                Log.Write(LogLevelEnum.Verbose, "GET:PERF", "select * from perfConfig");

                string sCmd = "select * from perfConfig";
                SqlCeCommand perfCmd = _ConnectionPerf.CreateCommand();
                perfCmd.CommandText = sCmd;
                SqlCeResultSet rs = perfCmd.ExecuteResultSet(ResultSetOptions.Scrollable);
                if (rs.HasRows)
                {
                    int columnIndex = rs.GetOrdinal("Perf");
                    rs.ReadFirst();
                    return rs.GetString(columnIndex);
                }
                return "";
            }
            set
            {
                // Overwrites Perf in the first row only, through an updatable result set. With no
                // rows it neither writes nor inserts anything.
                Log.Write(LogLevelEnum.Verbose, "SET:PERF", "select * from perfConfig");

                string sCmd = "select * from perfConfig";
                SqlCeCommand perfCmd = _ConnectionPerf.CreateCommand();
                perfCmd.CommandText = sCmd;
                SqlCeResultSet rs = perfCmd.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                if (rs.HasRows)
                {
                    int columnIndex = rs.GetOrdinal("Perf");
                    rs.ReadFirst();
                    rs.SetString(columnIndex, value);
                    DateTime start = System.DateTime.Now;
                    rs.Update();
                    TimeSpan duration = DateTime.Now.Subtract(start);
                    CDBStatistics.Log(duration.Milliseconds);

                }

            }
        }

        /// <summary>
        /// True for a null array or one with no elements; AddEventPerfTiming uses it to skip the
        /// join.
        /// </summary>
        static bool IsNullOrEmpty(string[] myStringArray)
        {
            return (myStringArray == null || myStringArray.Length < 1);
        }

        /// <summary>
        /// Inserts one eventPerf row. Any exception, including one from a connection that was never
        /// opened, is logged and swallowed, so the caller gets no sign that the row was lost.
        /// </summary>
        public void AddEventPerfTiming(string SenderID, string MessageId, string AlertType, string AlertTypeNumber, string IndicationFilterName, string IndicationTimeTicks, string IndicationTime, string MessageDescription, string[] MessageArguments, string EventGeneratedTime, string EventReceivedTime, string EventSavedTime)
        {
            try
            {

                Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:AddEventPerfTiming()", "Address: " + SenderID + " MessageId: " + MessageId + " Message: " + MessageDescription);

                string insCmd = "insert into eventPerf (SenderID, MessageId, AlertType, AlertTypeNumber, IndicationFilterName, IndicationTimeTicks, IndicationTime, MessageDescription, Arguments, EventGeneratedTime, EventReceivedTime, EventSavedTime) values (@SenderID, @MessageId, @AlertType, @AlertTypeNumber, @IndicationFilterName, @IndicationTimeTicks, @IndicationTime, @MessageDescription, @Arguments, @EventGeneratedTime, @EventReceivedTime, @EventSavedTime)";
                int i=0;
                string sArguments="";
                // Joins the non-empty arguments as numbered pairs. {"a", "", null, "b"} becomes
                // Arguments0=a;Arguments1=b; because i advances only for kept values, so the
                // numbers stay consecutive. A null or empty array leaves the empty string, which
                // still meets the NOT NULL rule.
                if (!IsNullOrEmpty(MessageArguments))
                { 
                    foreach (string value in MessageArguments)
                    {
                        if (!String.IsNullOrEmpty(value))
                        {
                            sArguments = sArguments + "Arguments" + i.ToString() + "=" + value + ";";
                            i++;
                        }
                    }
                }

                // Parameters are bound by name, so their order need not match the column list. The
                // three time strings are stored exactly as the caller formats them, and
                // GetEventsTimings can only read the row back if they parse with the invariant
                // culture.
                SqlCeCommand cmd0 = _ConnectionPerf.CreateCommand();
                cmd0.CommandText = insCmd;
                cmd0.Parameters.AddWithValue("@SenderID", SenderID);
                cmd0.Parameters.AddWithValue("@MessageId", MessageId);
                cmd0.Parameters.AddWithValue("@AlertType", AlertType);
                cmd0.Parameters.AddWithValue("@AlertTypeNumber", AlertTypeNumber);
                cmd0.Parameters.AddWithValue("@IndicationFilterName", IndicationFilterName);
                cmd0.Parameters.AddWithValue("@IndicationTimeTicks", IndicationTimeTicks);
                cmd0.Parameters.AddWithValue("@IndicationTime", IndicationTime);
                cmd0.Parameters.AddWithValue("@MessageDescription", MessageDescription);
                cmd0.Parameters.AddWithValue("@Arguments", sArguments);

                cmd0.Parameters.AddWithValue("@EventGeneratedTime", EventGeneratedTime);
                cmd0.Parameters.AddWithValue("@EventReceivedTime", EventReceivedTime);
                cmd0.Parameters.AddWithValue("@EventSavedTime", EventSavedTime);

                DateTime start = System.DateTime.Now;
                cmd0.ExecuteNonQuery();
                TimeSpan duration = DateTime.Now.Subtract(start);
                CDBStatistics.Log(duration.Milliseconds);


            }
            catch (Exception E)
            {
                Log.Write(LogLevelEnum.Error, "Storage:AddEventPerfTiming()", "Exception ->" + E.Message);
            }

        }

        /// <summary>
        /// Inserts one taskPerf row. The subscription, client and retry columns come from
        /// clientInfo's properties, and the four time columns come from the string arguments.
        /// Errors are logged and dropped, as in AddEventPerfTiming.
        /// </summary>
        public void AddTaskPerfTiming(ClientInfo clientInfo, string Status, string LastAccessTime, string TaskPickedupTime, string TaskSentToSDKTime, string TaskCompletedBySDKTime)
        {
            try
            {
                string insCmd = "insert into taskPerf (SubscriptionName, Operation, ClientAddress, FilterName, RetriesToday, DaysRetried, Status, LastAccessTime, TaskPickedupTime, TaskSentToSDKTime, TaskCompletedBySDKTime) values (@SubscriptionName, @Operation, @ClientAddress, @FilterName, @RetriesToday, @DaysRetried,  @Status, @LastAccessTime, @TaskPickedupTime, @TaskSentToSDKTime, @TaskCompletedBySDKTime)";

                SqlCeCommand cmd0 = _ConnectionPerf.CreateCommand();
                cmd0.CommandText = insCmd;
                cmd0.Parameters.AddWithValue("@SubscriptionName", clientInfo.SubscriptionName);
                cmd0.Parameters.AddWithValue("@Operation", clientInfo.Operation);
                cmd0.Parameters.AddWithValue("@ClientAddress", clientInfo.ClientAddress);
                cmd0.Parameters.AddWithValue("@FilterName", clientInfo.FilterName);
                cmd0.Parameters.AddWithValue("@RetriesToday", clientInfo.RetriesToday);
                cmd0.Parameters.AddWithValue("@DaysRetried", clientInfo.DaysRetried);
                cmd0.Parameters.AddWithValue("@Status", clientInfo.Status);
                cmd0.Parameters.AddWithValue("@LastAccessTime", LastAccessTime);
                cmd0.Parameters.AddWithValue("@TaskPickedupTime", TaskPickedupTime);
                cmd0.Parameters.AddWithValue("@TaskSentToSDKTime", TaskSentToSDKTime);
                cmd0.Parameters.AddWithValue("@TaskCompletedBySDKTime", TaskCompletedBySDKTime);


                DateTime start = System.DateTime.Now;
                cmd0.ExecuteNonQuery();
                TimeSpan duration = DateTime.Now.Subtract(start);
                CDBStatistics.Log(duration.Milliseconds);


            }

            catch (Exception E)
            {
                Log.Write(LogLevelEnum.Error, "Storage:AddTaskPerfTiming()", "Exception ->" + E.Message);
            }
        }



        /// <summary>
        /// Returns all eventPerf rows, or only those whose SenderID equals clientAddress when it
        /// has content, each with two computed durations. It calls Initialize() first so it works
        /// on a fresh object. An error before any row is read leaves the returned list empty.
        /// </summary>
        public List<CEventTiming> GetEventsTimings(string clientAddress)
        {
            List<CEventTiming> _AEventTimings = new List<CEventTiming>();

            Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:GetEventsTimings()", "Enter...");

            Initialize();
            try
            {
                string sCmd;
                CEventTiming eventTiming = new CEventTiming();

                if (clientAddress.HasContent())
                    sCmd = "select * from eventPerf where SenderID=@clientAddress";
                else
                    sCmd = "select * from eventPerf";

                SqlCeCommand getQuery = _ConnectionPerf.CreateCommand();
                getQuery.CommandText = sCmd;
                // The parameter is added in both cases; the unfiltered query does not reference
                // it.
                getQuery.Parameters.AddWithValue("@clientAddress", clientAddress);

                // Opened scrollable so ReadFirst can move to the first row. ResultSetView.Count is
                // used only for the log line.
                SqlCeResultSet rs = getQuery.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                int count = rs.ResultSetView.Count;
                Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:GetEventsTimings()", "Count = " + count.ToString());

                // Ordinals are looked up once by name, so the column order in the table does not
                // matter.
                int columnIndex1 = rs.GetOrdinal("SenderID");
                int columnIndex2 = rs.GetOrdinal("MessageId");
                int columnIndex3 = rs.GetOrdinal("AlertType");
                int columnIndex4 = rs.GetOrdinal("AlertTypeNumber");
                int columnIndex5 = rs.GetOrdinal("IndicationFilterName");
                int columnIndex6 = rs.GetOrdinal("IndicationTimeTicks");
                int columnIndex7 = rs.GetOrdinal("IndicationTime");
                int columnIndex8 = rs.GetOrdinal("MessageDescription");
                int columnIndex9 = rs.GetOrdinal("Arguments");
                int columnIndex10 = rs.GetOrdinal("EventGeneratedTime");
                int columnIndex11 = rs.GetOrdinal("EventReceivedTime");
                int columnIndex12 = rs.GetOrdinal("EventSavedTime");

                // Placeholders only; each row overwrites them before they are used.
                DateTime GeneratedTime=System.DateTime.Now;
                DateTime ReceivedTime = System.DateTime.Now;
                DateTime SavedTime = System.DateTime.Now;

                double durationClientToService = 0;
                double durationServiceToDb=0;

                // The first row is read through ReadFirst and the rest through the Read loop
                // below, and both blocks fill a CEventTiming the same way.
                if (rs.HasRows)
                {
                    
                    rs.ReadFirst();

                    eventTiming._SenderID = rs.GetString(columnIndex1);
                    eventTiming._MessageId = rs.GetString(columnIndex2);
                    eventTiming._AlertType = rs.GetString(columnIndex3);
                    eventTiming._AlertTypeNumber = rs.GetString(columnIndex4);
                    eventTiming._IndicationFilterName = rs.GetString(columnIndex5);
                    eventTiming._IndicationTimeTicks = rs.GetString(columnIndex6);
                    eventTiming._IndicationTime = rs.GetString(columnIndex7);
                    eventTiming._MessageDescription = rs.GetString(columnIndex8);
                    eventTiming._MessageArguments = rs.GetString(columnIndex9);
                    eventTiming._EventGeneratedTime = rs.GetString(columnIndex10);
                    eventTiming._EventReceivedTime = rs.GetString(columnIndex11);
                    eventTiming._EventSavedTime = rs.GetString(columnIndex12);

                  
                    // A timestamp that fails to parse with the invariant culture throws, and the
                    // catch returns the rows collected up to that point.
                    GeneratedTime = DateTime.Parse(rs.GetString(columnIndex10), System.Globalization.CultureInfo.InvariantCulture); 
                    ReceivedTime = DateTime.Parse(rs.GetString(columnIndex11), System.Globalization.CultureInfo.InvariantCulture);
                    SavedTime = DateTime.Parse(rs.GetString(columnIndex12), System.Globalization.CultureInfo.InvariantCulture);

                    // For example, generated 10:00:00.000, received 10:00:00.250 and saved
                    // 10:00:00.400 give 250 and 150. The doubles are converted to text with the
                    // current culture, and a clock difference between the sides can make either
                    // value negative.
                    durationClientToService = ReceivedTime.Subtract(GeneratedTime).TotalMilliseconds;
                    durationServiceToDb = SavedTime.Subtract(ReceivedTime).TotalMilliseconds;

                    eventTiming._durationClientToService = durationClientToService.ToString();
                    eventTiming._durationServiceToDb = durationServiceToDb.ToString();

                    _AEventTimings.Add(eventTiming);
                }

                // Read moves past the row ReadFirst positioned on, so the first row is not added
                // twice. With no rows it returns false at once.
                while (rs.Read())
                {
                    CEventTiming eventTim = new CEventTiming();

                    eventTim._SenderID = rs.GetString(columnIndex1);
                    eventTim._MessageId = rs.GetString(columnIndex2);
                    eventTim._AlertType = rs.GetString(columnIndex3);
                    eventTim._AlertTypeNumber = rs.GetString(columnIndex4);
                    eventTim._IndicationFilterName = rs.GetString(columnIndex5);
                    eventTim._IndicationTimeTicks = rs.GetString(columnIndex6);
                    eventTim._IndicationTime = rs.GetString(columnIndex7);
                    eventTim._MessageDescription = rs.GetString(columnIndex8);
                    eventTim._MessageArguments = rs.GetString(columnIndex9);
                    eventTim._EventGeneratedTime = rs.GetString(columnIndex10);
                    eventTim._EventReceivedTime = rs.GetString(columnIndex11);
                    eventTim._EventSavedTime = rs.GetString(columnIndex12);

                    GeneratedTime = DateTime.Parse(rs.GetString(columnIndex10), System.Globalization.CultureInfo.InvariantCulture);
                    ReceivedTime = DateTime.Parse(rs.GetString(columnIndex11), System.Globalization.CultureInfo.InvariantCulture);
                    SavedTime = DateTime.Parse(rs.GetString(columnIndex12), System.Globalization.CultureInfo.InvariantCulture);

                    durationClientToService = ReceivedTime.Subtract(GeneratedTime).TotalMilliseconds;
                    durationServiceToDb = SavedTime.Subtract(ReceivedTime).TotalMilliseconds;
                    eventTim._durationClientToService = durationClientToService.ToString();
                    eventTim._durationServiceToDb = durationServiceToDb.ToString();

                    _AEventTimings.Add(eventTim);
                }
            }
            catch (Exception E)
            {
                Log.Write(LogLevelEnum.Error, "Storage:GetEventsTimings()", "Exception ->" + E.Message);
                return _AEventTimings;
            }

            return _AEventTimings;
        }

        /// <summary>
        /// Works like GetEventsTimings but on taskPerf, filtered by ClientAddress. It computes
        /// three stage gaps: last access to pickup, pickup to sent, and sent to completion.
        /// </summary>
        public List<CTaskTiming> GetTaskTimings(string clientAddress)
        {
            List<CTaskTiming> _ATaskTimings = new List<CTaskTiming>();
            Initialize();
            try
            {
                string sCmd;
                CTaskTiming taskTiming = new CTaskTiming();
                Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:GetTaskTimings()", "Enter...");
                if(clientAddress.HasContent())
                    sCmd = "select * from taskPerf where ClientAddress=@clientAddress";
                else
                    sCmd = "select * from taskPerf";


                SqlCeCommand getQuery = _ConnectionPerf.CreateCommand();
                getQuery.CommandText = sCmd;
                getQuery.Parameters.AddWithValue("@clientAddress", clientAddress);


                SqlCeResultSet rs = getQuery.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                int count = rs.ResultSetView.Count;
                Log.Write(LogLevelEnum.Verbose, "SqlStoragePerf:GetTaskTimings()", "Count = " + count.ToString());

                int columnIndex1 = rs.GetOrdinal("SubscriptionName");
                int columnIndex2 = rs.GetOrdinal("Operation");
                int columnIndex3 = rs.GetOrdinal("ClientAddress");
                int columnIndex4 = rs.GetOrdinal("FilterName");
                int columnIndex5 = rs.GetOrdinal("RetriesToday");
                int columnIndex6 = rs.GetOrdinal("DaysRetried");
                int columnIndex7 = rs.GetOrdinal("Status");
                int columnIndex8 = rs.GetOrdinal("LastAccessTime");
                int columnIndex9 = rs.GetOrdinal("TaskPickedupTime");
                int columnIndex10 = rs.GetOrdinal("TaskSentToSDKTime");
                int columnIndex11 = rs.GetOrdinal("TaskCompletedBySDKTime");

                DateTime LastAccessTime = System.DateTime.Now;
                DateTime TaskPickedupTime = System.DateTime.Now;
                DateTime TaskSentToSDKTime = System.DateTime.Now;
                DateTime TaskCompletedBySDKTime = System.DateTime.Now;

                if (rs.HasRows)
                {
                    rs.ReadFirst();
                    
                    taskTiming._SubscriptionName = rs.GetString(columnIndex1);
                    taskTiming._Operation= rs.GetString(columnIndex2);
                    taskTiming._ClientAddress = rs.GetString(columnIndex3);
                    taskTiming._FilterName = rs.GetString(columnIndex4);
                    taskTiming._RetriesToday = rs.GetString(columnIndex5);
                    taskTiming._DaysRetried = rs.GetString(columnIndex6);
                    taskTiming._Status = rs.GetString(columnIndex7);
                    taskTiming._LastAccessTime = rs.GetString(columnIndex8);
                    taskTiming._TaskPickedupTime = rs.GetString(columnIndex9);
                    taskTiming._TaskSentToSDKTime = rs.GetString(columnIndex10);
                    taskTiming._TaskCompletedBySDKTime = rs.GetString(columnIndex11);

                  

                    
                    // All four timestamps must parse with the invariant culture. A failure stops
                    // the loop, and the rows already added are still returned.
                    LastAccessTime = DateTime.Parse(rs.GetString(columnIndex8), System.Globalization.CultureInfo.InvariantCulture);
                    TaskPickedupTime = DateTime.Parse(rs.GetString(columnIndex9), System.Globalization.CultureInfo.InvariantCulture);
                    TaskSentToSDKTime = DateTime.Parse(rs.GetString(columnIndex10), System.Globalization.CultureInfo.InvariantCulture);
                    TaskCompletedBySDKTime = DateTime.Parse(rs.GetString(columnIndex11), System.Globalization.CultureInfo.InvariantCulture);

                    // For example, access 09:00:00, pickup 09:00:02, sent 09:00:02.5 and completed
                    // 09:00:05 give 2000, 500 and 2500 ms.
                    taskTiming._DurationFromLastAccessToTaskPickup = TaskPickedupTime.Subtract(LastAccessTime).TotalMilliseconds.ToString();
                    taskTiming._DurationFromTaskPickToTaskSentToSDK = TaskSentToSDKTime.Subtract(TaskPickedupTime).TotalMilliseconds.ToString();
                    taskTiming._DurationFromTaskSentToSDKtoTaskComplete = TaskCompletedBySDKTime.Subtract(TaskSentToSDKTime).TotalMilliseconds.ToString();

                    _ATaskTimings.Add(taskTiming);
                }

                while (rs.Read())
                {
                    CTaskTiming taskTim = new CTaskTiming();

                    taskTim._SubscriptionName = rs.GetString(columnIndex1);
                    taskTim._Operation = rs.GetString(columnIndex2);
                    taskTim._ClientAddress = rs.GetString(columnIndex3);
                    taskTim._FilterName = rs.GetString(columnIndex4);
                    taskTim._RetriesToday = rs.GetString(columnIndex5);
                    taskTim._DaysRetried = rs.GetString(columnIndex6);
                    taskTim._Status = rs.GetString(columnIndex7);
                    taskTim._LastAccessTime = rs.GetString(columnIndex8);
                    taskTim._TaskPickedupTime = rs.GetString(columnIndex9);
                    taskTim._TaskSentToSDKTime = rs.GetString(columnIndex10);
                    taskTim._TaskCompletedBySDKTime = rs.GetString(columnIndex11);

                    LastAccessTime = DateTime.Parse(rs.GetString(columnIndex8), System.Globalization.CultureInfo.InvariantCulture);
                    TaskPickedupTime = DateTime.Parse(rs.GetString(columnIndex9), System.Globalization.CultureInfo.InvariantCulture);
                    TaskSentToSDKTime = DateTime.Parse(rs.GetString(columnIndex10), System.Globalization.CultureInfo.InvariantCulture);
                    TaskCompletedBySDKTime = DateTime.Parse(rs.GetString(columnIndex11), System.Globalization.CultureInfo.InvariantCulture);

                    taskTim._DurationFromLastAccessToTaskPickup = TaskPickedupTime.Subtract(LastAccessTime).TotalMilliseconds.ToString();
                    taskTim._DurationFromTaskPickToTaskSentToSDK = TaskSentToSDKTime.Subtract(TaskPickedupTime).TotalMilliseconds.ToString();
                    taskTim._DurationFromTaskSentToSDKtoTaskComplete = TaskCompletedBySDKTime.Subtract(TaskSentToSDKTime).TotalMilliseconds.ToString();


                    _ATaskTimings.Add(taskTim);
                }
            }
            catch (Exception E)
            {
                Log.Write(LogLevelEnum.Error, "Storage:GetEventsTimings()", "Exception ->" + E.Message);
            }
            // Returned on success and after an error alike, so the list may be partial.
            return _ATaskTimings;
        }
       


        #endregion
    }
  }
