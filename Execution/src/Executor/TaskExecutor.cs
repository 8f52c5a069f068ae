/*
 * Runs BIOS-related tasks on a remote system over a WS-Management client: reading the state of the
 * remote disk-wipe attribute, and setting, clearing or constraining BIOS passwords. Each public
 * method creates a TaskResults that starts as Success and gets a client from GetWsManClient. It
 * then enumerates the BIOS attributes once and returns early, with a specific result code and
 * description, at the first check that fails. Helpers receive that same TaskResults and record
 * their outcome in it, so the last helper to run decides what the caller sees. The static
 * _biosChangedState is cleared when ConfigureBIOSPassword starts and set by TrackBIOSChangeState
 * when a step succeeds; it decides whether a reboot follows changes to password rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Execution.Helpers;
using Torritix.Command.vProOutOfBand.Status;
using Torritix.Command.vProOutOfBand.Utils;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Reporting;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Static, so one flag is shared by every TaskExecutor instance and every call.
        /// ConfigureBIOSPassword resets it to false, only TrackBIOSChangeState sets it to true, and
        /// it is read just before the optional reboot that follows password-rule changes.
        /// </summary>
        private static bool _biosChangedState;
        private const string BIOS_ADMIN_PASSWORD = "Administrator Password";
        private const string BIOS_SYSTEM_PASSWORD = "System Password";
        private const string BIOS_PWDMINLEN = "PwdMinLen";
        private const int POST_REBOOT_SLEEP_TIME = 180000;
        private const string INSTANCE_INTEL_AMT = "Intel(r) AMT";
        private const string INSTANCE_MANAGED_SYSTEM = "ManagedSystem";

        private const string UNAUTHORIZED_ERROR = "401";

        private const string DEVICE_ID = "DeviceID";
        private const string ELEMENT_NAME = "ElementName";
        private const string CHEMISTRY = "Chemistry";
        private const string DESIGN_CAPACITY = "DesignCapacity";
        private const string FULL_CHARGE_CAPACITY = "FullChargeCapacity";
        private const string OP_STATUS = "OperationalStatus";
        private const string HEALTH_STATE = "HealthState";
        private const string ENABLED_STATE = "EnabledState";
        private const string REQUESTED_STATE = "RequestedState";
        private const string BATTERY_STATUS = "BatteryStatus";
        private const string CHARGING_STATUS = "ChargingStatus";
        private const string CHARGE_REMAINING = "EstimatedChargeRemaining";

        /// <summary>
        /// Property keys of an enumerated BIOS attribute. BIOS_CURRENT_VALUE and BIOS_IS_SET are
        /// passed to GetBIOSAttributePropertyValue below to choose which property is read, whose
        /// value is then taken from CurrentValue or IsSet.
        /// </summary>
        private const string BIOS_CONFIGURATIONS = "BIOS Configurations";
        private const string BIOS_ATTRIBUTE_NAME = "AttributeName";
        private const string BIOS_CURRENT_VALUE = "CurrentValue";
        private const string BIOS_PENDING_VALUE = "PendingValue";
        private const string BIOS_IS_SET = "IsSet";

        private const string SET_BIOS_SUCCEEDED = "ReturnValue = 0";

        /// <summary>
        /// Batch script taking five positional arguments in this order: address, user name,
        /// password, attribute name and attribute value. It invokes SetBIOSAttribute through winrm
        /// on port 16993 over HTTPS with Kerberos authentication.
        /// </summary>
        private const string SET_BIOS_SCRIPT =
            "\r\n        echo off\r\n        set address=%1\r\n        set username=%2\r\n        set password=%3\r\n        set attributeName=%4\r\n        set attributeValue=%5\r\n        call winrm invoke SetBIOSAttribute http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BIOSService -remote:https://%address%:16993/wsman -u:%username% -p:%password% -a:Kerberos -encoding:utf-8 -SPNPort @{AttributeName=%attributeName%;AttributeValue=%attributeValue%}\r\n        ";

        private const int STATUS_SUCCESS = 0;
        private const int STATUS_ERROR = 2;

        private const int IS_NEXT = 0;
        private const int IS_NEXT_SINGLE_USE = 1;
        private const int IS_NOT_NEXT = 32768;

        private const string BOOTSETTING_BIOSSETUP = "BIOSSetup";
        private const string BOOTSETTING_BIOSPAUSE = "BIOSPause";
        private const string BOOTSETTING_REFLASHBIOS = "ReflashBIOS";

        private const string KEY_INSTANCE_ID = "InstanceID";
        private const string ID_BOOT_CONFIG_SETTING_0 = "Intel(r) AMT: Boot Configuration 0";
        private const string ID_BOOT_CONFIG_SETTING_1 = "Intel(r) AMT:Boot Configuration 1";
        private const string BOOT_DIAGNOSTIC = "Intel(r) AMT: Force Diagnostic Boot";

        private const string STRUCTURED_BOOT_STRING =
            "StructuredBootString";

        /// <summary>
        /// Unlike the static _biosChangedState, these fields belong to each TaskExecutor instance.
        /// </summary>
        private string bootConfigInstanceID;

        private CimObjectReferencePair bootConfigSetting;
        private CimObjectReferencePair bootSettingData;

        private Collection<CimObjectReferencePair> orderedComponents;
        private const int STORAGE_MEDIA_PACKAGE_TYPE = 15;
        private const string MEDIA_DEVICE_DVD = "DVD";

        private const string SERVICE_STATE_RUNNING = "Running";
        private const string SERVICE_STATUS_OK = "OK";

        private const string LMS_SERVICE_NAME = "LMS";
        private const string Ip4Mapped = "::FFFF:";
        private const string ASSET_TAG_DEFAULT = "CIM_Chassis";

        /// <summary>
        /// Wipe state names. RetrieveStatusHDD compares its own lowercase literals instead of these
        /// constants, and it has no case for "unsupported".
        /// </summary>
        private const string BIOS_WIPE_HDD = "Remote Wipe-All Internal Drives";
        private const string BIOS_WIPE_HDD_UNSUPPORTED = "Unsupported";
        private const string BIOS_WIPE_HDD_UNARMED = "Unarmed";
        private const string BIOS_WIPE_HDD_ARMED = "Armed";
        private const string BIOS_WIPE_HDD_ERROR = "Error";

        /// <summary>
        ///     Retrieves the status of remote wipe
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="systemInfo"></param>
        /// <param name="command"></param>
        public TaskResults RetrieveStatusHDD(Connection connection, SystemInfo systemInfo,
            RetrieveHdd command)
        {
            Log.Write(LogLevelEnum.Debug, "EXECUT-RSH1", $"connection: {connection}{Log.STR_DELIM}systemInfo: {systemInfo}{Log.STR_DELIM}command: {command}");

            // Starts as Success. Every early return below overwrites both the code and the
            // description, so a caller never sees Success together with a failure description.
            var returnValue = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            var wsManClient = GetWsManClient(connection);
            // A null client means the target cannot be reached, so no BIOS query is attempted.
            if (wsManClient == null)
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-RSH2", "Client Unavailable");
                returnValue.ResultCode = TaskResultCode.ClientUnavailable;
                returnValue.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
                return returnValue;
            }

            Log.Write(LogLevelEnum.Debug, "EXECUT-RSH3", "IsWipeHDDSupported Supported");
            // returnValue is handed to the enumeration as well. A null collection is reported here
            // as NotSupported, whereas ConfigureBIOSPassword reports the same null as an Error.
            var biosAttribs = EnumerateBIOSAttributes(connection, returnValue);
            if (biosAttribs == null)
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-RSH4", "Unable to retrieve BIOS attributes");
                returnValue.ResultCode = TaskResultCode.NotSupported;
                returnValue.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_FEATURE;
                return returnValue;
            }
            // The attribute name depends on a firmware check made through the client. The same
            // name is used both to read the wipe state and, in the complete and error cases below,
            // to write it back as Disabled.
            var attributeName = GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.WipeHddReadWrite);
            var isHasWipeHDDBiosConfig = GetBIOSAttributePropertyValue(biosAttribs, attributeName, BIOS_CURRENT_VALUE);
            // The null-conditional yields null both when the attribute is missing and when it has
            // no current value, and both cases are reported as an unsupported BIOS attribute.
            var hWipeHDDBios = isHasWipeHDDBiosConfig?.CurrentValue;

            if (hWipeHDDBios == null)
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-RSH5", "HDD Wipe not supported on the target system");
                returnValue.ResultCode = TaskResultCode.NotSupported;
                returnValue.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_BIOS_ATTRIBUTE;
                return returnValue;
            }

            Log.Write(LogLevelEnum.Debug, "EXECUT-RSH6", "BiosAttributes present");
            // The wipe state is only reported once a trust relationship exists; without one the
            // task ends as BiosReject.
            if (!DoesTrustRelationshipExist(biosAttribs, wsManClient))
            {
                Log.Write(LogLevelEnum.Debug, "EXECUT-RSH7", "No Trust Relationship exists");
                returnValue.ResultCode = TaskResultCode.BiosReject;
                returnValue.ResultDescription = Properties.ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                return returnValue;
            }
            // Trust is valid.
            Log.Write(LogLevelEnum.Debug, "EXECUT-RSH8", "TrustRelationshipExist and is supported system");
            // Lowercasing makes "Armed", "ARMED" and "armed" all match. Any value outside the four
            // cases, such as "Unsupported", matches nothing, and the task returns the Success set
            // when returnValue was created.
            switch (hWipeHDDBios.ToString().ToLower())
            {
                case "unarmed":
                    returnValue.ResultCode = TaskResultCode.BIOSWipeUnArmed;
                    returnValue.ResultDescription = "The system is in 'Unarmed' state. No remote wipe operation is in progress";
                    break;
                case "armed":
                    returnValue.ResultCode = TaskResultCode.BIOSWipeArmed;
                    returnValue.ResultDescription = "The system is in Armed State. The remote wipe is in progress";
                    break;
                case "complete":
                    returnValue.ResultCode = TaskResultCode.Success;
                    returnValue.ResultDescription = "Remote wipe operation was completed successfully. Please initiate a system reboot to return system to unarmed state.";
                    // The attribute is written back as Disabled after a completed wipe.
                    // SetBIOSAttribute also receives returnValue, so anything it records there
                    // replaces the Success code and description set just above.
                    SetBIOSAttribute(connection, attributeName, ValueIDMapRemoteWipe.Disabled.ToString(), true, true, biosAttribs, returnValue);
                    break;
                case "error":
                    returnValue.ResultCode = TaskResultCode.Error;
                    returnValue.ResultDescription = "Remote wipe operation resulted in an error. Please initiate a remote connection to the system to review the logs";
                    // The error case resets the attribute the same way. A failure recorded by
                    // SetBIOSAttribute therefore replaces the Error code and description written
                    // above.
                    SetBIOSAttribute(connection, attributeName, ValueIDMapRemoteWipe.Disabled.ToString(), true, true, biosAttribs, returnValue);
                    break;
            }
            Log.Write(LogLevelEnum.Debug, "EXECUT-RSH9", $"TaskResults : {returnValue}");
            return returnValue;
        }

        /// <summary>
        ///     Configures the Bios Password
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="systemInfo"></param>
        /// <param name="configuration"></param>
        public TaskResults ConfigureBIOSPassword(Connection connection, SystemInfo systemInfo, ConfigureBIOSPassword configuration)
        {
            Log.Write(LogLevelEnum.Debug, "EXECUT-CBP01", $"connection: {connection}{Log.STR_DELIM}systemInfo: {systemInfo}{Log.STR_DELIM}configuration: {configuration}");

            var returnValue = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            var wsManClient = GetWsManClient(connection);

            // Cleared before any check, so a call that returns early leaves the flag false and
            // does not inherit a value from an earlier call.
            _biosChangedState = false;

            if (wsManClient == null)
            {
                returnValue.ResultCode = TaskResultCode.ClientUnavailable;
                returnValue.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
                Log.Write(LogLevelEnum.Debug, "EXECUT-CBP02", "WsmanClient is Unavailable");
                return returnValue;
            }

            // The capability check uses both the client and systemInfo. An unsupported system is
            // rejected before any attribute is read.
            if (!IsBIOSConfigurationSupported(wsManClient, systemInfo))
            {
                returnValue.ResultCode = TaskResultCode.NotSupported;
                returnValue.ResultDescription = Properties.ResultDescription.Default.BIOS_CONFIGURATION_UNSUPPORTED;
                Log.Write(LogLevelEnum.Debug, "EXECUT-CBP03", "WsmanClient is Unsupported");
                return returnValue;
            }

            // The power state is only logged and plays no part in any decision below.
            var powerState = GetPowerState(wsManClient);
            Log.Write(LogLevelEnum.Info, "EXECUT-CBP04", $"Power state = {powerState}");
            // Attributes are read once here and the same collection is passed to every later step;
            // they are not enumerated again between steps within this call.
            var biosAttributes = EnumerateBIOSAttributes(connection, returnValue);
            if (biosAttributes == null)
            {
                returnValue.ResultCode = TaskResultCode.Error;
                returnValue.ResultDescription = Properties.ResultDescription.Default.BIOS_ENUMERATION_ERROR;
                Log.Write(LogLevelEnum.Debug, "EXECUT-CBP05", "BIOS attributes enumeration error");
                return returnValue;
            }
            var scriptPath = string.Empty;
            // A strong-password request takes precedence over every other flag and returns on its
            // own. A reboot follows only if that step ends as Success, not on
            // NoConfigurationChange.
            if (configuration.StrongPasswordSet)
            {
                ConfigureBIOSStrongPassword(connection, configuration, scriptPath, biosAttributes, returnValue);
                Log.Write(LogLevelEnum.Info, "EXECUT-CBP06", "Configured StrongPassword");
                if (configuration.Reboot && returnValue.ResultCode == TaskResultCode.Success)
                {
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBP07", "Rebooting system");
                    GracefulReboot(wsManClient, connection, returnValue);
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBP08", "Rebooted system");
                }
                return returnValue;
            }

            // Chooses between two paths for password rules. One sets the single PwdMinLen
            // attribute with the full configuration; the other passes only PasswordMinLength to
            // the separate admin and system minimum-length helper.
            var Gen11IsSet = IsGen11Bios(biosAttributes);

            if (configuration.PasswordMinLengthSet)
            {
                if (Gen11IsSet)
                {
                    ConfigurePwdMinLen(connection, configuration, scriptPath, biosAttributes, returnValue);
                    
                }
                else
                {
                    ConfigureBIOSPasswordMinLengths(connection, configuration.PasswordMinLength, scriptPath, biosAttributes, returnValue);
                }
                // Only Error stops processing. NoConfigurationChange, BiosReject or any other code
                // lets the later steps run even when ContinueOnError is false.
                if (returnValue.ResultCode == TaskResultCode.Error && !configuration.ContinueOnError)
                {
                    Log.Write(LogLevelEnum.Info, "EXECUT-CBP09", "Error with PasswordMinLengthSet, will not continue");
                    return returnValue;
                }
            }

            // Each rule wrapper resets returnValue to NoConfigurationChange before its own step,
            // so the final code reflects only the last rule that ran. Whether any earlier rule
            // succeeded is kept separately in _biosChangedState.
            if (Gen11IsSet)
            {
                if (configuration.PasswordLowerCaseRequiredSet)
                {
                    ConfigurePasswordLowerCaseRequired(connection, configuration, scriptPath, biosAttributes, returnValue);
                    if (returnValue.ResultCode == TaskResultCode.Error && !configuration.ContinueOnError)
                    {
                        Log.Write(LogLevelEnum.Info, "EXECUT-CBP10", "Error with PasswordLowerCaseRequiredSet, will not continue");
                        return returnValue;
                    }
                }

                if (configuration.PasswordUpperCaseRequiredSet)
                {
                    ConfigurePasswordUpperCaseRequired(connection, configuration, scriptPath, biosAttributes, returnValue);
                    if (returnValue.ResultCode == TaskResultCode.Error && !configuration.ContinueOnError)
                    {
                        Log.Write(LogLevelEnum.Info, "EXECUT-CBP11", "Error with PasswordUpperCaseRequiredSet, will not continue");
                        return returnValue;
                    }
                }

                if (configuration.PasswordDigitRequiredSet)
                {
                    ConfigurePasswordDigitRequired(connection, configuration, scriptPath, biosAttributes, returnValue);
                    if (returnValue.ResultCode == TaskResultCode.Error && !configuration.ContinueOnError)
                    {
                        Log.Write(LogLevelEnum.Info, "EXECUT-CBP12", "Error with PasswordDigitRequiredSet, will not continue");
                        return returnValue;
                    }
                }

                if (configuration.PasswordSpecialCharacterRequiredSet)
                {
                    ConfigurePasswordSpecialCharacterRequired(connection, configuration, scriptPath, biosAttributes, returnValue);
                    if (returnValue.ResultCode == TaskResultCode.Error && !configuration.ContinueOnError)
                    {
                        Log.Write(LogLevelEnum.Info, "EXECUT-CBP13", "Error with PasswordSpecialCharacterRequiredSet, will not continue");
                        return returnValue;
                    }
                }
            }
            else if (!configuration.PasswordMinLengthSet &&
                (configuration.PasswordLowerCaseRequiredSet || configuration.PasswordUpperCaseRequiredSet ||
                 configuration.PasswordDigitRequiredSet || configuration.PasswordSpecialCharacterRequiredSet))
            {
                returnValue.ResultCode = TaskResultCode.NoConfigurationChange;
                returnValue.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
            }

            // Any rule flag ends the call here, so one request never combines rule changes with
            // setting or clearing a password. The reboot depends on _biosChangedState, so it
            // happens even when the last rule did not end as Success, provided an earlier one did.
            if (configuration.PasswordMinLengthSet || configuration.PasswordLowerCaseRequiredSet ||
                configuration.PasswordUpperCaseRequiredSet || configuration.PasswordDigitRequiredSet ||
                configuration.PasswordSpecialCharacterRequiredSet)
            {
                if (configuration.Reboot && _biosChangedState)
                {
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBP14", "Configured password rule(s) and rebooting system");
                    GracefulReboot(wsManClient, connection, returnValue);
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBP15", "Rebooted system");
                }
                return returnValue;
            }

            // Admin and system password lengths are handled together by one helper, and the call
            // then returns without touching the passwords themselves.
            if (configuration.AdminPasswordLengthSet || configuration.SystemPasswordLengthSet)
            {
                ConfigureBIOSPasswordLengths(wsManClient, connection, configuration, scriptPath, biosAttributes, returnValue);
                return returnValue;
            }

            if (configuration.AdminPasswordSet)
            {
                // An admin password cannot be added while only a system password exists. IsSet is
                // compared with the exact lowercase strings "true" and "false", so any other
                // spelling fails the check and the request goes ahead, as does a missing
                // attribute, for which GetBIOSAttributePropertyValue returns null.
                if (GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.SystemPassword), BIOS_IS_SET)?.IsSet == "true" &&
                    GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.AdminPassword), BIOS_IS_SET)?.IsSet == "false")
                {
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBD16", "System password is set. Rejecting admin password set request");
                    returnValue.ResultCode = TaskResultCode.BiosReject;
                    returnValue.ResultDescription = Properties.ResultDescription.Default.BIOS_PASSWORD_REJECTED;
                    return returnValue;
                }

                // Three attribute names are resolved for the admin password: the password
                // attribute itself plus the current-value and new-value attributes. Each name
                // comes from the same firmware check.
                SetBIOSPassword(wsManClient, connection,
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.AdminPassword), 
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.AdminPasswordCurrent), 
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.AdminPasswordNew), 
                    configuration.SecureAdminPassword,
                    scriptPath, biosAttributes, returnValue);

                return returnValue;
            }

            // Unlike the admin branch, there is no IsSet precondition here, so a system password
            // is requested whatever the admin password state is.
            if (configuration.SystemPasswordSet)
            {
                SetBIOSPassword(wsManClient, connection,
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.SystemPassword), 
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.SystemPasswordCurrent), 
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.SystemPasswordNew), configuration.SecureSystemPassword,
                    scriptPath, biosAttributes, returnValue);

                return returnValue;
            }

            if (configuration.AdminPasswordClear)
            {
                // Clearing goes ahead only if IsSet is exactly "true". A missing attribute,
                // "false" or any other spelling turns the request into NoConfigurationChange.
                if (GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.AdminPassword), BIOS_IS_SET)?.IsSet != "true") 
                {
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBD17", "CLEAR ADMIN PASSWORD ignored (admin password is not set)");
                    returnValue.ResultCode = TaskResultCode.NoConfigurationChange;
                    returnValue.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                    return returnValue;
                }

                ClearBIOSPassword(wsManClient, connection, 
                    GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.AdminPassword), 
                    scriptPath, false, biosAttributes, returnValue);

                Log.Write(LogLevelEnum.Info, "EXECUT-CBD20", "CLEAR ADMIN PASSWORD operation complete.");

                return returnValue;
            }

            if (configuration.SystemPasswordClear)
            {
                if (GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.SystemPassword), BIOS_IS_SET)?.IsSet != "true")
                {
                    Log.Write(LogLevelEnum.Debug, "EXECUT-CBD21", "CLEAR SYSTEM PASSWORD ignored (system password is not set)");
                    returnValue.ResultCode = TaskResultCode.NoConfigurationChange;
                    returnValue.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                    return returnValue;
                }

                Log.Write(LogLevelEnum.Info, "EXECUT-CBD22", "Clearing system password");
                // Unlike the admin branch, the result is first set to Success with an empty
                // description. This discards anything the enumeration may have recorded, so only
                // ClearBIOSPassword's own outcome remains.
                returnValue.ResultCode = TaskResultCode.Success;
                returnValue.ResultDescription = string.Empty;
                ClearBIOSPassword(wsManClient, connection, GetAttributeNameBasedOnFirmwareCheck(wsManClient, AttributeIDMap.SystemPassword), scriptPath, false,
                    biosAttributes, returnValue);

            }

            // Reached after the system-password clear, or when no flag was set. In the latter case
            // the result is whatever enumeration left, which is Success as constructed unless it
            // was changed there.
            Log.Write(LogLevelEnum.Debug, "EXECUT-CBD23", $"TaskResults : {returnValue}");

            return returnValue;
        }

        /// <summary>
        /// Only ever sets the flag. A non-Success result leaves it unchanged, so once one step
        /// succeeds it stays true until the next ConfigureBIOSPassword call resets it. Because the
        /// field is static, the value is visible to every instance.
        /// </summary>
        private static void TrackBIOSChangeState(TaskResults taskResults)
        {
            if (taskResults.ResultCode == TaskResultCode.Success)
            {
                _biosChangedState = true;
                Log.Write(LogLevelEnum.Debug, "EXECUT-IBCSTRCS01", $"BIOS change state, TaskResults : {taskResults}");
            }
        }

        /// <summary>
        ///     Configures BIOS StrongPassword
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigureBIOSStrongPassword(Connection connection,
            ConfigureBIOSPassword configuration, string scriptPath,
            ICollection<BIOSAttribute> biosAttributes,
            TaskResults taskResults)
        {
            // The reset means that if SetStrongPassword records nothing, the caller sees
            // NoConfigurationChange. In that case ConfigureBIOSPassword skips the reboot, which
            // requires Success.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CBSP01", "Configuring StrongPassword");
            SetStrongPassword(connection, configuration, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CBSP02", $"Result code: {taskResults.ResultCode}");
        }

        /// <summary>
        ///     Configures PwdMinLen
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigurePwdMinLen(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            // Resetting the result here hides any earlier outcome. A later Error check in
            // ConfigureBIOSPassword therefore judges only what SetPasswordMinLength recorded.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CPML01", "Configuring PwdMinLen");
            SetPasswordMinLength(connection, configuration, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CPML02", $"Result code: {taskResults.ResultCode}");
        }

        /// <summary>
        ///     Configures Password Lowercase Required
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigurePasswordLowerCaseRequired(Connection connection,
            ConfigureBIOSPassword configuration, string scriptPath,
            ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            // Same reset as the other rule wrappers. The outcome of SetPasswordLowerCaseRequired
            // alone decides whether ConfigureBIOSPassword stops at the next Error check.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CPLCR01", "Configuring PasswordLowerCaseRequired");
            SetPasswordLowerCaseRequired(connection, configuration, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CPLCR02", $"Result code: {taskResults.ResultCode}");
        }

        /// <summary>
        ///     Configures Password Uppercase Required
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigurePasswordUpperCaseRequired(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            // Reset so that a rule which is already in the requested state, and records nothing,
            // reports NoConfigurationChange rather than an earlier step's result.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CPUCR01", "Configuring PasswordUpperCaseRequired");
            SetPasswordUpperCaseRequired(connection, configuration, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CPUCR02", $"Result code: {taskResults.ResultCode}");
        }

        /// <summary>
        ///     Configures Password Digit Required
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigurePasswordDigitRequired(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            // Reset before the digit rule; any Success from an earlier rule survives only through
            // _biosChangedState.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CPDRS01", "Configuring PasswordDigitRequired");
            SetPasswordDigitRequired(connection, configuration, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CPDRS02", $"Result code: {taskResults.ResultCode}");
        }

        /// <summary>
        ///     Configures Password Special Character Required
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigurePasswordSpecialCharacterRequired(
            Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes,
            TaskResults taskResults)
        {
            // Last rule in ConfigureBIOSPassword's Gen11IsSet sequence, so unless this flag is not
            // requested, its recorded outcome, or this NoConfigurationChange, is the code returned
            // to the caller.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CPSCR01", "Configuring PasswordSpecialCharacterRequired");
            SetPasswordSpecialCharacterRequired(connection, configuration, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CPSCR02", $"Result code: {taskResults.ResultCode}");
        }

        /// <summary>
        ///     Configures Password Min Lengths
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="passwordMinLength"></param>
        /// <param name="scriptPath"></param>
        /// <param name="biosAttributes"></param>
        /// <param name="taskResults"></param>
        private void ConfigureBIOSPasswordMinLengths(
            Connection connection, int passwordMinLength, string scriptPath, ICollection<BIOSAttribute> biosAttributes,
            TaskResults taskResults)
        {
            // Unlike ConfigurePwdMinLen, only the integer length is passed on, and the log marks
            // it as covering both the admin and the system minimum length in one step.
            taskResults.ResultCode = TaskResultCode.NoConfigurationChange;
            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

            Log.Write(LogLevelEnum.Debug, "EXECUT-CBPML01", "Configuring BIOS Admin and System password min lengths");
            SetBIOSPasswordMinLengths(connection, passwordMinLength, scriptPath, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Debug, "EXECUT-CBPML02", $"Result code: {taskResults.ResultCode}");
        }
    }
}
