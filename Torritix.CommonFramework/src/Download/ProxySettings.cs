using Torritix.CommonFramework.Logging;
using System.Net;
using System.Security;

#pragma warning disable CS1591

namespace Torritix.CommonFramework.Download
{
    public class ProxySettings
    {
        /// <summary>
        /// Port 80 is left out of the proxy address, so "host" and "host:80" resolve the same way.
        /// </summary>
        private static string DefaultPort { get; } = "80";

        public bool UseCustomProxy { get; set; }

        public bool UseAuthentication { get; set; }

        public string ProxyServer { get; set; }

        public string ProxyPort { get; set; }

        public string ProxyUser { get; set; }

        public SecureString ProxyUserPassword { get; set; }

        public string ProxyUserDomain { get; set; }

        /// <summary>
        /// Gets the proxy authentication credentials
        /// </summary>
        public ICredentials ProxyUserCredentials
        {
            get
            {
                // Passing null to NetworkCredential is going to generate a new empty object each time we call it
                // DefaultCredentials property of Credential cache will maintain state
                if (string.IsNullOrEmpty(this.ProxyUser)) {
                    // With no user the shared default credentials are returned, and no password or
                    // domain is read.
                    return CredentialCache.DefaultCredentials;
                }

                // The credential holds user, password and domain whether or not ProxyServer is set.
                return string.IsNullOrEmpty(this.ProxyServer)
                    ? (ICredentials)new NetworkCredential(this.ProxyUser, this.ProxyUserPassword, this.ProxyUserDomain)
                    : new NetworkCredential(this.ProxyUser, this.ProxyUserPassword, this.ProxyUserDomain);
            }
        }

        /// <summary>
        /// Gets the custom proxy address
        /// </summary>
        public string ProxyAddress
        {
            get
            {
                if (string.IsNullOrEmpty(this.ProxyServer))
                {
                    Log.Write(LogLevelEnum.NORMAL, "PS-PA01", "ProxyServer is null or empty.");
                    // A null or empty server is returned unchanged, so callers must handle an
                    // empty result.
                    return this.ProxyServer;
                }

                if (string.IsNullOrEmpty(this.ProxyPort))
                {
                    Log.Write(LogLevelEnum.DEBUG, "PS-PA02", "ProxyPort is null or empty. Using " + this.ProxyServer + " as proxyAddress.");
                    return this.ProxyServer;
                }

                if (this.ProxyPort == DefaultPort)
                {
                    Log.Write(LogLevelEnum.DEBUG, "PS-PA03", "ProxyPort is equal to " + DefaultPort + ". Using " + this.ProxyServer + " as proxyAddress.");
                    return this.ProxyServer;
                }

                Log.Write(LogLevelEnum.DEBUG, "PS-PA04", "ProxyAddress is: " + this.ProxyServer + ":" + this.ProxyPort + ".");
                // For example, server "proxy" with port "8080" gives "proxy:8080".
                return this.ProxyServer + ":" + this.ProxyPort;
            }
        }
    }
}
