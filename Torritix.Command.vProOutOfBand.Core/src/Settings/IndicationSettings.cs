/*
 * Wraps the indications service's global settings for a settings screen. The constructor opens an
 * IndicationsAPIConnection and fetches one GlobalSettingsObject. Every getter reads that object,
 * and Save overwrites it and sends it back through the same connection, so the values are a
 * snapshot taken at construction. The minimum and maximum properties return fixed constants,
 * except the retention-day bounds, which come from the service. IPAddressList separately uses WMI
 * to build a cached list of the machine's usable IPv4 addresses for the listener.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Torritix.Command.vProOutOfBand.Utils;
using System.DirectoryServices;
using System.Management;
using System.Runtime.InteropServices;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Indications.API;

namespace Torritix.Command.vProOutOfBand.Core.Settings
{
    public class IndicationSettings
    {
        /// <summary>
        /// Kept for the object's lifetime so that Save writes back through the same API that
        /// supplied _globalSettings.
        /// </summary>
        private IndicationsAPIConnection _connection;
        private GlobalSettingsObject _globalSettings;

        private const int RETRY_PER_DAY_MAXIMUM = 4;
        private const int RETRY_PER_DAY_MINIMUM = 1;
        private const int RETRY_PER_DAY_DEFAULT = 1;

        private const int RETRY_DAYS_MAXIMUM = 3;
        private const int RETRY_DAYS_MINIMUM = 1;

        private const int PORT_NUMBER_MAXIMUM = 65535;
        private const int PORT_NUMBER_MINIMUM = 1;
        private const int PORT_NUMBER_DEFAULT = 65000;

        private const int PURGE_HOURS_MAXIMUM = 24;
        private const int PURGE_HOURS_MINIMUM = 8;

        private string _defaultIP = string.Empty;
        /// <summary>
        /// IPAddressList fills this on first use and then reuses it. A non-empty list is never
        /// refreshed, but an empty one is rebuilt on every access.
        /// </summary>
        private List<string> _ipAddressList = new List<string>();
        private const string IPADDRESS_PROPERTY = "IPAddress";
        /// <summary>
        /// These are the Windows address-family values passed to InetPtonW: 2 is AF_INET (IPv4) and
        /// 23 is AF_INET6 (IPv6).
        /// </summary>
        private const int IPV4_ADDRESS_FAMILY = 2;
        private const int IPV6_ADDRESS_FAMILY = 23;

        /// <summary>
        /// InetPtonW returns 1 when the string is a valid address of the given family and writes
        /// its binary form into the buffer. A uint buffer only fits an IPv4 address.
        /// </summary>
        [DllImport("Ws2_32.dll", EntryPoint = "InetPtonW", CharSet = CharSet.Unicode)]
        public static extern int inet_pton(int ipFamily, string ipAddressString, ref uint ipAddressBuffer);

        public IndicationSettings()
        {
            // A failure while connecting or reading the global settings is rethrown, so no
            // half-built instance is returned and callers must handle the exception.
            try
            {
                _connection = new IndicationsAPIConnection();
                _globalSettings = _connection.IndicationsApi.GetGlobalSettings();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public int RetryDays
        {
            get
            {
                return _globalSettings.RetryDays;
            }
        }

        public int RetryDaysMinimum 
        { 
            get
            {
                return RETRY_DAYS_MINIMUM;
            }
        }

        public int RetryDaysMaximum
        {
            get
            {
                return RETRY_DAYS_MAXIMUM;
            }
        }

        public int RetryPerDay
        {
            get
            {
                // A stored value of 0 is reported as the minimum of 1, so the screen never shows
                // zero retries per day.
                if (0 == _globalSettings.RetriesPerDay)
                {
                    return RETRY_PER_DAY_MINIMUM;
                }

                return _globalSettings.RetriesPerDay;
            }
        }

        public int RetryPerDayMinimum
        {
            get
            {
                return RETRY_PER_DAY_MINIMUM;
            }
        }

        public int RetryPerDayMaximum
        {
            get
            {
                return RETRY_PER_DAY_MAXIMUM;
            }
        }

        public int RetryInterval
        {
            get
            {
                return _globalSettings.RetryDelay;
            }
        }

        public int RetentionDays
        {
            get
            {
                return _globalSettings.RetentionDays;
            }
        }

        /// <summary>
        /// Unlike the other bounds, these two come from the service's settings rather than from
        /// local constants.
        /// </summary>
        public int RetentionDaysMinimum
        {
            get
            {
                return _globalSettings.MinRetentionDays;
            }
        }

        public int RetentionDaysMaximum
        {
            get
            {
                return _globalSettings.MaxRetentionDays;
            }
        }

        public int PurgeHours
        {
            get
            {
                return _globalSettings.PurgePeriodInHours;
            }
        }

        public int PurgeHourssMinimum
        {
            get
            {
                return PURGE_HOURS_MINIMUM;
            }
        }

        public int PurgeHoursMaximum
        {
            get
            {
                return PURGE_HOURS_MAXIMUM;
            }
        }

        public int PortNumber
        {
            get
            {
                // A port of 0 means none is configured and is shown as the default 65000. Every
                // other stored value, even one out of range, passes through unchanged.
                if (0 == _globalSettings.ListenerPort)
                {
                    return PORT_NUMBER_DEFAULT;
                }

                return _globalSettings.ListenerPort;
            }
        }

        public int PortNumberMinimum
        {
            get
            {
                return PORT_NUMBER_MINIMUM;
            }
        }

        public int PortNumberMaximum
        {
            get
            {
                return PORT_NUMBER_MAXIMUM;
            }
        }

        public string IPaddress
        {
            get
            {
                return _globalSettings.ListenerIP;
            }
        }

        public List<string> IPAddressList
        {
            get
            {
                // The list is rebuilt when it is empty as well as when it is null, so a lookup
                // that found nothing or failed is tried again on the next access.
                if (_ipAddressList == null || _ipAddressList.Count == 0)
                {
                    try
                    {
                        const string localhostIPAddress = "127.0.0.1";
                        const string automaticPrivateIPv4Address = "169.254.";

                        // Enumerates every network adapter configuration through WMI. Its
                        // IPAddress value may be null, a string array or a single value, and each
                        // of these shapes is handled below.
                        ManagementClass classInstance = new ManagementClass("Win32_NetworkAdapterConfiguration");

                        foreach (ManagementObject currentObject in classInstance.GetInstances())
                        {
                            if (currentObject[IPADDRESS_PROPERTY] != null)
                            {
                                if (currentObject[IPADDRESS_PROPERTY] is Array)
                                {
                                    string[] ipAddresses = (string[])currentObject[IPADDRESS_PROPERTY];
                                    if (ipAddresses != null)
                                    {
                                        foreach (string ip in ipAddresses)
                                        {
                                            if (IsValidIPv4Address(ip) &&
                                                ip != localhostIPAddress &&
                                                !ip.StartsWith(automaticPrivateIPv4Address) &&
                                                !_ipAddressList.Contains(ip))
                                            {
                                                _ipAddressList.Add(ip);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    string ip = currentObject[IPADDRESS_PROPERTY].ToString();
                                    if (IsValidIPv4Address(ip) &&
                                        ip != localhostIPAddress &&
                                        !ip.StartsWith(automaticPrivateIPv4Address) &&
                                        !_ipAddressList.Contains(ip))
                                    {
                                        _ipAddressList.Add(ip);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The error is logged and swallowed, so the caller gets whatever was
                        // collected before the failure, which may be an empty list.
                        Log.Write(LogLevelEnum.Error, e, "SIS-IAL01");
                    }
                }

                return _ipAddressList;
            }
        }

        private static bool IsValidIPv4Address(string ipAddress)
        {
            uint addr = 0;
            int result = inet_pton(IPV4_ADDRESS_FAMILY, ipAddress, ref addr);
            return result == 1; // if result is 1, the IP address is valid.
        }


        /// <summary>
        /// Copies all six values into the cached settings object without range checks and then
        /// persists it. RetryDelay and the retention bounds keep the values read at construction.
        /// If SaveGlobalSettings throws, the getters still report the new values because they were
        /// assigned first.
        /// </summary>
        public void Save(int retryDays, int retriesPerDay, int retentionDays, string listenerIPAddress, int listenerPortNumber, int purgeHrs)
        {
            _globalSettings.RetentionDays = retentionDays;
            _globalSettings.RetriesPerDay = retriesPerDay;
            _globalSettings.RetryDays = retryDays;
            _globalSettings.ListenerIP = listenerIPAddress;
            _globalSettings.ListenerPort = listenerPortNumber;
            _globalSettings.PurgePeriodInHours = purgeHrs;

            _connection.IndicationsApi.SaveGlobalSettings(_globalSettings);
        }
    }
}
