using System;

namespace ServiceContracts.Logging {
    /// <summary>
    ///  Interface to assure the logging called from ServiceContracts library will still exist in calling software
    /// </summary>
    public interface IProvisioningLogger {
        /// <summary>
        /// The prefix is a short code, such as "WOS-SWOSV01", that marks the log site.
        /// </summary>
        void Log(LogLevelEnum level, string prefix, string message);

        void Log(LogLevelEnum level, Exception exception, string prefix);
    }
}
