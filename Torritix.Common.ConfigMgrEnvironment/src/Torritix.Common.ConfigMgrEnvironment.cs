/*
 * Determines whether the local machine hosts the Configuration Manager primary site.
 * IsLocalPrimarySite asks WmiRepository for the machine flagged as the local site's SMS provider.
 * It passes that name to a lazily created SCCM service to get the primary site server name, then
 * compares the result with the local host name plus its DNS domain. A missing provider or a failed
 * site lookup is logged and reported as the Error code; other exceptions, including those raised
 * while building the local name, reach the caller. The factory, the service and a logging flag are
 * static state shared by every call.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Management.Instrumentation;
using Torritix.Asimov.FrameworkCore.WMI;
using Torritix.CommonFramework.Logging;
using AdminToolkit;
using ServiceContracts.Sccm;

namespace Torritix.Common.ConfigMgrEnvironment
{
    /// <summary>
    /// All public methods to detect settings on <c>Configuration Manager</c> environment.
    /// </summary>
    public static class EnvironmentConfig
    {
        #region Private static members
        private static ServiceFactory _serviceFactory = null;
        private static ISccmService _iSccmService = null;
        /// <summary>
        /// Set after the first successful site lookup, so the primary site server name is logged
        /// only once for the lifetime of this static class.
        /// </summary>
        private static bool _lineHasbeenLogged = false;
        #endregion

        /// <summary>
        /// Detects whether the machine is the <c>primary site</c>.
        /// </summary>
        public static IsLocalPrimarySiteReturnCodes IsLocalPrimarySite(out bool isLocalPrimarySite)
        {
            // Assigned first so the out parameter is defined when the method returns Error early.
            isLocalPrimarySite = false;

            string defaultSmsProviderForLocalSite;
            bool success;

            try
            {
                defaultSmsProviderForLocalSite = GetLocalSmsProviderMachineName();
            }
            catch (InstanceNotFoundException ex)
            {
                Log.Write(LogLevelEnum.WARN, "EC-ILPS01", "Failed getting local Sms Provider Machine Name. Please check that current user has permissions to wmi.");
                Log.Write(LogLevelEnum.WARN, ex, "EC-ILPS02");

                return IsLocalPrimarySiteReturnCodes.Error;
            }

            // On an Error result the helper sets success to false, so the out value is false
            // whenever the code is not Success.
            IsLocalPrimarySiteReturnCodes result = IsLocalPrimarySiteServer(new SccmServerData { ServerName = defaultSmsProviderForLocalSite }, out success);
            isLocalPrimarySite = success;

            return result;
        }

        /// <summary>
        /// Retrieves local sms provider <c>MachineName</c> from the <c>Configuration Manager</c>'s <c>Local Site</c>, <c>wmi</c> repository.
        /// </summary>
        public static string GetLocalSmsProviderMachineName()
        {
            // Throws InstanceNotFoundException when no provider is flagged as serving the local
            // site; IsLocalPrimarySite turns that into the Error code.
            return WmiRepository.GetMachineNameFromLocalSmsProvider();
        }

        private static ServiceFactory ServiceFactory
        {
            get
            {
                // Created on first access and reused by every later call.
                if (_serviceFactory == null)
                {
                    _serviceFactory = new AdminToolkit.ServiceFactory();
                }
                return _serviceFactory;
            }
        }

        private static ISccmService SccmService
        {
            get
            {
                if (_iSccmService == null)
                {
                    // Reading ServiceFactory here creates the factory first if needed, so one
                    // service instance is built and cached for all later lookups.
                    _iSccmService = ServiceFactory.CreateSccmService();
                }
                return _iSccmService;
            }
        }

        private static IsLocalPrimarySiteReturnCodes IsLocalPrimarySiteServer(SccmServerData server, out bool isLocalPrimarySiteServer)
        {
            string site;

            // The site out value is only read when the call did not return Error.
            if (SccmService.GetPrimarySite(server, out site) == SccmReturnCodes.Error)
            {
                Log.Write(LogLevelEnum.WARN, "EC-ILPSS01", "Failed getting 'is local primary site server' for server name: " + server.ServerName + ".");
                Log.Write(LogLevelEnum.WARN, "EC-ILPSS02", "Check that you have Full Administrator role assigned in Configuration Manager for the current user.");

                isLocalPrimarySiteServer = false;
                return IsLocalPrimarySiteReturnCodes.Error;
            }

            if (!_lineHasbeenLogged)
            {
                Log.Write(LogLevelEnum.WARN, "EC-ILPSS03", "Primary site server is: " + site + " for server name " + server.ServerName);
                _lineHasbeenLogged = true;
            }

            // The comparison is ordinal and ignores letter case, as host names do; any other
            // difference between the site server name and the local host name and domain yields
            // false with a Success return code.
            isLocalPrimarySiteServer = string.Equals(site, FullyQualifiedDomainName, StringComparison.OrdinalIgnoreCase);
            return IsLocalPrimarySiteReturnCodes.Success;
        }

        private static string FullyQualifiedDomainName
        {
            get
            {
                try
                {
                    // Example: host "srv01" in domain "corp.example.com" gives
                    // "srv01.corp.example.com", and a host name already ending in
                    // ".corp.example.com" is left unchanged. With an empty domain the suffix is
                    // just ".", so "srv01" becomes "srv01.".
                    string myDomain = IPGlobalProperties.GetIPGlobalProperties().DomainName;
                    string hostName = Dns.GetHostName();

                    myDomain = "." + myDomain;
                    if (!hostName.EndsWith(myDomain, StringComparison.OrdinalIgnoreCase))
                    {
                        hostName += myDomain;
                    }

                    return hostName;
                }
                catch (System.Net.NetworkInformation.NetworkInformationException ex)
                {
                    Log.Write(LogLevelEnum.WARN, "EC-FQDM01", "Error: NetworkInformationException encountered.");
                    Log.Write(LogLevelEnum.WARN, ex, "SGA-FQDM01");
                    // The rethrow keeps the original stack; nothing in IsLocalPrimarySite catches
                    // it, so it reaches its caller.
                    throw;
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    Log.Write(LogLevelEnum.WARN, "EC-FQDM02", "Error: SocketException encountered.");
                    Log.Write(LogLevelEnum.WARN, ex, "EC-FQDM02");
                    throw;
                }
            }
        }
    }


    internal class WmiRepository
    {
        public static string GetMachineNameFromLocalSmsProvider()
        {
            // IsProviderForLocalSiteNull is checked before ProviderForLocalSite is read; if
            // several instances match, the first one returned by WMI is used.
            SMS_ProviderLocation smsProvider = SMS_ProviderLocation.GetInstances().Cast<SMS_ProviderLocation>().FirstOrDefault(provider => provider.IsProviderForLocalSiteNull == false && provider.ProviderForLocalSite);

            if (smsProvider == null)
            {
                throw new InstanceNotFoundException("Could not find a local primary sms provider.");
            }
            return smsProvider.Machine;
        }
    }

    #region ENUMs
    /// <summary>
    /// Return codes for <c>IsLocalPrimarySite</c> method.
    /// </summary>
    public enum IsLocalPrimarySiteReturnCodes
    {
        /// <summary>
        /// Indicates success.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Indicates error.
        /// </summary>
        Error = 1,
        /// <summary>
        /// Shares the value 1 with Error, so callers cannot tell the two apart.
        /// </summary>
        UnknownError = Error,
    }

    /// <summary>
    /// Each member is a distinct bit (Secondary 1, Primary 2, Cas 4), so values can be combined,
    /// for example Cas | Primary = 6.
    /// </summary>
    [Flags]
    internal enum SiteType
    {
        Cas = 1 << 2,
        Primary = 1 << 1,
        Secondary = 1 << 0,
    }
    #endregion
}
