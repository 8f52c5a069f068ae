using System;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Services;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Indications.API;
using Torritix.Command.vProOutOfBand.Indications.API.Common;
using Torritix.Command.vProOutOfBand.Utils.Settings.CommonApiData;
using Torritix.Command.vProOutOfBand.Utils.Settings;

namespace Torritix.Command.vProOutOfBand.Core
{
    /// <summary>
    /// Thin wrapper around the Indications service and its API. It keeps no state, so every call
    /// reads current configuration.
    /// </summary>
    public class IndicationsAPIConnection
    {
        /// <summary>
        /// The name of the service that controls the DB used by Indications
        /// </summary>
        public const string INDICATIONS_SERVICE_NAME = "BriteBex";

        public IndicationsAPIConnection()
        {
        }

        /// <summary>
        /// Returns a new instance of the Indications API
        /// </summary>
        /// <returns>The new Indications API instance</returns>
        private IndicationsAPI GetIndicationsApi()
        {
            IndicationsAPI indicationsAPI = null;

            try
            {
                var indicationDBPath = ProgramConfigData.IndicationsDBPath;
                indicationDBPath = Environment.ExpandEnvironmentVariables(indicationDBPath);
                if (!String.IsNullOrEmpty(indicationDBPath))
                {
                    indicationsAPI = new IndicationsAPI(indicationDBPath);
                }
                else
                {
                    // Logs the raw configured value rather than the expanded one, so the log shows
                    // what was actually stored.
                    Log.Write(LogLevelEnum.WARNING, "CIAPIC-GIA01", String.Format("Following registry value either does not exist or is an empty string: {0}", ProgramConfigData.IndicationsDBPath));
                    // An empty or missing path still produces an API instance, built with a null
                    // path, rather than failing here.
                    indicationsAPI = new IndicationsAPI(null);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.WARNING, "CIAPIC-GIA02", ex.Message);
                // Rethrowing the caught object resets its stack trace, so callers see this method
                // as the origin.
                throw ex;
            }

            return indicationsAPI;
        }

        /// <summary>
        /// The Indications API instance
        /// </summary>
        public IndicationsAPI IndicationsApi
        {
            // Each read of this property builds a new API instance and re-reads the configured
            // path, so callers that need one instance should keep it.
            get { return GetIndicationsApi(); }
        }

        /// <summary>
        /// Returns the status of the Indications service
        /// </summary>
        /// <returns>The status of the service</returns>
        public ServiceState GetIndicationsServiceStatus()
        {
            // Service name is fixed, so status reflects that one Windows service only.
            return Services.GetServiceStatus(INDICATIONS_SERVICE_NAME);
        }

        /// <summary>
        /// Stops or starts the Indications service
        /// </summary>
        /// <param name="actionType">The action to perform on the Indications service: start the service or stop it</param>
        /// <returns>Returns true if the given action is performed successfully, otherwise returns false</returns>
        public bool ExecuteIndicationsServiceAction(ServiceAction actionType)
        {
            return Services.ExecuteServiceAction(actionType, INDICATIONS_SERVICE_NAME);
        }
    }
}
