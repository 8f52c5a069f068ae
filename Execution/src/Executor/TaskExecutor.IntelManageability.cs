using System;
using System.Collections.Generic;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    /// <summary>
    /// Executes all tasks
    /// </summary>
    internal partial class TaskExecutor : ITaskExecutor
    {
        //***********************Retrieval Functions *************************

        /// <summary>
        /// Gets the information about each NIC
        /// </summary>
        /// <param name="wsmanClient"> WSMAN client </param>
        /// <param name="colNetworkDeviceInfo"> collection of the information on the network devices</param>
        /// <param name="taskResults"> Result of the WSMAN transaction </param>
        private static void GetNetworkDeviceInfo(IWSManClient wsmanClient, ICollection<NetworkDeviceInfo> colNetworkDeviceInfo, TaskResults taskResults)
        {
            string sItem;
            // Finding the Intel AMT computer system is the first step. If it is null, the caller
            // reports a lost connection rather than a manageability error.
            CimReference cimAMT = AMTUtils.AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out sItem);
            if (null != cimAMT)
            {
                System.Collections.ObjectModel.Collection<CimBase> enumPort = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, cimAMT, typeof(CIM_EthernetPort), typeof(CIM_SystemDevice));

                if (null != enumPort && 0 < enumPort.Count)
                {
                    //Iterate through each of the ports and collect the nic relevant information
                    foreach (CIM_EthernetPort port in enumPort)
                    {
                        // Only the first AMT_EthernetPortSettings linked to each port is read. A
                        // port with no settings instance is logged and skipped, so it is never
                        // reported.
                        System.Collections.ObjectModel.Collection<CimBase> enumPortSettings = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, port.Reference, typeof(AMT_EthernetPortSettings), typeof(CIM_ElementSettingData));

                        if (null != enumPortSettings && 0 < enumPortSettings.Count)
                        {
                            AMT_EthernetPortSettings portSettings = (AMT_EthernetPortSettings)enumPortSettings[0];

                            //The valid NIC field have been found, copy the values into the NetworkDeviceInfo class
                            NetworkDeviceInfo networkInfo = new NetworkDeviceInfo();
                            networkInfo.DeviceID = port.DeviceID;

                            //If unable to determine linktechnology, do not report
                            if (port.LinkTechnologyExist)
                            {
                                networkInfo.LinkTechnology = (int)port.LinkTechnology;
                            }

                            // If the supportedMaximumBandwidth value doesn't exist then, report it as 0.
                            if (port.MaxSpeedExist)
                            {
                                // MaxSpeed is in bits per second and is reported in Mbit/s. For
                                // example, 1000000000 becomes 1000. Integer division drops any
                                // remainder below one Mbit/s.
                                networkInfo.MaxSpeed = (int)(port.MaxSpeed / 1000000ul);
                            }

                            if (portSettings.MACAddressExist)
                            {
                                // The MAC and IP addresses are trimmed, and an absent value
                                // becomes an empty string, so consumers never see null for these
                                // fields.
                                networkInfo.MacAddress = portSettings.MACAddress.Trim();
                            }
                            else
                            {
                                networkInfo.MacAddress = string.Empty;
                            }
                            if (portSettings.IPAddressExist)
                            {
                                networkInfo.IpAddress = portSettings.IPAddress.Trim();
                            }
                            else
                            {
                                //return an empty string by default
                                networkInfo.IpAddress = string.Empty;
                            }
                            colNetworkDeviceInfo.Add(networkInfo);
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Info, "EXECUT-GND1", "Unable to access AMT_EthernetPortSettings for port ID: " + port.DeviceID);
                        }
                    }

                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "EXECUT-GND2", "Unable to access CIM_EthernetPort for host: " + wsmanClient.Connection.Host);
                }
                //if no adapters were found then the computer is not manageble, set results accordingly
                if (0 == colNetworkDeviceInfo.Count)
                {
                    taskResults.ResultCode = TaskResultCode.ERROR_MANAGEABILITY_ACCESS;
                    taskResults.ResultDescription = ResultDescription.Default.NO_NETWORK_INFO;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CONNECTION_FAILED;
                taskResults.ResultDescription = ResultDescription.Default.LOST_CONNECTION;
            }
        }

        /// <summary>
        /// Get information related to the processor
        /// </summary>
        /// <param name="wsmanClient"> WSMAN client </param>
        /// <param name="colProcessorInfo"> collection of the information about the processors </param>
        private static bool GetProcessorInfo(IWSManClient wsmanClient, ICollection<ProcessorInfo> colProcessorInfo)
        {
            bool infoFound = false;
            // This discovers the managed host, not the AMT system used for the NIC query, because
            // processors are associated with the host computer system.
            CimReference cimAMT = AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            System.Collections.ObjectModel.Collection<CimBase> enumProcessor = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, cimAMT, typeof(CIM_Processor), typeof(CIM_SystemDevice));
            if (null != enumProcessor && 0 < enumProcessor.Count)
            {
                //Iterate through the processor instances and create the processorInfo instances
                foreach (CIM_Processor cimProc in enumProcessor)
                {
                    ProcessorInfo procInfo = new ProcessorInfo();
                    //Attempt to obtain actual processor speed
                    if (cimProc.CurrentClockSpeedExist)
                    {
                        // CurrentClockSpeed is preferred and MaxClockSpeed is the fallback. If
                        // neither exists, ProcessorSpeed keeps the default of a new ProcessorInfo.
                        procInfo.ProcessorSpeed = (int)cimProc.CurrentClockSpeed;
                    }
                    else if (cimProc.MaxClockSpeedExist)
                    {
                        //Fall back on maximum speed if the current clockspeed is unavailable
                        procInfo.ProcessorSpeed = (int)cimProc.MaxClockSpeed;
                    }
                    // Only families known to ProcessorTypeDictionary are reported as they are. Any
                    // absent or unknown family is reported as type 2.
                    if (cimProc.FamilyExist == true && ProcessorInfo.ProcessorTypeDictionary.ContainsKey((int)cimProc.Family))
                    {
                        procInfo.ProcessorType = (int)cimProc.Family;
                    }
                    else
                    {
                        procInfo.ProcessorType = 2;
                    }

                    // This lookup uses the raw Family and not ProcessorType. When Family is
                    // missing or not in the dictionary, it throws. The catch keeps that a logged
                    // event so the processor is still added.
                    try
                    {
                        Log.Write(LogLevelEnum.Debug, "EXECUT-GPI2", "Processor information found: " +
                                   "processor integer value : " + procInfo.ProcessorType.ToString() +
                                   "processor family name : " + ProcessorInfo.ProcessorTypeDictionary[(int)cimProc.Family].ToString());
                    }
                    catch (Exception e)
                    {
                        Log.Write(LogLevelEnum.Info, e, "EXECUT-GPI3");
                    }
                    colProcessorInfo.Add(procInfo);
                    // This becomes true once any processor has been added, whatever its speed or
                    // family data.
                    infoFound = true;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-GPI1", "Unable to access CIM_Processor for host: " + wsmanClient.Connection.Host);
            }
            return infoFound;
        }


        //*********************Function for Intel Manageability Report***********************


        /// <summary>
        /// Queries Intel Manageability for management type, redirection settings (e.g. SOL, IDE-R), 
        /// and power package.
        /// </summary>
        /// <param name="connection">Connection object specifying the target computer and optional connection parameters.</param>
        /// <param name="systemInfo">Information about the target computer.</param>
        /// <param name="intelManageabilityInfo">Intel Manageability information.</param>
        /// <returns>The result of the query.</returns>
        public TaskResults QueryIntelManageability(Connection connection, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo)
        {
            Log.Write(LogLevelEnum.Info, "EXECUT-QIM1", "connection: " + connection + Log.STR_DELIM +
                "systemInfo: " + systemInfo);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress,
                                                      TaskResultCode.SUCCESS);                
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                // The firmware version and machine type come from querySystemInfo. Both the
                // firmware check below and GetPowerPackage depend on them, so this call must come
                // first.
                if (querySystemInfo(wsmanClient, systemInfo, connection))
                {
                    // Short-circuit evaluation means a failed management-type query skips the
                    // redirection and power queries, and so on down the chain. Any one failure
                    // gives a single manageability access error.
                    if (!GetManagementType(wsmanClient, intelManageabilityInfo) || 
                        !GetRedirectionSettings(wsmanClient, intelManageabilityInfo) ||
                        !GetPowerPackage(wsmanClient, systemInfo, intelManageabilityInfo))
                    {
                        //Manageability Access Error before discovering the AMT version
                        taskResults.ResultCode = TaskResultCode.ERROR_MANAGEABILITY_ACCESS;
                        taskResults.ResultDescription = ResultDescription.Default.MANAGEABILITY_ACCESS_ERROR;
                    }
                    else
                    {
                        // Check if KVMEnabled and UserConsent information can be retreived only if the firmware version is 6.0 or later
                        if (intelManageabilityInfo.ManagementType == ManagementType.AMT)
                        {
                            // These defaults are written for every AMT system first. They remain
                            // as reported when the firmware is older than 6.0, or when the KVM or
                            // opt-in queries fail, since those return values are ignored.
                            intelManageabilityInfo.KVMEnabled = false;
                            intelManageabilityInfo.UserConsent = UserConsent.OPTIN_NOT_REQUIRED;
                            intelManageabilityInfo.UserConsentTimeout = 0;

                            // Firmware version 6.0 and later supports KVM and UserConsent features
                            if (!string.IsNullOrEmpty(systemInfo.FirmwareVersion) && (new Version(systemInfo.FirmwareVersion)).CompareTo(new Version("6.0")) >= 0)
                            {
                                GetKVMEnabled(wsmanClient, intelManageabilityInfo);
                                GetUserConsent(wsmanClient, intelManageabilityInfo);
                            }
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.ERROR_MANAGEABILITY_ACCESS;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CONNECTION_FAILED;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }
            Log.Write(LogLevelEnum.Info, "EXECUT-QIM2", "TaskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Queries Intel Manageability for management type by WSMan using instance name.
        /// </summary>
        /// <param name="wsmanClient">WSMan client</param>
        /// <returns>Management type</returns>
        public static ManagementType GetManagementType(IWSManClient wsmanClient)
        {
            System.Collections.ObjectModel.Collection<CIM_ComputerSystem> enumComputerSystem;
            try
            {
                CIM_ComputerSystem.CimKeys cimKeys = new CIM_ComputerSystem.CimKeys();
                // The enumeration is filtered on the key Name = INTEL_AMT. ElementName then tells
                // standard manageability apart from AMT.
                cimKeys.Name = INSTANCE_INTEL_AMT;
                enumComputerSystem = CIM_ComputerSystem.Enumerate(wsmanClient, cimKeys);
            }
            catch(Exception e)
            {
                // An enumeration failure is treated the same as finding no matching system, and
                // gives NONE.
                enumComputerSystem = null;
                Log.Write(LogLevelEnum.Info, "EXECUT-GMT01", "Unable to enumerate CIM_ComputerSystem");
                Log.Write(LogLevelEnum.Info, e, "EXECUT-GMT01");
            }
            if (null != enumComputerSystem)
            {
                foreach (CIM_ComputerSystem computerSystem in enumComputerSystem)
                {
                    // The first instance whose ElementName matches either constant decides the
                    // result. Instances that match neither are ignored.
                    if (computerSystem.ElementName == MANAGEABILITY_STANDARD)
                    {
                        return ManagementType.STANDARD;
                    }
                    else if (computerSystem.ElementName == MANAGEABILITY_AMT)
                    {
                        return ManagementType.AMT;
                    }
                }
            }            
            return ManagementType.NONE;
        }

        /// <summary>
        /// Queries Intel Manageability for management type by WSMan using instance name.
        /// </summary>
        /// <param name="wsmanClient">WSMan client</param>
        /// <param name="intelManageabilityInfo">Intel Manageability information.</param>
        /// <returns>True if management type was successfully queried, otherwise false</returns>
        private static bool GetManagementType(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            intelManageabilityInfo.ManagementType = GetManagementType(wsmanClient);
            // NONE counts as a failed query. This makes QueryIntelManageability report a
            // manageability access error.
            return intelManageabilityInfo.ManagementType != ManagementType.NONE;
        }
        
        private static bool GetKVMEnabled(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool bKVMEnabledValid = false;
            IPS_KVMRedirectionSettingData kvmRedirectionSettings = GetKVMRedirectionSettingData(wsmanClient);
            // The query counts as valid only when the instance was read and EnabledByMEBx is
            // present. Otherwise KVMEnabled keeps whatever the caller set.
            if (null != kvmRedirectionSettings && kvmRedirectionSettings.EnabledByMEBxExist)
            {
                intelManageabilityInfo.KVMEnabled = kvmRedirectionSettings.EnabledByMEBx;
                bKVMEnabledValid = true;
            }
            return bKVMEnabledValid;
        }
        private static IPS_KVMRedirectionSettingData GetKVMRedirectionSettingData(IWSManClient wsmanClient)
        {
            IPS_KVMRedirectionSettingData kvmRedirectionSettings = null;
            try
            {
                // Get() loads the instance. Any exception during construction or retrieval leads
                // to null, which callers check before use.
                kvmRedirectionSettings = new IPS_KVMRedirectionSettingData(wsmanClient);
                kvmRedirectionSettings.Get();
            }
            catch (Exception e)
            {
                kvmRedirectionSettings = null;
                Log.Write(LogLevelEnum.Info, "EXECUT-GKR01", "Unable to access IPS_KVMRedirectionSettingData instance");
                Log.Write(LogLevelEnum.Info, e, "EXECUT-GKR01");
            }
            return kvmRedirectionSettings;
        }

        private bool GetUserConsent(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool bUserConsentValid = true;
            IPS_OptInService optInService = GetOptInService(wsmanClient);
            if (null != optInService)
            {
                //Wsman Result: OptInRequired value 1 -> KVM Session requires Acceptance code
                // OptInRequired value 4294967295 -> KVM Session requires Acceptance Notification
                // OptInRequired value 0 -> NoUserConsentRequired
                if(optInService.OptInRequiredExist)
                {
                    // Only 1 and uint.MaxValue change UserConsent. Any other value, including 0,
                    // leaves the value the caller set before this call.
                    if (optInService.OptInRequired == 1)
                    {
                        intelManageabilityInfo.UserConsent = UserConsent.OPTIN_REQUIRED;
                    }
                    else if (optInService.OptInRequired == uint.MaxValue)
                    {
                        intelManageabilityInfo.UserConsent = UserConsent.NOTIFICATION_REQUIRED;
                    }
                }
                // Retrieve Timeout value
                if (optInService.OptInCodeTimeoutExist)
                {
                    // OptInCodeTimeout is unsigned and is cast to int. This method sets the
                    // timeout only when the field exists.
                    intelManageabilityInfo.UserConsentTimeout = (int)optInService.OptInCodeTimeout;
                }
            }
            else
            {
                // Unable to retrieve the optInservice instance
                bUserConsentValid = false;
            }
            return bUserConsentValid;
        }
        private static IPS_OptInService GetOptInService(IWSManClient wsmanClient)
        {
            IPS_OptInService optInService = null;
            try
            {
                optInService = new IPS_OptInService(wsmanClient);
                optInService.Get();
            }
            catch (Exception e)
            {
                optInService = null;
                Log.Write(LogLevelEnum.Info, "EXECUT-GOS01", "Unable to retrieve an IPS_OptInService instance");
                Log.Write(LogLevelEnum.Info, e, "EXECUT-GOS01");
            }
            return optInService;
        }
        private static bool GetRedirectionSettings(IWSManClient wsmanClient, IntelManageabilityInfo intelManageabilityInfo)
        {
            bool bRedirectionValid = false;
            AMT_RedirectionService amtRedirectionService = GetRedirectionService(wsmanClient);
            // Both flags are reset before the query, so a failed lookup reports redirection as
            // disabled, not stale values.
            intelManageabilityInfo.SolEnabled = false;
            intelManageabilityInfo.IderEnabled = false;

            if (null != amtRedirectionService && amtRedirectionService.EnabledStateExist)
            {
                // From these tests, 32771 enables both features, 32770 enables SOL only, and 32769
                // enables IDE-R only. Any other state leaves both disabled but still counts as a
                // valid read.
                if(amtRedirectionService.EnabledState == 32770 || amtRedirectionService.EnabledState == 32771)
                {
                    intelManageabilityInfo.SolEnabled = true;
                }
                if(amtRedirectionService.EnabledState == 32769 || amtRedirectionService.EnabledState == 32771)
                {
                    intelManageabilityInfo.IderEnabled = true;
                }
                bRedirectionValid = true;
            }

            return bRedirectionValid;
        }
        private static AMT_RedirectionService GetRedirectionService(IWSManClient wsmanClient)
        {

            AMT_RedirectionService amtRedirectionService = null;
            try
            {
                amtRedirectionService = new AMT_RedirectionService(wsmanClient);
                amtRedirectionService.Get();
            }
            catch (Exception e)
            {
                amtRedirectionService = null;
                Log.Write(LogLevelEnum.Info, "EXECUT-GRS01", "Unable to access AMTRedirectionService");
                Log.Write(LogLevelEnum.Info, e, "EXECUT-GRS01");
            }
            return amtRedirectionService;
        }

        private static bool GetPowerPackage(IWSManClient wsmanClient, SystemInfo systemInfo, IntelManageabilityInfo intelManageabilityInfo)
        {
            // A system whose machine type fits neither list still returns true. Only a missing
            // power scheme counts as failure.
            bool bPowerPackageValid = true;
            AMT_SystemPowerScheme amtPowerScheme = GetPowerScheme(wsmanClient);
            // The package is cleared first. It stays null when the scheme cannot be read, when the
            // machine type matches neither list, or when no GUID matches.
            intelManageabilityInfo.PowerPackage = null;
            if (null != amtPowerScheme)
            {
                IDictionary<int, string> guidList = null;
                IList<string> powerPackageList = null;

                // These machine types must match the mobile group in ConfigureIntelManageability,
                // so that a package read here maps back to the same key that is applied there.
                if (systemInfo.MachineType == MachineType.MOBILE ||
                    systemInfo.MachineType == MachineType.HANDHELD_DEVICE ||
                    systemInfo.MachineType == MachineType.DOCKING_INTERFACE ||
                    systemInfo.MachineType == MachineType.NOTEBOOK_ALL_IN_ONE ||
                    systemInfo.MachineType == MachineType.SUBNOTEBOOK)
                {
                    guidList = MobilePowerPackageGUIDs;
                    powerPackageList = Torritix.Command.vProOutOfBand.Data.Tasks.ConfigureIntelManageability.MobilePowerPackages;
                }
                else if(systemInfo.MachineType == MachineType.DESKTOP ||
                        systemInfo.MachineType == MachineType.ALL_IN_ONE)
                {
                    guidList = DesktopPowerPackageGUIDs;
                    powerPackageList = Torritix.Command.vProOutOfBand.Data.Tasks.ConfigureIntelManageability.DesktopPowerPackages;
                }
                //Map the GUID value found to the associated Power Package key
                if (null != guidList)
                {
                    // The loop does not stop at a match, so if two keys share a GUID, the last one
                    // found wins. Each key must also be a valid index into powerPackageList.
                    foreach (int key in guidList.Keys)
                    {
                        if (guidList[key] == amtPowerScheme.SchemeGUID)
                        {
                            intelManageabilityInfo.PowerPackage = powerPackageList[key];
                        }
                    }
                }
            }
            else
            {
                bPowerPackageValid = false;
                Log.Write(LogLevelEnum.Debug, "EXECUT-GPP1", "Unable to access AMT_SystemPowerScheme");
            }
            return bPowerPackageValid;
        }

        /// <summary>
        /// Accesses the AMT_SystemPowerScheme instance and the instance's power package GUID
        /// </summary>
        /// <param name="wsmanClient"> WSMAN client</param>
        /// <returns> The temporary object with the power scheme info</returns>
        private static AMT_SystemPowerScheme GetPowerScheme(IWSManClient wsmanClient)
        {
            AMT_SystemPowerScheme refAMTPowerScheme = null;
            // Enumerate the named AMT instance:
            string itemFound = string.Empty;
            CimReference cimAMT = AMTUtils.AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out itemFound);
            if (null != cimAMT)
            {
                // Enumerate the instance && Find out Power Scheme associated to computer System.
                System.Collections.ObjectModel.Collection<CimBase> enumCimSetting = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, cimAMT, typeof(AMT_SystemPowerScheme),
                                                                                         typeof(CIM_ElementSettingData));

                if (null != enumCimSetting && 0 < enumCimSetting.Count)
                {
                    // Find out the Power Scheme, where CIM_ELementSettingdata IsCurrent Association is set to TRUE.
                    foreach (AMT_SystemPowerScheme amtSysPowerScheme in enumCimSetting)
                    {
                        // Each scheme can have several CIM_ElementSettingData associations. Only
                        // the one with IsCurrent equal to 1 marks the active scheme.
                        System.Collections.ObjectModel.Collection<CimBase> enumCIMElementSetting = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociations(wsmanClient, amtSysPowerScheme.Reference,
                                                                                                typeof(CIM_ElementSettingData));

                        if (null != enumCIMElementSetting && 0 < enumCIMElementSetting.Count)
                        {
                            // 5.1 and greater uses multiple instances of CIM_ElementSettingData for one AMT_SystemPowerScheme
                            string firmwareVersion = GetFwVersion(wsmanClient);
                            foreach (CIM_ElementSettingData cimElementSetting in enumCIMElementSetting)
                            {
                                try
                                {
                                    // For firmware 5.1 and later, the association must also point
                                    // at an AMT_SystemPowerScheme resource URI, and the scheme is
                                    // read into a new object. Older firmware reloads the
                                    // enumerated scheme in place.
                                    if (!string.IsNullOrEmpty(firmwareVersion) && (new Version(firmwareVersion)).CompareTo(new Version("5.1")) >= 0)
                                    {
                                        // If IsCurrent is 1, then this is the "current" setting in effect (though UAC settings may later override it).
                                        if (cimElementSetting.IsCurrentExist && cimElementSetting.IsCurrent == 1 && cimElementSetting.SettingData.referenceParameters.ResourceURI.Equals("http://intel.com/wbem/wscim/1/amt-schema/1/AMT_SystemPowerScheme"))
                                        {
                                            refAMTPowerScheme = new AMT_SystemPowerScheme(wsmanClient);
                                            refAMTPowerScheme.Get(cimElementSetting.SettingData);
                                            // The break only leaves the inner loop. The outer loop
                                            // continues, so a later scheme whose association is
                                            // current replaces this result.
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // If IsCurrent is 1, then this is the "current" setting in effect (though UAC settings may later override it).
                                        if (cimElementSetting.IsCurrentExist && cimElementSetting.IsCurrent == 1)
                                        {
                                            amtSysPowerScheme.Get(cimElementSetting.SettingData);
                                            refAMTPowerScheme = amtSysPowerScheme;
                                            break;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failure on one association is logged and the next
                                    // association is tried, so one bad entry does not end the
                                    // search.
                                    Log.Write(LogLevelEnum.Info, "EXECUT-GPM01", "Unable to access AMT_SystemPowerScheme");
                                    Log.Write(LogLevelEnum.Info, e, "EXECUT-GPM01");
                                }
                            
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Info, "EXECUT-GPM02", "Unable to access CIM_ElementSettingData");
                        }

                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "EXECUT-GPM03", "Unable to access AMT_SystemPowerScheme");
                }
            }

            return refAMTPowerScheme;
        }

        //************************Configure Intel manageability func*******************

        /// <summary>
        /// Configures Intel Manageability by changing the Power Package
        /// </summary>
        /// <param name="connection">Connection object specifying the target computer and optional connection parameters.</param>
        /// <param name="systemInfo">Information about the target computer.</param>
        /// <param name="configuration">Task object containing configurations to the system.</param>
        /// <returns>The result of the configuration.</returns>
        public TaskResults ConfigureIntelManageability(Connection connection, SystemInfo systemInfo,
                                                       ConfigureIntelManageability configuration)
        {
            Log.Write(LogLevelEnum.Info, "EXECUT-CIM1", "connection: " + connection + Log.STR_DELIM +
                "systemInfo: " + systemInfo + Log.STR_DELIM + "configuration: " + configuration);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress,
                                                      TaskResultCode.SUCCESS);
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                string powerPackageGuid = string.Empty;
                // The power state is only logged here. It does not affect which package is chosen
                // or whether it is applied.
                PowerState powerState = GetPowerState(wsmanClient);
                Log.Write(LogLevelEnum.Debug, "EXECUT-CIM2", string.Format("Power state = {0}", powerState));
                // This list must stay in step with GetPowerPackage, so that the same machine types
                // use the mobile GUID table in both directions.
                if (systemInfo.MachineType == MachineType.MOBILE ||
                    systemInfo.MachineType == MachineType.DOCKING_INTERFACE ||
                    systemInfo.MachineType == MachineType.NOTEBOOK_ALL_IN_ONE ||
                    systemInfo.MachineType == MachineType.SUBNOTEBOOK ||
                    systemInfo.MachineType == MachineType.HANDHELD_DEVICE)
                {
                    int powerPackageKey = configuration.MobilePowerPackage;
                    // A key that is not in the GUID table is read as "no change requested", not as
                    // an error, so no power scheme is written.
                    if (MobilePowerPackageGUIDs.ContainsKey(powerPackageKey))
                    {
                        //Verify that the requested power package is supported on the system
                        if (IsValidPowerPackage(systemInfo, powerPackageKey))
                        {
                            // The GUID is indexed with the configuration value again. This is the
                            // same key just checked with ContainsKey.
                            powerPackageGuid = MobilePowerPackageGUIDs[configuration.MobilePowerPackage];
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.UNSUPPORTED_POWER_PACKAGE;
                            taskResults.ResultDescription = ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                            Log.Write(LogLevelEnum.Info, "EXECUT-CIM3", "System does not support this power package");
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.NO_CHANGE;
                        taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                        Log.Write(LogLevelEnum.Info, "EXECUT-CIM4", "No change to configuration requested");
                    }
                }
                else if (systemInfo.MachineType == MachineType.DESKTOP ||
                         systemInfo.MachineType == MachineType.ALL_IN_ONE)
                {
                    int powerPackageKey = configuration.DesktopPowerPackage;
                    if (DesktopPowerPackageGUIDs.ContainsKey(powerPackageKey))
                    {
                        //Verify that the requested power package is supported on the system
                        if (IsValidPowerPackage(systemInfo, powerPackageKey))
                        {
                            powerPackageGuid = DesktopPowerPackageGUIDs[configuration.DesktopPowerPackage];
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.UNSUPPORTED_POWER_PACKAGE;
                            taskResults.ResultDescription = ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                            Log.Write(LogLevelEnum.Info, "EXECUT-CIM5", "System does not support this power package");
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.NO_CHANGE;
                        taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                        Log.Write(LogLevelEnum.Info, "EXECUT-CIM6", "No change to configuration requested");
                    }
                }
                else
                {
                    // A machine type outside both groups is reported as a manageability error, and
                    // the power scheme is never changed.
                    taskResults.ResultCode = TaskResultCode.ERROR_MANAGEABILITY_ACCESS;
                    taskResults.ResultDescription = ResultDescription.Default.UNIDENTIFIED_MACHINE_TYPE;
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CIM7", "Unable to determine machine type");
                }
                //If the previous section was successful, configure the AMTSystemPower scheme
                if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                {
                    SetPowerPackage(wsmanClient, powerPackageGuid, taskResults);
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CONNECTION_FAILED;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.Write(LogLevelEnum.Info, "EXECUT-CIM8", "TaskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Determines if the passed in power package index is valid when the system has a specific FW version.
        /// This function serves to deal with situations where the version of FW on a system will either
        /// accept or throw exceptions on power packages that are valid for that system's machine type.  For
        /// example, systems with FW 6.0+ do not support every power package associated with its machine type.
        /// </summary>
        /// <param name="systemInfo">Information about the target computer.</param>
        /// <param name="powerPackageKey">Key of the requested power package.</param>
        /// <returns>True if the power package may be applied, otherwise false.</returns>
        private bool IsValidPowerPackage(SystemInfo systemInfo, int powerPackageKey)
        {
            // Firmware before 6.0, or an unknown firmware version, accepts any key that the GUID
            // table already allowed.
            bool validPowerPackage = true;

            //Any system with FW 6.0 and above should only be able to be changed to power plans with key=1 or key=5
            if(!string.IsNullOrEmpty(systemInfo.FirmwareVersion) && (new Version(systemInfo.FirmwareVersion)).CompareTo(new Version("6.0")) >= 0)
            {
                // On firmware 6.0 and later, only keys 1 and 5 are accepted, whether the machine
                // is mobile or desktop. For example, key 3 is rejected as an unsupported power
                // package.
                validPowerPackage = (powerPackageKey == 1 || powerPackageKey == 5);
            }

            return validPowerPackage;
        }

    }
}
