/*
 * Records a snapshot of system and management-engine data from the static OsData, VproData and
 * LMSTest holders under a fixed HKLM path. writeRegistry runs the same sequence twice: once
 * through the default LocalMachine view and once through the explicit 64-bit view. Each pass
 * deletes the key tree, recreates it, and fills the base values plus one subkey each for computer,
 * firmware and SMBIOS data. The data holders must already be populated before writeRegistry is
 * called. Every group catches its own exceptions and prints them to the console, so one failing
 * group leaves what it already wrote and lets the others still run.
 */
using RalvaVik.DataAccess;
using Microsoft.Win32;
using System;
using System.Reflection;

namespace RalvaVik
{
    class registryWriter
    {
        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE, and used for both registry views. Changing it moves
        /// where both passes delete and write.
        /// </summary>
        public static string path = @"Software\Intel\Intel EMA Configuration Tool";

        /// <summary>
        /// Neither pass depends on the other succeeding, because each has its own try block. For a
        /// 64-bit process, LocalMachine and the Registry64 view resolve to the same key, so the
        /// second pass deletes and rewrites what the first pass wrote.
        /// </summary>
        public static void writeRegistry()
        {
            // write under WOW3264Node for x86 processes accessing an x64 OS
            try
            {
                // Passing false means a missing key is not an error. Deleting first keeps values
                // and subkeys from an earlier run from surviving when this run skips them, for
                // example WiredNetworkInfo when the settings are now null.
                Registry.LocalMachine.DeleteSubKeyTree(path, false);
                RegistryKey regKey = Registry.LocalMachine.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if(regKey != null)
                {
                    // The base values are written before the subkeys. An exception here or in
                    // WriteComputerInfoToRegistry skips the remaining groups in this pass only.
                    WriteBaseInfoToRegistry(regKey);
                    WriteComputerInfoToRegistry(regKey.CreateSubKey("ComputerInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    WriteMeInfoToRegistry(regKey.CreateSubKey("MEFirmwareInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    WriteSmBiosToRegistry(regKey.CreateSubKey("SMBIOSFirmwareInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception thrown when writing to WOW3264Node registry. " + e.Message);
            }
            // write normally for x64 processes on x64 OS, or x32 processes on x32 OS
            try
            {
                // OpenBaseKey with Registry64 bypasses the 32-bit redirection that applies to
                // Registry.LocalMachine in a 32-bit process.
                RegistryKey hklmBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                hklmBase.DeleteSubKeyTree(path, false);
                RegistryKey regKey = hklmBase.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (regKey != null)
                {
                    WriteBaseInfoToRegistry(regKey);
                    WriteComputerInfoToRegistry(regKey.CreateSubKey("ComputerInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    WriteMeInfoToRegistry(regKey.CreateSubKey("MEFirmwareInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    WriteSmBiosToRegistry(regKey.CreateSubKey("SMBIOSFirmwareInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception thrown when writing to HKLM/Software registry. " + e.Message);
            }
        }

        private static void WriteBaseInfoToRegistry(RegistryKey regKey)
        {
            // Local time, formatted with the current culture, so the stored text varies by machine
            // settings.
            regKey.SetValue("ScanDate", DateTime.Now.ToString());
            regKey.SetValue("ApplicationVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        /// <summary>
        /// Only BIOSVersion and UUID fall back to "Unknown". SetValue rejects a null value, so a
        /// null in any other field ends this pass through the catch in writeRegistry.
        /// </summary>
        private static void WriteComputerInfoToRegistry(RegistryKey regKey)
        {
            regKey.SetValue("ComputerName", OsData.ComputerName);
            regKey.SetValue("Manufacturer", OsData.ComputerManufacturer);
            regKey.SetValue("Model", OsData.ComputerModel);
            regKey.SetValue("Processor", OsData.CpuBrandstring);
            regKey.SetValue("WindowsVersion", OsData.OsVersion);
            regKey.SetValue("BIOSVersion", VproData.MeDriver.BiosVersion != null ? VproData.MeDriver.BiosVersion : "Unknown");
            regKey.SetValue("UUID", VproData.MeDriver.UUID != null ? VproData.MeDriver.UUID : "Unknown");
        }

        /// <summary>
        /// One try block covers the whole method. An exception at any step keeps the values already
        /// set and skips the rest, including the subkeys below.
        /// </summary>
        private static void WriteMeInfoToRegistry(RegistryKey regKey)
        {
            try
            {
                if (VproData.MeDriver.FwVersion != null)
                {
                    regKey.SetValue("MEVersion", VproData.MeDriver.FwVersion.ToString());
                }
                else
                {
                    regKey.SetValue("MEVersion", "Unknown");
                }
                // write MeInfo to registry
                regKey.SetValue("MESKU", VproData.IntelManageabilitySkuFullNames[(int)VproData.MeDriver.ManageabilitySku]);
                // The index is the state's integer value plus one. For example, a state with value
                // 0 reads element 1 and a value of -1 reads element 0.
                regKey.SetValue("MEProvisioningState", VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1]);
                // The flag is derived by comparing display text. If the table's wording changes,
                // this flag silently becomes 0.
                regKey.SetValue("IsAMTSupported", VproData.IntelManageabilitySkuFullNames[(int)VproData.MeDriver.ManageabilitySku] == "Intel(R) Full AMT Manageability" ? 1 : 0);
                regKey.SetValue("IsAMTProvisioned", VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1] == "Provisioned" ? 1 : 0);
                // Set to 1 only when both lookups match: the state text is "Not Provisioned" and
                // the SKU text is the full-manageability name.
                regKey.SetValue("IsAMTReadyForProvisioning", VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1] == "Not Provisioned" && VproData.IntelManageabilitySkuFullNames[(int)VproData.MeDriver.ManageabilitySku] == "Intel(R) Full AMT Manageability" ? 1 : 0);
                // A bool is stored as the DWORD 1 or 0, whereas the capability flags below are
                // stored as the strings "True" or "False".
                regKey.SetValue("IsMEDriverInstalled", VproData.MeDriver.IsAmthiConnected ? 1 : 0);
                regKey.SetValue("MEDriverVersion", OsData.MeiDriverVersion);
                regKey.SetValue("LMSState", LMSTest.currentLMSState.ToString());
                regKey.SetValue("LMSVersion", OsData.LMSVersion);
                regKey.SetValue("MicroLMSState", LMSTest.currentMicroLMSState.ToString());
                regKey.SetValue("EHBCEnabled", VproData.MeDriver.IsEhbcEnabled);
                regKey.SetValue("ControlMode", VproData.MeDriver.CurrentControlMode);
                regKey.SetValue("PKIDNSSuffix", string.IsNullOrEmpty(VproData.MeDriver.PkiDnsSuffix) ? "Not Found" : VproData.MeDriver.PkiDnsSuffix);
                // Each capability field is treated as true only when it equals exactly 1. Any
                // other value is stored as "False".
                RegistryKey subKey = regKey.CreateSubKey("MECapabilities", RegistryKeyPermissionCheck.ReadWriteSubTree);
                subKey.SetValue("IsAMTSupported", VproData.MeDriver.MeCaps.EnterpriseMode == 1 ? "True" : "False");
                subKey.SetValue("IsTLSEnabled", VproData.MeDriver.MeCaps.TLSEnabled == 1 ? "True" : "False");
                subKey.SetValue("IsHWCryptoEnabled", VproData.MeDriver.MeCaps.HWCryptoEnabled == 1 ? "True" : "False");
                subKey.SetValue("CurrentProvisioningState", VproData.MeDriver.MeCaps.ProvisioningState);
                subKey.SetValue("IsNetworkInterfaceEnabled", VproData.MeDriver.MeCaps.NetworkInterfaceEnabled == 1 ? "True" : "False");
                subKey.SetValue("IsSOLEnabled", VproData.MeDriver.MeCaps.SOLEnabled == 1 ? "True" : "False");
                subKey.SetValue("IsIDEREnabled", VproData.MeDriver.MeCaps.IDEREnabled == 1 ? "True" : "False");
                subKey.SetValue("IsFWUpdateEnabled", VproData.MeDriver.MeCaps.FWUpdateEnabled == 1 ? "True" : "False");
                subKey.SetValue("LinkIsUpstate", VproData.MeDriver.MeCaps.LinkIsUp == 1 ? "True" : "False");
                subKey.SetValue("IsKVMEnabled", VproData.MeDriver.MeCaps.KvmEnabled == 1 ? "True" : "False");
                // Unlike its neighbours, this value comes from the WS-Man data rather than the ME
                // capability flags.
                subKey.SetValue("IsRSEEnabled", VproData.Wsman.BCaps.SecureErase);

                // WritePmCapsToRegistry has no try block of its own. An exception there lands in
                // this method's catch and skips everything after it, including the CIRA and
                // network subkeys.
                WritePmCapsToRegistry(regKey.CreateSubKey("PowerManagementCaps", RegistryKeyPermissionCheck.ReadWriteSubTree));
                // The CIRA, network, root certificate and last-provisioning subkeys are written
                // only while the host interface is connected. Otherwise those subkeys are absent.
                if (VproData.MeDriver.IsAmthiConnected)
                {
                    WriteCIRAInfoToRegistry(regKey.CreateSubKey("CIRAInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));

                    if (VproData.MeDriver.WiredInterfaceSettings != null)
                    {
                        WriteWiredNetworkInfoToRegistry(regKey.CreateSubKey("WiredNetworkInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    }

                    if (VproData.MeDriver.WirelessInterfaceSettings != null)
                    {
                        WriteWirelessNetworkInfoToRegistry(regKey.CreateSubKey("WirelessNetworkInfo", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    }

                    if (VproData.MeDriver.RootHashEntries.Length > 0)
                    {
                        RegistryKey hashCertKeySubKey = regKey.CreateSubKey("RootCertificates", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        string subKeyValue = "";
                        // Each entry becomes one value named after the entry. Two entries with the
                        // same name leave only the last one written.
                        foreach (MeData.MeHashEntry hashEntry in VproData.MeDriver.RootHashEntries)
                        {
                            // BitConverter separates bytes with dashes, which are swapped for
                            // colons. For example, bytes 0x0A,0xFF give "0A-FF" and then "0A:FF",
                            // so a value reads like "algorithm, 0A:FF, Active, Default; ".
                            subKeyValue = string.Format($"{hashEntry.HashAlgorithm}, {BitConverter.ToString(hashEntry.Hash).Replace(@"-", @":")}, {(hashEntry.IsActive ? "Active" : "Not Active")}, {(hashEntry.IsDefault ? "Default" : "Not Default")}; ");
                            hashCertKeySubKey.SetValue(hashEntry.Name, subKeyValue);
                        }
                    }

                    if (VproData.MeDriver.LastConfigurationRecord != null)
                    {
                        WriteLastProvisioningAttemptToRegistry(regKey.CreateSubKey("LastProvisioningAttempt", RegistryKeyPermissionCheck.ReadWriteSubTree));
                    }
                } // END OF if (VproData.MeDriver.IsAmthiConnected)
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in ME: " + ex.Message);
            }
        }

        private static void WriteSmBiosToRegistry(RegistryKey regKey)
        {
            try
            {
                // When no SMBIOS record was found, the caller's SMBIOSFirmwareInfo subkey stays
                // empty.
                if (VproData.Smbios.IsSmbiosRecordFound)
                {
                    //smbios info
                    regKey.SetValue("AMTSupported", VproData.Smbios.AMTSupported.ToString());
                    regKey.SetValue("AMTEnabled", VproData.Smbios.AMTEnabled.ToString());
                    regKey.SetValue("SMBIOSMEVersion", VproData.Smbios.FwVersion.ToString());
                    // The SMBIOS SKU uses the same index table as the ME SKU, so it must also be a
                    // valid index.
                    regKey.SetValue("SMBIOSMESKU", VproData.IntelManageabilitySkuFullNames[(int)VproData.Smbios.ManageabilitySku]);
                    regKey.SetValue("KVMSupported", VproData.Smbios.KVMEnabledInBIOS);
                    regKey.SetValue("SOLSupported", VproData.Smbios.SOLEnabledInBios);
                    regKey.SetValue("USBRSupported", VproData.Smbios.SRoUEnabledInBios);
                    regKey.SetValue("IDERSupported", VproData.Smbios.IDEREnabledInBios);
                    regKey.SetValue("RSESupported", VproData.Smbios.IsRSEEnabledInBios.ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in SMBIOS: " + ex.Message);
            }
        }

        /// <summary>
        /// Each enum is written as a value named "enum N" after its integer. SetValue stores a
        /// non-int, non-string object as its ToString text, so the data is the member's name. For
        /// example, a member with value 2 is named "enum 2" and holds that member's name.
        /// </summary>
        private static void WritePmCapsToRegistry(RegistryKey regKey)
        {
            //PowerStatesSupported
            RegistryKey subKey = regKey.CreateSubKey("Supported Power States", RegistryKeyPermissionCheck.ReadWriteSubTree);
            foreach (WsmanData.PwrMgmtCapabilities.enumPowerStatesSupported thisEnum in VproData.Wsman.PmCaps.PowerStatesSupported)
            {
                int thisEnumInt = (int)thisEnum;
                string thisEnumString = $"enum {thisEnumInt}";
                subKey.SetValue(thisEnumString, thisEnum);
            }

            // Reusing subKey means the "Other Power Change Capabilities" value at the end lands
            // inside this second subkey, not beside it.
            subKey = regKey.CreateSubKey("Power Change Capabilities", RegistryKeyPermissionCheck.ReadWriteSubTree);
            foreach (WsmanData.PwrMgmtCapabilities.enumPowerStatesSupported thisEnum in VproData.Wsman.PmCaps.PowerChangeCapabilities)
            {
                int thisEnumInt = (int)thisEnum;
                string thisEnumString = $"enum {thisEnumInt}";
                subKey.SetValue(thisEnumString, thisEnum);
            }

            subKey.SetValue("Other Power Change Capabilities", VproData.Wsman.PmCaps.OtherPowerChangeCapabilities);
        }

        /// <summary>
        /// Called only when the wired settings are not null. The OS DNS suffix stored here is not
        /// written for the wireless interface.
        /// </summary>
        private static void WriteWiredNetworkInfoToRegistry(RegistryKey regKey)
        {
            //WiredNetworkInfo
            try
            {
                regKey.SetValue("IsWiredInterfaceEnabled", VproData.MeDriver.WiredInterfaceSettings.IsEnabled ? 1 : 0);
                regKey.SetValue("IsLinkUp", VproData.MeDriver.WiredInterfaceSettings.IsLinkUp ? 1 : 0);
                regKey.SetValue("Ipv4Address", VproData.MeDriver.WiredInterfaceSettings.Ipv4Address);
                regKey.SetValue("MACAddress", VproData.MeDriver.WiredInterfaceSettings.MacAddressDisplayString);
                regKey.SetValue("IsDHCPEnabled", VproData.MeDriver.WiredInterfaceSettings.IsDhcpEnabled ? 1 : 0);
                regKey.SetValue("DHCPMode", VproData.MeDriver.WiredInterfaceSettings.DhcpMode);
                regKey.SetValue("DNSSuffixFromOS", (string.IsNullOrEmpty(OsData.OsDnsSuffix) ? "Not Found" : OsData.OsDnsSuffix));
            }
            catch (Exception ex)
            {
                // This handler prints the stack trace, while the other handlers print the
                // exception message.
                Console.WriteLine("Exception in WiredNetworkInfo: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Mirrors the wired method but without the OS DNS suffix. The caller creates this subkey
        /// only when the wireless settings are not null.
        /// </summary>
        private static void WriteWirelessNetworkInfoToRegistry(RegistryKey regKey)
        {
            //WirelessNetworkInfo
            try
            {
                regKey.SetValue("IsWirelessInterfaceEnabled", VproData.MeDriver.WirelessInterfaceSettings.IsEnabled ? 1 : 0);
                regKey.SetValue("IsLinkUp", VproData.MeDriver.WirelessInterfaceSettings.IsLinkUp ? 1 : 0);
                regKey.SetValue("Ipv4Address", VproData.MeDriver.WirelessInterfaceSettings.Ipv4Address);
                regKey.SetValue("MACAddress", VproData.MeDriver.WirelessInterfaceSettings.MacAddressDisplayString);
                regKey.SetValue("IsDHCPEnabled", VproData.MeDriver.WirelessInterfaceSettings.IsDhcpEnabled ? 1 : 0);
                regKey.SetValue("DHCPMode", VproData.MeDriver.WirelessInterfaceSettings.DhcpMode);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in WirelessNetworkInfo: " + ex.Message);
            }
        }

        private static void WriteCIRAInfoToRegistry(RegistryKey regKey)
        {
            try
            {
                // An empty or null host name is stored as "Not Found" so the value always exists.
                regKey.SetValue("Server", string.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.MpsHostname) ? "Not Found" : VproData.MeDriver.CIRAStatus.MpsHostname);
                regKey.SetValue("ConnectionStatus", string.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.Status.ToString()) ? "Unknown" : VproData.MeDriver.CIRAStatus.Status.ToString());
                // The connection flag is 1 only when the status text is exactly "CONNECTED". Any
                // other status, including different casing, stores 0.
                regKey.SetValue("IsCIRAConnected", VproData.MeDriver.CIRAStatus.Status.ToString() == "CONNECTED" ? 1 : 0);
                regKey.SetValue("ConnectionTrigger", string.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.Trigger.ToString()) ? "Unknown" : VproData.MeDriver.CIRAStatus.Trigger.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in CIRAInfo: " + ex.Message);
            }
        }

        private static void WriteLastProvisioningAttemptToRegistry(RegistryKey regKey)
        {
            try
            {
                // When there is no record, the method returns without writing, leaving the subkey
                // empty.
                if (VproData.MeDriver.LastConfigurationRecord != null)
                {
                    regKey.SetValue("IsHostInitiated", VproData.MeDriver.LastConfigurationRecord.HostInitiated ? 1 : 0);
                    regKey.SetValue("ProvisioningTLSMode", VproData.MeDriver.LastConfigurationRecord.ProvisioningTLSMode);
                    // The selected hash bytes are stored as colon-separated hex, the same format
                    // as the root certificate entries.
                    regKey.SetValue("ProvisioningRootCert", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.SelectedHashData).Replace(@"-", @":"));
                    regKey.SetValue("ProvisioningCertHashType", VproData.MeDriver.LastConfigurationRecord.SelectedHashType);
                    // The three intermediate serials are written only when this flag is set, so
                    // those values are absent otherwise.
                    if (VproData.MeDriver.LastConfigurationRecord.AdditionalCaSerialNums)
                    {
                        regKey.SetValue("IntermediateCASerial1", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial1).Replace(@"-", @":"));
                        regKey.SetValue("IntermediateCASerial2", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial2).Replace(@"-", @":"));
                        regKey.SetValue("IntermediateCASerial3", BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial3).Replace(@"-", @":"));
                    }
                    regKey.SetValue("ProvisioningServerFQDN", VproData.MeDriver.LastConfigurationRecord.ProvServerFQDN);
                    regKey.SetValue("ProvisioningServerIP", VproData.MeDriver.LastConfigurationRecord.ProvServerIP);
                    regKey.SetValue("SecureDNSMode", VproData.MeDriver.LastConfigurationRecord.SecureDNS);
                    regKey.SetValue("TLSStartTime", VproData.MeDriver.LastConfigurationRecord.TlsStartTime);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in LastProvisioningAttempt: " + ex.Message);
            }
        }
    }
}
