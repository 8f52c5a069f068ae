/*
 * Builds one XmlDocument that describes the machine and its management firmware, then saves it as
 * XML, converts it to indented JSON for a file or the console, or both. writeDoc creates the
 * document in the static doc field and adds a System root with base fields. It then fills the
 * ComputerInfo, MEFirmwareInfo, SMBIOSFirmwareInfo and EMAAgentInfo sections, calling one Write
 * method per section. Every element comes from WriteXmlNode, which uses that shared field, so the
 * helpers work only after writeDoc has created it.
 */
using System;
using RalvaVik.DataAccess;
using System.Reflection;
using Newtonsoft.Json;
using System.IO;
using System.Xml;

namespace RalvaVik
{
    class XmlJsonDocWriter
    {
        /// <summary>
        /// Shared by every helper and replaced on each writeDoc call, so elements built in one call
        /// never reach another call's output.
        /// </summary>
        private static XmlDocument doc;

        /// <summary>
        /// Writes out System Summary data to either a user supplied filename or by default to 
        /// any files prefaceed by the machine name _System_Summary.
        /// Writes an xml and/or a json representation of the same data.
        /// </summary>
        public static void writeDoc(string path, string inputFilename, bool writexml, bool writejson)
        {
            try
            {
                // Building and writing sit in separate try blocks. If a section throws here, the
                // message is printed and the partly filled document is still written below.
                doc = new XmlDocument();
                // The declaration is appended before the root element. Json.NET's SerializeXmlNode
                // also carries it into the JSON as a "?xml" property.
                XmlNode documentRoot = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(documentRoot);
                XmlNode SystemInfo = doc.CreateElement("System");
                doc.AppendChild(SystemInfo);

                //Main section
                WriteBaseInfo(SystemInfo);

                // Each section element is attached to the root before it is filled, so anything a
                // filler adds before throwing is kept.
                XmlNode SectionInfo = doc.CreateElement("ComputerInfo");
                SystemInfo.AppendChild(SectionInfo);
                WriteComputerInfo(SectionInfo);

                SectionInfo = doc.CreateElement("MEFirmwareInfo");
                SystemInfo.AppendChild(SectionInfo);
                WriteMeInfo(SectionInfo);

                SectionInfo = doc.CreateElement("SMBIOSFirmwareInfo");
                SystemInfo.AppendChild(SectionInfo);
                WriteSmbiosInfo(SectionInfo);

                SectionInfo = doc.CreateElement("EMAAgentInfo");
                SystemInfo.AppendChild(SectionInfo);
                WriteEmaAgent(SectionInfo);

            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception while building xml or json data. " + ex.Message);
            }

            //write the data out
            try
            {
                // With path "C:\out", an empty inputFilename and computer name PC1, the name is
                // "C:\out\PC1_System_Summary". The ".xml" or ".json" extension is appended when
                // saving.
                string fileName;

                if (inputFilename == "")
                {
                    fileName = path + @"\" + OsData.ComputerName + "_System_Summary";
                }
                else if (inputFilename == "console")
                {
                    // "console" is kept as a bare name. JSON then goes to standard output, while
                    // XML, if requested, is saved as console.xml relative to the working
                    // directory.
                    fileName = inputFilename;
                }
                else
                {
                    fileName = path + @"\"+ inputFilename;
                }

                //check is the path specified exists, do not create it if it doesn't exist.
                if (!Directory.Exists(path))
                {
                    // The check also runs in the console case, so a missing path stops even
                    // console output.
                    Console.WriteLine("The path specified does not exist " + path);
                    return;
                }

                if (writexml)
                {
                    Console.WriteLine("Saving results in: " + fileName + ".xml");
                    doc.Save(fileName + ".xml");
                }
                if (writejson)
                {
                    // Sibling elements that share a name, such as Certificate or
                    // SupportedPowerStates, come out as JSON arrays.
                    string jsonText = JsonConvert.SerializeXmlNode(doc, Newtonsoft.Json.Formatting.Indented);
                    if (inputFilename == "console")
                    {
                        Console.WriteLine(jsonText);
                    }
                    else
                    {
                        // An existing file with the same name is overwritten, not appended to.
                        StreamWriter writer = new StreamWriter(fileName + ".json");
                        writer.Write(jsonText);
                        writer.Flush();
                        Console.WriteLine("Saving results in: " + fileName + ".json");
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception while writing xml or json data. " + ex.Message);
            }
        }

        /// <summary>
        /// Adds an element holding value as text under Section, using the shared doc to create it.
        /// XmlDocument escapes markup characters in the text when it saves.
        /// </summary>
        private static void WriteXmlNode(XmlNode Section, string name, string value)
        {
            XmlNode Row = doc.CreateElement(name);
            Row.AppendChild(doc.CreateTextNode(value));
            Section.AppendChild(Row);
        }

        private static void WriteBaseInfo(XmlNode SystemInfo)
        {
            WriteXmlNode(SystemInfo, "ApplicationName", "Intel EMA Configuration Tool");
            // Local time formatted with the current culture, so the text differs between machines
            // with different regional settings.
            WriteXmlNode(SystemInfo, "ScanDate", DateTime.Now.ToString());
            WriteXmlNode(SystemInfo, "ApplicationVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        private static void WriteComputerInfo(XmlNode SectionInfo)
        {
            WriteXmlNode(SectionInfo, "ComputerName", OsData.ComputerName);
            WriteXmlNode(SectionInfo, "Manufacturer", OsData.ComputerManufacturer);
            WriteXmlNode(SectionInfo, "Model",OsData.ComputerModel);
            WriteXmlNode(SectionInfo, "Processor", OsData.CpuBrandstring);
            WriteXmlNode(SectionInfo, "WindowsVersion", OsData.OsVersion);
            // A null BIOS version or UUID is written as "Unknown" rather than as a null value.
            WriteXmlNode(SectionInfo, "BIOSVersion", VproData.MeDriver.BiosVersion != null ? VproData.MeDriver.BiosVersion : "Unknown");
            WriteXmlNode(SectionInfo, "UUID", VproData.MeDriver.UUID != null ? VproData.MeDriver.UUID : "Unknown");
        }

        private static void WriteSmbiosInfo(XmlNode SectionInfo)
        {
            // Without an SMBIOS record, the section holds only SMBIOSMESKU, set to the enum name
            // Unknown, and every other field is skipped.
            if (VproData.Smbios.IsSmbiosRecordFound)
            {
                WriteXmlNode(SectionInfo, "AMTSupported", VproData.Smbios.AMTSupported.ToString());
                WriteXmlNode(SectionInfo, "AMTEnabled", VproData.Smbios.AMTEnabled.ToString());
                // The SKU enum is cast to int and used as an index into the full-name array, so
                // enum values and array order must stay aligned.
                WriteXmlNode(SectionInfo, "SMBIOSMESKU", VproData.IntelManageabilitySkuFullNames[(int)VproData.Smbios.ManageabilitySku]);
                WriteXmlNode(SectionInfo, "SMBIOSMEVersion",VproData.Smbios.FwVersion.ToString());
                WriteXmlNode(SectionInfo, "KVMSupported",VproData.Smbios.KVMEnabledInBIOS.ToString());
                WriteXmlNode(SectionInfo, "SOLSupported", VproData.Smbios.SOLEnabledInBios.ToString());
                WriteXmlNode(SectionInfo, "USBRSupported", VproData.Smbios.SRoUEnabledInBios.ToString());
                WriteXmlNode(SectionInfo, "IDERSupported", VproData.Smbios.IDEREnabledInBios.ToString());
                WriteXmlNode(SectionInfo, "RSESupported", VproData.Smbios.IsRSEEnabledInBios.ToString());
            }
            else
            {
                WriteXmlNode(SectionInfo, "SMBIOSMESKU", IntelManageabilitySku.Unknown.ToString());
            }
        }

        private static void WriteMeInfo(XmlNode sectionInfo)
        {
            // Errors are caught here so the SMBIOS and agent sections are still written. Elements
            // added before the failure stay in the document, and the stack trace is printed.
            try
            {
                if (VproData.MeDriver.FwVersion != null)
                {
                    WriteXmlNode(sectionInfo, "MEVersion", VproData.MeDriver.FwVersion.ToString());
                }
                else
                {
                    WriteXmlNode(sectionInfo, "MEVersion", "Unknown");
                }
                WriteXmlNode(sectionInfo, "MESKU", VproData.IntelManageabilitySkuFullNames[(int)VproData.MeDriver.ManageabilitySku]);
                // The state is shifted by one before indexing ProvisioningStrings, so a state of
                // -1 reads entry 0 and a state of 0 reads entry 1.
                WriteXmlNode(sectionInfo, "MEProvisioningState", VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1]);
                WriteXmlNode(sectionInfo, "IsMEDriverInstalled",VproData.MeDriver.IsAmthiConnected.ToString());
                WriteXmlNode(sectionInfo, "MEDriverVersion",OsData.MeiDriverVersion);
                // Derived from the looked-up text, not from the raw state. It is True only when
                // that entry equals "Provisioned" exactly.
                WriteXmlNode(sectionInfo, "IsAMTProvisioned", VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1] == "Provisioned" ? "True":"False");

                // True only when the state text is "Not Provisioned" and the SKU name is the
                // full-manageability entry. Both are exact string comparisons, so renaming either
                // array entry changes this result.
                WriteXmlNode(sectionInfo, "IsAMTReadyForProvisioning",
                    (VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1] ==
                        "Not Provisioned" &&
                     VproData.IntelManageabilitySkuFullNames[(int) VproData.MeDriver.ManageabilitySku] ==
                     "Intel(R) Full AMT Manageability")
                        ? "True" : "False");

                WriteXmlNode(sectionInfo, "LMSState", LMSTest.currentLMSState.ToString());
                WriteXmlNode(sectionInfo, "MicroLMSState", LMSTest.currentMicroLMSState.ToString());
                WriteXmlNode(sectionInfo, "IsEHBCEnabled",VproData.MeDriver.IsEhbcEnabled.ToString());
                WriteXmlNode(sectionInfo, "ControlMode",VproData.MeDriver.CurrentControlMode.ToString());
                WriteXmlNode(sectionInfo, "PKIDNSSuffix", String.IsNullOrEmpty(VproData.MeDriver.PkiDnsSuffix) ? "Not Found" : VproData.MeDriver.PkiDnsSuffix);

                //ME cap section
                XmlNode SectionInfo = doc.CreateElement("MECapabilities");
                // The local SectionInfo differs from the parameter sectionInfo only in case. Child
                // sections are appended to the parameter, which places them inside MEFirmwareInfo,
                // while rows are written into the local.
                sectionInfo.AppendChild(SectionInfo);
                // Each capability flag reads True only when it equals 1; any other value gives
                // False.
                WriteXmlNode(SectionInfo, "IsAMTSupported", VproData.MeDriver.MeCaps.EnterpriseMode == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "IsTLSEnabled",VproData.MeDriver.MeCaps.TLSEnabled == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "IsHWCryptoEnabled", VproData.MeDriver.MeCaps.HWCryptoEnabled == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "CurrentProvisioningState", VproData.MeDriver.MeCaps.ProvisioningState.ToString());
                WriteXmlNode(SectionInfo, "IsNetworkInterfaceEnabled", VproData.MeDriver.MeCaps.NetworkInterfaceEnabled == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "IsSOLEnabled",VproData.MeDriver.MeCaps.SOLEnabled == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "IsIDEREnabled", VproData.MeDriver.MeCaps.IDEREnabled == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "IsFWUpdateEnabled", VproData.MeDriver.MeCaps.FWUpdateEnabled == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "LinkIsUpstate", VproData.MeDriver.MeCaps.LinkIsUp == 1 ? "True" : "False");
                WriteXmlNode(SectionInfo, "IsKVMEnabled", VproData.MeDriver.MeCaps.KvmEnabled == 1 ? "True" : "False");        
                // This flag is read from VproData.Wsman rather than from MeCaps, unlike the rows
                // above it.
                WriteXmlNode(SectionInfo, "IsRSEEnabled", VproData.Wsman.BCaps.SecureErase.ToString());

                //Power States
                SectionInfo = doc.CreateElement("PowerStates");
                sectionInfo.AppendChild(SectionInfo);
                // Written whatever the connection state, unlike the sections that follow.
                WritePowerMgmtCaps(SectionInfo);

                //Network Settings, Wired and Wireless
                if (VproData.MeDriver.IsAmthiConnected)
                {
                    // The CIRA, network, certificate and last-attempt sections are written only
                    // when IsAmthiConnected is true.
                    XmlNode SectionInfo2 = doc.CreateElement("CIRAInfo");
                    sectionInfo.AppendChild(SectionInfo2);
                    WriteCIRAInfo(SectionInfo2);

                    //Wired section
                    if (VproData.MeDriver.WiredInterfaceSettings != null)
                    {
                        SectionInfo2 = doc.CreateElement("WiredNetworkInfo");
                        sectionInfo.AppendChild(SectionInfo2);
                        WriteWiredNetworkInfo(SectionInfo2);
                    }

                    //Wireless Section
                    if (VproData.MeDriver.WirelessInterfaceSettings != null)
                    {
                        SectionInfo2 = doc.CreateElement("WirelessNetworkInfo");
                        sectionInfo.AppendChild(SectionInfo2);
                        WriteWirelessNetworkInfo(SectionInfo2);
                    }

                    //root certs
                    if (VproData.MeDriver.RootHashEntries.Length !=0)
                    {
                        string certRow = "";
                        // Created only when there is at least one hash entry, so an empty list
                        // leaves out the element entirely.
                        SectionInfo = doc.CreateElement("RootCertificates");
                        sectionInfo.AppendChild(SectionInfo);

                        foreach (MeData.MeHashEntry entry in VproData.MeDriver.RootHashEntries)
                        {
                            // Each entry becomes one Certificate row of the form "name, algorithm,
                            // hash, Active or Not Active, Default or Not Default; ".
                            // BitConverter's hyphenated hex is rewritten with colons, so bytes
                            // 0xAB and 0x01 become "AB:01".
                            certRow = string.Format("{0}, {1}, {2}, {3}, {4}; ", entry.Name, entry.HashAlgorithm, BitConverter.ToString(entry.Hash).Replace("-", ":"), entry.IsActive ? "Active" : "Not Active", entry.IsDefault ? "Default" : "Not Default");
                            WriteXmlNode(SectionInfo, "Certificate", certRow);
                        }
                    }

                    //last prov attempt
                    if (VproData.MeDriver.LastConfigurationRecord != null)
                    {
                        SectionInfo2 = doc.CreateElement("LastProvisioningAttempt");
                        sectionInfo.AppendChild(SectionInfo2);
                        WriteLastProvisioningAttempt(SectionInfo2);
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("WriteMeInventory: " + ex.Message + " " + ex.StackTrace);
            }
        }

        private static void WritePowerMgmtCaps(XmlNode sectionInfo)
        {
            // Each supported state is written as "number: name", so a member whose value is 5
            // gives text starting "5: ". Every state gets its own SupportedPowerStates element.
            foreach (WsmanData.PwrMgmtCapabilities.enumPowerStatesSupported ps in VproData.Wsman.PmCaps.PowerStatesSupported)
            {
                int type = (int)ps;
                string psUint = string.Format("{0}: {1}",type, ps.ToString());
                WriteXmlNode(sectionInfo, "SupportedPowerStates", psUint);
            }
            // The change capabilities use the same enum type and formatting, each in its own
            // PowerChangeCapabilities element.
            foreach (WsmanData.PwrMgmtCapabilities.enumPowerStatesSupported ps in VproData.Wsman.PmCaps.PowerChangeCapabilities)
            {
                int type = (int)ps;
                string psUint = string.Format("{0}: {1}", type, ps.ToString());
                WriteXmlNode(sectionInfo, "PowerChangeCapabilities", psUint);
            }
            // Written as the raw string, with no number prefix or placeholder.
            WriteXmlNode(sectionInfo, "OtherPowerChangeCapabilities", VproData.Wsman.PmCaps.OtherPowerChangeCapabilities);
        }

        private static void WriteWiredNetworkInfo(XmlNode sectionInfo)
        {
            WriteXmlNode(sectionInfo, "IsWiredInterfaceEnabled", VproData.MeDriver.WiredInterfaceSettings.IsEnabled.ToString());
            WriteXmlNode(sectionInfo, "IsLinkUp",VproData.MeDriver.WiredInterfaceSettings.IsLinkUp.ToString());
            WriteXmlNode(sectionInfo, "Ipv4Address", VproData.MeDriver.WiredInterfaceSettings.Ipv4Address.ToString() );
            WriteXmlNode(sectionInfo, "MACAddress",VproData.MeDriver.WiredInterfaceSettings.MacAddressDisplayString);
            WriteXmlNode(sectionInfo, "IsDHCPEnabled",VproData.MeDriver.WiredInterfaceSettings.IsDhcpEnabled.ToString());
            WriteXmlNode(sectionInfo, "DHCPMode", VproData.MeDriver.WiredInterfaceSettings.DhcpMode.ToString());
            // The OS DNS suffix appears only in the wired section. An empty or null suffix becomes
            // "Not Found".
            WriteXmlNode(sectionInfo, "DNSSuffixFromOS", String.IsNullOrEmpty(OsData.OsDnsSuffix) ? "Not Found" : OsData.OsDnsSuffix);
        }

        /// <summary>
        /// Matches the wired writer field for field except for the OS DNS suffix. The caller checks
        /// WirelessInterfaceSettings for null first.
        /// </summary>
        private static void WriteWirelessNetworkInfo(XmlNode sectionInfo)
        {
            WriteXmlNode(sectionInfo, "IsWirelessInterfaceEnabled",VproData.MeDriver.WirelessInterfaceSettings.IsEnabled.ToString());
            WriteXmlNode(sectionInfo, "IsLinkUp", VproData.MeDriver.WirelessInterfaceSettings.IsLinkUp.ToString());
            WriteXmlNode(sectionInfo, "Ipv4Address", VproData.MeDriver.WirelessInterfaceSettings.Ipv4Address.ToString());
            WriteXmlNode(sectionInfo, "MACAddress",VproData.MeDriver.WirelessInterfaceSettings.MacAddressDisplayString);
            WriteXmlNode(sectionInfo, "IsDHCPEnabled", VproData.MeDriver.WirelessInterfaceSettings.IsDhcpEnabled.ToString());
            WriteXmlNode(sectionInfo, "DHCPMode",VproData.MeDriver.WirelessInterfaceSettings.DhcpMode.ToString());
        }

        private static void WriteCIRAInfo(XmlNode sectionInfo)
        {
            // An empty or null server name is written as "Not Found".
            WriteXmlNode(sectionInfo, "Server", String.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.MpsHostname) ? "Not Found" : VproData.MeDriver.CIRAStatus.MpsHostname);
            WriteXmlNode(sectionInfo, "ConnectionStatus",String.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.Status.ToString()) ? "Unknown" : VproData.MeDriver.CIRAStatus.Status.ToString());
            // True only when the Status value's text is exactly "CONNECTED"; any other text,
            // including different casing, gives "False".
            WriteXmlNode(sectionInfo, "IsCIRAConnected", VproData.MeDriver.CIRAStatus.Status.ToString() == "CONNECTED" ?"True" : "False");
            // Like the status, the trigger falls back to "Unknown" when its ToString result is
            // empty.
            WriteXmlNode(sectionInfo, "ConnectionTrigger",String.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.Trigger.ToString()) ? "Unknown" : VproData.MeDriver.CIRAStatus.Trigger.ToString());
        }

