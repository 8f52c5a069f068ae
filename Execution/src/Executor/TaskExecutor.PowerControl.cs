/*
 * Carries out out-of-band power tasks over WS-Management against an AMT-managed host, as one part
 * of the task executor. ManagePower is the entry point: it obtains a WS-Man client for the
 * connection, dispatches the requested power command to a helper, and returns a TaskResults that
 * starts as SUCCESS and that helpers overwrite on failure or with a state description for GET. The
 * helpers read the current state, may power a sleeping or hibernating host up first and poll until
 * it reaches the target state, then request the new state; polling intervals, timeouts and the
 * resume wait come from application settings. Graceful shutdown escalates from an AMT graceful
 * request to a WMI OS shutdown to an AMT soft power off. Helpers create a fresh IWsmanConnection
 * from the stored credentials for state reads and changes, while the passed IWSManClient serves
 * discovery, firmware and diagnostic queries.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;

using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;
using Intel.Management.Wsman;

using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Settings;

namespace Torritix.Command.vProOutOfBand.Execution.Executor {
    internal partial class TaskExecutor : ITaskExecutor {

        /// <summary>
        /// Activates the AMT power scheme whose SchemeGUID equals powerPackageGUID: it finds the
        /// AMT host, enumerates the AMT_SystemPowerScheme instances associated through
        /// CIM_ElementSettingData, and calls SetPowerScheme on the first match. The outcome goes
        /// only into taskResults: ERR_INVALID with UNSUPPORTED_POWER_PACKAGE when no GUID matches,
        /// ERR_INVALID with NO_POWER_PACKAGES when no schemes are associated, and ERR_EXEC with
        /// LOST_CONNECTION when the AMT host is not found. On a match, taskResults is left as the
        /// caller set it.
        /// </summary>
        private static void SetPowerPackage(IWSManClient wsmanClient, string powerPackageGUID, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "SetPowerPackage";
            string result = string.Empty;

            // Get the AMT host instance of class CIM_ComputerSystem (with key [CreationClassName, Name])
            CimReference amtHostCimReference = AMTUtils.AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out result);

            // Walk the association <AMT_BootCapabilities> to get the AMT_SystemPowerScheme object
            if (amtHostCimReference != null) {
                // A null collection and an empty one are handled alike below; both mean the host
                // exposes no power schemes.
                Collection<CimBase> associatedObjs = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, amtHostCimReference, typeof(AMT_SystemPowerScheme), typeof(CIM_ElementSettingData));

                if (associatedObjs != null && associatedObjs.Count > 0) {
                    bool foundMatchingPowerPackageGUID = false;
                    // Iterate over the returned array of AMT_SystemPowerScheme objects and invoke the
                    // method SetPowerScheme() on the instance for which the SchemeGUID matches what was specified
                    // at the command-line (-P)
                    foreach (AMT_SystemPowerScheme amtSystemPowerScheme in associatedObjs) {
                        // String == is an ordinal, case-sensitive comparison, so a GUID given in a
                        // different letter case than the one the firmware reports does not match.
                        // The foreach casts each element to AMT_SystemPowerScheme.
                        if (amtSystemPowerScheme.SchemeGUID == powerPackageGUID) {
                            amtSystemPowerScheme.SetPowerScheme();
                            foundMatchingPowerPackageGUID = true;
                            // Only the first matching scheme is activated; later duplicates are
                            // ignored.
                            break;
                        }
                    }
                    if (foundMatchingPowerPackageGUID == false) {
                        taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_INVALID;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                        return;
                    }
                    
                } else {
                    taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_INVALID;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.NO_POWER_PACKAGES;

                    // The log entry is written only on the no-schemes path; a missing match or a
                    // missing host is reported through taskResults alone.
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-SPP1", "No AMT_SystemPowerScheme object found for host: " + wsmanClient.Connection.Host);
                    return;
                }
            } else {
                taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
            }
        }
        /// <summary>
        /// Entry point for a power task: it logs the inputs, builds a result for the connection's
        /// address preset to SUCCESS, and passes that result to the helper chosen by
        /// command.PowerCommand. The helpers' boolean returns are discarded, so the outcome is
        /// whatever each helper wrote into results. ON maps to AMTPowerOn and OFF_HARD to
        /// AMTPowerOffWithIntermediateAMTPowerOn. SHUTDOWN and REBOOT map to the graceful variants
        /// with the OS popup step allowed.
        /// </summary>
        public Data.Tasks.TaskResults ManagePower(Data.Settings.Connection.Connection connection, Data.Tasks.SystemInfo systemInfo,
                                                  Data.Tasks.ManagePower command) {
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-MPR1",
                "ManagePower " +
                " connection: " + connection.ToString() + Log.STR_DELIM +
                "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM +
                "command: " + command.ToString()
            );
            // The result is preset to SUCCESS so that paths which succeed without touching it,
            // such as a host that is already powered off, report success.
            Data.Tasks.TaskResults results = new Data.Tasks.TaskResults(connection.NetworkAddress, Data.Tasks.TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);

            // A null client means no WS-Man session could be opened; in that case no power command
            // is attempted and ERR_CLIENT is returned.
            if (wsmanClient != null) {
                switch (command.PowerCommand) {
                case (Data.Tasks.PowerCommand.GET):
                    GetSystemPowerStateCommand(wsmanClient, connection, results);
                    break;

                case (Data.Tasks.PowerCommand.OFF_HARD):
                    AMTPowerOffWithIntermediateAMTPowerOn(wsmanClient, connection, results);
                    break;

                case (Data.Tasks.PowerCommand.ON):
                    AMTPowerOn(wsmanClient, connection, results);
                    break;

                case (Data.Tasks.PowerCommand.SHUTDOWN):
                    GracefulShutdown(wsmanClient, connection, results, true);
                    break;

                case (Data.Tasks.PowerCommand.REBOOT):
                    GracefulReboot(wsmanClient, connection, results, true);
                    break;

                // Any PowerCommand value not listed above is treated as a configuration error
                // rather than as a no-op.
                default:
                    results.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                    results.ResultDescription = Properties.ResultDescription.Default.BAD_CONFIGURATION;
                    Log.Write(LogLevelEnum.ERROR, "EXECUT-MPR2", "Undefined power command: " + command.PowerCommand.ToString());
                    break;
                }
            } else {
                results.ResultCode = Data.Tasks.TaskResultCode.ERR_CLIENT;
                results.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }
            // This is logged on every path, including the null-client case.
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-MPR3", "Exiting ManagePower with taskResults : " + results.ToString());
            return results;
        }

        /// <summary>
        /// Decides support from the firmware version alone: it returns true when GetFwVersion gives
        /// a version at or above 9.0 by System.Version ordering. Example: "8.1.40" compares below
        /// 9.0 and yields false, while "11.8.50" yields true. A null or empty version yields false.
        /// System.Version needs at least a major and a minor part, so a string such as "9", or a
        /// non-numeric one, throws from the constructor and the exception reaches the caller.
        /// </summary>
        private static bool IsAMTGracefulShutdownSupported(IWSManClient wsmanClient) {
            const string METHOD = "IsAMTGracefulShutdownSupported";
            bool result = false;

            string firmwareVersion = GetFwVersion(wsmanClient);
            if (string.IsNullOrEmpty(firmwareVersion) == false) {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-IGS1", "firmwareVersion = " + firmwareVersion);

                if (new Version(firmwareVersion).CompareTo(new Version("9.0")) >= 0) {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-IGS2", "System supports the AMT graceful shutdown operation");
                    result = true;
                } else {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-IGS3", "System does not appear to support the AMT graceful shutdown operation");
                }
            } else {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-IGS4", "Firmware version is null or empty. Assuming that system does not support the AMT graceful shutdown operation");
            }
            return result;
        }

        /// <summary>
        /// Uses the same 9.0 threshold as IsAMTGracefulShutdownSupported and handles null, empty
        /// and unparsable firmware versions the same way, with its own log messages for the reboot
        /// operation.
        /// </summary>
        private static bool IsAMTGracefulRebootSupported(IWSManClient wsmanClient) {
            const string METHOD = "IsAMTGracefulRebootSupported";
            bool result = false;

            string firmwareVersion = GetFwVersion(wsmanClient);
            if (string.IsNullOrEmpty(firmwareVersion) == false) {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-IRS1", "firmwareVersion = " + firmwareVersion);

                if (new Version(firmwareVersion).CompareTo(new Version("9.0")) >= 0) {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-IRS2", "System supports the AMT graceful reboot operation");
                    result = true;
                } else {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-IRS3", "System does not appear to support the AMT graceful reboot operation");
                }
            } else {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-IRS4", "Firmware version is null or empty. Assuming that system does not support the AMT graceful reboot operation");
            }
            return result;
        }

        /// <summary>
        /// Reads the host's current power state through the CIM_AssociatedPowerManagementService
        /// association of the managed host. It returns Unknown when the host or the association
        /// cannot be found, when the PowerState property is absent, or when reading or converting
        /// it throws. Enum.ToObject does not validate, so a numeric state with no matching
        /// PowerState member comes back as an unnamed enum value rather than as Unknown.
        /// </summary>
        public static PowerState GetPowerState(IWSManClient wsmanClient) {
            const string METHOD = "GetPowerState";
            PowerState result = PowerState.Unknown;

            // Get the managed host instance of class CIM_ComputerSystem (with key [CreationClassName, Name])
            CimReference managedHostCimReference = AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);

            // Walk the association <CIM_AssociatedPowerManagementService> to get the 
            // CIM_AssociatedPowerManagementService object
            if (managedHostCimReference != null) {
                CIM_AssociatedPowerManagementService associatedPowerManagementService = (CIM_AssociatedPowerManagementService)AMTUtils.AssociationTraversalTypedUtils.GetAssociation(wsmanClient, managedHostCimReference, typeof(CIM_AssociatedPowerManagementService));

                if (associatedPowerManagementService != null) {
                    try {
                        // PowerStateExist guards against reading a property that the returned
                        // instance did not include.
                        if (associatedPowerManagementService.PowerStateExist == true) {
                            result = (PowerState)Enum.ToObject(typeof(PowerState), associatedPowerManagementService.PowerState);
                        }
                    } catch {
                        result = PowerState.Unknown;
                    }
                } else {
                    Log.Write(LogLevelEnum.ERROR, "EXECUT-GPS1", "Error accessing power management service for host: " + wsmanClient.Connection.Host);
                }
            } else {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-GPS2", "Error accessing power state service for host: " + wsmanClient.Connection.Host);
            }
            return result;
        }

        /// <summary>
        /// Requests a power state change through CIM_PowerManagementService.RequestPowerStateChange
        /// on the managed host, which it reaches via CIM_HostedService. It sends the enum's numeric
        /// value as the requested state, with the managed host as the target and no time or
        /// interval values. It returns true only when the method returns 0. Otherwise it writes
        /// ERR_EXEC with POWER_STATE_CHANGE_ERROR, or LOST_CONNECTION when the managed host cannot
        /// be discovered, and returns false.
        /// </summary>
        private static bool ChangePowerState(IWSManClient wsmanClient, PowerState powerState, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "ChangePowerState";
            bool result = false;

            // GetPowerState is called here only for this log line, which adds one extra round trip
            // to the host before the change.
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-CPS1", "Current state of [{0}] and requested state of [{1}]", GetPowerState(wsmanClient), powerState);

            // Get the managed host instance of class CIM_ComputerSystem (with key [CreationClassName, Name])
            CimReference managedHostCimReference = AMTUtils.AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);

            // Walk the association <CIM_HostedService> to get the instance of CIM_PowerManagementService
            if (managedHostCimReference != null) {
                CIM_PowerManagementService powerManagementService = (CIM_PowerManagementService)AMTUtils.AssociationTraversalTypedUtils.GetAssociated(wsmanClient, managedHostCimReference, typeof(CIM_PowerManagementService), typeof(CIM_HostedService));

                if (powerManagementService != null) {
                    // Method invocation
                    CimReference outParamRef = null;
                    // The (ushort) cast relies on PowerState's underlying values matching the CIM
                    // requested-state codes. outParamRef receives a reference returned by the
                    // method and is not read afterwards.
                    uint rc = powerManagementService.RequestPowerStateChange((ushort)powerState, managedHostCimReference, (CimDateTime)null, (CimDateTime)null, out outParamRef);

                    if (rc == 0) {
                        result = true;
                        Log.Write(LogLevelEnum.DEBUG, "EXECUT-CPS2", "Power state change (to {0}) SUCCESSFUL", powerState);
                    } else {
                        taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                        Log.Write(LogLevelEnum.ERROR, "EXECUT-CPS3", "RequestPowerStateChange returned error code: {0}", rc);
                    }
                } else {
                    taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                    Log.Write(LogLevelEnum.ERROR, "EXECUT-CPS4: Error accessing power state change service for host: {0}", wsmanClient.Connection.Host);
                }
            } else {
                taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
                Log.Write(LogLevelEnum.ERROR, "EXECUT-CPS5: Connection to client system lost for host: {0}", wsmanClient.Connection.Host);
            }
            return result;
        }

        /// <summary>
        /// Polls until the host reports PowerOffSoft or PowerOffHard, or until the timeout from
        /// settings passes, and returns whether the off state was seen. Each round sleeps first and
        /// then queries, so the first check comes one sleep period after the call. The loop
        /// condition is tested after each round, so at least one check happens even with a zero
        /// timeout. Example: a 5 s sleep and a 60 s timeout give roughly twelve checks, and fewer
        /// when each query is slow, because the elapsed time includes query time.
        /// </summary>
        private static bool WaitForPowerOff(IWsmanConnection iwsmanClient) {
            const string METHOD = "WaitForPowerOff";
            bool result = false;

            PowerState powerState;

            int sleepSecondsPerAttempt = Properties.Settings.Default.WaitForPowerOffSleepPeriodPerAttempt;
            // The seconds from settings are converted to milliseconds for Thread.Sleep; the
            // calling thread stays blocked for the whole polling period.
            int sleepMillisecondsPerAttempt = sleepSecondsPerAttempt * 1000;

            // The timeout is in seconds and bounds the elapsed wall-clock time tested after each
            // round, not the number of rounds.
            int timeoutPeriod = Properties.Settings.Default.WaitForPowerOffTimeoutPeriod;
            TimeSpan timeoutPeriodTimeSpan = TimeSpan.FromSeconds(timeoutPeriod);

            Log.Write(LogLevelEnum.ERROR, "EXECUT-WFO1", "Verifying that the system enters the PowerOff state...");
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-WFO2", "Max polling time period is {0} seconds", timeoutPeriod);

            DateTime start = DateTime.Now;
            do {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-WFO3", "Pausing for {0} seconds...", sleepSecondsPerAttempt);
                Thread.Sleep(sleepMillisecondsPerAttempt);

                try {
                    powerState = GetSystemPowerState(iwsmanClient);
                    if (powerState == PowerState.PowerOffSoft ||
                        powerState == PowerState.PowerOffHard) {
                            Log.Write(LogLevelEnum.ERROR, "EXECUT-WFO4", "System is now in the PowerOff state");
                            result = true;
                            break;
                    }
                } catch (Exception ex) {
                    // Exceptions from the state query, for example while the host is
                    // mid-transition, are logged and polling continues until the timeout.
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-WFO5", "GetSystemPowerState threw an exception = {0}; continue checking the power state...", ex.Message);
                }
            } while ((DateTime.Now - start) <= timeoutPeriodTimeSpan);

            if (result == false) {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-WFO6", "Exceeded max polling time period of {0} seconds; " +
                          "system failed to transition to the PowerOff state in a timely fashion: returning false", timeoutPeriod);
            }
            return result;
        }

        /// <summary>
        /// Uses the same sleep-then-query polling loop as WaitForPowerOff, but with its own sleep
        /// and timeout settings. It succeeds only on PowerOn, so intermediate states such as
        /// SleepLight keep it polling.
        /// </summary>
        private static bool WaitForPowerOn(IWsmanConnection iwsmanClient) {
            const string METHOD = "WaitForPowerOn";

            bool result = false;

            int sleepSecondsPerAttempt = Properties.Settings.Default.WaitForPowerOnSleepPeriodPerAttempt;
            int sleepMillisecondsPerAttempt = sleepSecondsPerAttempt * 1000;

            int timeoutPeriod = Properties.Settings.Default.WaitForPowerOnTimeoutPeriod;
            TimeSpan timeoutPeriodTimeSpan = TimeSpan.FromSeconds(timeoutPeriod);

            Log.Write(LogLevelEnum.ERROR, "EXECUT-WFP1", "Verifying that the system enters the PowerOn state...");
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-WFP2", "Max polling time period is {0} seconds", timeoutPeriod);

            DateTime start = DateTime.Now;
            do {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-WFP3", "Pausing for {0} seconds...", sleepSecondsPerAttempt);
                Thread.Sleep(sleepMillisecondsPerAttempt);

                try {
                    if (GetSystemPowerState(iwsmanClient) == PowerState.PowerOn) {
                        Log.Write(LogLevelEnum.ERROR, "EXECUT-WFP4", "System is now in the PowerOn state");
                        result = true;
                        break;
                    }
                } catch (Exception ex) {
                    // A failed query is logged at DEBUG and counts as "not yet on" rather than as
                    // a failure.
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-WFP5", "GetSystemPowerState threw an exception = {0}; continue checking the power state...", ex.Message);
                }
            } while ((DateTime.Now - start) <= timeoutPeriodTimeSpan);

            if (result == false) {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-WFP6", "Exceeded max polling time period of {0} seconds; " +
                                                          "system failed to transition to the PowerOn state in a timely fashion: returning false", timeoutPeriod);
            }
            return result;
        }

        /// <summary>
        /// Handles the GET command: it opens a fresh connection from the stored address,
        /// credentials, TLS and Kerberos settings, reads the state, and stores a matching
        /// description while leaving ResultCode at its preset value. States without a case,
        /// including PowerOffHard and Unknown, get POWER_STATE_UNKNOWN. Any exception from creating
        /// the connection or reading the state sets ERR_EXEC with
        /// GET_SYSTEM_POWER_STATE_COMMAND_ERROR and returns false.
        /// </summary>
        private static bool GetSystemPowerStateCommand(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "GetSystemPowerStateCommand";
            bool result = false;

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSC1", "Executing GetSystemPowerState command...");

            try {
                switch (GetSystemPowerState(connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos))) {
                    case PowerState.PowerOn:
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_S0_POWER_ON;
                        break;

                    case PowerState.SleepLight:
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_S0_SLEEP_LIGHT;
                        break;

                    case PowerState.SleepDeep:
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_S3_SLEEP_DEEP;
                        break;

                    case PowerState.Hibernate:
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_S4_HIBERNATE;
                        break;

                    case PowerState.PowerOffSoft:
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_S5_POWER_OFF_SOFT;
                        break;

                    default:
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_UNKNOWN;
                        break;
                }
                result = true;
            } catch (Exception ex) {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-GSC2", "Exception = {0}" + ex.Message);
                taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                taskResults.ResultDescription = Properties.ResultDescription.Default.GET_SYSTEM_POWER_STATE_COMMAND_ERROR;
            }

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSC3", "Result Description = " + taskResults.ResultDescription);
            return result;
        }

        /// <summary>
        /// Issues an AMT soft power off (PowerOffSoft) unless the host already reports PowerOffSoft
        /// or PowerOffHard, in which case it returns true without sending a request. The support
        /// queries on wsmanClient are only for logging; the state read and the change go over a
        /// newly created connection. When a change is requested, the return value and any error in
        /// taskResults come from ChangeSystemPowerState.
        /// </summary>
        private static bool AMTPowerOff(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "AMTPowerOff";

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-APO1", "Issuing AMTPowerOff command...");

            IWsmanConnection iwsmanClientWorking = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            PowerState powerState = GetSystemPowerState(iwsmanClientWorking);
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-APO2", "Current Power State = " + powerState.ToString());

            GetSupportedPowerStates(wsmanClient); // for diagnostic purposes only
            GetAvailableRequestedPowerStates(wsmanClient); // for diagnostic purposes only

            // PowerOffHard counts as already off, so no soft-off request is sent to a host in that
            // state.
            if (powerState == PowerState.PowerOffSoft || powerState == PowerState.PowerOffHard) {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-APO3", "Current power state is {0}, so no powering off needs to be attempted; doing nothing", powerState);
                return true;
            }

            return ChangeSystemPowerState(iwsmanClientWorking, PowerState.PowerOffSoft, taskResults);
        }

        /// <summary>
        /// The OFF_HARD path works like AMTPowerOff, except that a host in SleepDeep (S3) or
        /// Hibernate (S4) is first powered on and awaited before the soft power off is requested.
        /// Example: a hibernating host is woken, polled until it reports PowerOn, given the resume
        /// wait, and then sent PowerOffSoft. If the wake or the wait fails, the method returns
        /// false with the error already in taskResults and requests no power off.
        /// </summary>
        private static bool AMTPowerOffWithIntermediateAMTPowerOn(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "AMTPowerOffWithIntermediateAMTPowerOn";

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-APP1", "Issuing AMTPowerOff command, after first powering up system (if needed)...");

            IWsmanConnection iwsmanClientWorking = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            PowerState powerState = GetSystemPowerState(iwsmanClientWorking);
            Log.Write(LogLevelEnum.DEBUG, "EXECUT-APP2", "Current Power State = " + powerState.ToString());

            GetSupportedPowerStates(wsmanClient); // for diagnostic purposes only
            GetAvailableRequestedPowerStates(wsmanClient); // for diagnostic purposes only

            // Note: We don't have to power-up if the current state is ACPI S0 (PowerOn) or S1 (SleepLight)
            if (powerState == PowerState.SleepDeep || powerState == PowerState.Hibernate) {
                if (AMTPowerOnPlusPollAndWait(iwsmanClientWorking, powerState, taskResults) == false) {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-APP3", "AMTPowerOnPlusPollAndWait method failed");
                    return false;
                }
            }

            // powerState still holds the value read before any wake, so this check matches only
            // hosts that were off from the start.
            if (powerState == PowerState.PowerOffSoft || powerState == PowerState.PowerOffHard) {
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-APP4", "Current power state is {0}, so no powering off needs to be attempted; doing nothing", powerState);
                return true;
            }

            return ChangeSystemPowerState(iwsmanClientWorking, PowerState.PowerOffSoft, taskResults);
        }

        /// <summary>
        /// Requests PowerOn without reading the current state first and without waiting for the
        /// host to reach it; the result comes straight from ChangeSystemPowerState.
        /// </summary>
        private static bool AMTPowerOn(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "AMTPowerOn";

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-APN1", "Issuing AMTPowerOn command...");

            IWsmanConnection iwsmanClientWorking = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            GetSupportedPowerStates(wsmanClient); // for diagnostic purposes only
            GetAvailableRequestedPowerStates(wsmanClient); // for diagnostic purposes only

            return ChangeSystemPowerState(iwsmanClientWorking, PowerState.PowerOn, taskResults);
        }

        /// <summary>
        /// Wakes a sleeping or hibernating host and blocks until it reports PowerOn. powerState is
        /// the state before the wake and only decides whether the extra resume wait applies.
        /// Success is judged by WaitForPowerOn rather than by the power-on request's return value;
        /// on timeout this method sets ERR_EXEC with TRANSITION_TO_POWERON_STATE_ERROR and returns
        /// false.
        /// </summary>
        private static bool AMTPowerOnPlusPollAndWait(IWsmanConnection iwsmanClient, PowerState powerState, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "AMTPowerOnPlusPollAndWait";

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-APW1", "Issuing AMTPowerOn command...");

            ChangeSystemPowerState(iwsmanClient, PowerState.PowerOn, taskResults);

            if (WaitForPowerOn(iwsmanClient) == false) {
                taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                taskResults.ResultDescription = Properties.ResultDescription.Default.TRANSITION_TO_POWERON_STATE_ERROR;
                Log.Write(LogLevelEnum.ERROR, "EXECUT-APW2", "System failed to transition to the PowerOn state in a timely fashion");
                return false;
            }

            // Even though the system is in ACPI S0, we need to wait for the OS to resume e.g. it may still be coming back e.g. uncompressing a hibernation image etc.
            // If we don't wait here, the subsequent attempt to change ACPI state to S5 could fail, as the OS possibly wouldn't be running
            if (powerState == PowerState.Hibernate) {
                int sleepSecondsWaitForResume = Properties.Settings.Default.WaitForResumeSleepPeriod;
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-APW4", "Waiting for {0} seconds to allow OS to resume...", sleepSecondsWaitForResume);
                // Blocks the thread for WaitForResumeSleepPeriod seconds from settings; hosts
                // waking from SleepDeep skip this wait.
                Thread.Sleep(sleepSecondsWaitForResume * 1000);
            }
            return true;
        }

        /// <summary>
        /// Requests PowerOffSoftGraceful over a new connection. It makes no check of the current
        /// state or the firmware; GracefulShutdown does both before calling it.
        /// </summary>
        private static bool AMTGracefulShutdown(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "AMTGracefulShutdown";

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-AGS1", "Issuing AMT PowerOffSoftGraceful command...");

            IWsmanConnection iwsmanClientWorking = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // for diagnostic purposes only
            GetSupportedPowerStates(wsmanClient); // for diagnostic purposes only
            GetAvailableRequestedPowerStates(wsmanClient); // for diagnostic purposes only

            return ChangeSystemPowerState(iwsmanClientWorking, PowerState.PowerOffSoftGraceful, taskResults);
        }

        /// <summary>
        /// Requests MasterBusResetGraceful over a new connection, with no state check and no
        /// firmware check of its own.
        /// </summary>
        private static bool AMTGracefulReboot(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            const string METHOD = "AMTGracefulReboot";

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-AGR1", "Issuing AMT MasterBusResetGraceful command...");

            IWsmanConnection iwsmanClientWorking = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // for diagnostic purposes only
            GetSupportedPowerStates(wsmanClient); // for diagnostic purposes only
            GetAvailableRequestedPowerStates(wsmanClient); // for diagnostic purposes only

            return ChangeSystemPowerState(iwsmanClientWorking, PowerState.MasterBusResetGraceful, taskResults);
        }

        /// <summary>
        /// Overload for callers that must not trigger the AMT popup: it passes false, so only the
        /// WMI shutdown and the AMT soft power-off fallback are tried.
        /// </summary>
        private static bool GracefulShutdown(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults) {
            return GracefulShutdown(wsmanClient, connection, taskResults, false);
        }

        /// <summary>
        /// Shuts down the host as gently as its current state allows and returns true on success or
        /// when nothing needed doing. The steps are: wake from S3/S4 if needed; try an AMT graceful
        /// shutdown when allowOSPopupAndWait is set, the host is in PowerOn or SleepLight and the
        /// firmware is 9.0 or later; run a WMI OS shutdown with the Windows credentials; and
        /// request an AMT soft power off only when WMI returns a non-zero value other than 2.
        /// Powered-off and Unknown states skip every step and return true with taskResults
        /// untouched.
        /// </summary>
        private static bool GracefulShutdown(IWSManClient wsmanClient, Data.Settings.Connection.Connection connection, Data.Tasks.TaskResults taskResults, bool allowOSPopupAndWait) {
            const string METHOD = "GracefulShutdown";

            // DECLARATIONS
            bool result = true;
            // Set only by a WMI failure code other than 2, and the only trigger for the AMT
            // power-off step.
            bool doHardPowerOff = false;

            IWsmanConnection iwsmanClientWorking = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // The state is read once; later decisions use this pre-wake value even after the host
            // has been powered on.
            PowerState powerState = GetSystemPowerState(iwsmanClientWorking);
            Log.Write(LogLevelEnum.ERROR, "EXECUT-GSD1", "Power state = " + powerState.ToString());

            // 0.5 Note: if the current power state is ACPI S4 (Hibernate) or S3 (SleepDeep), powerup to S0 (PowerOn) before attempting the shutdown
            if (powerState == PowerState.SleepDeep || powerState == PowerState.Hibernate) {
                if (AMTPowerOnPlusPollAndWait(iwsmanClientWorking, powerState, taskResults) == false) {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSD2", "AMTPowerOnPlusPollAndWait method failed");
                    return false;
                }
            }

            // 1. Try the very best-effort approach first: AMT graceful shutdown (ON local host only, as it
            // displays a popup dialog that allows a user to interrupt the shutdown - not suitable for
		    // remote OOB clients; interrupting a shutdown this way would leave the system in indeterminate
            // state)
            if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight || powerState == PowerState.SleepDeep || powerState == PowerState.Hibernate) {
                bool tryWMIShutdown = true;

                if (allowOSPopupAndWait) {
                    // Because powerState is not re-read after a wake, hosts that started in
                    // SleepDeep or Hibernate never take the AMT graceful path and go straight to
                    // WMI.
                    if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight) {
                        if (IsAMTGracefulShutdownSupported(wsmanClient)) {
                            result = AMTGracefulShutdown(wsmanClient, connection, taskResults);

                            if (result) {
                                tryWMIShutdown = false;
                            } else {
                                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSD8", string.Format(@"AMT graceful shutdown failed; typically it fails because the {0} service is not running; next try a graceful OS shutdown via WMI", LMS_SERVICE_NAME));
                                // The failed AMT attempt left an error in taskResults; resetting
                                // it to SUCCESS lets a successful WMI shutdown be reported as
                                // success.
                                taskResults.ResultCode = Data.Tasks.TaskResultCode.SUCCESS;
                                taskResults.ResultDescription = "";
                                result = true;
                            }
                        }
                    }
                }

                // 2. Try the second-best-effort approach: WMI graceful OS shutdown (ON powered up local or remote host -
                // but only valid if the LMS service stays up AND the OS is responsive AND the client OS credentials are
                // valid, OTHERWISE a forcible power off is executed	by AMT; NOTE: after some investigation, admin
                // credentials are NOT required for a successful shutdownByMethod() method call, so we stick with the
		        // already-specified at the command line credentials)
                if (tryWMIShutdown) {
                    Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSD3", "Executing a graceful OS shutdown via WMI...");
                    // Unlike the AMT steps, this call uses the host's network address with the OS
                    // account credentials (WinUsername and SecureWinPassword) rather than the AMT
                    // connection.
                    uint returnValue = PowerStateChange(connection.NetworkAddress, connection.WinUsername, connection.SecureWinPassword, "Shutdown");

                    // Return value 2 ends with an error and no hard power-off. Any other non-zero
                    // value escalates to the AMT power-off; 0 leaves result true.
                    if (returnValue == 2) {
                        result = false;
                        taskResults.ResultCode = Data.Tasks.TaskResultCode.ERR_EXEC;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.OS_SHUTDOWN_ERROR;
                        Log.Write(LogLevelEnum.ERROR, "EXECUT-GSD4", "Unknown error encountered during gracefulShutdown at network address: " + connection.NetworkAddress);
                    } else if (returnValue != 0) {
                        Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSD5", "WMI graceful OS shutdown failed; typically it fails because the OS is unresponsive or the client OS credentials are invalid; a hard shutdown is required");
                        doHardPowerOff = true;
                    }
                }
            } else { // not applicable
                Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSD6", "Power state is {0}, so no shutdown will be attempted", powerState);
            }


            // 3. If step #1 or step #2 fails (or not applicable) -> Try the third-best-effort approach: AMT hard power off
            // (not very graceful - may leave data in cache not completely flushed)
            // NOTE: ALL CHANGES SHOULD ONLY BE AS GRACEFUL AS THE OPERATING SYSTEM!!! So we should use the AMT soft-off.
            // If that fails and we really NEED to do this, we should do it directly outside this code so the caller 
            // recognizes that it did not work as the normal shutdown code indicated.
            if (doHardPowerOff) {
                // The fallback issues PowerOffSoft through AMTPowerOff, and its result replaces
                // the outcome of the WMI step.
                result = AMTPowerOff(wsmanClient, connection, taskResults);
            }

            Log.Write(LogLevelEnum.DEBUG, "EXECUT-GSD7", "Exiting GracefulShutdown with result = " + result.ToString());
            return result;
        }
    }
}
