/*
 * Reads, writes and verifies BIOS attributes over WS-Management through the CIM_BIOSAttribute and
 * CIM_BIOSService classes. EnumerateBIOSAttributes turns every reported attribute into a
 * BIOSAttribute via DeserializeObject. SetBIOSAttributes takes that list and the configured
 * settings, translates each name and value for the firmware generation found by isAMT11OrGreater,
 * and hands each one to SetBIOSAttribute, which looks it up in the list and writes only when
 * needed. VerifyBIOSAttributes enumerates again and compares pending values with the requested
 * ones, while DoesTrustRelationshipExist reads IsSet and current values from an enumerated list.
 * The enumerate, set and verify steps share one TaskResults: they overwrite its code and
 * description and append skipped names to ResultUnavailableAttributes, so the order of calls
 * decides the final result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torritix.CommonFramework.Logging;
using Intel.Manageability.WSManagement;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI;
using BiosAttribute = Torritix.Command.vProOutOfBand.GUI.BiosAttribute;
using Connection = Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Storage = Torritix.Command.vProOutOfBand.Data.Storage;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Lists every CIM_BIOSAttribute on the target. Returns null when the connection cannot be
        /// created, when enumeration throws, or when nothing was listed; the last two cases set
        /// Error in taskResults.
        /// </summary>
        private static ICollection<BIOSAttribute> EnumerateBIOSAttributes(Connection.Connection connection, TaskResults taskResults)
        {
            Log.Write(LogLevelEnum.Info, "EXECUT-EBA2", "Running with arguments: {0}{1}{2}",
                connection.NetworkAddress, Log.STR_DELIM, connection.Username);

            Intel.Management.Wsman.IWsmanConnection wsmanClientConnection = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);
            Log.Write(LogLevelEnum.Info, "EXECUT-EBA3", "In enumerateBIOSScript wsManClientConnection created ");

            // When CreateConnection returns null, the method returns before any result code is
            // set, so taskResults keeps whatever it already held; callers must test the null
            // return itself.
            if (wsmanClientConnection == null)
            {
                return null;
            }

            try
            {
                // The reference names the CIM class, and every item the enumeration yields is
                // deserialized below into one BIOSAttribute.
                Intel.Management.Wsman.IWsmanEnumeration wsManEnumerate = wsmanClientConnection.NewReference("CIM_BIOSAttribute").Enumerate(null, null);

                if (wsManEnumerate == null)
                {
                    Log.Write(LogLevelEnum.Info, "EXECUT-EBA4", "In enumerateBIOSScript CIM_BIOSAttributes is null");
                }

                Log.Write(LogLevelEnum.Info, "EXECUT-EBA5", "In enumerateBIOSScript wsManEnumerate created");

                ICollection<BIOSAttribute> biosAttributes = new Collection<BIOSAttribute>();
                // If wsManEnumerate is null this foreach throws, and the catch below returns null
                // and sets an error code.
                foreach (Intel.Management.Wsman.IWsmanItem element in wsManEnumerate)
                {
                    // DeserializeObject calls LoadXml outside its own try, so malformed XML throws
                    // into the catch here and discards the whole list. The attribute's name in the
                    // list is the AttributeName it parsed, which stays unset if that element was
                    // absent.
                    BIOSElements bIOSInfoValues = DeserializeObject(element.Object.Xml.ToString());
                    BIOSAttribute biosAttr = new BIOSAttribute(bIOSInfoValues.AttributeName, bIOSInfoValues);
                    biosAttributes.Add(biosAttr);
                }

                // biosAttributes was assigned a new collection above, so only the Count test can
                // be true here; an empty enumeration is reported with the same
                // BIOS_ENUMERATION_ERROR as a failure.
                if (biosAttributes == null || biosAttributes.Count == 0)
                {
                    biosAttributes = null;
                    taskResults.ResultCode = TaskResultCode.Error;
                    taskResults.ResultDescription = ResultDescription.Default.BIOS_ENUMERATION_ERROR;
                }

                Log.Write(LogLevelEnum.Info, "EXECUT-EBA6", "Exiting with result code: {0} | attributes enumerated: {1}",
                    taskResults.ResultCode, biosAttributes == null ? 0 : biosAttributes.Count);

                return biosAttributes;
            }
            catch (Exception e)
            {
                // Exceptions are logged at Info level; the caller sees a null return and an
                // Error result.
                Log.Write(LogLevelEnum.Info, "EXECUT-EBA7", "Error enumerating BIOS. " + e.Message);
                taskResults.ResultCode = TaskResultCode.Error;
                taskResults.ResultDescription = ResultDescription.Default.BIOS_ENUMERATION_ERROR;
                return null;
            }
        }

        /// <summary>
        /// Applies the configured settings in order and writes each one through SetBIOSAttribute,
        /// which needs biosAttributes from EnumerateBIOSAttributes to see current values.
        /// taskResults starts as No_Configuration_Change and each write overwrites its code and
        /// description. With more than one setting, the per-setting outcomes are folded into one
        /// code and a newline-joined description at the end; with a single setting the result is
        /// whatever that one call left.
        /// </summary>
        private static void SetBIOSAttributes(IWSManClient wsmanClient, Connection.Connection connection, ConfigureBIOS configuration, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.Write(LogLevelEnum.Info, "EXECUT-SBA1", "configuring bios attibutes");

            bool multiple = false;
            List<string> attemptedAttribute = new List<string>();
            string localResult = string.Empty;

            string installedCmcomponentLogFilePath = string.Empty;

            if (installedCmcomponentLogFilePath != null)
            {
                taskResults.ResultCode = TaskResultCode.No_Configuration_Change;
                taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                if (configuration.SelectedBIOSAttributes != null)
                    multiple = configuration.SelectedBIOSAttributes.Count > 1;

                // Process each setting
                foreach (KeyValuePair<string, string> attrValue in configuration.SelectedBIOSAttributes)
                {
                    // requested is true when ContinueOnUnavailableBiosAttribute is false. It makes
                    // an attribute the client does not report an Unsupported result in
                    // SetBIOSAttribute, and it lets an error stop the loop below.
                    var requested = !configuration.ContinueOnUnavailableBiosAttribute;
                    // On firmware 11.0 or later the key comes back unchanged; on older firmware it
                    // is mapped through GetLegacyAttributeName, which returns an empty string when
                    // it finds no counterpart.
                    string legacyAttributeName = GetAttributeNameBasedOnFirmwareCheck(wsmanClient, attrValue.Key);

                    // An empty name means the firmware is older than 11.0 and the configured
                    // tables map this setting to no legacy name. The key is appended to the
                    // unavailable list, delimited as in SetBIOSAttribute.
                    if (string.IsNullOrEmpty(legacyAttributeName))
                    {
                        if (taskResults.ResultUnavailableAttributes != string.Empty)
                            taskResults.ResultUnavailableAttributes += Storage.Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER;
                        taskResults.ResultUnavailableAttributes += attrValue.Key;
                    }
                    else
                    {
                        // The value is translated by the same firmware check. An empty result is
                        // handled like an unavailable attribute, and the configured key, not the
                        // legacy name, is what gets recorded.
                        string localeValue = GetAttributeValueBasedOnFirmwareCheck(wsmanClient, attrValue.Key, attrValue.Value);
                        Log.Write(LogLevelEnum.Info, "EXECUT-SBA01", "ATTRIBUTENAME: {0} | ATTRIBUTEVALUE: {1}", legacyAttributeName, MaskIfPassword(legacyAttributeName, localeValue));

                        if (string.IsNullOrEmpty(localeValue))
                        {
                            Log.Write(LogLevelEnum.Info, "EXECUT-SBA02", "ATTRIBUTEVALUE IS NULL. ADDING TO UNAVAILABLE ATTRIBUTES.");
                            if (taskResults.ResultUnavailableAttributes != string.Empty)
                                taskResults.ResultUnavailableAttributes += Storage.Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER;
                            taskResults.ResultUnavailableAttributes += attrValue.Key;
                        }
                        else
                        {
                        Log.Write(LogLevelEnum.Info, "EXECUT-SBA03", "Treat unsupported BIOS attributes as an err?: {0}", requested.ToString());
                            // The script path argument is only written to the log by
                            // SetBIOSAttribute. force is false, so an attribute whose current
                            // value already equals localeValue is not written and yields
                            // No_Configuration_Change.
                            SetBIOSAttribute(connection, installedCmcomponentLogFilePath, legacyAttributeName, localeValue, false, requested, biosAttributes, taskResults);

                            if (multiple)
                            {
                                // An entry reads the key plus Success when SetBIOSAttribute
                                // cleared the description, and otherwise the description it set.
                                // If the attribute was not reported and requested is false,
                                // SetBIOSAttribute leaves code and description untouched, so the
                                // entry repeats the previous setting's outcome or the initial
                                // NO_CONFIGURATION_CHANGE text.
                                attemptedAttribute.Add(attrValue.Key + ": " + (localResult = (taskResults.ResultDescription == string.Empty ? "Success" : taskResults.ResultDescription)));
                            }

                            // Only Error and Unsupported end processing, and only when requested
                            // is true. With ContinueOnUnavailableBiosAttribute set, a failed write
                            // is recorded and the remaining settings are still tried.
                            if (taskResults.ResultCode != TaskResultCode.Success &&
                                taskResults.ResultCode != TaskResultCode.No_Configuration_Change &&
                                requested) // A write error, or technicaly an unavailalbe BIOS setting.  
                            {
                                Log.Write(LogLevelEnum.Info, "EXECUT-SBA04", "ERROR ON CLIENT. STOP PROCESSING FOR THIS CLIENT.");
                                break;
                            }
                        }
                    }
                }

                // determine final result
                if (attemptedAttribute.Count > 0)
                {
                    // Entries are tested by substring. Any entry containing neither Success nor
                    // the no-change text forces Error. Otherwise, when both kinds occur the code
                    // becomes Success, and when all entries are of one kind the code left by the
                    // last iteration stays. Example: 'A: Success' and 'B: <no change>' give
                    // Success; adding an entry 'C: <SET_BIOS_ERROR text>' gives Error.
                    if (attemptedAttribute.Where(x => x.Contains("Success") || x.Contains(ResultDescription.Default.NO_CONFIGURATION_CHANGE)).Count() != attemptedAttribute.Count())
                    {
                        taskResults.ResultCode = TaskResultCode.Error;
                    }
                    else if (attemptedAttribute.Where(x => x.Contains("Success")).Count() > 0)
                    {
                        if (attemptedAttribute.Where(x => x.Contains(ResultDescription.Default.NO_CONFIGURATION_CHANGE)).Count() > 0)
                            taskResults.ResultCode = TaskResultCode.Success;
                    }

                    // Replaces the last setting's single description with one line per attempted
                    // setting, so callers see every outcome.
                    taskResults.ResultDescription = string.Join(Environment.NewLine, attemptedAttribute);
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Error;
                taskResults.ResultDescription = ResultDescription.Default.BIOS_SCRIPTFILE_ERROR;
            }

            Log.Write(LogLevelEnum.Info, "EXECUT-SBA2", "result code: " + taskResults.ResultCode.ToString());
        }

        /// <summary>
        /// Overload without a script path; in the full overload the path is used only in the first
        /// log line.
        /// </summary>
        private static void SetBIOSAttribute(Connection.Connection connection, string attributeName,
            string attributeValue, bool force, bool errorIfUnsupported, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            SetBIOSAttribute(connection, null, attributeName, attributeValue, force, errorIfUnsupported, biosAttributes, taskResults);
        }
        /// <summary>
        /// Writes one attribute through CIM_BIOSService.SetBIOSAttribute when it differs from the
        /// enumerated current value, and records the outcome in taskResults. The name must match an
        /// entry of biosAttributes, case-insensitively and ignoring any bracketed suffix; otherwise
        /// the attribute counts as not supported by the client.
        /// </summary>
        private static void SetBIOSAttribute(Connection.Connection connection, string scriptPath, string attributeName,
            string attributeValue, bool force, bool errorIfUnsupported, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.Write(LogLevelEnum.Info, "EXECUT-SBB1", "scriptPath: {0} | attribute: {1} | value: {2}",
                scriptPath, attributeName, MaskIfPassword(attributeName, attributeValue));
            
            BIOSElements biosAttribute = GetBIOSAttributeProperties(biosAttributes, attributeName);

            if (biosAttribute != null)
            {
                // The comparison with CurrentValue is ordinal and case-sensitive, so a request for
                // 'Enabled' against a current 'enabled' still writes. A null current value always
                // writes, and force skips the comparison.
                if (force || biosAttribute.CurrentValue == null || biosAttribute.CurrentValue != attributeValue)
                {
                    // A fresh connection is opened for each write from the caller's address,
                    // credentials, Tls and Kerberos settings. It is closed once ReturnValue has
                    // been read.
                    Intel.Management.Wsman.IWsmanConnection wsManClientConnection = new Connection.Connection().CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);
                    
                    Intel.Management.Wsman.IManagedReference setBIOSRef = wsManClientConnection.NewReference("CIM_BIOSService");
                    Intel.Management.Wsman.IManagedInstance createInput = setBIOSRef.CreateMethodInput("SetBIOSAttribute");
                    createInput.AddProperty(BIOS_ATTRIBUTE_NAME, attributeName);
                    createInput.AddProperty("AttributeValue", attributeValue);
                    Intel.Management.Wsman.IWsmanResponse resp = setBIOSRef.InvokeMethod(createInput);
                    // Only a ReturnValue of "0" counts as success; any other value becomes
                    // SET_BIOS_ERROR. On success the description is cleared, which
                    // SetBIOSAttributes reads as Success.
                    string setBIOSReturnValue = resp.GetProperty("ReturnValue").ToString();

                    wsManClientConnection.Close();

                    if (setBIOSReturnValue.Equals("0"))
                    {
                        taskResults.ResultCode = TaskResultCode.Success;
                        taskResults.ResultDescription = string.Empty;
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.Error;
                        taskResults.ResultDescription = ResultDescription.Default.SET_BIOS_ERROR;

                        Log.Write(LogLevelEnum.Info, "EXECUT-SBB2", "Error attempting to set BIOS attribute: {0} to {1}",
                            attributeName, MaskIfPassword(attributeName, attributeValue));
                    }
                }
                else
                {
                    // Reached when the current value already equals the requested one and force is
                    // false; nothing is sent to the client.
                    taskResults.ResultCode = TaskResultCode.No_Configuration_Change;
                    taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                    Log.Write(LogLevelEnum.Info, "EXECUT-SBB3", "BIOS value already set ({0} = {1})",
                        attributeName, MaskIfPassword(attributeName, attributeValue));
                }
            }
            else
            {
                // Without errorIfUnsupported, the result code and description keep their previous
                // values; the name is recorded in either case.
                if (errorIfUnsupported)
                {
                    taskResults.ResultCode = TaskResultCode.Unsupported;
                    taskResults.ResultDescription = ResultDescription.Default.UNSUPPORTED_BIOS_ATTRIBUTE;
                }

                if (taskResults.ResultUnavailableAttributes != string.Empty)
                {
                    taskResults.ResultUnavailableAttributes += Storage.Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER;
                }

                // The name appended here is the one passed in, which from SetBIOSAttributes is the
                // firmware-specific name. For settings it skips itself, SetBIOSAttributes appends
                // the configured key instead.
                taskResults.ResultUnavailableAttributes += attributeName;

                Log.Write(LogLevelEnum.Info, "EXECUT-SBB4", "Client does not support BIOS attribute: {0}",
                    attributeName);
            }

            Log.Write(LogLevelEnum.Info, "EXECUT-SBB5", "result code: " + taskResults.ResultCode.ToString());
        }

        /// <summary>
        /// Determines wether the attribute in question encodes a password value into the attributeValue and 
        /// masks it for the calling functions.
        /// </summary>
        /// <param name="attributeName">Attribute name to check if the attribute is a password.</param>
        /// <param name="attributeValue">Attribute value to be masked.</param>
        private static string MaskIfPassword(string attributeName, string attributeValue)
        {
            // Attributes on the safe list are never masked.
            if (attributeSafeList.Contains(attributeName))
            {
                return attributeValue;
            }
            else if (attributeName.IndexOf("password", System.StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                return attributeValue;
            }
            else
            {
                // Reached only when the name contains 'password' in any letter case under the
                // current culture, such as 'AdminPassword'. The mask has a fixed length, so the
                // value's length does not reach the log.
                return "******";
            }
        }

        /// <summary>
        /// Re-enumerates after SetBIOSAttributes and checks each configured setting the client
        /// reports. Its pending value must equal the requested value after firmware translation,
        /// ignoring case. Each checked setting overwrites the result code, so the final code
        /// follows the last one checked: a mismatch sets Error, and a later setting with an empty
        /// pending value sets Success again.
        /// </summary>
        private static void VerifyBIOSAttributes(IWSManClient wsmanClient, Connection.Connection connection, ConfigureBIOS configuration, TaskResults taskResults)
        {
            ICollection<BIOSAttribute> tempbiosAttributes = EnumerateBIOSAttributes(connection, taskResults);
            
            // Enumeration has already set Error unless the connection could not be created; in
            // either case verification ends here with no further change.
            if (tempbiosAttributes == null)
            {
                Log.Write(LogLevelEnum.Info, "EXECUT-VBA2", "BIOS Attributes list is empty");
                return;
            }

            foreach (KeyValuePair<string, string> attrValue in configuration.SelectedBIOSAttributes)
            {
                // A setting this client does not report is skipped without changing the result
                // code. The name and value are those SetBIOSAttributes wrote for this firmware.
                BIOSElements bIOSAttribute = GetBIOSAttributeProperties(tempbiosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, attrValue.Key));

                if (bIOSAttribute != null)
                {
                    // Both sides are lowered before comparing, so a pending 'ENABLED' matches a
                    // requested 'Enabled'.
                    if (!string.IsNullOrEmpty(bIOSAttribute.PendingValues))
                    {
                        if (bIOSAttribute.PendingValues.ToLower().Equals(GetAttributeValueBasedOnFirmwareCheck(wsmanClient, attrValue.Key, attrValue.Value).ToLower()))
                        {
                            Log.Write(LogLevelEnum.Info, "EXECUT-VBA3", "Verification SUCCEEDED for BIOS attribute: {0} = {1}",
                                attrValue.Key, attrValue.Value);
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.Error;
                            taskResults.ResultDescription = ResultDescription.Default.BIOS_VERIFICATION_FAILURE;

                            Log.Write(LogLevelEnum.Info, "EXECUT-VBA4", "Verification FAILED for BIOS attribute: {0} | Requested: {1} | Pending: {2}",
                                attrValue.Key, attrValue.Value, bIOSAttribute.PendingValues != string.Empty ? bIOSAttribute.PendingValues : "<null>");
                        }
                    }
                    else
                    {
                        // An empty pending value sets Success while logging that the attribute
                        // could not be set. This can replace an Error set for an earlier setting.
                        taskResults.ResultCode = TaskResultCode.Success;

                        Log.Write(LogLevelEnum.Info, "EXECUT-VBA5", "Unable to set BIOS Attribute: {0} | Requested: {1}",
                            attrValue.Key, attrValue.Value);
                    }
                }
            }

            Log.Write(LogLevelEnum.Info, "EXECUT-VBA6", "result code: " + taskResults.ResultCode.ToString());
        }

        /// <summary>
        /// Returns the BIOSElements of the first enumerated attribute whose name, with any '['
        /// suffix removed, equals attributeName ignoring case, or null when none matches. A null
        /// list or name throws, and the exception is passed on to the caller.
        /// </summary>
        private static BIOSElements GetBIOSAttributeProperties(ICollection<BIOSAttribute> biosAttributes, string attributeName)
        {
            try
            {
                foreach (BIOSAttribute biosAttribute in biosAttributes)
                {
                    if (StripModifier(biosAttribute.AttributeName).ToLower().Equals(attributeName.ToLower()))
                    {
                        return biosAttribute.BiosElementsValues;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private static string StripModifier(string biosAttributeName)
        {
            // Keeps everything before the first '[': 'BootOrder[1]' gives 'BootOrder', a name
            // without '[' comes back whole, and '[1]' gives an empty string. A null name throws.
            if (!string.IsNullOrEmpty(biosAttributeName.Split('[')[0]))
            {
                return biosAttributeName.Split('[')[0];
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the properties of the requested attribute.
        /// </summary>
        /// <returns>The attribute's properties if found, otherwise null.</returns>
        private static BIOSElements GetBIOSAttributePropertyValue(ICollection<BIOSAttribute> biosAttributes, string attributeName, string propertyName)
        {
            // The result is the whole matched element set or null, and callers read IsSet or
            // CurrentValue from it themselves.
            BIOSElements biosAttribute = GetBIOSAttributeProperties(biosAttributes, attributeName);

            if (biosAttribute != null)
                return biosAttribute;

            return null;            
        }

        /// <summary>
        /// Fills a BIOSElements from one CIM_BIOSAttribute instance by matching each child
        /// element's local name after its prefix. Setting XmlResolver to null stops external
        /// resources from being resolved. LoadXml sits outside the try, so malformed XML throws to
        /// the caller; errors inside the try are logged and the partly filled object is returned.
        /// </summary>
        static BIOSElements DeserializeObject(string xmlValue)
        {
            BIOSElements biosElements = new BIOSElements();
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(xmlValue);
            System.Xml.XmlNamespaceManager xnsManager = new System.Xml.XmlNamespaceManager(xDoc.NameTable);
            try
            {
                // Registers the namespace of the first node's prefix, so that the next line can
                // select that node by its qualified name in the form prefix:LocalName.
                xnsManager.AddNamespace(xDoc.ChildNodes[0].Prefix, xDoc.DocumentElement.GetNamespaceOfPrefix(xDoc.ChildNodes[0].Prefix));
                System.Xml.XmlNode nd = xDoc.SelectSingleNode(xDoc.ChildNodes[0].Name, xnsManager);

                if (nd != null)
                {
                    for (int i = 0; i < nd.ChildNodes.Count; i++)
                    {
                        // Every child name must carry a prefix. An unprefixed name has no index 1
                        // after the split, so it throws and ends parsing with only the fields read
                        // so far.
                        switch (nd.ChildNodes[i].Name.Split(':')[1])
                        {
                            case BIOS_ATTRIBUTE_NAME:
                                biosElements.AttributeName = nd.ChildNodes[i].InnerText;
                                if (biosElements.AttributeName == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO3", "Bios info AttributeName is null for iteration number {0}", i);
                                }
                                break;
                            case BIOS_CURRENT_VALUE:
                                biosElements.CurrentValue = nd.ChildNodes[i].InnerText;
                                if (biosElements.CurrentValue == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO4", "Bios info Current value is null for iteration number {0}", i);
                                }
                                break;
                            case "DefaultValue":
                                biosElements.DefaultValue = nd.ChildNodes[i].InnerText;
                                if (biosElements.DefaultValue == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO5", "Bios info Default value is null for iteration number {0}", i);
                                }
                                break;
                            case KEY_INSTANCE_ID:
                                biosElements.InstanceID = nd.ChildNodes[i].InnerText;
                                if (biosElements.InstanceID == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO6", "Bios info instance id is null for iteration number {0}", i);
                                }
                                break;
                            case "IsReadOnly":
                                biosElements.IsreadOnly = nd.ChildNodes[i].InnerText;
                                if (biosElements.IsreadOnly == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO7", "Bios info isreadonly is null for iteration number {0}", i);
                                }
                                break;
                            case "LowerBound":
                                biosElements.LowerBound = nd.ChildNodes[i].InnerText;
                                if (biosElements.LowerBound == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO8", "Bios info Lower bound is null for iteration number {0}", i);
                                }
                                break;
                            case "UpperBound":
                                biosElements.UpperBound = nd.ChildNodes[i].InnerText;
                                if (biosElements.UpperBound == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DSO9", "Bios info upper bound is null for iteration number {0}", i);
                                }
                                break;
                            case "ScalarIncrement":
                                biosElements.ScalarIncrement = nd.ChildNodes[i].InnerText;
                                if (biosElements.ScalarIncrement == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS10", "Bios info Scalar increment is null for iteration number {0}", i);
                                }
                                break;
                            case BIOS_IS_SET:
                                biosElements.IsSet = nd.ChildNodes[i].InnerText;
                                if (biosElements.IsSet == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS11", "Bios info is set is null for iteration number {0}", i);
                                }
                                break;
                            case "MaxLength":
                                biosElements.MaxLength = nd.ChildNodes[i].InnerText;
                                if (biosElements.MaxLength == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS12", "Bios info max length is null for iteration number {0}", i);
                                }
                                break;
                            case "MinLength":
                                biosElements.MinLength = nd.ChildNodes[i].InnerText;
                                if (biosElements.MinLength == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS13", "Bios info min length is null for iteration number {0}", i);
                                }
                                break;
                            case "PasswordEncoding":
                                biosElements.PasswordEncoding = nd.ChildNodes[i].InnerText;
                                if (biosElements.PasswordEncoding == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS14", "Bios info encoding is null for iteration number {0}", i);
                                }
                                break;
                            case "PossibleValues":
                                // PossibleValues is the only list field. Each repeated
                                // PossibleValues element adds one entry, so an attribute offering
                                // two choices yields two entries.
                                biosElements.PossibleValues.Add(nd.ChildNodes[i].InnerText);
                                if (biosElements.PossibleValues.Count <= 0)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS15", "Bios info PossibleValues is empty for iteration number {0}", i);
                                }
                                break;
                            case BIOS_PENDING_VALUE:
                                biosElements.PendingValues = nd.ChildNodes[i].InnerText;
                                if (biosElements.PendingValues == null)
                                {
                                    Log.Write(LogLevelEnum.Debug, "EXECUT-DS15", "Bios info pending value is null for iteration number {0}", i);
                                }
                                break;
                            default:
                                Log.Write(LogLevelEnum.Info, "EXECUT-DSO2", "Bios info {0} not match case" + nd.ChildNodes[i].Name.Split(':')[1]);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Info, "EXECUT-DSO1", "Error occured {0}" + ex.Message);
            }
            return biosElements;
        }

        /// <summary>
        /// Returns true when both the SHARED_FQDN and NEW_MEBX_PASSWORD attributes report IsSet as
        /// "false". Current names are checked first, and legacy names only when either current name
        /// is missing. Failing that, it returns true when the EXTERNAL_CERTIFICATE attribute, named
        /// for the firmware generation, has a non-empty current value.
        /// </summary>
        private static bool DoesTrustRelationshipExist(ICollection<BIOSAttribute> biosAttributes, IWSManClient wsmanClient)
        {
            bool doesTrustRelationshipExist = false;

            // Each lookup returns the whole element set or null. IsSet is then compared as an
            // exact string, so 'False' or 'FALSE' does not count.
            BIOSElements sharedFqdn = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeName(Defs.AttributeIDMap.SHARED_FQDN), BIOS_IS_SET);
            BIOSElements mebxPassword = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeName(Defs.AttributeIDMap.NEW_MEBX_PASSWORD), BIOS_IS_SET);

            // check modern attributes
            if (sharedFqdn != null && mebxPassword != null)
                doesTrustRelationshipExist = sharedFqdn.IsSet == "false" && mebxPassword.IsSet == "false";
            else
            {
                // check for legacy smaller bios
                sharedFqdn = GetBIOSAttributePropertyValue(biosAttributes, GetLegacyAttributeName(Defs.AttributeIDMap.SHARED_FQDN), BIOS_IS_SET);
                // If a legacy name is also missing, the flag stays false and the certificate check
                // below decides the result.
                mebxPassword = GetBIOSAttributePropertyValue(biosAttributes, GetLegacyAttributeName(Defs.AttributeIDMap.NEW_MEBX_PASSWORD), BIOS_IS_SET);

                if (sharedFqdn != null && mebxPassword != null)
                {
                    doesTrustRelationshipExist = sharedFqdn.IsSet == "false" && mebxPassword.IsSet == "false";
                }
            }
            
            // Example: an IsSet of 'true' for the shared FQDN leaves the flag false. A non-empty
            // external certificate value then makes the result true, while an empty or missing one
            // keeps it false.
            if (!doesTrustRelationshipExist)
            {
                BIOSElements externalCertificate = GetBIOSAttributePropertyValue(
                    biosAttributes, 
                    GetAttributeNameBasedOnFirmwareCheck(wsmanClient, Defs.AttributeIDMap.EXTERNAL_CERTIFICATE), 
                    BIOS_CURRENT_VALUE);
                object tempResult = externalCertificate != null ? externalCertificate.CurrentValue : null;

                if (tempResult != null)
                {
                    doesTrustRelationshipExist = tempResult.ToString() != string.Empty;
                }
            }

            return doesTrustRelationshipExist;
        }

        /// <summary>
        /// Compares the version from GetFwVersion with 11.0 using System.Version, so '11.0.25' and
        /// '12.0' count as 11 or greater and '10.0.55' does not. A null or empty version returns
        /// false, which selects legacy names. A non-empty string must parse with at least major and
        /// minor parts; a value such as '11' makes the Version constructor throw, and nothing here
        /// catches it.
        /// </summary>
        public static bool isAMT11OrGreater(IWSManClient wsmanClient)
        {
            bool is11Above = false;
            string firmwareVersion = GetFwVersion(wsmanClient);
            if (!string.IsNullOrEmpty(firmwareVersion))
            {
                Log.Write(LogLevelEnum.Info, "EXECUTCB-IA11OG01", "firmwareVersion = " + firmwareVersion);
                if (new Version(firmwareVersion).CompareTo(new Version("11.0")) >= 0)
                {
                    Log.Write(LogLevelEnum.Info, "EXECUTCB-IA11OG02", "System is AMT 11 or greater");
                    is11Above = true;
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "EXECUTCB-IA11OG03", "System is AMT 10 or lower");
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Info, "EXECUTCB-IA11OG04", "Firmware version is null or empty.");
            }
            return is11Above;
        }

        /// <summary>
        /// Picks the current or legacy name for a mapped attribute ID. The firmware check runs
        /// again on every call, and SetBIOSAttributes triggers it twice per setting through the
        /// name and value lookups.
        /// </summary>
        public static string GetAttributeNameBasedOnFirmwareCheck(IWSManClient wsmanClient, AttributeIDMap attribute)
        {
            bool is11Above = isAMT11OrGreater(wsmanClient);
            string attributeName = string.Empty;
            if (is11Above)
            {
                attributeName = GetAttributeName(attribute);
            }
            else
            {
                attributeName = GetLegacyAttributeName(attribute);
            }
            return attributeName;
        }

        /// <summary>
        /// For a configured name, firmware 11.0 or later keeps the name exactly as given, with no
        /// lookup or trimming.
        /// </summary>
        public static string GetAttributeNameBasedOnFirmwareCheck(IWSManClient wsmanClient, string attribute)
        {
            bool is11Above = isAMT11OrGreater(wsmanClient);
            string attributeName = string.Empty;
            if (is11Above)
            {
                return attribute;
            }
            else
            {
                attributeName = GetLegacyAttributeName(attribute);
            }
            return attributeName;
        }

        /// <summary>
        /// Maps a current attribute name to its legacy name through the shared AttributeID. The
        /// name is matched in BiosAttributeConfig after trimming and lowering, and the entry with
        /// the same numeric ID in BiosAttributeConfigChild supplies the result. Example: if 'X' has
        /// AttributeID '7' and the child entry with ID 7 is named 'Y', the result is 'Y'.
        /// </summary>
        public static string GetLegacyAttributeName(string attributeName)
        {
            try
            {
                BiosAttribute attribute = Utils.Settings.ProgramConfigData.BiosAttributeConfig.RegistryEntries.Attribute.Find(
                    delegate(BiosAttribute x) { return x.AttributeName.ToLower().Trim().Equals(attributeName.ToLower().Trim()); }
                    );
                // If no entry matched, attribute is null and reading AttributeID throws; a
                // non-numeric ID throws from Convert. The catch turns both cases into an empty
                // string.
                Int32 mapId = System.Convert.ToInt32(attribute.AttributeID);
                BiosAttribute legacyAttributeEntry = Utils.Settings.ProgramConfigData.BiosAttributeConfigChild.RegistryEntries.Attribute.Find(
                    delegate(BiosAttribute x) { return System.Convert.ToInt32(x.AttributeID) == System.Convert.ToInt32(mapId); }
                    );
                if (legacyAttributeEntry == null)
                {
                    //legacy attribute entry is not available
                    Log.Write(LogLevelEnum.Info, "TCB-GLAN-07", "Legacy attribute not available");
                    return string.Empty;
                }
                else
                {
                    return legacyAttributeEntry.AttributeName;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown. SetBIOSAttributes treats the resulting
                // empty string as an unavailable attribute.
                Log.Write(LogLevelEnum.Info, e, "TCB-GLAN-05");
                return string.Empty;
            }
        }
    }
}
