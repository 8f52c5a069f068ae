/*
 * Gathers and reports the host's management engine data for a single run. Main parses the
 * command-line options into one shared Options instance and checks the start and termination
 * delays, exiting with code 1 on bad input. It then runs the LMS state check and the risk and
 * threat assessments, all before any output is written. The results are then sent to the console,
 * an XML/JSON file and the registry, each chosen by its own option. WriteToConsole only reads the
 * static VproData, OsData and LMSTest values, so it has to run after those checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static RalvaVik.DataAccess.WsmanData;
using RalvaVik.DataAccess;
using System.Threading;

namespace RalvaVik
{
    class Program
    {
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from non-DEBUG
        /// builds, along with the evaluation of their arguments. The string.Format calls passed to
        /// it cost nothing in release builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        static void DEBUGSTMT(string str) {}

        static void Main(string[] args)
        {
            // The handler is registered first so that a failure during parsing, assessment or
            // output prints the short error message. Registering it does not keep the process from
            // ending.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            Options options = new Options();

            // The factory lambda returns the options object created above, so the parser fills
            // that same instance. Any result other than Parsed shows usage and exits with code 1
            // before any work is done.
            if (!(CommandLine.Parser.Default.ParseArguments(() => options, args) is CommandLine.Parsed<Options>))
            {
                options.GetUsage();
                Environment.Exit(1);
            }

            // Delays from 1 to 600 seconds print a notice and sleep. For example, 30 becomes
            // Thread.Sleep(30000). The largest value, 600, gives 600000 ms, which fits in an int.
            if (options.DelayStartInSecs > 0 && options.DelayStartInSecs <= 600)
            {
                Console.WriteLine(string.Format("Intel EMA Configuration Tool will start analysis in {0} sec.",
                    options.DelayStartInSecs));
                Thread.Sleep(options.DelayStartInSecs * 1000);
                DEBUGSTMT("Start processing");
            }
            else if (options.DelayStartInSecs < 0 || options.DelayStartInSecs > 600)
            {
                Console.WriteLine(string.Format("Invalid delay start value supplied: {0} secs.", options.DelayStartInSecs));
                Console.WriteLine(options.GetUsage());
                Environment.Exit(1);
            }

            // The termination delay is checked here, before the assessment runs, so a bad value
            // never leads to a partial run. As with the start delay, 0 is accepted and means no
            // pause.
            if (options.DelayTermInSecs < 0 || options.DelayTermInSecs > 600)
            {
                Console.WriteLine(string.Format("Invalid delay termination value supplied: {0} secs.", options.DelayTermInSecs));
                Console.WriteLine(options.GetUsage());
                Environment.Exit(1);
            }

            // The LMS check has to come before console output, because WriteToConsole prints
            // LMSTest.currentLMSState and currentMicroLMSState.
            LMSTest.CheckLmsState();
            BizLogic.AssessRisk();
            BizLogic.AssessThreat();

            // Noconsole turns off only the console report. File and registry output are decided on
            // their own below.
            if (!options.Noconsole) { WriteToConsole(options.VerboseConsole); }

            // The writer is called when either format is requested. Both flags are passed in, so a
            // single call can produce XML, JSON or both.
            if (options.WriteXmlFile  || options.WritejsonFile )
            {
                XmlJsonDocWriter.writeDoc(options.FilePath, options.FileName, options.WriteXmlFile, options.WritejsonFile);
            }

            // The registry is written by default. DontWriteRegistry is the only way to skip it.
            if (!options.DontWriteRegistry)
            {
                registryWriter.writeRegistry();
            }

            // The closing pause happens only when console output is enabled and the delay is
            // positive. For example, a delay of 10 sleeps for 10000 ms so the report stays
            // readable before the process ends.
            if (!options.Noconsole && options.DelayTermInSecs > 0)
            {
                Console.WriteLine(string.Format("Pausing before ending process in {0} sec.  The duration of this pause can be adjusted using the --delayterm option.",
                    options.DelayTermInSecs));
                Thread.Sleep(options.DelayTermInSecs * 1000);
            }
        }

        /// <summary>
        /// Release builds show only the generic message. The exception's message, stack trace,
        /// inner exception and source are printed only in DEBUG builds, through DEBUGSTMT.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine("An error occurred.");

            DEBUGSTMT(string.Format("DEBUG: Unhandled exception - {0}", (e.ExceptionObject as Exception).Message));
            DEBUGSTMT(string.Format("DEBUG: Stack trace - {0}", (e.ExceptionObject as Exception).StackTrace));
            DEBUGSTMT(string.Format("DEBUG: Inner exception - {0}", (e.ExceptionObject as Exception).InnerException));
            DEBUGSTMT(string.Format("DEBUG: Source - {0}", (e.ExceptionObject as Exception).Source));
        }


        /// <summary>
        /// Prints the report in fixed sections. The host section and the ME Information section are
        /// always shown. Every section from ME Capabilities through the root hashes needs the
        /// driver to be connected. writeVerbose adds the power management data, the root hash list,
        /// and the LMS version, MicroLMS state and EHBC lines.
        /// </summary>
        private static void WriteToConsole(bool writeVerbose)
        {
            Console.WriteLine("");
            Console.WriteLine("Intel EMA Configuration Tool");
            Console.WriteLine("Application Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            Console.WriteLine("Scan Date: " + DateTime.Now.ToString());
            Console.WriteLine("");
            Console.WriteLine("*** Host Computer Information ***");
            Console.WriteLine("Computer Name: " + OsData.ComputerName);
            Console.WriteLine("Manufacturer: " + OsData.ComputerManufacturer);
            Console.WriteLine("Model: " + OsData.ComputerModel);
            Console.WriteLine("Processor: " + OsData.CpuBrandstring);
            Console.WriteLine("Windows Version: " + OsData.OsVersion);
            // A null BIOS version or UUID prints "Unknown" instead of an empty value.
            Console.WriteLine("BIOS Version: " + (VproData.MeDriver.BiosVersion != null ? VproData.MeDriver.BiosVersion : "Unknown"));
            Console.WriteLine("UUID: " + (VproData.MeDriver.UUID != null ? VproData.MeDriver.UUID : "Unknown"));
            Console.WriteLine("");

            // The SMBIOS section is shown in verbose mode, and also whenever the driver is not
            // connected. That way a host without the driver still reports its firmware table data.
            if (writeVerbose || !VproData.MeDriver.IsAmthiConnected)
            {
                Console.WriteLine("*** SMBIOS Information ***");
                Console.WriteLine(string.Format("AMT Supported: {0}", VproData.Smbios.AMTSupported));
                Console.WriteLine(string.Format("AMT Enabled: {0}", VproData.Smbios.AMTEnabled));
                if (VproData.Smbios.AMTSupported)
                {
                    // The SKU enum is cast to int and used as an index into the array of full
                    // names. The same lookup is used for the driver's SKU below.
                    Console.WriteLine("SMBIOS ME SKU: " + VproData.IntelManageabilitySkuFullNames[(int)VproData.Smbios.ManageabilitySku]);
                    Console.WriteLine(string.Format("SMBIOS ME Version: {0}", VproData.Smbios.FwVersion));
                    Console.WriteLine(string.Format("KVM Supported: {0} ", VproData.Smbios.KVMEnabledInBIOS));
                    Console.WriteLine(string.Format("SOL Supported: {0} ", VproData.Smbios.SOLEnabledInBios));
                    // The USB-R and IDE-R lines appear only when the value is true. If a line is
                    // missing from the output, that feature was false.
                    if (VproData.Smbios.SRoUEnabledInBios)
                    {
                        Console.WriteLine(string.Format("USB-R supported in BIOS: {0} ", VproData.Smbios.SRoUEnabledInBios));
                    }
                    if (VproData.Smbios.IDEREnabledInBios)
                    {
                        Console.WriteLine(string.Format("IDE-R supported in BIOS: {0}", VproData.Smbios.IDEREnabledInBios));
                    }
                    Console.WriteLine(string.Format("RSE Supported: {0} ", VproData.Smbios.IsRSEEnabledInBios));
                }
                Console.WriteLine("");
            }


            Console.WriteLine("*** ME Information ***");
            Console.WriteLine("Version: " + (VproData.MeDriver.FwVersion != null ? VproData.MeDriver.FwVersion.ToString() : "Unknown"));
            Console.WriteLine("SKU: " + VproData.IntelManageabilitySkuFullNames[(int)VproData.MeDriver.ManageabilitySku]);
            // The state is shifted by one before indexing, so state n reads ProvisioningStrings[n
            // + 1]. For example, a state of -1 reads element 0.
            Console.WriteLine("State: " + VproData.ProvisioningStrings[(int)VproData.MeDriver.ProvisioningState + 1]);
            Console.WriteLine(string.Format("Control Mode: {0}", VproData.MeDriver.CurrentControlMode));
            Console.WriteLine(string.Format("Driver Installed: {0}", VproData.MeDriver.IsAmthiConnected));
            if (VproData.MeDriver.IsAmthiConnected)
            {
                Console.WriteLine("Driver Version: " + OsData.MeiDriverVersion);
            }
            // A null or empty suffix prints "Not Found".
            Console.WriteLine("PKI DNS Suffix: " + (string.IsNullOrEmpty(VproData.MeDriver.PkiDnsSuffix) ? "Not Found" : VproData.MeDriver.PkiDnsSuffix));
            Console.WriteLine(string.Format("LMS State: {0}", LMSTest.currentLMSState));
            if (writeVerbose)
            {
                Console.WriteLine("LMS Version: " + OsData.LMSVersion);
                Console.WriteLine(string.Format("MicroLMS State: {0}", LMSTest.currentMicroLMSState));
                Console.WriteLine(string.Format("EHBC Enabled: {0}", VproData.MeDriver.IsEhbcEnabled));
            }
            Console.WriteLine("");


            // Every section from here to the end reads data that depends on the driver connection.
            // Without the driver, none of it is printed.
            if (VproData.MeDriver.IsAmthiConnected)
            {
                Console.WriteLine("*** ME Capabilities ***");
                // Each capability is a numeric flag. Only the value 1 prints "True", and every
                // other value, including 2, prints "False".
                Console.WriteLine("AMT in Enterprise Mode: " + (VproData.MeDriver.MeCaps.EnterpriseMode == 1 ? "True" : "False"));
                Console.WriteLine("TLS Enabled: " + (VproData.MeDriver.MeCaps.TLSEnabled == 1 ? "True" : "False"));
                Console.WriteLine("HW Crypto Enabled: " + (VproData.MeDriver.MeCaps.HWCryptoEnabled == 1 ? "True" : "False"));
                Console.WriteLine("Current Provisioning state: " + (VproData.MeDriver.MeCaps.ProvisioningState));
                Console.WriteLine("NetworkInterface Enabled: " + (VproData.MeDriver.MeCaps.NetworkInterfaceEnabled == 1 ? "True" : "False"));
                Console.WriteLine("SOL Enabled: " + (VproData.MeDriver.MeCaps.SOLEnabled == 1 ? "True" : "False"));
                Console.WriteLine("IDER Enabled: " + (VproData.MeDriver.MeCaps.IDEREnabled == 1 ? "True" : "False"));
                Console.WriteLine("FWUpdate Enabled: " + (VproData.MeDriver.MeCaps.FWUpdateEnabled == 1 ? "True" : "False"));
                Console.WriteLine("LinkIsUp state: " + (VproData.MeDriver.MeCaps.LinkIsUp == 1 ? "True" : "False"));
                Console.WriteLine("KVM Enabled: " + (VproData.MeDriver.MeCaps.KvmEnabled == 1 ? "True" : "False"));
                // Unlike the other lines in this section, RSE comes from the WS-Management boot
                // capabilities, not from the driver's capability structure.
                Console.WriteLine(string.Format("RSE Enabled: {0}", VproData.Wsman.BCaps.SecureErase));
                Console.WriteLine("");

                if (writeVerbose)
                {
                    Console.WriteLine("*** Power Management Capabilities ***");
                    Console.WriteLine("Supported Power States:");
                    // Each supported power state is printed as its numeric value followed by its
                    // enum name, indented three spaces.
                    foreach (PwrMgmtCapabilities.enumPowerStatesSupported psState in VproData.Wsman.PmCaps.PowerStatesSupported)
                    {
                        Console.WriteLine(string.Format("   {0}: {1}", (int)psState, psState.ToString()));
                    }

                    Console.WriteLine("Power Change Capabilities:");
                    foreach (PwrMgmtCapabilities.enumPowerStatesSupported psChange in VproData.Wsman.PmCaps.PowerChangeCapabilities)
                    {
                        Console.WriteLine(string.Format("   {0}: {1}", (int)psChange, psChange.ToString()));
                    }

                    // The string "None" marks the absence of other capabilities, and in that case
                    // the line is left out.
                    if (VproData.Wsman.PmCaps.OtherPowerChangeCapabilities != "None")
                    {
                        Console.WriteLine("OtherPowerChangeCapabilities: " + VproData.Wsman.PmCaps.OtherPowerChangeCapabilities);
                    }
                    Console.WriteLine("");
                }


                Console.WriteLine("*** CIRA Information ***");
                Console.WriteLine("CIRA Server: " + (string.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.MpsHostname) ? "Not Found" : VproData.MeDriver.CIRAStatus.MpsHostname));
                // The status and trigger are turned into strings before the empty check. "Unknown"
                // appears only if that string is null or empty.
                Console.WriteLine("CIRA Connection Status: " + (string.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.Status.ToString()) ? "Unknown" : VproData.MeDriver.CIRAStatus.Status.ToString()));
                Console.WriteLine("CIRA Connection Trigger: " + (string.IsNullOrEmpty(VproData.MeDriver.CIRAStatus.Trigger.ToString()) ? "Unknown" : VproData.MeDriver.CIRAStatus.Trigger.ToString()));
                Console.WriteLine("");


                Console.WriteLine("*** ME Wired Network Information ***");
                // A null settings object means the wired interface was not found. The same pattern
                // is used for wireless below.
                if (VproData.MeDriver.WiredInterfaceSettings != null)
                {
                    Console.WriteLine(string.Format("Wired Interface Enabled: {0}", VproData.MeDriver.WiredInterfaceSettings.IsEnabled));
                    Console.WriteLine("Link Status: " + (VproData.MeDriver.WiredInterfaceSettings.IsLinkUp ? "Up" : "Down"));
                    Console.WriteLine(string.Format("IP Address: {0}", VproData.MeDriver.WiredInterfaceSettings.Ipv4Address));
                    Console.WriteLine("MAC Address: " + VproData.MeDriver.WiredInterfaceSettings.MacAddressDisplayString);
                    Console.WriteLine(string.Format("DHCP Enabled: {0}", VproData.MeDriver.WiredInterfaceSettings.IsDhcpEnabled));
                    Console.WriteLine(string.Format("DHCP Mode: {0}", VproData.MeDriver.WiredInterfaceSettings.DhcpMode));
                    // The DNS suffix comes from the OS, not the ME, and is shown only in the wired
                    // section.
                    Console.WriteLine("DNS Suffix (from OS): " + (string.IsNullOrEmpty(OsData.OsDnsSuffix) ? "Not Found" : OsData.OsDnsSuffix));
                }
                else
                {
                    Console.WriteLine("ME Wired Interface Not Detected");
                }
                Console.WriteLine("");


                Console.WriteLine("*** ME Wireless Network Information ***");
                if (VproData.MeDriver.WirelessInterfaceSettings != null)
                {
                    Console.WriteLine(string.Format("Wireless Interface Enabled: {0}", VproData.MeDriver.WirelessInterfaceSettings.IsEnabled));
                    Console.WriteLine("Link Status: " + (VproData.MeDriver.WirelessInterfaceSettings.IsLinkUp ? "Up" : "Down"));
                    Console.WriteLine(string.Format("IP Address: {0}", VproData.MeDriver.WirelessInterfaceSettings.Ipv4Address));
                    Console.WriteLine("MAC Address: " + VproData.MeDriver.WirelessInterfaceSettings.MacAddressDisplayString);
                    Console.WriteLine(string.Format("DHCP Enabled: {0}", VproData.MeDriver.WirelessInterfaceSettings.IsDhcpEnabled));
                    Console.WriteLine(string.Format("DHCP Mode: {0}", VproData.MeDriver.WirelessInterfaceSettings.DhcpMode));
                }
                else
                {
                    Console.WriteLine("ME Wireless Interface Not Detected");
                }
                Console.WriteLine("");


                // The provisioning details are printed only when a last configuration record
                // exists.
                if (VproData.MeDriver.LastConfigurationRecord != null)
                {
                    Console.WriteLine("*** Last AMT Provisioning Attempt Details ***");
                    Console.WriteLine(string.Format("Host Initiated: {0}", VproData.MeDriver.LastConfigurationRecord.HostInitiated));
                    Console.WriteLine(string.Format("Provisioning TLS Mode: {0}", VproData.MeDriver.LastConfigurationRecord.ProvisioningTLSMode));
                    // BitConverter.ToString writes the bytes as hyphen-separated hex pairs, and
                    // the hyphens are then replaced with colons. For example, bytes 0xAB, 0x01
                    // become "AB:01".
                    Console.WriteLine("Provisioning Root Cert: " + BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.SelectedHashData).Replace("-", ":"));
                    Console.WriteLine(string.Format("Provisioning Cert Hash Type: {0}", VproData.MeDriver.LastConfigurationRecord.SelectedHashType));
                    // The three intermediate CA serials are shown only when the record's
                    // AdditionalCaSerialNums flag is set.
                    if (VproData.MeDriver.LastConfigurationRecord.AdditionalCaSerialNums)
                    {
                        Console.WriteLine("Intermediate CA Serial 1: " + BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial1).Replace("-", ":"));
                        Console.WriteLine("Intermediate CA Serial 2: " + BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial2).Replace("-", ":"));
                        Console.WriteLine("Intermediate CA Serial 3: " + BitConverter.ToString(VproData.MeDriver.LastConfigurationRecord.CaCertificateSerial3).Replace("-", ":"));
                    }
                    Console.WriteLine("Provisioning Server FQDN: " + VproData.MeDriver.LastConfigurationRecord.ProvServerFQDN);
                    Console.WriteLine("Provisioning Server IP: " + VproData.MeDriver.LastConfigurationRecord.ProvServerIP);
                    Console.WriteLine(string.Format("Secure DNS Mode: {0}", VproData.MeDriver.LastConfigurationRecord.SecureDNS));
                    Console.WriteLine(string.Format("TLS Start Time: {0}", VproData.MeDriver.LastConfigurationRecord.TlsStartTime));
                    Console.WriteLine("");
                }

                if (writeVerbose)
                {
                    Console.WriteLine("*** Root Certificate Hash Entries ***");
                    // The counter starts at 1 and goes up by one after each entry, so the first
                    // hash is labelled "Root Cert 1".
                    int certCntr = 1;
                    foreach (MeData.MeHashEntry certHashEntry in VproData.MeDriver.RootHashEntries)
                    {
                        Console.WriteLine(string.Format("Root Cert {0}: {1}, {2}, {3}, {4}, {5};",
                        certCntr++,
                        certHashEntry.Name,
                        certHashEntry.HashAlgorithm,
                        BitConverter.ToString(certHashEntry.Hash).Replace("-", ":"),
                        certHashEntry.IsActive ? "Active" : "Not Active",
                        certHashEntry.IsDefault ? "Default" : "Not Default"));
                    }
                    Console.WriteLine("");
                }
            }
        }
    }
}
