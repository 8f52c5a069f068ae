using Torritix.CommonFramework.Logging;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;


namespace Torritix.CommandIntegrationSuite.SccmUtils
{
	/// <summary>
	/// Helper log functions 
	/// </summary>
	public static class LogUtils
    {
		/// <summary>
		/// This flag is static, so the path is logged once per process, not once per caller.
		/// </summary>
		static bool firstTimeLogAdminUI = true;

		/// <summary>
		/// Log details about current Connection
		/// </summary>
		public static void LogConnectionInfo(WqlConnectionManager Connection)
        {
            Log.Write(LogLevelEnum.Debug, "SUTILS-LCI01", "SMS provider connection information");
            // Each context entry is logged on its own line, and a null value is logged as an empty
            // string.
            foreach (var kvp in Connection.Context)
            {
                Log.Write(LogLevelEnum.Debug, "SUTILS-LCI02",kvp.Key + ": " + kvp.Value?.ToString());
            }
        }

        /// <summary>
        /// Log Admin UI path
        /// only logs the first time it is called
        /// </summary>
        public static void LogAdminUIPath(string AdminUIPath)
        {
            // The read and the write of the flag are not synchronized, so concurrent first calls
            // may each log the path.
            if (firstTimeLogAdminUI)
            {
                Log.Write(LogLevelEnum.Debug,"SUTILS-LAP01", $"Admin UI Path: {AdminUIPath}");
                firstTimeLogAdminUI = false;
            }            
        }
    }
}
