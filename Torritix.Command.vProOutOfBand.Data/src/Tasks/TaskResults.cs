using System;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// Encapsulates any useful result of performing a Task. Results,including any error messages,
    /// can be retrieved after a task has been executed.
    /// </summary>
    public class TaskResults
    {
        /// <summary>task result empty description
        /// </summary>
        private const String NoDescription = "";
        /// <summary>task no attribute
        /// </summary>
        private const String NoUnavailableAttributes = "";

        /// <summary>Network address string
        /// </summary>
        public String NetworkAddress { get; set; }

        /// <summary>Task result code enum
        /// </summary>
        public TaskResultCode ResultCode { get; set; }

        /// <summary>get/set null-able result string
        /// </summary>
        public String ResultDescription { get; set; }

        /// <summary>get/set null-able result unavailable attribute string
        /// </summary>
        public String ResultUnavailableAttributes { get; set; }

        /// <summary>
        /// Construct an object containing task results.
        /// </summary>
        /// <param name="networkAddress">IP or host address, or null if unknown.</param>
        public TaskResults(String networkAddress)
            : this(networkAddress, TaskResultCode.NotRun, NoDescription)
        { }

        /// <summary>
        /// Construct an object containing task results.
        /// </summary>
        /// <param name="networkAddress">IP or host address, or null if unknown.</param>
        /// <param name="resultCode">The task result code.</param>
        public TaskResults(String networkAddress, TaskResultCode resultCode)
            : this(networkAddress, resultCode, NoDescription)
        { }

        /// <summary>
        /// Construct an object containing task results.
        /// </summary>
        public TaskResults()
        { }

       /// <summary>
       /// Construct an object containing task results.
        /// </summary>
        /// <param name="networkAddress">IP or host address, or null if unknown.</param>
        /// <param name="resultCode">The task result code.</param>
        /// <param name="resultDescription">description string</param>
        public TaskResults(String networkAddress, TaskResultCode resultCode, String resultDescription)
            : this(networkAddress, resultCode, resultDescription, NoUnavailableAttributes)
        { }

       /// <summary>
       /// Construct an object containing task results.
        /// </summary>
        /// <param name="networkAddress">IP or host address, or null if unknown.</param>
        /// <param name="resultCode">The task result code.</param>
        /// <param name="resultDescription">description string</param>
        /// <param name="resultUnavailableAttributes">unavailable attribute string</param>
        public TaskResults(String networkAddress, TaskResultCode resultCode, String resultDescription, String resultUnavailableAttributes)
       {
           // No arguments are validated; a null address is accepted and means the address is
           // unknown.
           NetworkAddress = networkAddress;
           ResultCode = resultCode;
           ResultDescription = resultDescription;
           ResultUnavailableAttributes = resultUnavailableAttributes;
       }
        
        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // Only the address, code and description are written to the log text.
            return mylog.Log.CLASS_BEGIN +
                        "networkAddress: " + NetworkAddress + mylog.Log.STR_DELIM +
                        "resultCode: " + ResultCode.ToString() + mylog.Log.STR_DELIM +
                        "resultDescription: " + ResultDescription + mylog.Log.CLASS_END;
        }
    }
}
