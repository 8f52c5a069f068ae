using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>
    /// Handles connection to SCCM server
    /// </summary>
    public class Connection
    {
        WqlConnectionManager _connection = null!;
        string _serverName = string.Empty;

        public string ServerName
        {
            get
            {
                // The server name is resolved once and cached; an empty result is not cached, so
                // the next read asks the integration kit again.
                if (string.IsNullOrEmpty(_serverName))
                {
                    _serverName = IntegrationKitUtilities.GetConnectionServer();
                }
                return _serverName;
            }
        }

        /// <summary>
        /// On First call, connects to SCCM server
        /// Otherwise returns the established connection
        /// </summary>
        public WqlConnectionManager ConnectionManager
        {
            get
            {
                // The first read opens the connection and later reads reuse it. The same
                // Connection instance therefore shares one provider session across all its
                // callers.
                return _connection ??= IntegrationKitUtilities.Connect(ServerName, null, null)!;
            }
        }
    }
}
