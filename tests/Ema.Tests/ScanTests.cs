/*
 * Runs whole scans through ToolRun and reads back what each one produced: the XML and JSON summary
 * files, the console text and the values under the tool's registry key. The first test also plants
 * agent values in the registry for the scan to report, and removes them itself.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ema.Tests
{
    /// <summary>
    /// Whole scans of a PC1 with a provisioned AMT 11.8 (HECI device file), its WMI data and its
    /// local AMT. The runs write the same registry key, so they stay in this one class.
    /// </summary>
    public class ScanTests
    {
        /// <summary>
        /// Key under HKEY_LOCAL_MACHINE where the scan writes its results, with one subkey per
        /// section, such as MEFirmwareInfo.
        /// </summary>
        private const string ToolKey = @"Software\Intel\Intel EMA Configuration Tool";

        [Fact]
        public void ScanWritesXmlJsonAndRegistryFromTheMeWmiAndAmt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ema-scan");
            // Removed and made again so that files from an earlier run cannot satisfy the
            // assertions below.
            if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
            Directory.CreateDirectory(dir);
            // The scan reads these agent values; NodeId comes back as EndPointId in the XML.
            using (RegistryKey agent = Registry.LocalMachine.CreateSubKey(@"Software\Intel\EmaAgent"))
            {
                agent.SetValue("NodeId", "node-17");
                agent.SetValue("MeshId", "mesh-3");
                agent.SetValue("MeshName", "Branch Office");
            }

            var (exitCode, output) = ToolRun.Run("--noconsole --xml --json --path " + dir);
            // Deleted straight after the run, before any assertion can fail and leave it behind;
            // false keeps the delete from throwing when the key is absent.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Intel\EmaAgent", false);

            Assert.True(exitCode == 0, output);
            // --noconsole keeps the text report out of the output.
            Assert.DoesNotContain("*** ME Information ***", output);
            // Without --filename the file is named after the computer followed by _System_Summary.
            XElement xml = XDocument.Load(Path.Combine(dir, "PC1_System_Summary.xml")).Root;
            XElement me = xml.Element("MEFirmwareInfo");
            Assert.Equal("11.8.3425", (string)me.Element("MEVersion"));
            Assert.Equal("Provisioned", (string)me.Element("MEProvisioningState"));
            Assert.Equal("AdminControlMode", (string)me.Element("ControlMode"));
            Assert.Equal("True", (string)me.Element("MECapabilities").Element("IsRSEEnabled"));
            // Each supported power state is written as its number and name.
            Assert.Equal(new[] { "2: On", "8: Off_Soft", "10: Master_Bus_Reset" }, me.Element("PowerStates").Elements("SupportedPowerStates").Select(e => e.Value));
            Assert.Equal("True", (string)me.Element("CIRAInfo").Element("IsCIRAConnected"));
            Assert.Equal("corp.example.com", (string)me.Element("WiredNetworkInfo").Element("DNSSuffixFromOS"));
            Assert.Equal(2, me.Element("RootCertificates").Elements("Certificate").Count());
            Assert.Equal("10.0.0.5", (string)me.Element("LastProvisioningAttempt").Element("ProvisioningServerIP"));
            // The SMBIOS ME version has four parts, while the firmware's MEVersion has three.
            Assert.Equal("11.8.50.3425", (string)xml.Element("SMBIOSFirmwareInfo").Element("SMBIOSMEVersion"));
            Assert.Equal("node-17", (string)xml.Element("EMAAgentInfo").Element("EndPointId"));

            JObject json = JObject.Parse(File.ReadAllText(Path.Combine(dir, "PC1_System_Summary.json")));
            Assert.Equal("Microsoft Windows 10 Enterprise", (string)json["System"]["ComputerInfo"]["WindowsVersion"]);

            using (RegistryKey tool = Registry.LocalMachine.OpenSubKey(ToolKey + @"\MEFirmwareInfo"))
            {
                // Booleans in this section are stored as DWORD 1, while RSESupported under
                // SMBIOSFirmwareInfo is the string "True".
                Assert.Equal(1, tool.GetValue("IsAMTProvisioned"));
                Assert.Equal("2139.1.40.0", tool.GetValue("LMSVersion"));
                Assert.Equal(1, tool.OpenSubKey("CIRAInfo").GetValue("IsCIRAConnected"));
                // Each root certificate is a value named after the certificate, and it begins with
                // its hash algorithm and fingerprint.
                Assert.StartsWith("SHA1, 40:41:", (string)tool.OpenSubKey("RootCertificates").GetValue("Corp Root"));
            }
            using (RegistryKey smbios = Registry.LocalMachine.OpenSubKey(ToolKey + @"\SMBIOSFirmwareInfo"))
            {
                Assert.Equal("True", smbios.GetValue("RSESupported"));
            }
        }

        [Fact]
        public void VerboseReportWithJsonOnTheConsole()
        {
            // --filename console sends the JSON to the output instead of a file, which the last
            // assertion checks; --noregistry leaves the registry key alone.
            var (exitCode, output) = ToolRun.Run("--verbose --json --filename console --noregistry");

            Assert.True(exitCode == 0, output);
            Assert.Contains("Computer Name: PC1", output);
            Assert.Contains("SMBIOS ME Version: 11.8.50.3425", output);
            Assert.Contains("LMS Version: 2139.1.40.0", output);
            Assert.Contains("OtherPowerChangeCapabilities: Graceful off", output);
            Assert.Contains("CIRA Connection Status: CONNECTED", output);
            Assert.Contains("Root Cert 2: Corp Root, SHA1, 40:41:42", output);
            Assert.Contains("\"MEVersion\": \"11.8.3425\"", output);
            Assert.False(File.Exists(Path.Combine(ToolRun.Dir, "console.json")));
        }

        [Fact]
        public void WithoutAnMeDeviceTheScanKeepsToWmiData()
        {
            // meDevice: false gives the tool no device file, and --filename replaces the default
            // name, so the file is ema-no-me.xml.
            var (exitCode, output) = ToolRun.Run("--noconsole --noregistry --xml --path " + Path.GetTempPath() + " --filename ema-no-me", meDevice: false);

            Assert.True(exitCode == 0, output);
            // Without the device the scan still exits with 0. Computer and SMBIOS data are still
            // read, and the ME fields fall back to False and Unknown.
            Assert.Contains("Unable to communicate with the AMT device. Limited data will be retrieved.", output);
            XElement xml = XDocument.Load(Path.Combine(Path.GetTempPath(), "ema-no-me.xml")).Root;
            Assert.Equal("PC1", (string)xml.Element("ComputerInfo").Element("ComputerName"));
            Assert.Equal("False", (string)xml.Element("MEFirmwareInfo").Element("IsMEDriverInstalled"));
            Assert.Equal("Unknown", (string)xml.Element("MEFirmwareInfo").Element("MEProvisioningState"));
            Assert.Equal("True", (string)xml.Element("SMBIOSFirmwareInfo").Element("AMTSupported"));
        }
    }
}
