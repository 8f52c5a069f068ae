///////////////////////////////////////////////////////////////////////////////////////////////
// QuerySystemInfo.cs
//
// Class that implements querying the common systeminfo details.
///////////////////////////////////////////////////////////////////////////////////////////////


namespace Torritix.Command.vProOutOfBand.Execution.AMTUtils
{
    using System;
    using System.Collections.ObjectModel;
    using Intel.Manageability.Cim;
    using Intel.Manageability.Cim.Typed;
    using Intel.Manageability.WSManagement;
    using Utils;
    using DataTasks = Torritix.Command.vProOutOfBand.Data.Tasks;
    using Defs;
    using Torritix.Command.vProOutOfBand.Defs;
    using Torritix.Command.vProOutOfBand.Data.Tasks;
    using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
    using Torritix.CommonFramework.Logging;
    using CommonUtils = Torritix.CommonFramework.Logging;
    
    // Summary : Managed Host Information.
    public class QuerySystemInfo
    {
        /// <summary>
        /// Passed as the instance name to GetCIM_Chassis when GetChassisInfo looks up the chassis
        /// whose package type sets MachineType.
        /// </summary>
        private const string INSTANCE_MANAGED_SYSTEM = "ManagedSystem";
        /// <summary>
        /// A chassis Tag equal to this text counts as no asset tag, so GetChassisInfo leaves
        /// AssetTag as the empty string it set earlier.
        /// </summary>
        private const string ASSET_TAG_DEFAULT = "CIM_Chassis";

        // CIM_Chassis.ChassisPackageType values
        private const int CHASSIS_DESKTOP = 3;
        /// <summary>
        /// Any package type outside these codes, for example 5, reaches the default branch in
        /// GetChassisInfo and yields MachineType.Unknown.
        /// </summary>
        private const int CHASSIS_LAPTOP = 9;
        private const int CHASSIS_NOTEBOOK = 10;
        private const int CHASSIS_ALL_IN_ONE = 13;
        private const int CHASSIS_TABLET = 30;
        private const int CHASSIS_CONVERTIBLE = 31;
        private const int CHASSIS_DETACHABLE = 32;

        #region Public Functions

        // Summary : Get System Information

