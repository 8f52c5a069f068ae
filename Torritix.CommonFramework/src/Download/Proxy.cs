using Torritix.CommonFramework.Logging;
using System;
using System.Configuration;
using System.Net;
using System.Runtime.InteropServices;

namespace Torritix.CommonFramework.Download
{
    /// <summary>
    /// Provides access to download proxy settings for the platform
    /// </summary>
    [ComVisible(false)]
    public class Proxy
    {
        private static IWebProxy _webProxy;

        /// <summary>
        /// Gets or sets the Proxy to use for HTTP requests
        /// </summary>
        /// <exception cref="Exception">Throws an exception when the proxy is invalid</exception>
        public static IWebProxy WebProxy
        {
            get
            {
                // Once a proxy is cached it is returned without further checks, and any
                // credentials set on it stay in place.
                if (_webProxy != null)
                {
                    return _webProxy;
                }

                try
                {
                    // DefaultWebProxy reads the proxy from the application configuration, which is
                    // why a ConfigurationException is caught here.
                    _webProxy = WebRequest.DefaultWebProxy;
                    if (_webProxy != null)
                    {
                        // The user's default credentials are attached only to the system proxy,
                        // never to one set through the setter.
                        _webProxy.Credentials = CredentialCache.DefaultCredentials;
                    }

                    return _webProxy;
                }
                catch (ConfigurationException e)
                {
                    // The failure is logged before it is wrapped, so the cause is kept in the log
                    // as well as in the inner exception.
                    Log.Write(LogLevelEnum.NORMAL, "P-WP01", "WebProxy failed : ", e.Message);

                    // we should never come here but as a protection against an malformed config
                    throw new Exception("You don’t have sufficient privileges to access internet either directly or through a proxy server.", e);
                }
            }

            set { _webProxy = value; }
        }

        /// <summary>
        /// Sets the proxy credentials to be used for authentication based on ICredetnials
        /// </summary>
        public static ICredentials ProxyUserCredentials
        {
            set
            {
                // Credentials are dropped when no proxy has been set or read yet, and null never
                // clears existing credentials.
                if (value != null && _webProxy != null)
                {
                    _webProxy.Credentials = value;
                }
            }
        }

        /// <summary>
        /// Sets up Proxy and associated credentials. Default usages assumes that Credential Cache is associated
        /// with the application and no additional configuration is needed.
        /// </summary>
        /// <param name="proxy">Proxy overriding the system's proxy settings</param>
        /// <param name="proxyCredentials">Credentials to authenticate to proxy</param>
        public static void Setup(WebProxy proxy = null, ICredentials proxyCredentials = null)
        {
            // A null proxy clears the cache, so the next read of WebProxy loads the system default
            // again.
            if (proxy == null)
            {
                _webProxy = null;
            }
            else
            {
                WebProxy = proxy;
            }

            // Null credentials leave the proxy's current credentials in place.
            ProxyUserCredentials = proxyCredentials;
        }
    }
}
