using Torritix.Command.vProOutOfBand.Defs;
using System;
using System.Linq;
using System.Net;
using System.Security;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.KaceUtils
{
    /// <summary>
    /// Callback to notify clients that a system was retrieved from the KACE server
    /// </summary>
    /// <param name="system">Instance describing the retrieved system</param>
    public delegate void KaceSystemRetrievedCallback(DiscoveredSystem system);

    /// <summary>
    /// Callback to notify the caller that the operation in progress has completed a particular task
    /// </summary>
    /// <param name="isComplete">Indicates if the retrieval was completed</param>
    public delegate void KaceRetrievalCompleteCallback(bool isComplete);

    /// <summary>
    /// Callback to notify clients that a fatal error occurred
    /// </summary>
    /// <param name="exception">Exception describing the fatal error</param>
    public delegate void KaceFatalErrorCallback(System.Exception exception);

    /// <summary>
    /// KACE connection utilities
    /// </summary>
    public class KaceConnect
    {
        #region CONSTANTS
        /// <summary>
        /// Constant string used to store the name of the data element which contains the KaceUtil error code 
        /// in the Exception.Data property
        /// </summary>
        private const string EXCEPTION_DATA_KACE_ERROR_CODE = "KaceUtils Error Code";

        #endregion //CONSTANTS

        #region INSTANCE DATA
        /// <summary>
        /// Encapsulates all operations required to communicate with the KACE server
        /// </summary>
        private KaceRestApi _restApi;

        #endregion //INSTANCE DATA

        #region PROPERTIES

        /// <summary>
        /// Provides access to the REST API interface
        /// </summary>
        private KaceRestApi RestApi
        {
            get
            {
                if (_restApi == null)
                {
                    _restApi = new KaceRestApi(Server, UserName, SecurePassword, UseProxy);
                }
                return _restApi;
            }
        }

        /// <summary>
        /// Gets or sets the address of the KACE server
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Gets or sets the user name to use to authorize access to the KACE server
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password to use to authorize access to the KACE server
        /// </summary>
        public SecureString SecurePassword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a proxy should be used when communicating with the KACE server
        /// </summary>
        public bool UseProxy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether DNS lookup should be used to retrieve the host name
        /// from the retrieved IP address
        /// </summary>
        public bool UseDns { get; set; }

        /// <summary>
        /// Code for last error encountered 
        /// </summary>
        public KaceErrorCodes Error
        {
            get {return RestApi.Error; }
        }

        #endregion //PROPERTIES

        #region METHODS

        /// <summary>
        /// Retrieves the host name for the given IP address (if possible)
        /// </summary>
        /// <param name="ipAddress">IP address to use to lookup host name</param>
        /// <param name="machineName">Default machine name to use if lookup fails</param>
        /// <param name="machineDomain">Machine domain to use if lookup succeeds</param>
        /// <returns>The full machine name if available, or value from the machineName otherwise</returns>
        private string GetHostNameFromDnsOrDefault(string ipAddress, string machineName, string machineDomain)
        {
            IPHostEntry hostEntry = null;
            try
            {
                if (UseDns && !string.IsNullOrWhiteSpace(ipAddress))
                {
                    hostEntry = Dns.GetHostEntry(ipAddress);
                }
            }
            catch (System.Exception exception)
            {
                Log.Write(LogLevelEnum.Warning, "KAL-KC01", "Error getting DNS host entry: {0}", ipAddress);
                Log.Write(LogLevelEnum.Warning, exception, "KAL-KC01");
            }
            string machineFullName = string.Empty;
            if ((hostEntry != null) && !string.IsNullOrWhiteSpace(hostEntry.HostName))
            {
                machineFullName = hostEntry.HostName;
            }
            else
            {
                machineFullName = string.Join(".", machineName, machineDomain);
            }
            return machineFullName;
        }

        /// <summary>
        /// Determines if the IP address is valid or not
        /// </summary>
        /// <param name="ipAddress">IP address to validate</param>
        /// <returns>True if valid, false otherwise</returns>
        private bool IsValidIPAddress(string ipAddress)
        {
            IPAddress parsedIpAddress = null;
            bool isValid = IPAddress.TryParse(ipAddress, out parsedIpAddress);
            return isValid;
        }

        /// <summary>
        /// Converts an IP address string to a 32 bit integer
        /// </summary>
        /// <param name="ipAddress">IP address to convert</param>
        /// <returns>32 bit representation of the given IP address</returns>
        private uint GetAddressAsUInt32(string ipAddress)
        {
            string[] segments = ipAddress.Split(new char[] {'.'});
            if ((segments.Count() > 4) || ipAddress.Contains(":"))
            {
                return 0U;
            }
            uint result = 0U;
            foreach(var segment in segments)
            {
                result = (result << 8) | byte.Parse(segment);
            }
            return result;
        }

        /// <summary>
        /// Retrieves machine inventory information from KACE server
        /// </summary>
        /// <param name="systemRetrievedCallback">Callback to notify that a system was retrieved</param>
        /// <param name="retrievalCompletedCallback">Callback for when retrieval is completed</param>
        /// <param name="fatalErrorCallback">Callback for when a fatal error ocurrs</param>
        /// <param name="filterByIp">Indicates if a filter by ip range should apply</param>
        /// <param name="ipAddressStart">Starting ip address</param>
        /// <param name="ipAddressEnd">Ending ip address</param>
        public void GetSystems(KaceSystemRetrievedCallback systemRetrievedCallback, KaceRetrievalCompleteCallback retrievalCompletedCallback, KaceFatalErrorCallback fatalErrorCallback, bool filterByIp = false, string ipAddressStart = "", string ipAddressEnd = "")
        {
            if (systemRetrievedCallback == null)
            {
                if (retrievalCompletedCallback != null)
                {
                    retrievalCompletedCallback(true);
                }
                return;
            }

            try
            {
                uint start = 0U;
                uint end = 0U;
                if (filterByIp)
                {
                    if (!IsValidIPAddress(ipAddressStart) || !IsValidIPAddress(ipAddressEnd))
                    {
                        throw new ArgumentException(string.Format("The IP address range ({0} - {1}) is not valid", ipAddressStart, ipAddressEnd));
                    }
                    //Convert IP addresses to 32 bit integers for easier comparison
                    start = GetAddressAsUInt32(ipAddressStart);
                    end = GetAddressAsUInt32(ipAddressEnd);
                }
                KaceInventory inventory = RestApi.GetInventory();
                if ((inventory == null) || (inventory.Count <= 0))
                {
                    if ((Error != KaceErrorCodes.None) && (fatalErrorCallback != null))
                    {
                        System.Exception exception = new System.Exception("An error occurred while retreiving KACE systems");
                        exception.Data.Add(EXCEPTION_DATA_KACE_ERROR_CODE, Error.ToString());
                        fatalErrorCallback(exception);
                    }
                    return;
                }
                foreach (var machine in inventory.Machines)
                {
                    if (!IsValidIPAddress(machine.Ip))
                    {
                        Log.Write(LogLevelEnum.Warning, "KAL-GS01", "The IP address ({0}) for {1}.{2} is not valid", machine.Ip, machine.Name, machine.Cs_domain);
                        Log.Write(LogLevelEnum.Warning, "KAL-GS01", "Ignoring {0}.{1}", machine.Name, machine.Cs_domain);
                        continue;
                    }
                    uint address = GetAddressAsUInt32(machine.Ip);
                    if (filterByIp)
                    {
                        if ((address < start) || (address > end))
                        {
                            Log.Write(LogLevelEnum.Warning, "KAL-GS02", "The IP address ({0}) for {1}.{2} is out of the range {3} - {4}", machine.Ip, machine.Name, machine.Cs_domain, ipAddressStart, ipAddressEnd);
                            Log.Write(LogLevelEnum.Warning, "KAL-GS02", "Ignoring {0}.{1}", machine.Name, machine.Cs_domain);
                            continue;
                        }
                    }
                    string emFirmwareVersion = string.Empty;
                    if ((machine.Machine_Intel_Amt != null) && (machine.Machine_Intel_Amt.Count() > 0))
                    {
                        emFirmwareVersion = machine.Machine_Intel_Amt.First().FW_VERSION;
                    }
                    DiscoveredSystem system = new DiscoveredSystem(GetHostNameFromDnsOrDefault(machine.Ip, machine.Name, machine.Cs_domain), emFirmwareVersion, machine.Ip, "", "", "", "", "");
                    systemRetrievedCallback(system);
                }
            }
            catch (System.Exception exception)
            {
                Log.Write(LogLevelEnum.Error, exception, "KAL-GS03");
                exception.Data.Add(EXCEPTION_DATA_KACE_ERROR_CODE, Error.ToString());
                if (fatalErrorCallback != null)
                {
                    fatalErrorCallback(exception);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                if (retrievalCompletedCallback != null)
                {
                    retrievalCompletedCallback(true);
                }
            }
        }
        #endregion //METHODS
    }
}