        public DataTasks.TaskResults GetSystemInfo(Connection connection, SystemInfo systemInfo)
        {
            CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GSI01", "Querying SystemInfo with connection: " + connection);
            // The result starts as Success and can only be downgraded: a null client gives
            // ERROR_NOT_READY and a failed query gives VPRO_TO_CLOUD_UNAVAILABLE. The caller's
            // systemInfo is written in place, so after a failure it may hold partial data.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);
            // GetWsManClient already probes the endpoint up to three times, so a non-null client
            // here has answered at least one enumeration.
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (!querySystemInfo(wsmanClient, systemInfo, connection))
                {
                    taskResults.ResultCode = TaskResultCode.VPRO_TO_CLOUD_UNAVAILABLE;
                    taskResults.ResultDescription = Torritix.Command.vProOutOfBand.Execution.Properties.ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ERROR_NOT_READY;
                taskResults.ResultDescription = Torritix.Command.vProOutOfBand.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }
            CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GSI02", "Exiting QuerySystemInfo with taskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Fills systemInfo step by step and returns true only if the host/domain, BIOS and chassis
        /// lookups all succeed. The firmware version is fetched first and does not count toward the
        /// result.
        /// </summary>
        internal static bool querySystemInfo(IWSManClient wsmanClient, SystemInfo systemInfo, Connection connection)
        {
            bool result = false;

            // GetFwVersion returns an empty string when no matching entries are found and has no
            // success flag, so it does not affect the returned value.
            systemInfo.FirmwareVersion = GetFwVersion(wsmanClient);
            CommonUtils.Log.Write(LogLevelEnum.Info, "FirmwareVersion: ", systemInfo.FirmwareVersion);

            // The && operator short-circuits: if the host/domain lookup fails, BIOS and chassis
            // are not queried, and those systemInfo fields keep whatever values they held before
            // the call.
            if (GetHostAndDomainName(wsmanClient, systemInfo) &&
            GetBIOSVersion(wsmanClient, systemInfo) &&
            GetChassisInfo(wsmanClient, systemInfo, connection))
            {
                result = true;
            }
            return result;

        }

        /// <summary>
        /// Returns false when reading AMT_GeneralSettings throws, and any exception type is caught.
        /// </summary>
        private static bool GetHostAndDomainName(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            bool result = true;
            try
            {
                //retrieving host name
                AMT_GeneralSettings generalSettings = new AMT_GeneralSettings(wsmanClient);
                generalSettings.Get();
                CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GHD01", "Accessing AMT_GeneralSettings for host: " + wsmanClient.Connection.Host);
                //retrieve and update domain name and host name if exists
                if (generalSettings.DomainNameExist)
                {
                    // Each name is copied only when the firmware reports it present; an absent
                    // name leaves the existing systemInfo value untouched rather than clearing it.
                    systemInfo.DomainName = generalSettings.DomainName;
                }
                if (generalSettings.HostNameExist)
                {
                    systemInfo.HostName = generalSettings.HostName;
                }
            }
            catch
            {
                result = false;
                CommonUtils.Log.Write(LogLevelEnum.Info, "Error accessing AMT_GeneralSettings for host: ",
                                    wsmanClient.Connection.Host);
            }
            return result;
        }
        /// <summary>
        /// Follows the same pattern as GetHostAndDomainName: an exception while reading
        /// CIM_BIOSElement becomes false, and BiosVersion keeps its previous value.
        /// </summary>
        private static bool GetBIOSVersion(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            bool result = true;
            try
            {
                CIM_BIOSElement biosElement = new CIM_BIOSElement(wsmanClient);
                biosElement.Get();
                systemInfo.BiosVersion = biosElement.Version;
                CommonUtils.Log.Write(LogLevelEnum.Debug, "Accessing CIM_BIOSElement for host: {0}",
                                        wsmanClient.Connection.Host);
            }
            catch
            {
                result = false;
                CommonUtils.Log.Write(LogLevelEnum.Info, "Error accessing CIM_BIOSElement for host: ", wsmanClient.Connection.Host);
            }
            return result;
        }


        /// <summary>
        /// Uses two chassis lookups. The first enumerated CIM_Chassis supplies the package type for
        /// MachineType, and the chassis linked to the managed host through
        /// CIM_ComputerSystemPackage supplies the model, serial and asset tag. Returns false if the
        /// first chassis, the managed host or the linked chassis is missing.
        /// </summary>
        private static bool GetChassisInfo(IWSManClient wsmanClient, SystemInfo systemInfo, Connection connection)
        {
            // MachineType, MachineModel, AssetTag and OsVersion are reset before any lookup, so a
            // failed or partial run cannot leave stale values in them. ServiceTag is not reset and
            // keeps its prior value when no serial number is reported.
            systemInfo.MachineType = MachineType.Unknown;
            systemInfo.MachineModel = String.Empty;
            systemInfo.AssetTag = String.Empty;
            systemInfo.OsVersion = String.Empty;
            CIM_Chassis cim_chassis = GetCIM_Chassis(wsmanClient, INSTANCE_MANAGED_SYSTEM);
            if (cim_chassis != null)
            {
                // If the chassis reports no package type, MachineType stays Unknown from the reset
                // and the method carries on to the association lookup.
                if (cim_chassis.ChassisPackageTypeExist)
                {
                    // Example: ChassisPackageType 10 sets Notebook, 31 sets Convertible, and 4
                    // falls to the default branch and sets Unknown.
                    switch (cim_chassis.ChassisPackageType)
                    {
                        case CHASSIS_DESKTOP:
                            systemInfo.MachineType = MachineType.Desktop;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI02", "MachineType Desktop");
                            break;

                        case CHASSIS_LAPTOP:
                            systemInfo.MachineType = MachineType.Laptop;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI08", "MachineType Laptop");
                            break;

                        case CHASSIS_NOTEBOOK:
                            systemInfo.MachineType = MachineType.Notebook;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI01", "MachineType Notebook");
                            break;

                        case CHASSIS_ALL_IN_ONE:
                            systemInfo.MachineType = MachineType.AllinOne;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI04", "MachineType AllinOne");
                            break;

                        case CHASSIS_TABLET:
                            systemInfo.MachineType = MachineType.Tablet;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI05", "MachineType Tablet");
                            break;

                        case CHASSIS_CONVERTIBLE:
                            systemInfo.MachineType = MachineType.Convertible;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI06", "MachineType Convertible");
                            break;

                        case CHASSIS_DETACHABLE:
                            systemInfo.MachineType = MachineType.Detachable;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI07", "MachineType Detachable");
                            break;

                        default:
                            systemInfo.MachineType = MachineType.Unknown;
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI03", "MachineType Unknown");
                            break;
                    }
                }
            }

            // This should handle CIM_Chassis errors
            else
            {
                CommonUtils.Log.Write(LogLevelEnum.Info, "QSIN-GCI03", "Unable to access CIM_ComputerSystem 'ManagedSystem' instance");
                // Returning here skips the association lookup, so the model, asset tag and OS
                // version stay empty.
                return false;
            }


            // The managed host reference is the starting point for the association walk; without
            // it nothing further is read.
            CimReference managedHost = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (managedHost != null)
            {
                // Follows CIM_ComputerSystemPackage from the host to its CIM_Chassis and casts the
                // result, reading the chassis linked to the host rather than the first enumerated
                // one.
                CIM_Chassis chassis = (CIM_Chassis)AssociationTraversalTypedUtils.GetAssociated(wsmanClient, managedHost,
                                            typeof(CIM_Chassis), typeof(CIM_ComputerSystemPackage));
                if (chassis != null)
                {
                    if (chassis.ModelExist)
                    {
                        // The model and serial number are trimmed of surrounding whitespace before
                        // they are stored.
                        systemInfo.MachineModel = chassis.Model.Trim();
                    }
                    if (chassis.SerialNumberExist)
                    {
                        systemInfo.ServiceTag = (chassis.SerialNumber.Trim());
                    }
                    // Example: a Tag of "CIM_Chassis" leaves AssetTag empty, while " A123 " is
                    // stored as "A123".
                    if (chassis.Tag != ASSET_TAG_DEFAULT)
                    {
                        systemInfo.AssetTag = (chassis.Tag.Trim());
                    }

                    // The OS version comes from WMI on the host operating system, not from the AMT
                    // firmware. A failure there yields an empty string and does not make this
                    // method return false.
                    systemInfo.OsVersion = getOperatingSystemInfo(connection);
                }
                else
                {
                    CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI04", "Unable to access CIM_Chassis for host: " + wsmanClient.Connection.Host);
                    // MachineType may already be set from the package type at this point, even
                    // though the method reports failure.
                    return false;
                }
            }
            else
            {
                CommonUtils.Log.Write(LogLevelEnum.Debug, "QSIN-GCI05", "Unable to access managed host for: " + wsmanClient.Connection.Host);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds a WS-Management client from the connection's address, credentials, TLS and
        /// Kerberos settings, then proves it works by enumerating CIM_PhysicalMemory, up to three
        /// times. Returns null if construction throws or all three attempts throw WSManException;
        /// other exception types from the probe are not caught here.
        /// </summary>
        private static IWSManClient GetWsManClient(Connection connection)
        {
            CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GWMC01", "{0} :: Init connection: {1}", DateTime.Now, connection);
            IWSManClient client = null;
            try
            {
                client = new Intel.Manageability.WSManagement.DotNetWSManClient(connection.NetworkAddress, connection.Username,
            connection.Password, connection.Tls, connection.Kerberos);
            }
            catch (Exception e)
            {
                CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC02", "Exception thrown while attempting to instantiate DotNetWSManClient");
                CommonUtils.Log.Write(LogLevelEnum.Debug, e, "QSI-GWMC02");
            }

            // A null client means construction threw. Returning it passes null on, which
            // GetSystemInfo reports as ERROR_NOT_READY.
            if(client != null){
                try
                {
                    CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC03", "1.Try to communicate with client");
                    // The enumeration result is discarded; only whether the call throws matters.
                    CIM_PhysicalMemory.Enumerate(client);
                    return client;
                }
                catch (WSManException e)
                {
                    CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC04", "Unable to communicate with client");
                    CommonUtils.Log.Write(LogLevelEnum.Info, e.Message, "QSI-GWMC04");
                    try
                    {
                        // The retry runs immediately, with no delay between attempts.
                        CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC05", "2.Retry to communicate with client");
                        CIM_PhysicalMemory.Enumerate(client);
                        return client;
                    }
                    catch (WSManException e1)
                    {
                        CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC06", "Unable to communicate with client");
                        CommonUtils.Log.Write(LogLevelEnum.Info, e1.Message, "QSI-GWMC06");
                        try
                        {
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC07", "3.Retry to communicate with client");
                            CIM_PhysicalMemory.Enumerate(client);
                            return client;
                        }
                        catch (WSManException e2)
                        {
                            CommonUtils.Log.Write(LogLevelEnum.Debug, "QSI-GWMC08", "Unable to communicate with client");
                            CommonUtils.Log.Write(LogLevelEnum.Info, e2.Message, "QSI-GWMC08");
                            // After the third failure the client is dropped and null is returned,
                            // so the caller treats the target as not ready.
                            return null;
                        }
                    }
                }
            }else{
                return client;
            }

}

        /// <summary>
        /// Builds the firmware version from the CIM_SoftwareIdentity entries installed on the
        /// managed host: the "AMT FW Core Version" string, then "." plus each "Build Number"
        /// string. Example: core "11.8.50" and build "3425" give "11.8.50.3425".
        /// </summary>
        private static string GetFwVersion(IWSManClient wsmanClient)
        {
            string vPro_fwVersion = "";
            Collection<CimBase> cimSWId = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient), typeof(CIM_SoftwareIdentity), typeof(CIM_InstalledSoftwareIdentity), null);

            if (cimSWId != null)
            {
                CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GFV01", "Using cim sw id to setup identity");
                foreach (CIM_SoftwareIdentity cim in cimSWId)
                {
                    // If several entries match, the last one wins.
                    if (cim.InstanceIDExist && cim.InstanceID == "AMT FW Core Version" && cim.VersionStringExist)
                    {
                        vPro_fwVersion = cim.VersionString;
                    }
                }
                //Appending the firmware build number
                foreach (CIM_SoftwareIdentity cim in cimSWId)
                {
                    if (cim.InstanceIDExist && cim.InstanceID == "Build Number" && cim.VersionStringExist)
                    {
                        vPro_fwVersion = vPro_fwVersion + "." + cim.VersionString;
                    }
                }
            }
            else
            {
                // A null collection leaves the version as the empty string.
                CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GFV02", "cim sw id was null");
            }

            return vPro_fwVersion;
        }
        /// <summary>
        /// Looks up a CIM_ComputerSystem whose Name key equals instanceName and returns the first
        /// match, or null when nothing matches or the enumeration throws WSManException.
        /// </summary>
        public static CIM_ComputerSystem GetCIMComputerSystem(IWSManClient wsmanClient, string instanceName)
        {
            CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GCCS01",
                wsmanClient.ToString() + " " + instanceName);
            CIM_ComputerSystem result = null;
            CIM_ComputerSystem.CimKeys cimKeys1 = new CIM_ComputerSystem.CimKeys();
            cimKeys1.Name = instanceName;
            //Check to see if the Managed System is there
            try
            {
                System.Collections.ObjectModel.Collection<CIM_ComputerSystem> enumerate =
                    CIM_ComputerSystem.Enumerate(wsmanClient, cimKeys1);
                if (enumerate.Count > 0)
                {
                    result = enumerate[0];
                }

            }
            catch (WSManException e)
            {
                CommonUtils.Log.Write(LogLevelEnum.Debug, e, "QSI-GCCS02");
                return null;
            }
            return result;
        }

