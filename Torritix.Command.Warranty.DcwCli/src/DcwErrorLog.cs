/*
 * Error-logging helpers. Both ThrowArgumentExceptionMessage overloads log the message at ERROR
 * with an "Error: " prefix, then throw an ArgumentException carrying the unprefixed message, so
 * callers never continue past them. SqlExceptionMessage only logs and does not rethrow.
 */
using System;
using System.Data.SqlClient;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.Warranty.DcwCli
{
    class DcwErrorLog
    {
        public void ThrowArgumentExceptionMessage(string logMsg, string logTag, Enum cliParameterType)
        {
            Log.Write(LogLevelEnum.ERROR, logTag, "Error: " + logMsg);
            throw new ArgumentException(logMsg);
        }

        public void ThrowArgumentExceptionMessage(string logMsg, string logTag)
        {
            Log.Write(LogLevelEnum.ERROR, logTag, "Error: " + logMsg);
            throw new ArgumentException(logMsg);
        }

        public void SqlExceptionMessage(string logMsg, string logTag, Enum cliParameterType, SqlException ex)
        {
            // Formatting an Enum prints its member name, e.g. "Error: In
            // InputCfgMgrConnectionString".
            Log.Write(LogLevelEnum.ERROR, logTag, String.Format("Error: In {0}", cliParameterType));
            Log.Write(LogLevelEnum.ERROR, logTag, ex.Message);
        }
    }
}