        /// <summary>
        /// Called only when LastConfigurationRecord is non-null. Byte arrays are written as
        /// colon-separated hex, in the same way as the certificate hashes.
        /// </summary>
        private static void WriteLastProvisioningAttempt(XmlNode sectionInfo)
        {
            WriteXmlNode(sectionInfo, "IsHostInitiated", VproData.MeDriver.LastConfigurationRecord.HostInitiated.ToString());
            WriteXmlNode(sectionInfo, "ProvisioningTLSMode", VproData.MeDriver.LastConfigurationRecord.ProvisioningTLSMode.ToString());
            WriteXmlNode(sectionInfo, "ProvisioningRootCert", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.SelectedHashData).Replace("-", ":"));
            WriteXmlNode(sectionInfo, "ProvisioningCertHashType", VproData.MeDriver.LastConfigurationRecord.SelectedHashType.ToString());
            // The three intermediate CA serial rows appear only when AdditionalCaSerialNums is
            // true.
            if (VproData.MeDriver.LastConfigurationRecord.AdditionalCaSerialNums)
            {
                WriteXmlNode(sectionInfo, "IntermediateCASerial1", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial1).Replace("-", ":"));
                WriteXmlNode(sectionInfo, "IntermediateCASerial2", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial2).Replace("-", ":"));
                WriteXmlNode(sectionInfo, "IntermediateCASerial3", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial3).Replace("-", ":"));
            }
            WriteXmlNode(sectionInfo, "ProvisioningServerFQDN", VproData.MeDriver.LastConfigurationRecord.ProvServerFQDN.ToString());
            // Trailing NUL characters are trimmed, so text followed by padding NULs keeps only the
            // text.
            WriteXmlNode(sectionInfo, "ProvisioningServerIP",VproData.MeDriver.LastConfigurationRecord.ProvServerIP.TrimEnd('\0'));
            WriteXmlNode(sectionInfo, "SecureDNSMode", VproData.MeDriver.LastConfigurationRecord.SecureDNS.ToString());
            WriteXmlNode(sectionInfo, "TLSStartTime", VproData.MeDriver.LastConfigurationRecord.TlsStartTime.ToString());
        }

        /// <summary>
        /// Copies the three agent identifiers unchanged, with no "Unknown" or "Not Found"
        /// placeholder as other sections use.
        /// </summary>
        private static void WriteEmaAgent(XmlNode sectionInfo)
        {
            WriteXmlNode(sectionInfo, "EndPointId", VproData.EmaAgent.EndpointId);
            WriteXmlNode(sectionInfo, "EndPointGroupId", VproData.EmaAgent.EndpointGroupId);
            WriteXmlNode(sectionInfo, "EndPointGroupName", VproData.EmaAgent.EndpointGroupName);
        }
    }
}