        /// <summary>
        /// Enumerates CIM_Chassis instances with an empty key set and returns the first one, or
        /// null when there are none or a WSManException occurs. GetChassisInfo treats null as
        /// failure.
        /// </summary>
        public static CIM_Chassis GetCIM_Chassis(IWSManClient wsmanClient, string instanceName)
        {
            CommonUtils.Log.Write(LogLevelEnum.Info, "QSI-GCCS01",
                wsmanClient.ToString() + " " + instanceName);
            CIM_Chassis result = null;
            CIM_Chassis.CimKeys cimKeys1 = new CIM_Chassis.CimKeys();

            //Check to see if the chassis is there
            try
            {
                System.Collections.ObjectModel.Collection<CIM_Chassis> enumerate =
                    CIM_Chassis.Enumerate(wsmanClient, cimKeys1);
                // Only the first enumerated instance is used; if there are several chassis, the
                // rest are ignored.
                if (enumerate.Count > 0)
                {
                    result = enumerate[0];
                }

            }
            catch (WSManException e)
            {
                CommonUtils.Log.Write(LogLevelEnum.Debug, e, "QSI-GCCS02_Chassis");
                return null;
            }
            return result;
        }
        /// <summary>
        /// Queries CIM_OperatingSystem over WMI on the host at the connection's network address,
        /// using the connection's Windows credentials rather than the AMT ones.
        /// </summary>
        private static string getOperatingSystemInfo(Connection connection)
        {
            string osInfo = String.Empty;
            string host = connection.NetworkAddress;
            System.Management.ConnectionOptions clientConnectionOptions = new System.Management.ConnectionOptions();
            System.Management.ObjectQuery objectQuery = null;
            try
            {
                clientConnectionOptions.EnablePrivileges = true;
                clientConnectionOptions.Username = connection.WinUsername;
                clientConnectionOptions.SecurePassword = connection.SecureWinPassword;

                // Builds a scope path of the form \\host\ROOT\CIMV2. Connect throws if the host
                // cannot be reached or the credentials are rejected, and the catch turns that into
                // an empty result.
                System.Management.ManagementScope manScope = new System.Management.ManagementScope("\\\\" + host + "\\ROOT\\CIMV2", clientConnectionOptions);
                manScope.Connect();

                objectQuery = new System.Management.ObjectQuery("SELECT * FROM CIM_OperatingSystem");
                System.Management.ManagementObjectSearcher objectMgmtSearcher = new System.Management.ManagementObjectSearcher(manScope, objectQuery);
                string osNameTemp = String.Empty;
                foreach (System.Management.ManagementObject manObject in objectMgmtSearcher.Get())
                {
                    // Keeps the text before the first '|' of each Name, so "OS Name|X|Y" becomes
                    // "OS Name". When several objects are returned, their names are joined with no
                    // separator.
                    osNameTemp = osNameTemp + manObject["Name"].ToString().Split('|')[0].ToString();
                }
                osInfo = osNameTemp;
                return osInfo;
            }
            catch (Exception e)
            {
                CommonUtils.Log.Write(LogLevelEnum.Info, "EXECUT-GOSI01", "Failed to retreive OS information: " + e.Message);
                CommonUtils.Log.Write(LogLevelEnum.Info, "EXECUT-GOSI02", "Please ensure:: 1.Client must be added to the domain, not to workgroup" +
                                               " 2.Provide valid domain credentials while setting up the account." +
                                               " 3.WinRM is configured" +
                                               " 4.Firewall exception is added");
                // Any failure, including a null Name, yields an empty string, so a missing OS
                // version never fails the chassis lookup.
                osInfo = String.Empty;
            }
            return osInfo;
        }

        // End of Public Functions
        #endregion
    }
    // End of Class - QuerySystemInfo
    ///////////////////////////////////////////////////////////////////////////////////////////////
    // End of File - QuerySystemInfo.cs
    ///////////////////////////////////////////////////////////////////////////////////////////////
}
