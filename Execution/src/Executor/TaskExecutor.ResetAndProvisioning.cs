namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
    using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
    using Torritix.Command.vProOutOfBand.Data.Tasks;
    using Torritix.Command.vProOutOfBand.Defs;
    using Torritix.Command.vProOutOfBand.Execution.AMTUtils;
    using Torritix.CommonFramework.Logging;
    using Torritix.CommonFramework.Logging.Utils;
#if (!VISTADOTNET2)
    using Intel.Management.Wsman;
#endif
    using Intel.Manageability.Cim;
    using Intel.Manageability.Cim.Messages;
    using Intel.Manageability.Cim.Typed;
    using Intel.Manageability.WSManagement;
    using Intel.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Management;
    using System.Security;

    /// <summary>
    /// The component that composes together all tasks to be run
    /// </summary>
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Perform hard reset
        /// </summary>
        /// <param name="wsmanClient">wsman client</param>
        /// <param name="connection">connection info</param>
        /// <param name="taskResults">task results info</param>
        /// <returns>true if successful; false otherwise</returns>
        private static bool HardReset(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            bool result = true;

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-HRS1", "Attempting a hard reset...");

            result = AMTPowerOff(wsmanClient, connection, taskResults);
            if (result)
            {
                result = WaitForPowerOff(connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos));
                if (!result)
                {
                    taskResults.ResultCode = TaskResultCode.ERROR;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.TRANSITION_TO_POWEROFF_STATE_ERROR;
                }
                else
                {
                    // Do the power-on after waiting to ensure system power state has properly
                    // transitioned to S5
                    result = AMTPowerOn(wsmanClient, connection, taskResults);
                }
            }

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-HRS3", "Exiting hard reset with result = " + result.ToString());
            return result;
        }

        /// <summary>
        /// Perform a graceful reboot of the system
        /// </summary>
        /// <param name="wsmanClient">wsman client</param>
        /// <param name="connection">wsman connection</param>
        /// <param name="taskResults">task results</param>
        /// <returns>True if successful; false otherwise</returns>
        private static bool GracefulReboot(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            return GracefulReboot(wsmanClient, connection, taskResults, false);
        }

        /// <summary>
        /// Perform a graceful reboot of the system
        /// </summary>
        /// <param name="wsmanClient">wsman client</param>
        /// <param name="connection">wsman connection</param>
        /// <param name="taskResults">task results</param>
        /// <param name="allowOSPopupAndWait">true if graceful exit codes should be evaluated</param>
        /// <returns>True if successful; false otherwise</returns>
        private static bool GracefulReboot(IWSManClient wsmanClient, Connection connection, TaskResults taskResults, bool allowOSPopupAndWait)
        {
            bool result = true;
            bool doHardReset = false;

            IWsmanConnection connectionClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);
            PowerState powerState = GetSystemPowerState(connectionClient);
            Log.Write(LogLevelEnum.INFO, "EXECUT-GRB1", "safe reboot with power state = " + powerState.ToString());

            if (powerState == PowerState.SleepDeep)
            {
                if (!AMTPowerOnPlusPollAndWait(connectionClient, powerState, taskResults))
                {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-GRB2", "AMTPowerOnPlusPollAndWait method failed");
                    return false;
                }
            }

            if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight || powerState == PowerState.SleepDeep)
            {
                bool doHardRestart = true;
                if (allowOSPopupAndWait)
                {
                    if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight)
                    {
                        if (IsAMTGracefulRebootSupported(wsmanClient))
                        {
                            result = AMTGracefulReboot(wsmanClient, connection, taskResults);
                            if (result)
                            {
                                // no need to do graceful reboot of the OS
                                doHardRestart = false;
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GRB9", string.Format("AMT graceful reboot failed; typically it fails because the {0} service is not running; next try a graceful OS reboot via WMI", LMS_SERVICE_NAME));
                                taskResults.ResultCode = TaskResultCode.SUCCESS;
                                taskResults.ResultDescription = string.Empty;
                                result = true;
                            }
                        }
                    }
                }

                if (doHardRestart)
                {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-GRB3", "Executing a graceful OS reboot via WMI...");
                    uint retCode = PowerStateChange(connection.NetworkAddress, connection.WinUsername, connection.SecureWinPassword, "Reboot");
                    if (retCode == 2)
                    {
                        result = false;
                        taskResults.ResultCode = TaskResultCode.ERROR;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.OS_RESTART_ERROR;
                        Log.Write(LogLevelEnum.INFO, "EXECUT-GRB4", "Unknown error encountered during gracefulReboot at network address: " + connection.NetworkAddress);
                    }
                    else if (retCode != 0)
                    {
                        Log.Write(LogLevelEnum.DEBUG, "EXECUT-GRB5", "WMI graceful OS reboot failed; typically it fails because the OS is unresponsive or the client OS credentials are invalid; a hard restart is required");
                        doHardReset = true;
                    }
                }
            }
            else
            {
                // Power state is S4 or S5
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GRB6", "Power state is S4 or S5; only an AMT power on is required");
                result = AMTPowerOn(wsmanClient, connection, taskResults);
            }

            if (doHardReset)
            {
                result = HardReset(wsmanClient, connection, taskResults);
            }

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-GRB8", "Exiting graceful reboot with result = " + result.ToString());
            return result;
        }

        /// <summary>
        /// Logs the supported power states
        /// </summary>
        /// <param name="wsManClient">WSMAN client object to be used</param>
        private static void GetSupportedPowerStates(IWSManClient wsManClient)
        {
            try
            {
                CIM_PowerManagementCapabilities power = new CIM_PowerManagementCapabilities(wsManClient);
                power.InstanceID = @"Intel(r) AMT:PowerManagementCapabilities 0";
                power.Get();
                ushort[] powerStatesSupported = power.PowerStatesSupported;
                List<int> powerStatesS = new List<int>();

                foreach (ushort indexer in powerStatesSupported)
                {
                    powerStatesS.Add(Convert.ToInt32(indexer));
                }

                foreach (int value in Enum.GetValues(typeof(PowerState)))
                {
                    if (value < 17 && value > 1)
                    {
                        if (powerStatesS.Contains(value))
                        {
                            string StringPowerState = Enum.ToObject(typeof(PowerState), int.Parse(value.ToString())).ToString();
                            Log.Write(LogLevelEnum.DEBUG, "EXECUT-GPSS01", "Supported Powerstate: " + StringPowerState + "(" + value.ToString() + ")");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GPSS02", "Exception occured:: " + exception.Message);
            }
        }

        /// <summary>
        /// Logs the available requested power states
        /// </summary>
        /// <param name="wsManClient">WSMAN client object to be used</param>
        private static void GetAvailableRequestedPowerStates(IWSManClient wsManClient)
        {
            try
            {
                CIM_AssociatedPowerManagementService power = new CIM_AssociatedPowerManagementService(wsManClient);
                power.Get();
                ushort[] availableRequestedPowerStates = power.AvailableRequestedPowerStates;
                List<int> availableRequestedPowerStatesS = new List<int>();

                foreach (ushort indexer in availableRequestedPowerStates)
                {
                    availableRequestedPowerStatesS.Add(Convert.ToInt32(indexer));
                }

                foreach (int value in Enum.GetValues(typeof(PowerState)))
                {
                    if (value < 17 && value > 1)
                    {
                        if (availableRequestedPowerStatesS.Contains(value))
                        {
                            string StringPowerState = Enum.ToObject(typeof(PowerState), int.Parse(value.ToString())).ToString();
                            Log.Write(LogLevelEnum.DEBUG, "EXECUT-GARPS01", "Available Requested Powerstate: " + StringPowerState + "(" + value.ToString() + ")");
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GARPS02", "Exception occured:: " + exception.Message);
            }
        }

        /// <summary>
        /// Computes power state of the managed system
        /// </summary>
        /// <param name="wsmanClient">WSMAN client objecct to be used</param>
        /// <returns>returns the current power stastate if the managed system</returns>
        public static PowerState GetSystemPowerState(IWsmanConnection wsmanClient)
        {
            try
            {
                // Instantiate a new reference object set to the ManagedSystem object within the CIM_ComputerSystem
                // object to execute or get or set memberfunctions on this ComputerSystem.
                IManagedReference managedSysRef = wsmanClient.NewReference(@"SELECT * FROM CIM_ComputerSystem WHERE  Name='ManagedSystem'");

                // Instantiate a new reference object set to the CIM_AssociatedPowerManagementService to
                // execute or get or set memberfunctions on the Intel(r) AMT PowerManagement Service.
                IManagedReference powerMgmtSvcRef = wsmanClient.NewReference(@"CIM_AssociatedPowerManagementService");
                string pwrState = string.Empty;
                // Add selector to get Managed System AMT Power Management Object
                powerMgmtSvcRef.AddSelector("UserOfService", managedSysRef);
                foreach (IWsmanItem indexer in powerMgmtSvcRef.Enumerate(@"http://schemas.dmtf.org/wbem/wsman/1/wsman/SelectorFilter", null))
                {
                    if (indexer.Object.GetProperty("ServiceProvided").IsA("CIM_PowerManagementService"))
                    {
                        pwrState = indexer.Object.GetProperty("PowerState").ToString();
                    }
                }

                PowerState retPowerState = (PowerState)Enum.Parse(typeof(PowerState), pwrState);
                Log.Write(LogLevelEnum.INFO, "EXECUT-GSPS1", "Power state = " + retPowerState.ToString());
                return retPowerState;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSPS2", "Error result = " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Change amt power state
        /// </summary>
        /// <param name="wsmanClient">wsman client</param>
        /// <param name="powerState">pwowerstate to be set</param>
        /// <param name="taskResults">task results info</param>
        /// <returns>true if successful; false otherwise</returns>
        public static bool ChangeSystemPowerState(IWsmanConnection wsmanClient, PowerState powerState, TaskResults taskResults)
        {
            bool success = false;
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-CSP1", "current state of [{0}] and requested state of [{1}]", new object[] { GetSystemPowerState(wsmanClient), powerState });

            // Instantiate a new reference object set to the CIM_PowerManagementservice to
            // execute or get or set memberfunctions on the Intel(r) AMT PowerManagement Service.
            IManagedReference powerMgmtSvcRef = wsmanClient.NewReference(@"SELECT * FROM CIM_PowerManagementService WHERE Name='Intel(r) AMT Power Management Service'");

            IManagedInstance requestPowerStateChangeMethodCall = powerMgmtSvcRef.CreateMethodInput(@"RequestPowerStateChange");

            requestPowerStateChangeMethodCall.SetProperty("PowerState", ((int)powerState).ToString());
            IManagedReference managedSysRef1 = wsmanClient.NewReference(@"SELECT * FROM CIM_ComputerSystem WHERE Name='ManagedSystem'");
            requestPowerStateChangeMethodCall.SetProperty("ManagedElement", managedSysRef1);
            IWsmanItem returnValue = powerMgmtSvcRef.InvokeMethod(requestPowerStateChangeMethodCall).GetProperty("ReturnValue");

            if (Convert.ToInt32(returnValue.ToString()) == 0)
            {
                success = true;
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-CSP2", "Power state change (to {0}) SUCCESSFUL", new object[] { powerState });
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ERROR;
                taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                Log.Write(LogLevelEnum.INFO, "EXECUT-CSP3", "RequestPowerStateChange returned error code: {0}", new object[] { Convert.ToInt32(returnValue.ToString()) });
            }

            return success;
        }

        /// <summary>
        /// Executes power state change
        /// </summary>
        /// <param name="networkAddress">OS WMI network address</param>
        /// <param name="username">OS WMI username</param>
        /// <param name="securePassword">OS WMI password</param>
        /// <param name="powerState">power state</param>
        /// <returns>return value</returns>
        public static uint PowerStateChange(string networkAddress, string username, SecureString securePassword, string powerState)
        {
            uint result = 10;  /// default to error
            ConnectionOptions options = new ConnectionOptions();
            ObjectQuery query = null;

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-PSC1", "Invoking power state method = " + powerState);

            try
            {
                options.EnablePrivileges = true;
                options.Username = username;
                options.SecurePassword = securePassword;

                ManagementScope scope = new ManagementScope(@"\\" + networkAddress + @"\ROOT\CIMV2", options);
                scope.Connect();

                // Query system for Operating System information
                query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                foreach (ManagementObject instance in searcher.Get())
                {
                    // Shutdown the system
                    result = (uint)instance.InvokeMethod(powerState, new object[] { });
                }
            }
            catch (Exception exception)
            {
                result = 1;           /// default to error
                Log.Write(LogLevelEnum.INFO, "EXECUT-PSC2", "Power state method threw an exception = " + exception.Message);
            }

            return result;
        }

        /// <summary>
        /// Query if service is running
        /// </summary>
        /// <param name="networkAddress">OS WMI ip address</param>
        /// <param name="username">OS WMI username</param>
        /// <param name="password">OS WMI password</param>
        /// <param name="serviceName">windows service name</param>
        /// <returns>true if running; false otherwise</returns>
        private static bool IsWindowsServiceRunning(string networkAddress, string username, string password, string serviceName)
        {
            bool retResult = false;
            bool foundService = false;
            ConnectionOptions options = new ConnectionOptions();
            ObjectQuery query = null;

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS1", "Getting state and status of service = " + serviceName);

            try
            {
                options.EnablePrivileges = true;
                options.Username = username;
                options.Password = password;

                ManagementScope scope = new ManagementScope(@"\\" + networkAddress + @"\ROOT\CIMV2", options);
                scope.Connect();

                // Query system for Service information
                query = new ObjectQuery("SELECT * FROM Win32_Service");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                foreach (ManagementObject instance in searcher.Get())
                {
                    if (instance["Name"].ToString() == serviceName)
                    {
                        Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS2", "Service [{0}] found; State is [{1}]; Status is [{2}]", new object[] { instance["Name"], instance["State"], instance["Status"] });

                        if (instance["State"].ToString() == SERVICE_STATE_RUNNING)
                        {
                            if (instance["Status"].ToString() == SERVICE_STATUS_OK)
                            {
                                Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS3", "Service is running, and service status is OK; return true");
                                retResult = true;
                            }
                            else
                            {
                                Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS4", "Service is running, but service status is not OK; return false");
                            }
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS5", "Service is not running; return false");
                        }

                        foundService = true;
                        break;
                    }
                }

                if (!foundService)
                {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS6", "Service [{0}] was not found; return false", new object[] { serviceName });
                }
            }
            catch (Exception exception)
            {
                Log.Write(LogLevelEnum.INFO, "EXECUT-IWS7", "Get services query threw an exception = " + exception.Message);
            }

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-IWS8", "Returning = " + retResult.ToString());
            return retResult;
        }

        #region ITaskExecutor Members

        /// <summary>
        /// Query device provisioning state
        /// </summary>
        /// <param name="connection">connection info</param>
        /// <param name="systemInfo">device system into</param>
        /// <param name="provisioningInfo">holds device provisioning attributes</param>
        /// <returns>taskresults for query</returns>
        public TaskResults QueryProvisioning(Connection connection, SystemInfo systemInfo, ProvisioningInfo provisioningInfo)
        {
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-QPN1", "connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString());
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (querySystemInfo(wsmanClient, systemInfo, connection))
                {
                    GetProvisioningInfo(wsmanClient, provisioningInfo, taskResults);
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.ERROR;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.LOST_CONNECTION;
                taskResults.ResultDescription = Torritix.Command.vProOutOfBand.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-QPN2", "taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Get device provisioning attributes
        /// </summary>
        /// <param name="wsmanClient">ws man client</param>
        /// <param name="provisioningInfo">device provisioning info</param>
        /// <param name="taskResults">task results info</param>
        private void GetProvisioningInfo(IWSManClient wsmanClient, ProvisioningInfo provisioningInfo, TaskResults taskResults)
        {
            // get the amt setup and config service
            AMT_SetupAndConfigurationService setupAndConfigurationService = (AMT_SetupAndConfigurationService)GetCIMService(wsmanClient, typeof(AMT_SetupAndConfigurationService));
            InitProvisioningInfo(provisioningInfo);
            if (setupAndConfigurationService != null)
            {
                // we will skip getting the setup log record and go directly to the service instance
                // and the association with the service log instance and then back to the auditRecords
                // hopping right to the IPS_ProvisioningAuditRecord
                IPS_ProvisioningRecordLog recordLog = (IPS_ProvisioningRecordLog)AssociationTraversalTypedUtils.GetAssociated(wsmanClient, setupAndConfigurationService.Reference, typeof(IPS_ProvisioningRecordLog), typeof(CIM_UseOfLog));
                if (recordLog != null)
                {
                    Collection<CimBase> auditRecords = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, recordLog.Reference, typeof(IPS_ProvisioningAuditRecord), typeof(CIM_LogManagesRecord));

                    if (auditRecords != null && auditRecords.Count > 0)
                    {
                        // only one audit record exist at any given point
                        if (auditRecords.Count > 0)
                        {
                            CimBase auditRecord = auditRecords[0];
                            if (auditRecord is IPS_TLSProvisioningRecord)
                            {
                                GetTLSProvisioning(auditRecord as IPS_TLSProvisioningRecord, provisioningInfo);
                            }
                            else if (auditRecord is IPS_ManualProvisioningRecord)
                            {
                                GetManualProvisioning(auditRecord as IPS_ManualProvisioningRecord, provisioningInfo);
                            }
                            else if (auditRecord is IPS_ClientProvisioningRecord)
                            {
                                GetClientProvisioning(auditRecord as IPS_ClientProvisioningRecord, provisioningInfo);
                            }
                            else if (auditRecord is IPS_AdminProvisioningRecord)
                            {
                                GetAdminProvisioning(auditRecord as IPS_AdminProvisioningRecord, provisioningInfo);
                            }
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.ERROR;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.PROVISIONING_ACCESS_ERROR;
                        Log.Write(LogLevelEnum.INFO, "EXECUT-GPF1", "Unable to access IPS_ProvisioningAuditRecord for host: " + wsmanClient.Connection.Host);
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.PROVISIONING_ACCESS_ERROR;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.PROVISIONING_ACCESS_ERROR;
                    Log.Write(LogLevelEnum.INFO, "EXECUT-GPF2", "Unable to access provisioning information for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.LOST_CONNECTION;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
                Log.Write(LogLevelEnum.INFO, "EXECUT-GPF3", "Unable to access AMT_SetupAndConfigurationService for host: " + wsmanClient.Connection.Host);
            }
        }

        private static bool GetProvisioningAuditRecord(AMT_SetupAndConfigurationService setupAndConfigurationService, ProvisioningInfo provisioningInfo, TaskResults taskResults)
        {

            return true;
        }

        /// <summary>
        /// Init provisioning info
        /// </summary>
        /// <param name="provisioningInfo">object holding info for device provisioning attributes</param>
        private static void InitProvisioningInfo(ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningMode.Unknown;
            provisioningInfo.IpAddress = "n/a";
            provisioningInfo.Fqdn = "n/a";
            provisioningInfo.ProvDT = DateTime.Now;
            provisioningInfo.Dns = false;
            provisioningInfo.HostInitiated = false;
            provisioningInfo.HashData = "n/a";
            provisioningInfo.hashAlgorithm = HashAlgorithmType.UNDEFINED;
            provisioningInfo.IsDefault = false;
            provisioningInfo.CaSerialNumber = "n/a";
            provisioningInfo.TimeValidityPass = false;
        }

        /// <summary>
        /// Get TLS provisioning data
        /// </summary>
        /// <param name="provisioningRecord">AMT provisioning record</param>
        /// <param name="provisioningInfo">object holding info for device provisioning attributes</param>
        private static void GetTLSProvisioning(IPS_TLSProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            // get provisioning mode
            if (provisioningRecord.ProvisioningTLSModeExist)
            {
                int tlsMode = provisioningRecord.ProvisioningTLSMode;
                if (tlsMode == 1)
                {
                    provisioningInfo.Mode = ProvisioningMode.TLS;
                }
                else if (tlsMode == 2)
                {
                    provisioningInfo.Mode = ProvisioningMode.TLSPSK;
                }
            }

            // get the IP address of the provisioning server
            if (provisioningRecord.ProvServerIPExist)
            {
                provisioningInfo.IpAddress = provisioningRecord.ProvServerIP.Replace(Ip4Mapped, "");
            }

            // get the FQDN of the provisioning server
            if (provisioningRecord.ProvServerFQDNExist)
            {
                provisioningInfo.Fqdn = provisioningRecord.ProvServerFQDN;
            }

            // get the provisioning date
            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.SecureDNSExist)
            {
                provisioningInfo.Dns = provisioningRecord.SecureDNS;
            }

            if (provisioningRecord.HostInitiatedExist)
            {
                provisioningInfo.HostInitiated = provisioningRecord.HostInitiated;
            }

            if (provisioningRecord.SelectedHashDataExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.SelectedHashData);
            }

            // determine the hash algorithm
            if (provisioningRecord.SelectedHashTypeExist)
            {
                provisioningInfo.hashAlgorithm = (HashAlgorithmType)Enum.ToObject(typeof(HashAlgorithmType), provisioningRecord.SelectedHashType);
            }

            if (provisioningRecord.HashIsOemDefaultExist)
            {
                provisioningInfo.IsDefault = provisioningRecord.HashIsOemDefault;
            }

            if (provisioningRecord.CaCertificateSerialsExist)
            {
                provisioningInfo.CaSerialNumber = FormatHexString(provisioningRecord.CaCertificateSerials);
            }

            if (provisioningRecord.IsTimeValidExist)
            {
                provisioningInfo.TimeValidityPass = provisioningRecord.IsTimeValid;
            }
        }

        /// <summary>
        /// Get manual provisioning data
        /// </summary>
        /// <param name="provisioningRecord">AMT provisioning record</param>
        /// <param name="provisioningInfo">object holding info for device provisioning attributes</param>
        private static void GetManualProvisioning(IPS_ManualProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningMode.ManualConfig;

            // get the provisioning date
            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }
        }

        /// <summary>
        /// Get client provisioning data
        /// </summary>
        /// <param name="provisioningRecord">AMT provisioning record</param>
        /// <param name="provisioningInfo">object holding info for device provisioning attributes</param>
        private static void GetClientProvisioning(IPS_ClientProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningMode.ClientConfig;

            // get the provisioning date
            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            // determine the hash algorithm
            if (provisioningRecord.HashAlgorithmExist)
            {
                if (provisioningRecord.HashAlgorithm == 2)
                {
                    provisioningInfo.hashAlgorithm = HashAlgorithmType.SHA256;
                }
                else if (provisioningRecord.HashAlgorithm == 3)
                {
                    provisioningInfo.hashAlgorithm = HashAlgorithmType.SHA384;
                }
            }

            if (provisioningRecord.ProvCertificateHashExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.ProvCertificateHash);
            }
        }

        /// <summary>
        /// Get admin provisioning data
        /// </summary>
        /// <param name="provisioningRecord">AMT provisioning record</param>
        /// <param name="provisioningInfo">object holding info for device provisioning attributes</param>
        private static void GetAdminProvisioning(IPS_AdminProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningMode.AdminControl;

            // get the provisioning date
            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.SecureDNSExist)
            {
                provisioningInfo.Dns = provisioningRecord.SecureDNS;
            }

            if (provisioningRecord.SelectedHashDataExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.SelectedHashData);
            }

            // determine the hash algorithm
            if (provisioningRecord.SelectedHashTypeExist)
            {
                provisioningInfo.hashAlgorithm = (HashAlgorithmType)Enum.ToObject(typeof(HashAlgorithmType), provisioningRecord.SelectedHashType);
            }

            if (provisioningRecord.HashIsOemDefaultExist)
            {
                provisioningInfo.IsDefault = provisioningRecord.HashIsOemDefault;
            }

            if (provisioningRecord.CaCertificateSerialsExist)
            {
                provisioningInfo.CaSerialNumber = FormatHexString(provisioningRecord.CaCertificateSerials);
            }
        }

        #endregion
    }
}
