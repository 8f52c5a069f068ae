/*
 * Configures and verifies password attributes in a managed machine's BIOS over a WS-Management
 * connection, as one part of the TaskExecutor class. Each write goes through SetBIOSAttribute with
 * an attribute name from GetAttributeNameBasedOnFirmwareCheck, and each outcome is recorded in the
 * shared TaskResults object. Most steps run only while that object still reads Success or
 * No_Change, so the first failure stops the later writes. Setting or clearing a password triggers
 * a graceful reboot and a sleep. The attributes are then read again to confirm the change, and a
 * password found set only locally is cleared again.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Utils;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Torritix.Command.vProOutOfBand.Selectors;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Controller.WSManagement;

using System.Collections.Generic;
using System.Security;
using System;

using Intel.Manageability;
using Intel.Manageability.WSManagement;
using Torritix.Command.vProOutOfBand.Controller.WSManagement.WSManObjects;
using ServiceContracts.Security;


namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Detects the firmware style only by whether properties for the BIOS_PWDMINLEN attribute
        /// can be found in the enumerated collection; it reads no value.
        /// </summary>
        private bool IsGen11Bios(ICollection<BIOSAttribute> biosAttributes)
        {
            if (null != GetBIOSAttributeProperties(biosAttributes, BIOS_PWDMINLEN))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Entry point for the length settings; the trust check runs first, and on failure nothing
        /// is written and the task is marked Invalid_Input.
        /// </summary>
        private void ConfigureBIOSPasswordLengths(IWSManClient wsmanClient, Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            if (!DoesTrustRelationshipExist(biosAttributes, wsmanClient))
            {
                taskResults.ResultCode = TaskResultCode.Invalid_Input;
                taskResults.ResultDescription = ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                Log.Write(LogLevelEnum.Error, "EXECUT-CBPL01", "Error with trust relationship");
            }
            else
            {
                // Presetting No_Change matters because every write in SetBIOSPasswordLengths is
                // guarded by "Success or No_Change"; a result left over from an earlier step would
                // otherwise block all of them.
                taskResults.ResultCode = TaskResultCode.No_Change;
                taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                Log.Write(LogLevelEnum.Error, "EXECUT-CBPL02", "Configuring min/max pwd length");
                SetBIOSPasswordLengths(connection, configuration, scriptPath, biosAttributes, taskResults);
                // A reboot is considered unless the writes ended in Error, and an Error is
                // tolerated only with ContinueOnError. For example, Unable_To_Connect is not
                // Error, so this branch is still entered.
                if (taskResults.ResultCode != TaskResultCode.Error || configuration.ContinueOnError)
                {
                    // Reboots only when the configuration asks for it and the shared
                    // _biosChangedState field is true. A run in which no write changed anything
                    // therefore leaves the machine running.
                    if (configuration.Reboot && _biosChangedState)
                    {
                        GracefulReboot(wsmanClient, connection, taskResults);
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Normal, "EXECUT-CBPL03", "Error with SetBIOSPasswordLengths, will not continue");
                }
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-CBPL04", "Result code: " + taskResults.ResultCode.ToString());
        }
        /// <summary>
        /// Maps the StrongPassword flag to the string "Enabled" or "Disabled" and writes it to the
        /// firmware's PwdMode attribute. Unlike the sibling setters below, it does not call
        /// TrackBIOSChangeState afterwards.
        /// </summary>
        private void SetStrongPassword(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            // WsManClient records Unable_To_Connect when no client is available, but it still
            // returns the null client to the name lookup below.
            IWSManClient wsmanClient = WsManClient(connection, taskResults);
            string value = configuration.StrongPassword ? "Enabled" : "Disabled";
            Log.Write(LogLevelEnum.Error, "EXECUT-SSP01", "Set Strong Password");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.PwdMode), value, false, true, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SSP02", "Result code: " + taskResults.ResultCode.ToString());
        }
        /// <summary>
        /// Each of these single-attribute setters follows the same shape: get the client, turn a
        /// boolean from the configuration into "Enabled" or "Disabled", and write it to the
        /// attribute name resolved for the firmware. They then log the result code and pass the
        /// results to TrackBIOSChangeState.
        /// </summary>
        private void SetPasswordLowerCaseRequired(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = WsManClient(connection, taskResults);
            string value = configuration.PasswordLowerCaseRequired ? "Enabled" : "Disabled";
            Log.Write(LogLevelEnum.Error, "EXECUT-SPLCR01", "Set PwdLowerCaseRqd");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.PwdLowerCaseRqd), value, false, true, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SPLCR02", "Result code: " + taskResults.ResultCode.ToString());
            TrackBIOSChangeState(taskResults);
        }
        private void SetPasswordUpperCaseRequired(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = WsManClient(connection, taskResults);
            string value = configuration.PasswordUpperCaseRequired ? "Enabled" : "Disabled";
            Log.Write(LogLevelEnum.Error, "EXECUT-SPUCR01", "Set PwdUpperCaseRqd");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.PwdUpperCaseRqd), value, false, true, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SPUCR02", "Result code: " + taskResults.ResultCode.ToString());
            TrackBIOSChangeState(taskResults);
        }
        private void SetPasswordDigitRequired(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = WsManClient(connection, taskResults);
            string value = configuration.PasswordDigitRequired ? "Enabled" : "Disabled";
            Log.Write(LogLevelEnum.Error, "EXECUT-SPDR01", "Set PwdDigitRqd");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.PwdDigitRqd), value, false, true, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SPDR02", "Result code: " + taskResults.ResultCode.ToString());
            TrackBIOSChangeState(taskResults);
        }
        private void SetPasswordSpecialCharacterRequired(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = WsManClient(connection, taskResults);
            string value = configuration.PasswordSpecialCharacterRequired ? "Enabled" : "Disabled";
            Log.Write(LogLevelEnum.Error, "EXECUT-SPSCR01", "Set PwdSpecialCharRqd");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.PwdSpecialCharRqd), value, false, true, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SPSCR02", "Result code: " + taskResults.ResultCode.ToString());
            TrackBIOSChangeState(taskResults);
        }
        /// <summary>
        /// The minimum length is written as the decimal text of PasswordMinLength, so 8 becomes
        /// "8".
        /// </summary>
        private void SetPasswordMinLength(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = WsManClient(connection, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SPML01", "Set PwdMinLen");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.PwdMinLen), configuration.PasswordMinLength.ToString(), false, true, biosAttributes, taskResults);
            Log.Write(LogLevelEnum.Error, "EXECUT-SPML02", "Result code: " + taskResults.ResultCode.ToString());
            TrackBIOSChangeState(taskResults);
        }
        /// <summary>
        /// Writes the same minimum to the admin and then the system password attribute. This
        /// variant takes the client straight from GetWsManClient, so a missing client is not
        /// recorded as Unable_To_Connect here.
        /// </summary>
        private void SetBIOSPasswordMinLengths(Connection connection, int passwordMinLength, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = GetWsManClient(connection);
            Log.Write(LogLevelEnum.Error, "EXECUT-SBPML01", "Set AdminPswdMinLength");
            SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.AdminPswdMinLength), passwordMinLength.ToString(), false, true, biosAttributes, taskResults);
            TrackBIOSChangeState(taskResults);
            // The system value is written only if the admin write left Success or No_Change, so an
            // admin failure leaves the system minimum untouched.
            if (taskResults.ResultCode == TaskResultCode.Success || taskResults.ResultCode == TaskResultCode.No_Change)
            {
                Log.Write(LogLevelEnum.Error, "EXECUT-SBPML02", "Set SysPswdMinLength");
                SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SysPswdMinLength), passwordMinLength.ToString(), false, true, biosAttributes, taskResults);
                TrackBIOSChangeState(taskResults);
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-SBPML03", "Result code: " + taskResults.ResultCode.ToString());
        }
        /// <summary>
        /// Wraps GetWsManClient so that a missing client is written into taskResults with the
        /// CLIENT_UNAVAILABLE description and logged. The return value is whatever GetWsManClient
        /// produced, null included.
        /// </summary>
        private static IWSManClient WsManClient(Connection connection, TaskResults taskResults)
        {
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (null == wsmanClient)
            {
                taskResults.ResultCode = TaskResultCode.Unable_To_Connect;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
                Log.Write(LogLevelEnum.Error, "EXECUT-WMC01", "WsManClient is Unavailable");
            }
            return wsmanClient;
        }
        /// <summary>
        /// Writes up to four attributes in a fixed order: admin min, admin max, system min, system
        /// max. The AdminPasswordLengthSet and SystemPasswordLengthSet flags choose which pairs are
        /// included.
        /// </summary>
        private void SetBIOSPasswordLengths(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            IWSManClient wsmanClient = GetWsManClient(connection);
            // No early return here; the Unable_To_Connect code set below makes every following
            // "Success or No_Change" guard fail, so no write is attempted.
            if (null == wsmanClient)
            {
                taskResults.ResultCode = TaskResultCode.Unable_To_Connect;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }
            if (configuration.AdminPasswordLengthSet)
            {
                // Each write re-checks the result left by the previous one, so the first failing
                // write stops all later ones. For example, if admin max fails, neither system
                // value is written.
                if (taskResults.ResultCode == TaskResultCode.Success || taskResults.ResultCode == TaskResultCode.No_Change)
                {
                    Log.Write(LogLevelEnum.Error, "EXECUT-SBL01", "Set min/max length");
                    SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.AdminPswdMinLength), configuration.AdminPasswordMin.ToString(),
                       false, true, biosAttributes, taskResults);
                    TrackBIOSChangeState(taskResults);
                }
                if (taskResults.ResultCode == TaskResultCode.Success || taskResults.ResultCode == TaskResultCode.No_Change)
                {
                    Log.Write(LogLevelEnum.Error, "EXECUT-SBL02", "Set min/max length");
                    SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.AdminPswdMaxLength), configuration.AdminPasswordMax.ToString(),
                        false, true, biosAttributes, taskResults);
                    TrackBIOSChangeState(taskResults);
                }
            }
            if (configuration.SystemPasswordLengthSet)
            {
                if (taskResults.ResultCode == TaskResultCode.Success || taskResults.ResultCode == TaskResultCode.No_Change)
                {
                    Log.Write(LogLevelEnum.Error, "EXECUT-SBL03", "Set min/max length");
                    SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SysPswdMinLength), configuration.SystemPasswordMin.ToString(),
                       false, true, biosAttributes, taskResults);
                    TrackBIOSChangeState(taskResults);
                }
                if (taskResults.ResultCode == TaskResultCode.Success || taskResults.ResultCode == TaskResultCode.No_Change)
                {
                    Log.Write(LogLevelEnum.Error, "EXECUT-SBL04", "Set min/max length");
                    SetBIOSAttribute(connection, scriptPath, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SysPswdMaxLength), configuration.SystemPasswordMax.ToString(),
                        false, true, biosAttributes, taskResults);
                    TrackBIOSChangeState(taskResults);
                }
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-SBL05", "Result code: " + taskResults.ResultCode.ToString());
        }
        /// <summary>
        /// Re-enumerates the attributes and compares their PendingValues, not their CurrentValue,
        /// with the requested lengths. It returns true only if every enabled pair matches.
        /// </summary>
        private bool VerifyBIOSPasswordLengths(Connection connection, ConfigureBIOSPassword configuration, TaskResults taskResults)
        {
            Log.Write(LogLevelEnum.Normal, "EXECUT-VBL1", "Verifying pwd length");
            bool actuallySet = true;
            ICollection<BIOSAttribute> biosAttributes;
            // The enumeration happens before the client check, so it runs even when the method
            // then returns early for an unavailable client.
            biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (null == wsmanClient)
            {
                taskResults.ResultCode = TaskResultCode.Unable_To_Connect;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
                return false;
            }

            // A null enumeration returns false without this method changing the result code;
            // whatever EnumerateBIOSAttributes recorded stays in place.
            if (null != biosAttributes)
            {
                if (configuration.AdminPasswordLengthSet)
                {
                    object adminPasswordMin = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.AdminPswdMinLength), BIOS_PENDING_VALUE).PendingValues;
                    object adminPasswordMax = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.AdminPswdMaxLength), BIOS_PENDING_VALUE).PendingValues;

                    // A missing pending value counts as a mismatch. Otherwise the text is
                    // converted and compared: a requested AdminPasswordMin of 8 passes when the
                    // pending value is "8" and fails when it is "6".
                    if (null == adminPasswordMin || ConvertToInt(adminPasswordMin.ToString()) != configuration.AdminPasswordMin)
                    {
                        actuallySet = false;
                    }
                    if (null == adminPasswordMax || ConvertToInt(adminPasswordMax.ToString()) != configuration.AdminPasswordMax)
                    {
                        actuallySet = false;
                    }
                }
                if (configuration.SystemPasswordLengthSet)
                {
                    object systemPasswordMin = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SysPswdMinLength), BIOS_PENDING_VALUE).PendingValues;
                    object systemPasswordMax = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SysPswdMaxLength), BIOS_PENDING_VALUE).PendingValues;
                    if (null == systemPasswordMin || ConvertToInt(systemPasswordMin.ToString()) != configuration.SystemPasswordMin)
                    {
                        actuallySet = false;
                    }
                    if (null == systemPasswordMax || ConvertToInt(systemPasswordMax.ToString()) != configuration.SystemPasswordMax)
                    {
                        actuallySet = false;
                    }
                }

                // Only a mismatch on a non-null collection turns the task into Error with
                // BIOS_VERIFICATION_FAILURE; all four comparisons still run first, so a single
                // result covers every mismatch.
                if (!actuallySet)
                {
                    taskResults.ResultCode = TaskResultCode.Error;
                    taskResults.ResultDescription = ResultDescription.Default.BIOS_VERIFICATION_FAILURE;
                }
            }
            else
            {
                actuallySet = false;
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-VBL2", "Result: " + actuallySet.ToString());
            return actuallySet;
        }
        /// <summary>
        /// Clears a password by writing an empty string to the named attribute. With ignoreTrust
        /// true, both the trust check and the reboot-based verification are skipped.
        /// </summary>
        private void ClearBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, string scriptPath, bool ignoreTrust, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            if (ignoreTrust || DoesTrustRelationshipExist(biosAttributes, wsmanClient))
            {
                Log.Write(LogLevelEnum.Error, "EXECUT-CLB1", "(IgnoreTrust or trustrelationship) is true");
                SetBIOSAttribute(connection, scriptPath, passwordName, string.Empty, true, true, biosAttributes, taskResults);

                // Verification runs only on Success; a No_Change result skips the reboot and the
                // re-read.
                if (taskResults.ResultCode == TaskResultCode.Success)
                {
                    // Skipping verification when ignoreTrust is set keeps the clear called from
                    // VerifySetBIOSPassword from starting a second reboot-and-verify cycle.
                    if (!ignoreTrust)
                    {
                        VerifyBIOSPasswordCleared(wsmanClient, connection, passwordName, taskResults);
                    }
                }
                else if (taskResults.ResultCode == TaskResultCode.Error)
                {
                    taskResults.ResultDescription = ResultDescription.Default.CLEAR_BIOS_PASSWORD_ERROR;
                }
            }
            else
            {
                // Both branches log under the same EXECUT-CLB1 tag, so the message text is what
                // tells them apart in the log.
                Log.Write(LogLevelEnum.Error, "EXECUT-CLB1", "(IgnoreTrust or trustrelationship) is false");
                taskResults.ResultCode = TaskResultCode.Invalid_Input;
                taskResults.ResultDescription = ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-CLB2", "Result code: " + taskResults.ResultCode.ToString());
        }
        /// <summary>
        /// Reboots first so the firmware applies the pending clear, then reads the attributes again
        /// and checks the password's IsSet property.
        /// </summary>
        private bool VerifyBIOSPasswordCleared(IWSManClient wsmanClient, Connection connection, string passwordName, TaskResults taskResults)
        {
            bool cleared = false;
            // If the reboot does not succeed, the method returns false and leaves the result code
            // as GracefulReboot left it.
            if (RebootAfterBIOSPasswordChange(wsmanClient, connection, taskResults))
            {
                Log.Write(LogLevelEnum.Error, "EXECUT-VBP1", "Reboot after passwordchange true ...");
                ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                if (null != biosAttributes)
                {
                    // The comparison is against the exact string "false"; any other value,
                    // including an unexpected casing, is treated as not cleared and marks the task
                    // Error.
                    if (GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).IsSet == "false")
                    {
                        Log.Write(LogLevelEnum.Normal, "EXECUT-VBP4", "PasswordName was cleared");
                        cleared = true;

                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Normal, "EXECUT-VBP2", "PasswordName was NOT cleared");
                        taskResults.ResultCode = TaskResultCode.Error;
                        taskResults.ResultDescription = ResultDescription.Default.CLEAR_BIOS_PASSWORD_FAILURE;
                    }
                }
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-VBP3", "Result code: " + taskResults.ResultCode.ToString());
            return cleared;
        }
        /// <summary>
        /// Writes a new password and then verifies it with a reboot. The write happens only when
        /// the incoming result is exactly Success, so a caller with No_Change or any earlier
        /// failure gets no write.
        /// </summary>
        private void SetBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, string minName, string maxName, SecureString securePassword,
            string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            if (taskResults.ResultCode == TaskResultCode.Success)
            {
                Log.Write(LogLevelEnum.Error, "EXECUT-SBP1", "No prior errors ");

                // The SecureString is turned into a plain string with ToUnsecureString for the
                // attribute write.
                SetBIOSAttribute(connection, scriptPath, passwordName, securePassword.ToUnsecureString(), true, true, biosAttributes, taskResults);

                if (taskResults.ResultCode == TaskResultCode.Success)
                {
                    // WasPasswordSetLocally reads the biosAttributes collection this method was
                    // given, not a fresh enumeration, so it reflects the state captured before
                    // this write.
                    bool wasPasswordSetLocally = WasPasswordSetLocally(connection, passwordName, biosAttributes, wsmanClient);
                    VerifySetBIOSPassword(wsmanClient, connection, passwordName, wasPasswordSetLocally, scriptPath, taskResults);
                }
                else if (taskResults.ResultCode == TaskResultCode.Error)
                {
                    taskResults.ResultDescription = ResultDescription.Default.SET_BIOS_PASSWORD_ERROR;
                }
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-SBP2", "Result code: " + taskResults.ResultCode.ToString());
        }
        /// <summary>
        /// Reboots, re-enumerates and decides whether the new password took effect. The check used
        /// depends on whether the password had been found set only locally before the write.
        /// </summary>
        private bool VerifySetBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, bool locallySet, string scriptPath, TaskResults taskResults)
        {
            bool set = false;
            if (RebootAfterBIOSPasswordChange(wsmanClient, connection, taskResults))
            {
                Log.Write(LogLevelEnum.Error, "EXECUT-VSP1", "Reboot pending ");
                ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                if (null != biosAttributes)
                {
                    // In the local case, a non-empty SetupPwd current value after the reboot
                    // counts as success. An empty or null value means the remote password was not
                    // taken, so the method clears the password again.
                    if (locallySet)
                    {
                        object oldPassword = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SetupPwd), BIOS_CURRENT_VALUE).CurrentValue;
                        if (null != oldPassword && oldPassword.ToString() != string.Empty)
                        {
                            set = true;
                        }
                        else
                        {
                            Log.Write(LogLevelEnum.Normal, "EXECUT-VSP2", "PASSWORD REJECTED (did not match locally set password)");
                            // The clear passes ignoreTrust true, which skips the trust check and
                            // avoids a nested reboot. The result is then set to Error with
                            // BIOS_PASSWORD_LOCAL_MISMATCH whatever the clear produced.
                            ClearBIOSPassword(wsmanClient, connection, passwordName, scriptPath, true, biosAttributes, taskResults);
                            taskResults.ResultCode = TaskResultCode.Error;
                            taskResults.ResultDescription = ResultDescription.Default.BIOS_PASSWORD_LOCAL_MISMATCH;
                        }
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Normal, "EXECUT-VSP3", "PASSWORD accepted");
                        // In the non-local case, success requires IsSet to be exactly "true";
                        // anything else is recorded as BIOS_PASSWORD_REJECTED.
                        if (GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).IsSet == "true")
                        {
                            set = true;
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.Error;
                            taskResults.ResultDescription = ResultDescription.Default.BIOS_PASSWORD_REJECTED;
                        }
                    }
                }
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-VSP3", "Result code: " + taskResults.ResultCode.ToString());
            return set;
        }
        /// <summary>
        /// Reads the current value of a length attribute and falls back to defaultValue when the
        /// converted result is 0.
        /// </summary>
        private int GetBIOSPasswordMinMaxLength(string attributeName, int defaultValue, ICollection<BIOSAttribute> biosAttributes)
        {
            Log.Write(LogLevelEnum.Error, "EXECUT-GML1", "Attribute: " + attributeName);

            int value = ConvertToInt(GetBIOSAttributePropertyValue(biosAttributes, attributeName, BIOS_CURRENT_VALUE).CurrentValue);

            // if a value was not found then use the hard-coded default
            if (0 == value)
                value = defaultValue;
            Log.Write(LogLevelEnum.Error, "EXECUT-GML2", "With value: " + value.ToString());
            return value;
        }
        /// <summary>
        /// Returns true only when the password's IsSet is "true" while SetupPwd has a null or empty
        /// current value. If IsSet is anything else, the result is false without reading SetupPwd.
        /// </summary>
        private bool WasPasswordSetLocally(Connection connection, string passwordName, ICollection<BIOSAttribute> biosAttributes, IWSManClient wsmanClient)
        {
            bool wasSetOnlyLocally = false;
            if (GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).IsSet == "true")
            {
                Log.Write(LogLevelEnum.Normal, "EXECUT-WPS1", "BIOS Attribute is true");
                object currentPassword = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.SetupPwd), BIOS_CURRENT_VALUE).CurrentValue;
                wasSetOnlyLocally = (null == currentPassword || currentPassword.ToString() == string.Empty);
            }
            Log.Write(LogLevelEnum.Error, "EXECUT-WPS2", "Result: " + wasSetOnlyLocally.ToString());
            return wasSetOnlyLocally;
        }
        /// <summary>
        /// Returns true only if GracefulReboot reports success, and only then blocks the calling
        /// thread for POST_REBOOT_SLEEP_TIME milliseconds before the callers enumerate attributes
        /// again.
        /// </summary>
        private bool RebootAfterBIOSPasswordChange(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            bool rebooted = false;
            if (GracefulReboot(wsmanClient, connection, taskResults))
            {
                rebooted = true;
                // NOTE: this is a sleep on "this" tool's thread, not the machine being controlled...
                Log.Write(LogLevelEnum.Normal, "EXECUT-RAB1", "Post-reboot sleep phase (" + (POST_REBOOT_SLEEP_TIME / 1000).ToString() + " seconds)...");
                System.Threading.Thread.Sleep(POST_REBOOT_SLEEP_TIME);
                Log.Write(LogLevelEnum.Error, "EXECUT-RAB2", "Post-reboot sleep phase");
            }
            return rebooted;
        }
    }
}
