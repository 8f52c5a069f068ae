/*
 * Fills static properties that describe the host. It reads the runtime version and OS bitness from
 * Environment, then runs WMI queries in root\CIMv2 for computer name, maker, model, CPU name and
 * OS caption. It also gets the DNS domain of the adapter whose MAC matches the ME wired interface,
 * and the driver versions of two signed devices matched by name prefix. The properties are static,
 * so each new OsData overwrites the values for the whole process. The DNS step reads
 * VproData.MeDriver, so it finds something only when that object already holds wired settings. A
 * single catch surrounds the body, so the first failure skips every later query.
 */
using System;
using System.Linq;
using System.Management;

namespace RalvaVik.DataAccess
{
    public class OsData
    {
        public static string OsVersion { get; set; }
        public static string DotNetVersion { get; set; }
        public static string OsBits { get; set; }
        /// <summary>
        /// The "Unknown" and "Not Found" defaults survive only if their query never runs. A query
        /// that runs but returns no row stores null, because the ?. chain yields null.
        /// </summary>
        public static string ComputerName { get; set; } = "Unknown";
        public static string ComputerManufacturer { get; set; } = "Unknown";
        public static string ComputerModel { get; set; } = "Unknown";
        public static string CpuBrandstring { get; set; } = "Unknown";
        public static string OsDnsSuffix { get; set; } = "Not Found";
        public static string MeiDriverVersion { get; set; } = "Not Found";
        public static string LMSVersion { get; set; } = "Not Found";

        public OsData()
        {
            try
            {
                DotNetVersion = Environment.Version.ToString();
                OsBits = Environment.Is64BitOperatingSystem ? "x64" : "x86";

                ManagementScope scope = new ManagementScope(@"root\CIMv2");
                // Connect throws when it cannot connect, and the outer catch ends the constructor
                // before any WMI query.
                scope.Connect();
                if (scope.IsConnected)
                {
                    using (var computerSystem = new ManagementObjectSearcher(scope, new SelectQuery("Win32_ComputerSystem")).Get())
                    {
                        // Only the first instance is used. A missing instance gives null, but a
                        // present instance with a null "Name" makes ToString throw, which stops
                        // all later queries.
                        var managementObj = computerSystem.Cast<ManagementObject>().FirstOrDefault();

                        ComputerName = managementObj?["Name"].ToString();
                        ComputerManufacturer = managementObj?["Manufacturer"].ToString();
                        ComputerModel = managementObj?["Model"].ToString();

                    }
                    using (var processor = new ManagementObjectSearcher(scope, new SelectQuery("Win32_Processor")).Get())
                    {
                        var managementObj = processor.Cast<ManagementObject>().FirstOrDefault();
                        // On a machine with several processors, only the first processor's name is
                        // kept.
                        CpuBrandstring = managementObj?["Name"].ToString();
                    }
                    using (var operatingSystem = new ManagementObjectSearcher(scope, new SelectQuery("Win32_OperatingSystem")).Get())
                    {
                        var managementObj = operatingSystem.Cast<ManagementObject>().FirstOrDefault();
                        OsVersion = managementObj?["Caption"].ToString();
                    }

                    // Get OS DNS Suffix

                    string meMacAddress = VproData.MeDriver?.WiredInterfaceSettings?.MacAddressDisplayString;
                    // The query is skipped when there is no ME data or no wired settings, and
                    // OsDnsSuffix then keeps its previous value.
                    if (meMacAddress != null)
                    {
                        // Backslashes are doubled before quotes are escaped, so the backslash
                        // added for a quote is not doubled again. For example, a'b becomes a\'b
                        // inside the quoted WQL literal.
                        string escapedMacAddress = meMacAddress.Replace("\\", "\\\\").Replace("'", "\\'");
                        using (var networkAdapterConfigurations = new ManagementObjectSearcher(scope, new SelectQuery(
                            $"SELECT * FROM Win32_NetworkAdapterConfiguration WHERE MACAddress='{escapedMacAddress}'")).Get())
                        {
                            var managementObj = networkAdapterConfigurations.Cast<ManagementObject>().FirstOrDefault();
                            // The ?. after the indexer means an adapter without a DNS domain
                            // stores null instead of throwing.
                            OsDnsSuffix = managementObj?["DNSDomain"]?.ToString();
                        }
                    }

                    // The trailing % in LIKE matches any device name that starts with the given
                    // text. Only the first matching driver's version is kept.
                    using (var meiSignedDrivers = new ManagementObjectSearcher(scope, new SelectQuery(
                        "SELECT * FROM Win32_PnPSignedDriver WHERE DeviceName LIKE 'Intel(R) Management Engine Interface%'")).Get())
                    {
                        var managementObj = meiSignedDrivers.Cast<ManagementObject>().FirstOrDefault();
                        MeiDriverVersion = managementObj?["DriverVersion"]?.ToString();
                    }

                    using (var lmsSignedDrivers = new ManagementObjectSearcher(scope, new SelectQuery(
                        "SELECT * FROM Win32_PnPSignedDriver WHERE DeviceName LIKE 'Intel(R) Management and Security Application Local%'")).Get())
                    {
                        var managementObj = lmsSignedDrivers.Cast<ManagementObject>().FirstOrDefault();
                        LMSVersion = managementObj?["DriverVersion"]?.ToString();
                    }
                }
            }
            catch (Exception)
            {
                //in case of an error, just move on.
            }
        }
    }
}
