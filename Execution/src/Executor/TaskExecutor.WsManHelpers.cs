/*
 * Connects to a remote management endpoint over WS-Management and runs two task flows, a battery
 * health query and a BIOS configuration, plus helpers that fetch CIM instances and turn raw values
 * into strings and dates. GetWsManClient builds a client and returns it only after
 * DiscoverIntelAMT answers, so each task method treats a null client as an unreachable host.
 * Battery data reaches the caller by being appended to a caller-supplied collection, either from
 * PowerShell output or from enumerated XML items parsed by DeserializeBatteryInfoObject.
 * ConfigureBIOS passes one TaskResults object through each step and moves on only while its code
 * is still successful.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Text;
using System.Xml;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Data.PowerShell;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
using Torritix.Command.vProOutOfBand.Data.Reports.BIOSInventory;
using Torritix.Command.vProOutOfBand.Data.Reports.QuerySystemInformation;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Defs.Battery;
using Torritix.Command.vProOutOfBand.Defs.Base;
using Torritix.Command.vProOutOfBand.Execution.AMTUtils;
using Torritix.Command.vProOutOfBand.Execution.Properties;
using Intel.Management.Wsman;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;
using ComputerSystem = Intel.Manageability.Cim.Typed.CIM_ComputerSystem;
using IWSManClient = Intel.Manageability.WSManagement.IWSManClient;

namespace Torritix.Command.vProOutOfBand.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        #region Private members

        /// <summary>
        /// Builds a WS-Management client from the connection settings and proves it works by
        /// running discovery against it; callers get either a client that has answered once or
        /// null, never an unverified client.
        /// </summary>
        private static IWSManClient GetWsManClient(Connection connection)
        {
            Log.Write(LogLevelEnum.INFO, "EXECUT-GWC1", "{0} :: Connection: {1}", DateTime.Now, connection);
            IWSManClient wsmanClient = null;

            try
            {
                // If the constructor throws, the exception is logged and wsmanClient stays null,
                // so the retry block below is skipped and null is returned.
                wsmanClient = new DotNetWSManClient(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.ERROR, "EXECUT-GWC02", "Exception thrown while attempting to instantiate DotNetWSManClient");
                Log.Write(LogLevelEnum.ERROR, ex, "EXECUT-GWC02");
            }

            if (null != wsmanClient)
            {
                // Allows at most three discovery attempts; the counter is decremented before each
                // attempt, so it reaches zero on the third.
                int nRetries = 3;
                bool success = false;
                DateTime now = DateTime.Now;

                while (nRetries > 0)
                {
                    string error = String.Empty;
                    --nRetries;
                    now = DateTime.Now;

                    // A non-null reference from discovery is the only success test; the error text
                    // is read only when discovery fails.
                    if (null != AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out error))
                    {
                        Log.Write(LogLevelEnum.INFO, "EXECUT-GWC03", "Communication with client SUCCESSFUL");
                        success = true;
                        break;
                    }
                    // No retry decision is made after the last attempt, because nRetries is
                    // already zero and the loop ends on its own.
                    if (nRetries > 0)
                    {
                        // Only an authorization failure or a connect failure is retried; any other
                        // error ends the loop at once. Trace: three connect failures run attempts
                        // with nRetries 2, 1 and 0, then fall out with success false.
                        if (!error.Contains(UNAUTHORIZED_ERROR) && !error.Contains("Unable to connect to the remote server"))
                        {
                            break;
                        }
                        Log.Write(LogLevelEnum.INFO, "EXECUT-GWC04", "Unable to communicate with client... [RETRY]");
                    }
                }

                if (!(success))
                {
                    Log.Write(LogLevelEnum.INFO, "EXECUT-GWC05", "Communication with client FAILED");
                    // Dropping the client here is what makes every caller report the client as
                    // unavailable.
                    wsmanClient = null;
                }
            }

            return wsmanClient;
        }

        /// <summary>
        /// Get an instance of Class CIM_ComputerSystem
        /// </summary>
        public static ComputerSystem GetCIMComputerSystem(IWSManClient wsmanClient, string instanceName)
        {
            // Returns the first CIM_ComputerSystem whose Name key matches instanceName, or null
            // when none match.
            ComputerSystem computerSystem = null;
            var computerSystemKeys = new ComputerSystem.CimKeys
            {
                Name = instanceName
            };
            try
            {
                // Only WSManException is caught below; any other exception from the enumeration
                // reaches the caller.
                Collection<ComputerSystem> computerSystems = ComputerSystem.Enumerate(wsmanClient, computerSystemKeys);

                // When several instances match, only the first in enumeration order is used.
                if (computerSystems.Count > 0)
                {
                    computerSystem = computerSystems[0];
                }
            }
            catch (WSManException ex)
            {
                Log.Write(LogLevelEnum.INFO, ex, "EXECUT-GCS1: ");
                return null;
            }

            return computerSystem;
        }


        /// <summary>
        /// Get an instance of Class CIM_Chassis
        /// </summary>
        public static CIM_Chassis GetCIM_Chassis(IWSManClient wsmanClient, string instanceName)
        {
            // instanceName is only written to the log; it is not used to filter the enumeration.
            Log.Write(LogLevelEnum.INFO, "QSI-GCCS01", wsmanClient.ToString() + " " + instanceName);
            CIM_Chassis CIMChassis = null;
            // The keys are left empty, so the enumeration returns every chassis instance and the
            // first one is chosen.
            var CIMChassisKeys = new CIM_Chassis.CimKeys();

            try
            {
                Collection<CIM_Chassis> CIMChassisCSs = CIM_Chassis.Enumerate(wsmanClient, CIMChassisKeys);
                if (CIMChassisCSs.Count > 0)
                {
                    CIMChassis = CIMChassisCSs[0];
                }

            }
            catch (WSManException ex)
            {
                // A WSManException is logged at error level and turned into a null result, the
                // same value returned when no chassis exists.
                Log.Write(LogLevelEnum.ERROR, ex, "QSI-GCCS02_Chassis");
                return null;
            }

            return CIMChassis;
        }

        /// <summary>
        /// Obtains the instance of the service of the given class type via an association traversal
        /// over CIM_HostedService from the discovered Intel AMT instance
        /// </summary>
        /// <param name="wsmanClient">WSManClient contained to communicate with the client over HTTP[S]</param>
        /// <param name="classType">The (CIM) class type of the service</param>
        /// <returns>The matched service, or null if none is found</returns>
        private static CimBase GetCIMService(IWSManClient wsmanClient, Type classType)
        {
            // Returns null in three cases: discovery fails, the traversal throws, or nothing is
            // associated.
            CimBase cimService = null;
            string error = string.Empty;
            // The discovery error text is received but not used; only the returned reference
            // decides whether the traversal runs.
            CimReference cimRef = AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out error);

            if (null != cimRef)
            {
                try
                {
                    // Follows CIM_HostedService from the discovered reference to an instance of
                    // classType; the result is typed CimBase, so callers cast it to the class they
                    // asked for.
                    cimService = AssociationTraversalTypedUtils.GetAssociated(wsmanClient, cimRef, classType, typeof(CIM_HostedService));
                }
                catch
                {
                    cimService = null;
                    Log.Write(LogLevelEnum.INFO, "EXECUT-GCV1", "CIM_HostedService is unavailable for host: " + wsmanClient.Connection.Host);
                }
            }

            return cimService;
        }

        /// <summary>
        /// The ME firmware version.
        /// </summary>
        private static string GetFwVersion(IWSManClient wsmanClient)
        {
            // Starts empty so a host that reports neither identity entry yields an empty string.
            string FwVersion = "";

            // Enumerates the software identities installed on the managed host in one call and
            // filters them locally by InstanceID.
            Collection<CimBase> csList =
            AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
            AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
            typeof(CIM_SoftwareIdentity), typeof(CIM_InstalledSoftwareIdentity), null);

            if (null != csList)
            {
                // The core version is found in a separate first pass so the build number is always
                // appended after it, whatever order the identities come back in. Example:
                // "11.8.50" and build "3425" give "11.8.50.3425".
                foreach (CimBase cs in csList)
                {
                    var cs_obj = (CIM_SoftwareIdentity)cs;
                    if (cs_obj.InstanceIDExist && cs_obj.InstanceID == "AMT FW Core Version")
                    {
                        if (cs_obj.VersionStringExist)
                        {
                            FwVersion = cs_obj.VersionString;
                        }
                    }
                }

                // Each build-number entry is appended with a leading dot; with no core version the
                // result starts with the dot, such as ".3425".
                foreach (CimBase cs in csList)
                {
                    CIM_SoftwareIdentity csObj1 = (CIM_SoftwareIdentity)cs;
                    if (csObj1.InstanceIDExist && csObj1.InstanceID == "Build Number")
                    {
                        if (csObj1.VersionStringExist)
                        {
                            FwVersion = FwVersion + "." + csObj1.VersionString;
                        }
                    }
                }
            }

            return FwVersion;
        }


        /// <summary>
        /// Convert input string input into int
        /// </summary>
        /// <param name="intStr"> input string to be converted into int</param>
        /// <returns>If string can covert into int, it return convert int number else 0</returns>
        public static int ConvertToInt(string intStr)
        {
            // Returns 0 for any text int.TryParse rejects, including null, empty and out-of-range
            // text; "42" gives 42, "abc" gives 0. Callers cannot tell a real zero from a parse
            // failure.
            int num;
            if (!int.TryParse(intStr, out num))
                num = 0;
            return num;
        }


        /// <summary>
        /// Converts input byte array into HEX string
        /// This function will convert input byte array into string
        /// and attach a '-' before even byte for formatting
        /// </summary>
        /// <param name="byteArray">encoded string to be converted into hex string</param>
        /// <returns> returns formatted hex string</returns>
        public static string ConvertToHexString(byte[] byteArray)
        {
            // Each byte becomes two uppercase hex digits, and a dash goes in before every byte at
            // an even index other than zero, so bytes are grouped in pairs. Example: { 0x01, 0x0A,
            // 0xFF } gives "010A-FF".
            StringBuilder hexaStr = new StringBuilder();
            for (int i = 0; i < byteArray.Length; i++)
            {
                // i / 2 > 0 only leaves out index zero, so the output never starts with a dash.
                if (i % 2 == 0 && i / 2 > 0)
                    hexaStr.Append("-");
                hexaStr.AppendFormat("{0:X2}", byteArray[i]);
            }
            return hexaStr.ToString();
        }

        /// <summary>
        /// Formats input hexString into more readable format
        /// Simple copy of above function with inputs changed to string from byte array
        /// </summary>
        /// <param name="hexStr">hex string to be converted into more readable formatted string</param>
        /// <returns>more readable formatted string</returns>
        public static string FormatHexString(string hexStr)
        {
            // Works on characters, not bytes: a dash goes in before every fourth character after
            // the first group, so "ABCDEFGH12" gives "ABCD-EFGH-12", the same layout
            // ConvertToHexString gives for byte pairs.
            StringBuilder _hexastr = new StringBuilder();
            int count = 0;
            foreach (char c in hexStr)
            {
                if (count % 4 == 0 && count / 4 > 0)
                    _hexastr.Append("-");
                _hexastr.Append(c);
                count++;
            }
            return _hexastr.ToString();
        }

        /// <summary>
        /// Takes an uint as input representing an IPv4 address and converts it
        /// to standard 'dot notation dotted decimal' in the form of a string.  
        /// </summary>
        /// <param name="uiIP">IPv4 address represented in uint</param>
        /// <returns>String representation of the input</returns>
        public static string ConvertToIP4Address(uint uiIP)
        {
            uint mask = 255;
            // No mask is needed here because the shift leaves only eight significant bits.
            byte c1 = (byte)(uiIP >> 24);
            byte c2 = (byte)((uiIP >> 16) & mask);
            byte c3 = (byte)((uiIP >> 8) & mask);
            byte c4 = (byte)(uiIP & mask);

            return String.Format("{0}.{1}.{2}.{3}", c1, c2, c3, c4);
        }

        /// <summary>
        /// Convert an unit that represents a unix DT into a .Net DT
        /// </summary>
        /// <param name="unixDT">unit that represents a unix DT</param>
        /// <returns>converted unit into dotnet DT</returns>
        private static DateTime ConvertUnixToDateTime(uint unixDT)
        {
            // The origin has an unspecified DateTimeKind, so the result carries no time zone;
            // 86400 seconds gives midnight one day after the origin.
            DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0);
            return origin.AddSeconds(unixDT);
        }

        /// <summary>
        /// Convert the cim date time into .Net date time
        /// </summary>
        /// <param name="cimDT">CIM DT needs to be converted</param>
        /// <returns>DT in .Net format</returns>
        public static DateTime ConvertCimDateTime(CimDateTime cimDT)
        {
            // Only years through seconds are carried over; anything finer in the CIM value is
            // dropped, and the DateTime constructor throws if any field is out of its range.
            return new DateTime(cimDT.Years, cimDT.Months, cimDT.Days, cimDT.Hours, cimDT.Minutes, cimDT.Seconds);
        }
        #endregion

        #region QueryBatteryHealth

        /// <summary>
        /// Query the connected client's battery health.  For the purposes of this method, a client is any
        /// managed device on the network that supports AMT.  In this instance, "System" should be interpreted as
        /// a client, and "IntelAMTSystem" as an AMT-enabled client.
        /// </summary>
        /// <param name="connection">Primary connection to establish if necessary</param>
        public TaskResults QueryBatteryHealth(Connection connection, SystemInfo systemInfo, ICollection<BatteryInfo> colBatteryInfo)
        {
            // systemInfo is filled by querySystemInfo below; it is logged here as it was passed
            // in.
            Log.Write(LogLevelEnum.INFO, "EXECUT-QBH1", "connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString());

            // default results to successful
            TaskResults results = new TaskResults(connection.NetworkAddress, TaskResultCode.RESULT_SUCCESSFUL);

            // This client is used only to read system information; the battery enumeration opens
            // its own connection from the same settings.
            IWSManClient wsmanClient = GetWsManClient(connection);

            if (null != wsmanClient)
            {
                // Make sure the client is a notebook 
                if (querySystemInfo(wsmanClient, systemInfo, connection))
                {
                    // Only these machine types go on to the battery query; any other type is
                    // reported as unsupported without contacting the battery class.
                    if (systemInfo.MachineType == MachineType.NOTEBOOK || systemInfo.MachineType == MachineType.PORTABLE
                            || systemInfo.MachineType == MachineType.TABLET || systemInfo.MachineType == MachineType.EMBEDDED
                            || systemInfo.MachineType == MachineType.DOCKING || systemInfo.MachineType == MachineType.ALLINONEDOCK || systemInfo.MachineType == MachineType.DETACHABLEPC)
                    {
                        // do not return an instance of the CIM_Battery class have been enabled
                        if (!GetBatteryInformation(connection, colBatteryInfo))
                        {
                            // A false result from GetBatteryInformation only changes the code;
                            // entries already added to colBatteryInfo are left in place.
                            results.ResultCode = TaskResultCode.RESULT_NO_BATTERY;
                            results.ResultDescription = ResultDescription.Default.NO_BATTERY_INFORMATION;
                        }
                    }
                    else
                    {
                        results.ResultCode = TaskResultCode.RESULT_UNSUPPORTED_SYSTEM;
                        results.ResultDescription = ResultDescription.Default.NOTEBOOK_ONLY_SUPPORT;
                    }
                }
                else
                {
                    // A failed system information read is reported with the no-battery code, with
                    // a description that names the access error.
                    results.ResultCode = TaskResultCode.RESULT_NO_BATTERY;
                    results.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                // Reached when GetWsManClient gave up, either because the client could not be
                // built or because discovery never answered.
                results.ResultCode = TaskResultCode.RESULT_UNAVAILABLE_CLIENT;
                results.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }
            Log.Write(LogLevelEnum.INFO, "EXECUT-QBH2", "TaskResults : " + results.ToString());
            return results;
        }

        /// <summary>
        /// Gets CIM_Battery instances by running a PowerShell script and maps each returned
        /// object's properties onto a BatteryInfo appended to colBatteryInfo; it returns false only
        /// when the script returns nothing.
        /// </summary>
        private static bool GetBatteryInfo(Connection connection, ICollection<BatteryInfo> colBatteryInfo)
        {
            var success = true;

            // build up the arguments for the PowerShell script
            ICollection<object> args = new List<object>();
            // The script reads these as $args[0] to $args[4], so the order of these Add calls must
            // match the script.
            args.Add(connection.NetworkAddress);
            args.Add(connection.Username);
            args.Add(connection.Password);
            args.Add(connection.Tls);
            args.Add(connection.Kerberos);

            // The script uses Kerberos when the flag is set and digest otherwise, picks https or
            // http from the TLS flag, and attaches the SPN port session option only for Kerberos;
            // the @() wrapper makes a single battery come back as a one-element collection.
            ICollection<PSObject> results = PSScriptManager.runScript(
                "\r\n" +
                "        $address = $args[0]\r\n" +
                "        $username = $args[1]\r\n" +
                "        $password = convertto-securestring -String $args[2] -AsPlainText -Force\r\n" +
                "        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password\r\n" +
                "        $tls = $args[3]\r\n" +
                "        $kerberos = $args[4]\r\n" +
                "\r\n" +
                "        if ($kerberos)\r\n" +
                "        {\r\n" +
                "            $authentication = 'kerberos'\r\n" +
                "        }\r\n" +
                "        else\r\n" +
                "        {\r\n" +
                "            $authentication = 'digest'\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        if ($tls)\r\n" +
                "        {\r\n" +
                "            $connectionuri = 'https://' + $address + ':16993/wsman'\r\n" +
                "            $spnPort = New-WSManSessionOption -SPNPort 16993\r\n" +
                "        } \r\n" +
                "        else\r\n" +
                "        {\r\n" +
                "            $connectionuri = 'http://' + $address + ':16992/wsman'\r\n" +
                "            $spnPort = New-WSManSessionOption -SPNPort 16992\r\n" +
                "        } \r\n" +
                "\r\n" +
                "        $remoteParams = @{\r\n" +
                "            ConnectionURI = $connectionuri\r\n" +
                "            Authentication = $authentication\r\n" +
                "            Credential = $credential\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        if ($kerberos)\r\n" +
                "        {\r\n" +
                "            $remoteParams['SessionOption'] = $spnPort\r\n" +
                "        }\r\n" +
                "\r\n" +
                "        # execute command to enumerate batteries\r\n" +
                "        return @(Get-WSManInstance @remoteParams -Enumerate http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Battery)\r\n" +
                "        ", args);

            if ((null == results) || (0 == results.Count))
            {
                success = false;
                Log.Write(LogLevelEnum.INFO, "EXECUT-GBI1", "No battery information found at network address: " + connection.NetworkAddress);
            }
            else
            {
                foreach (PSObject batteryinfo in results)
                {
                    // Get the dictionary of all the batteryInformation values and their associated keys
                    PSMemberInfoCollection<PSPropertyInfo> props = batteryinfo.Properties;
                    // The properties are copied into a dictionary so each field can be looked up
                    // by name; Dictionary.Add throws if two properties share a name.
                    IDictionary<string, object> parsedObject = new Dictionary<string, object>();

                    foreach (PSPropertyInfo prop in props)
                    {
                        parsedObject.Add(prop.Name, prop.Value);
                    }

                    // A field whose property is absent keeps the BatteryInfo default.
                    BatteryInfo info = new BatteryInfo();

                    // Fill out the BatteryInfo object with the individual BIOS attribute values.  Where Value types are returned as string by the PowerShell, convert to int.
                    if (parsedObject.ContainsKey(DEVICE_ID))
                    {
                        info.DeviceID = (string)parsedObject[DEVICE_ID];
                    }

                    if (parsedObject.ContainsKey(ELEMENT_NAME))
                    {
                        info.ElementName = (string)parsedObject[ELEMENT_NAME];
                    }

                    if (parsedObject.ContainsKey(CHEMISTRY))
                    {
                        // The PowerShell values arrive as strings, so each is cast to string and
                        // parsed with ConvertToInt; text that does not parse becomes 0, and
                        // Enum.ToObject accepts numbers outside the enum's named values.
                        info.chemistry = (Chemistry)Enum.ToObject(typeof(Chemistry), TaskExecutor.ConvertToInt((string)parsedObject[CHEMISTRY]));
                    }

                    if (parsedObject.ContainsKey(DESIGN_CAPACITY))
                    {
                        info.DesignCapacity = TaskExecutor.ConvertToInt((string)parsedObject[DESIGN_CAPACITY]);
                    }

                    if (parsedObject.ContainsKey(FULL_CHARGE_CAPACITY))
                    {
                        info.FullChargeCapacity = TaskExecutor.ConvertToInt((string)parsedObject[FULL_CHARGE_CAPACITY]);
                    }

                    if (parsedObject.ContainsKey(OP_STATUS))
                    {
                        info.OpStatus = (OperationalStatus)Enum.ToObject(typeof(OperationalStatus), TaskExecutor.ConvertToInt((string)parsedObject[OP_STATUS]));
                    }

                    if (parsedObject.ContainsKey(HEALTH_STATE))
                    {
                        info.healthState = (HealthState)Enum.ToObject(typeof(HealthState), TaskExecutor.ConvertToInt((string)parsedObject[HEALTH_STATE]));
                    }

                    if (parsedObject.ContainsKey(ENABLED_STATE))
                    {
                        info.enabledState = (EnabledState)Enum.ToObject(typeof(EnabledState), TaskExecutor.ConvertToInt((string)parsedObject[ENABLED_STATE]));
                    }

                    if (parsedObject.ContainsKey(REQUESTED_STATE))
                    {
                        info.requestedState = (RequestedState)Enum.ToObject(typeof(RequestedState), TaskExecutor.ConvertToInt((string)parsedObject[REQUESTED_STATE]));
                    }

                    if (parsedObject.ContainsKey(BATTERY_STATUS))
                    {
                        info.batteryStatus = (BatteryStatus)Enum.ToObject(typeof(BatteryStatus), TaskExecutor.ConvertToInt((string)parsedObject[BATTERY_STATUS]));
                    }

                    if (parsedObject.ContainsKey(CHARGING_STATUS))
                    {
                        info.chargingStatus = (ChargingStatus)Enum.ToObject(typeof(ChargingStatus), TaskExecutor.ConvertToInt((string)parsedObject[CHARGING_STATUS]));
                    }

                    if (parsedObject.ContainsKey(CHARGE_REMAINING))
                    {
                        info.ChargeRemaining = TaskExecutor.ConvertToInt((string)parsedObject[CHARGE_REMAINING]);
                    }

                    colBatteryInfo.Add(info);
                }
            }            

            return success;
        }

        /// <summary>
        /// Enumerates CIM_Battery over a direct WS-Management connection and appends one parsed
        /// BatteryInfo per returned item to colBatteryInfo.
        /// </summary>
        private static bool GetBatteryInformation(Connection connection, ICollection<BatteryInfo> colBatteryInfo)
        {
            var success = true;
            // If CreateConnection returns null, nothing is enumerated and the method still returns
            // true with no entries added.
            IWsmanConnection conn = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);
            if (conn != null)
            {
                try
                {
                    IWsmanEnumeration BatteryList = conn.NewReference("CIM_Battery").Enumerate("http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2", null); ;
                    // A null enumeration sets the result to false; the foreach below then throws,
                    // and that exception is caught and logged.
                    if (BatteryList == null)
                    {
                        success = false;
                        Log.Write(LogLevelEnum.INFO, "EXECUT-GBJ1: No Battery information found at {0} ", connection.NetworkAddress);
                    }
                    foreach (object Battery in BatteryList)
                    {
                        // Each item's XML text goes to DeserializeBatteryInfoObject, which returns
                        // an object even when parsing stops partway.
                        BatteryInfo consolidatedbatteryObj = DeserializeBatteryInfoObject(((IWsmanItem)Battery).Object.Xml.ToString());
                        colBatteryInfo.Add(consolidatedbatteryObj);
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.INFO, "EXECUT-GBJ2", "Error enumerating BIOS" + ex.Message);

                }
            }
            return success;
        }

        /// <summary>
        /// Reads one CIM_Battery XML fragment by matching the local name of each child element of
        /// the root against the field-name constants.
        /// </summary>
        private static BatteryInfo DeserializeBatteryInfoObject(string xmlValue)
        {
            BatteryInfo batteryObj = new BatteryInfo();
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources named in the document.
            xmldoc.XmlResolver = null;
            // LoadXml runs outside the try, so malformed XML throws to the caller instead of
            // returning a default object.
            xmldoc.LoadXml(xmlValue);
            var nsmgr = new XmlNamespaceManager(xmldoc.NameTable);
            try
            {
                // Registers the root element's prefix with its namespace so the prefixed root name
                // can be used as the XPath in SelectSingleNode.
                nsmgr.AddNamespace(xmldoc.ChildNodes[0].Prefix, xmldoc.DocumentElement.GetNamespaceOfPrefix(xmldoc.ChildNodes[0].Prefix));
                XmlNode resultNodes = xmldoc.SelectSingleNode(xmldoc.ChildNodes[0].Name, nsmgr);
                if (resultNodes != null)
                {
                    for (int i = 0; i < resultNodes.ChildNodes.Count; i++)
                    {
                        // The child name is split on the colon and the part after the prefix is
                        // compared with the constants.
                        var str = resultNodes.ChildNodes[i].Name.Split(':');
                        switch (str[1])
                        {
                            case BATTERY_STATUS:
                                // Enum fields use ConvertToInt, so unparseable text becomes 0
                                // instead of throwing.
                                batteryObj.batteryStatus = (BatteryStatus)Enum.ToObject(typeof(BatteryStatus), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            case CHARGING_STATUS:
                                batteryObj.chargingStatus = (ChargingStatus)Enum.ToObject(typeof(ChargingStatus), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            case CHEMISTRY:
                                batteryObj.chemistry = (Chemistry)Enum.ToObject(typeof(Chemistry), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            case DESIGN_CAPACITY:
                                // Capacity and charge fields use Convert.ToInt32, which throws
                                // FormatException on bad text; that ends the loop, so later child
                                // elements are not read and keep their defaults.
                                batteryObj.DesignCapacity = Convert.ToInt32(resultNodes.ChildNodes[i].InnerText);
                                if (batteryObj.DesignCapacity <= 0)
                                    Log.Write(LogLevelEnum.ERROR, "EXECUT-DBO5", "Battery info DesignCapacity range {0} in negative or zero for iteration {1}", batteryObj.DesignCapacity, i);
                                break;
                            case DEVICE_ID:
                                batteryObj.DeviceID = resultNodes.ChildNodes[i].InnerText;
                                if (batteryObj.DeviceID == null)
                                    Log.Write(LogLevelEnum.ERROR, "EXECUT-DBO4", "Battery info DeviceID value is null for iteration {0}", i);
                                break;
                            case ELEMENT_NAME:
                                batteryObj.ElementName = resultNodes.ChildNodes[i].InnerText;
                                if (batteryObj.ElementName == null)
                                    Log.Write(LogLevelEnum.ERROR, "EXECUT-DBO3", "Battery info ElementName value is null for iteration {0}", i);
                                break;
                            case ENABLED_STATE:
                                batteryObj.enabledState = (EnabledState)Enum.ToObject(typeof(EnabledState), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            case CHARGE_REMAINING:
                                batteryObj.ChargeRemaining = Convert.ToInt32(resultNodes.ChildNodes[i].InnerText);
                                break;
                            case FULL_CHARGE_CAPACITY:
                                batteryObj.FullChargeCapacity = Convert.ToInt32(resultNodes.ChildNodes[i].InnerText);
                                break;
                            case HEALTH_STATE:
                                batteryObj.healthState = (HealthState)Enum.ToObject(typeof(HealthState), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            case OP_STATUS:
                                batteryObj.OpStatus = (OperationalStatus)Enum.ToObject(typeof(OperationalStatus), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            case REQUESTED_STATE:
                                batteryObj.requestedState = (RequestedState)Enum.ToObject(typeof(RequestedState), ConvertToInt(resultNodes.ChildNodes[i].InnerText));
                                break;
                            default:
                                // Elements not in the known list are logged and skipped, so extra
                                // properties do not stop the parse.
                                Log.Write(LogLevelEnum.ERROR, "EXECUT-DBO2", "Battery info {0} not matching " + str[1]);
                                break;
                        }
                    }
                }
            }
            catch (FormatException ex)
            {
                Log.Write(LogLevelEnum.INFO, "EXECUT-DBO6", "Format exception occured {0}" + ex.Message);
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "EXECUT-DBO1", "Error occured {0}" + ex.Message);
            }
            return batteryObj;
        }
        #endregion QueryBatteryHealth

        #region ConfigureBIOS

        /// <summary>
        /// ConfigureBIOS is used to configure the BIOS for specific administration and system passwords and to execute 
        /// a graceful reboot after the configuration is complete.  This method will configure the BIOS on the client with
        /// the specified primary connection adhering to the configuration specified by the caller.
        /// </summary>
        public TaskResults ConfigureBIOS(Connection connection, SystemInfo systemInfo, Data.Tasks.ConfigureBIOS configuration)
        {
            // Runs BIOS configuration as a chain of steps sharing one TaskResults; each step may
            // set a failure code, and later steps run only while the code is still
            // RESULT_SUCCESSFUL.
            Log.Write(LogLevelEnum.INFO, "EXECUT-CB1", "connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "configuration: " + configuration.ToString());
            //default to successful
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.RESULT_SUCCESSFUL);

            IWSManClient wsmanClient = GetWsManClient(connection);
            
            if (null != wsmanClient)
            {
                // The power state is only logged here; it does not affect which steps run.
                PowerState powerState = GetPowerState(wsmanClient);
                Log.Write(LogLevelEnum.ERROR, "EXECUT-CB2", string.Format("Power state = {0}", powerState));

                if (IsBIOSConfigurationSupported(wsmanClient, systemInfo))
                {
                    // EnumerateBIOSAttributes may write a failure code into taskResults itself;
                    // that code is the one returned when the checks on the next line stop the
                    // flow.
                    ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null && taskResults.ResultCode != TaskResultCode.RESULT_SUCCESSFUL_CONFIGURATION_FAILED)
                    {
                        if (DoesTrustRelationshipExist(biosAttributes, wsmanClient))
                        {
                            // SetBIOSAttributes reports failure through taskResults, so the check
                            // below decides whether verification runs.
                            SetBIOSAttributes(wsmanClient, connection, configuration, biosAttributes, taskResults);
                            if (taskResults.ResultCode == TaskResultCode.RESULT_SUCCESSFUL)
                            {
                                VerifyBIOSAttributes(wsmanClient, connection, configuration, taskResults);
                                if (taskResults.ResultCode == TaskResultCode.RESULT_SUCCESSFUL)
                                {
                                    // A reboot is attempted only when the caller asked for one and
                                    // both setting and verifying kept the successful code.
                                    if (configuration.Reboot)
                                    {
                                        GracefulReboot(wsmanClient, connection, taskResults);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached when the trust check fails; the configuration is not
                            // attempted and the code points at the BIOS password.
                            taskResults.ResultCode = TaskResultCode.RESULT_BIOS_CONFIGURATION_UNSUCCESSFUL_SET_BIOS_PASSWORD;
                            taskResults.ResultDescription = ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.RESULT_UNSUPPORTED_SYSTEM;
                    taskResults.ResultDescription = ResultDescription.Default.BIOS_CONFIGURATION_UNSUPPORTED;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.RESULT_UNAVAILABLE_CLIENT;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.Write(LogLevelEnum.INFO, "EXECUT-CB3", "taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Determines if the client wsman connection is capable of performing BIOS configuration
        /// </summary>
        private static bool IsBIOSConfigurationSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Needs a firmware version that parses as System.Version and is at least 7.0, plus
            // enterprise management; "11.8.50" passes the version test, "6.2.10" fails it. A
            // single number such as "7" makes the Version constructor throw. GetManagementType is
            // called only when the version test passes.
            return (!(String.IsNullOrEmpty(systemInfo.FirmwareVersion)) &&
                    (new System.Version(systemInfo.FirmwareVersion)).CompareTo(new System.Version("7.0")) >= 0
                    && (GetManagementType(wsmanClient) == ManagementType.ENTERPRISE));
        }

        /// <summary>
        /// Checks for existence of admin and system security passwords for remote over wsman use
        /// </summary>
        /// <param name="biosAttributes">BIOSAttributes</param>
        /// <param name="wsmanClient">ws mand client connection</param>
        /// <returns>True if trust relationship</returns>
        private static bool CheckTrustRelationshipExist(ICollection<BIOSAttribute> biosAttributes, IWSManClient wsmanClient)
        {
            // Trust holds at once when both the admin and the system password report an IsSet
            // value whose string form is exactly "false"; the comparison is case-sensitive.
            bool trustRelationshipBIOS = GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD, BIOS_IS_SET).ToString() == "false" && GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).ToString() == "false";

            if (!trustRelationshipBIOS)
            {
                // When either password is set, trust depends on the current value of the attribute
                // that GetAttributeNameBasedOnFirmwareCheck picks for the DCIM_SD_Object entry.
                object value = GetBIOSAttributePropertyValue(biosAttributes, GetAttributeNameBasedOnFirmwareCheck(wsmanClient, AttributeIDMap.DCIM_SD_Object), BIOS_CURRENT_VALUE).CurrentValue;
                if (value != null)
                {
                    // Any non-empty current value counts as a trust relationship; a null value
                    // leaves the result false.
                    trustRelationshipBIOS = value.ToString() != string.Empty;
                }
            }

            return trustRelationshipBIOS;
        }
        #endregion ConfigureBIOS
    }
}
