/*
 * Configures how an Intel AMT machine boots, and triggers the reboot that follows, through a
 * WS-Man client. ConfigureBoot checks the firmware version and LAN management type, reads the BIOS
 * attributes, reorders the boot sources through the IPS_ boot configuration classes and enables
 * that configuration. ConfigureRebootOption instead prepares a boot into BIOS setup or into the
 * diagnostic boot source through the CIM_/AMT_ classes, then reboots. Both paths first call
 * InitConfigureBoot, which picks the boot configuration instance ID and clears the cached
 * configuration and setting data, so the lazy getters query again using the class names that ID
 * selects. Failed lookups are logged and yield empty pairs or collections, which callers turn into
 * failure codes on the returned TaskResults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.Exceptions;
using Intel.Manageability.WSManagement;
using Torritix.Command.vProOutOfBand.Data.Settings;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Execution.AMTUtils;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Torritix.Command.vProOutOfBand.Execution.Security;
using Torritix.Command.vProOutOfBand.GUI;
using BiosAttribute = Torritix.Command.vProOutOfBand.GUI.BiosAttribute;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    /// <summary>
    /// Class TaskExecutor handles configuring the boot settings and rebooting
    /// </summary>  **
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Returns the BIOS attribute value to send to the machine. On firmware that
        /// isAMT11OrGreater accepts, the value passes through unchanged. Otherwise the value is
        /// translated by its numeric ValueID from the main attribute table into the legacy child
        /// table.
        /// </summary>
        public static string GetAttributeValueBasedOnFirmwareCheck(IWSManClient wsmanClient,string attributeName,string attributeValue)
        {
            if (TaskExecutor.isAMT11OrGreater(wsmanClient) == true)
            {
                return attributeValue;
            }
            else
            {
                // Case-insensitive, whitespace-trimmed name match against the main table; Find
                // yields null when nothing matches, which then fails inside the try below.
                BiosAttribute attributes = ProgramConfigData.BiosAttributeConfig.RegistryEntries.Attribute.Find(x => x.AttributeName.ToLower().Trim().Equals(attributeName.ToLower().Trim()));
                try
                {
                    // Example: if the main table lists ValueName "Enabled" with ValueID "2",
                    // attributeValueID becomes 2; the child table's value whose ValueID converts
                    // to 2 supplies the returned name.
                    int attributeValueID = Convert.ToInt32(attributes.AttributeValues.First(x => x.ValueName.Equals((string)(attributeValue))).ValueID);
                    // attributeName is replaced by its legacy name, because the child table below
                    // is searched by exact, case-sensitive name.
                    attributeName = TaskExecutor.GetLegacyAttributeName(attributeName);
                    // First throws if the legacy attribute has no value with the same ID; Find
                    // returning null makes the member access throw as well.
                    return ProgramConfigData.BiosAttributeConfigChild.RegistryEntries.Attribute.Find(x => x.AttributeName.Equals(attributeName)).AttributeValues.First(x => Convert.ToInt32(x.ValueID) == attributeValueID).ValueName;
                }
                catch
                {
                    // Any failure during translation (unknown attribute, unknown value,
                    // non-numeric ValueID) falls back to the untranslated value.
                    return attributeValue;
                }
            }
        }

        /// <summary>
        /// Looks up the attribute name whose numeric AttributeID equals the enum's underlying
        /// integer in the main BIOS attribute table.
        /// </summary>
        public static string GetAttributeName(AttributeIDMap mapId)
        {
            try
            {
                // No match makes Find return null and the member access throw; a non-numeric
                // AttributeID throws in Convert.ToInt32. Both are caught below.
                return ProgramConfigData.BiosAttributeConfig.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(mapId)).AttributeName;
            }
            catch(Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, ex, "TCB-GAN-01");
                // Callers get an empty name instead of an exception when the ID is unknown.
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup as GetAttributeName, but against the legacy child table, so the same enum ID
        /// can resolve to a different name.
        /// </summary>
        public static string GetLegacyAttributeName(AttributeIDMap mapId)
        {
            try
            {
                return ProgramConfigData.BiosAttributeConfigChild.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(mapId)).AttributeName;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, ex, "TCB-GLAN-01");
                // An empty string signals that the ID has no entry in the legacy table.
                return string.Empty;
            }
        }

        /// <summary>
        /// Setup boot configuration.
        /// </summary>  **
        /// <param name="connection">specifies a Intel AMT server.</param>
        /// <returns>Status result</returns>
        public TaskResults ConfigureBoot(Connection connection, SystemInfo systemInfo, Data.Tasks.ConfigureBoot configuration)
        {
            // Entry trace of all three inputs; the matching exit trace at the end is skipped by
            // the two early returns below.
            Log.Write(LogLevelEnum.Trace, "EXECUT-CB1",
                "connection: " + connection + Log.STR_DELIM + "systemInfo: " + systemInfo + Log.STR_DELIM + "configuration: " + configuration);
            // Starts as success; each failing branch below overwrites the code and description, so
            // only a run that passes every check keeps RESULT_OK.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.RESULT_OK);

            // Prepare
            IWSManClient wsmanClient = GetWsManClient(connection);
            // A null client means no connection could be built, reported as a connection error.
            if (wsmanClient != null)
            {
                // Requires firmware 7.0 or newer and LAN management; otherwise nothing on the
                // machine is touched.
                if (IsBootConfigurationSupported(wsmanClient, systemInfo))
                {
                    // The power state is only logged and does not influence any later step.
                    PowerState powerStateResult = GetPowerState(wsmanClient);
                    Log.Write(LogLevelEnum.Info, "EXECUT-CB2",
                        String.Format("Power state = {0}", powerStateResult));

                    // taskResults is passed in, so when this returns null the method falls through
                    // and the result is whatever EnumerateBIOSAttributes left in taskResults.
                    ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null)
                    {
                        // Boot order changes go ahead only when a BIOS trust relationship exists;
                        // otherwise the result reports the BIOS password as not set.
                        if (DoesTrustRelationshipExist(biosAttributes, wsmanClient))
                        {
                            // Reads the current value of the boot order view attribute from the
                            // enumerated BIOS attributes, using the name resolved from the main
                            // table.
                            BIOSElements theBootOrder = GetBIOSAttributePropertyValue(biosAttributes,
                                GetAttributeName(AttributeIDMap.AttributeBootOrderView), BIOS_IS_SET);
                            // A boot order containing "uefi" in any letter case is rejected before
                            // any setting is written.
                            if (theBootOrder != null && theBootOrder.CurrentValue.ToLower().Contains("uefi"))
                            {
                                Log.Write(LogLevelEnum.Info, "EXECUT-CB04", "UEFI boot order is not supported..:");
                                Log.Write(LogLevelEnum.Info, "EXECUT-CB05", "Detected boot order is: ", theBootOrder.CurrentValue);
                                taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                                taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR + " - " + ResultDescription.Default.UNSUPPORTED_BOOTSOURCE;
                                return taskResults;
                            }

                            // ID_BOOT_CONFIG_SETTING_1 makes the getters below use the
                            // IPS_BootConfigSetting, IPS_BootSettingData and IPS_BootSourceSetting
                            // classes, and resets any cached instances from earlier calls.
                            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_1);
                            // Also stores the CIM_OrderedComponent associations in
                            // orderedComponents; the returned collection is never null, so an
                            // empty one means no sources were found.
                            Collection<CimObjectReferencePair> bootSourceSettings = GetBootSourceSettings(wsmanClient);
                            if (bootSourceSettings != null && bootSourceSettings.Count > 0)
                            {
                                bool bootViewExisting = false;
                                // bootViewExisting is set through ref by OrderBootSourceSettings;
                                // it stays false when the requested boot view matches no known
                                // source.
                                List<CimObjectReferencePair> orderedBootSourceSettings = OrderBootSourceSettings(wsmanClient, bootSourceSettings, configuration, ref bootViewExisting);
                                if (!bootViewExisting)
                                    {
                                        Log.Write(LogLevelEnum.Trace, "EXECUT-CB3", "Unidentifiable Boot Source.Boot Order will not be changed.Exiting..:");
                                        taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                                        taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR + " - " + ResultDescription.Default.UNIDENTIFIED_BOOT_SOURCE;
                                        return taskResults;
                                    }

                                // The references keep the order chosen by OrderBootSourceSettings,
                                // which is the order handed to SetBootSources.
                                CimReference[] bootSourceSettingRefs = GetBootSourceSettingRefs(orderedBootSourceSettings);
                                if (SetBootSources(wsmanClient, bootSourceSettingRefs))
                                {
                                    // Every Persistence value other than PERSIST_NEXT_BOOT maps to
                                    // 0.
                                    int persistent = (configuration.Persistence == Data.Tasks.Persistence.PERSIST_NEXT_BOOT) ? 1 : 0; // 0 - no persistence 1 - persistent
                                    if (EnableBootConfiguration(wsmanClient, persistent))
                                    {
                                        // The reboot happens only after both the boot sources and
                                        // the configuration were applied; GracefulReboot receives
                                        // taskResults and can record its own outcome there.
                                        if (configuration.Reboot)
                                        {
                                            GracefulReboot(wsmanClient, connection, taskResults);
                                        }
                                    }
                                    else
                                    {
                                        taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                                        taskResults.ResultDescription = ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
                                    }
                                }
                                else
                                {
                                    taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                                    taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR;
                                }
                            }
                            else
                            {
                                taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                                taskResults.ResultDescription = ResultDescription.Default.NO_BOOT_SOURCES;
                            }
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.RESULT_TRUST_RELATIONSHIP_NOT_ESTABLISHED;
                            taskResults.ResultDescription = ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.RESULT_AMT_UNSUPPORTED;
                    taskResults.ResultDescription = ResultDescription.Default.BOOT_CONFIGURATION_UNSUPPORTED;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.RESULT_CONNECTION_ERROR;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.Write(LogLevelEnum.Trace, "EXECUT-CB4", "TaskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Performs the Configure Reboot option.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <param name="connection">specifies the connection parameters.</param>
        /// <param name="systemInfo">specifies the Intel AMT system information.</param>
        /// <param name="rebootOption">ConfigureRebootOption.</param>
        /// <returns>Status result</returns>
        public TaskResults ConfigureRebootOption(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo, RebootOption rebootOption)
        {
            // Entry trace of the connection, system info and requested option.
            Log.Write(LogLevelEnum.Trace, "EXECUT-CFN1",
                "connection: " + connection + Log.STR_DELIM + "systemInfo: " + systemInfo + Log.STR_DELIM + "rebootOption: " + rebootOption);
            // A plain Reboot option skips both setup branches, so this initial RESULT_OK is what
            // lets the reboot below run.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.RESULT_OK);
            if (rebootOption == RebootOption.RebootToBIOS)
            {
                // BootToBIOS and BootToDiagnostics each build a fresh TaskResults, which replaces
                // the one created above.
                taskResults = BootToBIOS(wsmanClient, connection, systemInfo);
            }
            else if (rebootOption == RebootOption.RebootToDiagnostics)
            {
                taskResults = BootToDiagnostics(wsmanClient, connection, systemInfo);
            }

            // The reboot runs only if setup succeeded. A plain Reboot keeps RESULT_OK and
            // therefore always calls GracefulReboot here.
            if (taskResults.ResultCode == TaskResultCode.RESULT_OK)
            {
                GracefulReboot(wsmanClient, connection, taskResults);
            }

            // Logged after any reboot attempt, so GracefulReboot's changes to taskResults are
            // included.
            Log.Write(LogLevelEnum.Trace, "EXECUT-CFN2", "TaskResults : " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Checks if the firmware version is >= 7.0 or if the management type is LAN.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <param name="systemInfo">specifies the Intel AMT system information</param>
        /// <returns>True/False value</returns>
        private bool IsBootConfigurationSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Short-circuits: an empty version returns false without parsing, and the management
            // type is queried only when the version check passes. Example: "11.8.50" compares at
            // least equal to "7.0", so the check goes on; "6.2.10" stops here. System.Version
            // throws on a string it cannot parse, such as one with a single component.
            return (!String.IsNullOrEmpty(systemInfo.FirmwareVersion)
                    && (new Version(systemInfo.FirmwareVersion).CompareTo(new Version("7.0")) >= 0)
                    && (GetManagementType(wsmanClient) == ManagementType.LAN));
        }

        /// <summary>
        /// Boot to BIOS setup. This method only works with AMT firmware version 7.0
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <param name="connection">specifies the connection parameters.</param>
        /// <param name="systemInfo">specifies the Intel AMT system information.</param>
        /// <returns>Status result</returns>
        public TaskResults BootToBIOS(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo)
        {
            // Result stays RESULT_OK unless enabling the boot configuration fails.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.RESULT_OK);

            // Prepare
            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_0);
            Log.Write(LogLevelEnum.Trace, "EXECUT-BTB1", "Boot configure with connectoin" + connection);

            // This call also fills the cached bootSettingData field, which
            // SetBootSettingDataProperty reads directly and so depends on being loaded first.
            if (GetBootSettingData(wsmanClient).cimObject != null)
            {
                // Writes "true" to the BIOS setup flag; the bool this returns does not affect
                // taskResults.
                SetBootSettingDataProperty(wsmanClient, BOOTSETTING_BIOSSETUP, Boolean.TrueString.ToLower());
            }

            // Runs even when no boot setting data was found, with persistence value 1.
            if (!EnableBootConfiguration(wsmanClient, 1))
            {
                taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                taskResults.ResultDescription = ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
            }

            Log.Write(LogLevelEnum.Trace, "EXECUT-BTB2", "Returning " + taskResults);
            return taskResults;
        }

        /// <summary>
        /// Boot to diagnostics
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server</param>
        /// <param name="connection">specifies the connection parameters</param>
        /// <param name="systemInfo">specifies the Intel AMT system information</param>
        /// <returns>Status result.</returns>
        public TaskResults BootToDiagnostics(IWSManClient wsmanClient, Connection connection, SystemInfo systemInfo)
        {
            // Result stays RESULT_OK unless setting the source or enabling the configuration
            // fails.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.RESULT_OK);
            
            // Prepare
            InitConfigureBoot(systemInfo, ID_BOOT_CONFIG_SETTING_0);
            // Clears the BIOS setup, pause and reflash flags so the diagnostic boot is not
            // diverted into BIOS; its bool result is not checked.
            DeactivateBIOSOptions(wsmanClient);

            Log.Write(LogLevelEnum.Trace, "EXECUT-BTD1", "Deactivating bios options ...");
            // Looks up the single boot source whose InstanceID is BOOT_DIAGNOSTIC; the pair comes
            // back with a null object when it is absent.
            CimObjectReferencePair bootDiagnosticSetting = GetBootSourceSetting(wsmanClient, BOOT_DIAGNOSTIC);
            // When no diagnostic source is found, no source or configuration change is made and
            // the result stays RESULT_OK.
            if (bootDiagnosticSetting.cimObject != null)
            {
                // A one-element array makes the diagnostic source the only entry in the boot order
                // passed to SetBootSources.
                CimReference[] bootDiag = new CimReference[1];
                bootDiag[0] = bootDiagnosticSetting.cimReference;
                if (SetBootSources(wsmanClient, bootDiag))
                {
                    // 1 == persistence
                    if (!EnableBootConfiguration(wsmanClient, 1))
                    {
                        taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                        taskResults.ResultDescription = ResultDescription.Default.ENABLE_BOOTCONFIG_ERROR;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.RESULT_FAILED;
                    taskResults.ResultDescription = ResultDescription.Default.SET_BOOTORDER_ERROR;
                }
            }

            Log.Write(LogLevelEnum.Trace, "EXECUT-BTD2", "Exiting ");
            return taskResults;
        }

        /// <summary>
        /// Prepare for boot configuration
        /// </summary>
        /// <param name="systemInfo">the system information.</param>
        private void InitConfigureBoot(SystemInfo systemInfo, String bootConfigInstanceID)
        {
            // Stores the firmware version in a field shared by the other partial files of
            // TaskExecutor.
            firmwareVersion = systemInfo.FirmwareVersion;

            // The instance ID must be set before any getter runs, because GetBootConfigSetting
            // filters on it and all three getters choose CIM_/AMT_ or IPS_ class names from it.
            InitBootConfigInstanceID(bootConfigInstanceID);
            // Resetting both cached pairs to null forces GetBootConfigSetting and
            // GetBootSettingData to query the machine again instead of reusing instances from an
            // earlier task.
            InitBootConfigSetting();
            InitBootSettingData();
        }

        /// <summary>
        /// Initialize ID of the BootConfigSetting.
        /// </summary>  **
        /// <param name="instanceID">specifies the instance ID.</param>
        private void InitBootConfigInstanceID(string instanceID)
        {
            // Holds either ID_BOOT_CONFIG_SETTING_0 or ID_BOOT_CONFIG_SETTING_1 in the calls
            // shown; any value other than _0 leads the getters to the IPS_ classes.
            bootConfigInstanceID = instanceID;
        }

        /// <summary>
        /// Populates the bootConfigSetting CimObjectReferencePair with an empty CimObject and CimReference
        /// </summary>  **
        private void InitBootConfigSetting()
        {
            // A null cimObject is the marker GetBootConfigSetting tests to decide whether to
            // query.
            bootConfigSetting = new CimObjectReferencePair(null, null);
        }

        /// <summary>
        /// Populates the bootSettingData CimObjectReferencePair with an empty CimObject and CimReference.
        /// </summary>  **
        private void InitBootSettingData()
        {
            // A null cimObject is the marker GetBootSettingData tests to decide whether to query.
            bootSettingData = new CimObjectReferencePair(null, null);
        }

        /// <summary>
        /// Disables all the BIOS options.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <returns>True/False value.</returns>
        private bool DeactivateBIOSOptions(IWSManClient wsmanClient)
        {
            // Returns false on any failure, including missing boot setting data, which makes the
            // member access below throw.
            bool returnValue = true;
            // This local shadows the field but holds the pair GetBootSettingData also caches in
            // that field.
            CimObjectReferencePair bootSettingData = GetBootSettingData(wsmanClient);
            try
            {
                CimObject.CimKeys cimKeys = new CimObject.CimKeys();
                // The first InstanceID value becomes the selector key, so Put updates the existing
                // instance rather than creating one.
                string instanceIdValue = bootSettingData.cimObject.GetField(KEY_INSTANCE_ID)[0].ToString();
                cimKeys.cimKeys.Add(new Key(KEY_INSTANCE_ID, instanceIdValue));

                // All three flags are written as lowercase "false" and sent together in one Put.
                bootSettingData.cimObject.SetOrAddField(BOOTSETTING_BIOSSETUP, Boolean.FalseString.ToLower());
                bootSettingData.cimObject.SetOrAddField(BOOTSETTING_BIOSPAUSE, Boolean.FalseString.ToLower());
                bootSettingData.cimObject.SetOrAddField(BOOTSETTING_REFLASHBIOS, Boolean.FalseString.ToLower());
                bootSettingData.cimObject.Put(cimKeys);
            }
            catch (Exception ex)
            {
                returnValue = false;
                Log.Write(LogLevelEnum.Info, ex, "EXECUT-DBO1: ");
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the BootSettingData instance associated with BootConfigSetting. 
        /// Uses association CIM_ConcreteComponent.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <returns>The BootSettingData instance.</returns>
        private CimObjectReferencePair GetBootSettingData(IWSManClient wsmanClient)
        {
            // Queries only when the cache is empty; after InitConfigureBoot the first call loads
            // the instance and later calls reuse it.
            if (bootSettingData.cimObject == null)
            {
                // Resolves (or reuses) the boot configuration setting that serves as the starting
                // point of the association traversal.
                CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);

                // Traverse the association: ref -> CIM_ConcreteComponent -> AMT_BootSettingData
                Collection<CimObjectReferencePair> resultSet = null;
                try
                {
                    // Any exception from the traversal, including one caused by an unresolved
                    // configuration reference, is caught and only logged.
                    resultSet = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient,
                    bootConfigSetting.cimReference, (bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0) ?
                    "AMT_BootSettingData" : "IPS_BootSettingData",
                    "CIM_ConcreteComponent");
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Trace, ex, "EXECUT-GBS1: ");
                }

                if (resultSet != null && resultSet.Count > 0)
                {
                    // Only the first associated instance is kept.
                    bootSettingData = resultSet[0];
                }
                else
                {
                    // On failure the cache keeps its null object, so the next call tries again and
                    // callers see a null cimObject.
                    Log.Write(LogLevelEnum.Info, "EXECUT-GBS2", "Unable to access boot setting data for host: " + wsmanClient.Connection.Host);
                }
            }
            // Returns the cached field, so every caller shares one instance until the next
            // InitConfigureBoot.
            return bootSettingData;
        }

        /// <summary>
        /// Sets the propertyName property to the value specified for the AMT_BootSettingData object.
        /// The property should have a direct set method.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <param name="propertyName">specifies the property name which will be set.</param>
        /// <param name="propertyValue">specifies the property in string to be set.</param>
        /// <returns>True/False value.</returns>
        private bool SetBootSettingDataProperty(IWSManClient wsmanClient, String propertyName, String propertyValue)
        {
            // Uses the cached bootSettingData field without loading it; GetBootSettingData has to
            // run first after InitConfigureBoot, or the null object throws and false is returned.
            try
            {
                CimObject.CimKeys cimKeys = new CimObject.CimKeys();
                // The first InstanceID value is the key that Put uses to address the existing
                // instance.
                string instanceIdValue = bootSettingData.cimObject.GetField(KEY_INSTANCE_ID)[0].ToString();
                cimKeys.cimKeys.Add(new Key(KEY_INSTANCE_ID, instanceIdValue));

                // The field is set or added locally and the whole object is written back with Put.
                bootSettingData.cimObject.SetOrAddField(propertyName, propertyValue);
                bootSettingData.cimObject.Put(cimKeys);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Trace, "EXECUT-SBD01", "Unable to set boot setting data property: {0} to {1}", propertyName, propertyValue);
                Log.Write(LogLevelEnum.Info, ex, "EXECUT-SBD01");
                // Any failure in reading the key, setting the field or sending Put ends up here.
                return false;

            }
            return true;
        }

        /// <summary>
        /// Gets the BootConfigSetting instance associated with AMT_ManagedElement. 
        /// Uses the Managed host instance as identifier.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <returns>The BootConfigSetting instance.</returns>
        private CimObjectReferencePair GetBootConfigSetting(IWSManClient wsmanClient)
        {
            // Cached like the boot setting data: only an empty cache triggers discovery of the
            // managed host and the association query.
            if (bootConfigSetting.cimObject == null)
            {
                CimReference systemReference = AssociationTraversalUntypedUtils.DiscoverManagedHost(wsmanClient);
                if (systemReference != null)
                {
                    Collection<CimObjectReferencePair> resultSet = null;
                    List<KeyValuePair<string, string>> instanceId = new List<KeyValuePair<string, string>>();
                    // Filters the associated settings to the one whose InstanceID equals the ID
                    // chosen in InitConfigureBoot.
                    instanceId.Add(new KeyValuePair<string, string>(KEY_INSTANCE_ID, bootConfigInstanceID));
                    try
                    {
                        // Traverses the association: AMT_ManagedElement -> CIM_ElementSettingData -> CIM_BootConfigSetting
                        resultSet = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, systemReference,
                            (bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0) ? "CIM_BootConfigSetting" : "IPS_BootConfigSetting",
                            "CIM_ElementSettingData",
                            instanceId);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogLevelEnum.Trace, ex, "EXECUT-GBT1: ");
                    }

                    if (resultSet != null && resultSet.Count > 0)
                    {
                        // The first match is cached for all later lookups until the next
                        // InitConfigureBoot.
                        bootConfigSetting = resultSet[0];
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Trace, "EXECUT-GBT2", "Unable to access boot configuration setting instance for host: " + wsmanClient.Connection.Host);
                    }
                }
                else
                {
                    // Without a managed host reference no query is made and the empty cached pair
                    // is returned.
                    Log.Write(LogLevelEnum.Info, "EXECUT-GBT3", "Unable to access managed host instance for: " + wsmanClient.Connection.Host);
                }
            }
            return bootConfigSetting;
        }

        /// <summary>
        /// Gets the boot source setting with the specified instance id.
        /// Uses the BootConfigSetting as identifier.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <param name="instanceID">specifies the booting source with this ID.</param>
        /// <returns>An object that encapsulates cimObject and baseReference for Boot Source Settings.</returns>
        private CimObjectReferencePair GetBootSourceSetting(IWSManClient wsmanClient, String instanceID)
        {
            // Not cached: every call queries again and returns a fresh pair, with nulls when
            // nothing is found.
            CimObjectReferencePair bootSourceSetting = new CimObjectReferencePair(null, null);

            // Use the BootConfigSetting as identifier.
            CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
            // Returns the empty pair when no configuration reference could be resolved.
            if (bootConfigSetting.cimReference != null)
            {
                Collection<CimObjectReferencePair> resultSet = null;
                List<KeyValuePair<string, string>> composerInstanceId = new List<KeyValuePair<string, string>>();
                // Filters the ordered boot sources to the one whose InstanceID equals instanceID.
                composerInstanceId.Add(new KeyValuePair<string, string>(KEY_INSTANCE_ID, instanceID));
                try
                {
                    // Traverse the association:
                    // BootConfigSetting -> CIM_OrderedComponent -> BootSourceSetting
                    resultSet = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, bootConfigSetting.cimReference,
                        (bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0) ? "CIM_BootSourceSetting" : "IPS_BootSourceSetting",
                        "CIM_OrderedComponent", composerInstanceId);
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Trace, ex, "EXECUT-GSU1: ");
                }
                if (resultSet != null && resultSet.Count > 0)
                {
                    // Only the first matching source is returned.
                    bootSourceSetting = resultSet[0];
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "EXECUT-GSU2: Unable to access boot source setting instance {0} for host: {1}", instanceID, wsmanClient.Connection.Host);
                }
            }
            return bootSourceSetting;
        }

        /// <summary>
        /// Gets the boot source settings.
        /// Uses the BootConfigSetting as identifier.
        /// </summary>  **
        /// <param name="wsmanClient">specifies the WS-Man client connected to Intel AMT server.</param>
        /// <returns>A collection of objects that encapsulate cimObject and baseReference for Boot Source Settings</returns>
        private Collection<CimObjectReferencePair> GetBootSourceSettings(IWSManClient wsmanClient)
        {
            // Always returns a collection, never null; it stays empty when the configuration or
            // its sources cannot be read.
            Collection<CimObjectReferencePair> bootSourceSettings = new Collection<CimObjectReferencePair>();
            
            // Use the BootConfigSetting as identifier.
            CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
            // Skips the query entirely when the configuration reference is missing.
            if (bootConfigSetting.cimReference != null)
            {
                Collection<CimObjectReferencePair> resultSet = null;
                try
                {
                    // Traverse the association:
                    // BootConfigSetting -> CIM_OrderedComponent -> BootSourceSetting
                    resultSet = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, bootConfigSetting.cimReference,
                        (bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0) ? "CIM_BootSourceSetting" : "IPS_BootSourceSetting",
                        "CIM_OrderedComponent");
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Trace, ex, "EXECUT-GSV1: ");
                }

                if (resultSet != null && resultSet.Count > 0)
                {
                    // Copies the sources in the order the enumeration returned them.
                    foreach (CimObjectReferencePair bootSourceSetting in resultSet)
                    {
                        bootSourceSettings.Add(bootSourceSetting);
                    }

                    // Stores the CIM_OrderedComponent association instances in a shared field;
                    // unlike the enumeration above, this call is not inside the try block, so its
                    // exceptions reach the caller.
                    orderedComponents = AssociationTraversalUntypedUtils.EnumerateAssociations(wsmanClient, bootConfigSetting.cimReference, "CIM_OrderedComponent");
                }
                else
                {
                    // An empty result leaves orderedComponents unchanged from any earlier call.
                    Log.Write(LogLevelEnum.Info, "EXECUT-GSV2", "Unable to access boot source setting instances for host: " + wsmanClient.Connection.Host);
                }
            }
            return bootSourceSettings;
        }

        /// <summary>
        /// Method returns Cim Reference values of Boot Source settings
        /// </summary>
        /// <param name="bootSourceSettings">list containing boot source settings list</param>
        /// <returns>Array of cim reference object</returns>
        private CimReference[] GetBootSourceSettingRefs(List<CimObjectReferencePair> bootSourceSettings)
        {
            // One slot per source, in the same order. Example: three ordered settings yield a
            // three-element array whose index 0 is the first setting's reference; an empty list
            // yields an empty array.
            CimReference[] bootSourceSettingRefs = new CimReference[bootSourceSettings.Count];
            for (int j = 0; j < bootSourceSettings.Count; j++)
            {
                bootSourceSettingRefs[j] = bootSourceSettings[j].cimReference;
            }
            return bootSourceSettingRefs;
        }
    }
}
