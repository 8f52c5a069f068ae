/*
 * Adapts several logging sinks to the IProvisioningLogger contract, so services can log without
 * knowing where the output goes. One implementation forwards both overloads to the common
 * framework's Log.Write, while the others discard the call or print the prefix and text to the
 * console.
 */
using ServiceContracts.Logging;
using System;

namespace AdminToolkit
{
    public class TorritixCommonFrameworkLogger : IProvisioningLogger
    {
        public void Log(LogLevelEnum level, Exception exception, string prefix)
        {
            // The cast keeps the level's numeric value, so both LogLevelEnum types must number
            // their levels the same way.
            Torritix.CommonFramework.Logging.Log.Write((Torritix.CommonFramework.Logging.LogLevelEnum)level, exception, prefix);
        }

        public void Log(LogLevelEnum level, string prefix, string message)
        {
            Torritix.CommonFramework.Logging.Log.Write((Torritix.CommonFramework.Logging.LogLevelEnum)level, prefix, message);
        }
    }

    public class NullLogger : IProvisioningLogger
    {
        public void Log(LogLevelEnum level, Exception exception, string prefix)
        {
        }

        public void Log(LogLevelEnum level, string prefix, string message)
        {
        }
    }

    public class DebugPrintLogger : IProvisioningLogger
    {
        public void Log(LogLevelEnum level, Exception exception, string prefix)
        {
        }

        public void Log(LogLevelEnum level, string prefix, string message)
        {
        }
    }

    public class ConsoleLogger : IProvisioningLogger
    {
        public void Log(LogLevelEnum level, Exception exception, string prefix)
        {
            // The level is ignored, and only the exception's message is printed, not its type or
            // stack trace.
            System.Console.WriteLine(prefix + " " + exception.Message);
        }

        public void Log(LogLevelEnum level, string prefix, string message)
        {
            System.Console.WriteLine(prefix + " " + message);
        }
    }
}
