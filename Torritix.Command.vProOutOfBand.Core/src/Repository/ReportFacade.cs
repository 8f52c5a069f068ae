/*
 * Builds Report objects by asking the storage layer for report records for a set of clients and
 * flattening them into DataTables named HorizontalReport. Each Get*Report method defines its own
 * columns, turns the clients into an address list with NetworkAddressFromClients, calls
 * IStorage.GetReportContent with the matching storage report type, and adds rows whose values line
 * up by position with those columns. Battery values are translated through caller-supplied XML
 * option lists by GetLocalizedValue. Hardware inventory has a two-rows-per-system display layout
 * and a one-row, comma-joined export layout. Errors raised while fetching and filling are logged
 * and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Core.Reports;
using Torritix.Command.vProOutOfBand.Core.Types;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Tasks;

using Report = Torritix.Command.vProOutOfBand.Core.Types.Report;
using ReportType = Torritix.Command.vProOutOfBand.Defs.ReportType;
using StorageReportType = Torritix.Command.vProOutOfBand.Data.Reports.Report.ReportType;

namespace Torritix.Command.vProOutOfBand.Core.Repository
{
    /// <summary>
    /// A class that provides facade/wrapper methods so the programmer does not need to understand
    /// how Commandprompt or Storageprompt interact with the database
    /// </summary>
    public class ReportFacade
    {
        /// <summary>
        /// Returns a Core.Report object from the supplied DataTable
        /// </summary>
        /// <param name="dt">The DataTable to convert</param>
        /// <returns></returns>
        public static Report ReportFromDataTable(DataTable dt)
        {
            // Only wraps the given table; ReportType is not set here, so callers that rely on it
            // must assign it themselves.
            Log.Write(LogLevelEnum.Debug, "RPOSIT-RDT1", "Init Report ");
            // The DataTable reference is stored as is, so later changes to dt are visible through
            // report.Data.
            var report = new Report {Data = dt};
            return report;
        }
        
        /// <summary>
        /// Returns a Report object that represents the supplied clients.  
        /// </summary>
        /// <param name="clients"></param>
        /// <returns></returns>
        public static Report GetIntelManageabilityReport(ICollection<Client> clients)
        {
            // The type tag lets consumers tell this report from the other layouts built in this
            // class, which share the same table name.
            var report = new Report();
            report.ReportType = ReportType.IntelManageability;
            // Columns added without a type default to string, which is why most enum and flag
            // values below are converted with ToString; only LastUpdated is typed as DateTime.
            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");
            report.Data.Columns.Add("ManagementType");
            report.Data.Columns.Add("UserConsent");
            report.Data.Columns.Add("UserConsentTimeout");
            report.Data.Columns.Add("KVMEnabled");
            report.Data.Columns.Add("SOLEnabled");
            report.Data.Columns.Add("IDEREnabled");
            report.Data.Columns.Add("PowerPackage");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            // Storage is obtained before the try block, so a failure here reaches the caller
            // without the error log entry written by the catch below.
            IStorage storage = StorageFacade.GetStorage();

            try
            {
                // The address list is the only client information passed to storage; report rows
                // carry whatever SystemInfo the stored records hold.
                var networkAddresses = NetworkAddressFromClients(clients);
                var results = storage.GetReportContent(StorageReportType.IntelManageability, networkAddresses);

                // Count() runs over the results once for the log message, before the loop walks
                // them again.
                Log.Write(LogLevelEnum.Debug, "RPOSIT-GMR1", "reporting on {0} records ", results.Count().ToString());

                // The typed loop variable casts each element, so the storage layer must return
                // IntelManageability items for this report type or the cast throws and the catch
                // below logs it.
                foreach (IntelManageability res in results)
                {
                    SystemInfo sysInfo = res.SystemInfo;
                    IntelManageabilityInfo intelInfo = res.IntelManageabilityInfo;

                    // Values are matched to columns by position, so this array must keep the same
                    // order and length as the thirteen columns declared above; adding a column
                    // means inserting its value at the same index.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.ServiceTag,
                        sysInfo.AssetTag,
                        sysInfo.HostName,
                        sysInfo.DomainName,
                        sysInfo.FirmwareVersion,
                        intelInfo.ManagementType.ToString(),
                        intelInfo.UserConsent.ToString(),
                        intelInfo.UserConsentTimeout.ToString(),
                        intelInfo.KVMEnabled.ToString(),
                        intelInfo.SolEnabled.ToString(),
                        intelInfo.IderEnabled.ToString(),
                        intelInfo.PowerPackage,
                        intelInfo.LastUpdated
                    });
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the exception then propagates to the
                // caller, so no partially filled report is returned.
                Log.Write(LogLevelEnum.Error, "RPOSIT-GMR02", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }

            return report;
        }


        /// <summary>
        /// Returns a Report object that represents the supplied clients.  
        /// </summary>
        /// <param name="clients"></param>
        /// <returns></returns>
        public static Report GetProvisioningReport(ICollection<Client> clients)
        {
            var report = new Report();
            // Uses the same HorizontalReport table name as the other reports; the ReportType tag
            // is what distinguishes the layouts.
            report.ReportType = ReportType.Provisioning;
            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");
            report.Data.Columns.Add("Mode");
            report.Data.Columns.Add("IpProvisioningAddress");
            report.Data.Columns.Add("ProvisioningFQDN");
            // ProvisioningDate is the only DateTime column besides LastUpdated, so provInfo.ProvDT
            // must be a DateTime-compatible value or the row add fails.
            report.Data.Columns.Add("ProvisioningDate", typeof(DateTime));
            report.Data.Columns.Add("DNS");
            report.Data.Columns.Add("HostInitiated");
            report.Data.Columns.Add("HashData");
            report.Data.Columns.Add("HashAlgorithm");
            report.Data.Columns.Add("IsDefault");
            report.Data.Columns.Add("CASerialNumber");
            report.Data.Columns.Add("TimeValidityPass");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));
            
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                var networkAddresses = NetworkAddressFromClients(clients);
                // The storage report type selects which record shape comes back; it must match the
                // Provisioning cast in the loop below.
                var results = storage.GetReportContent(StorageReportType.Provisioning, networkAddresses);

                Log.Write(LogLevelEnum.Debug, "RPOSIT-GPR1", "reporting on {0} records ", results.Count().ToString());

                foreach (Provisioning res in results)
                {
                    SystemInfo sysInfo = res.SystemInfo;
                    ProvisioningInfo provInfo = res.ProvisioningInfo;

                    // Seventeen values in column order: five identity fields from SystemInfo, then
                    // eleven provisioning fields, then LastUpdated.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.ServiceTag,
                        sysInfo.AssetTag,
                        sysInfo.HostName,
                        sysInfo.DomainName,
                        sysInfo.FirmwareVersion,
                        provInfo.Mode.ToString(),
                        provInfo.IpAddress,
                        provInfo.Fqdn,
                        provInfo.ProvDT,                       
                        provInfo.Dns.ToString(),
                        provInfo.HostInitiated.ToString(),
                        provInfo.HashData,
                        provInfo.hashAlgorithm.ToString(),
                        provInfo.IsDefault.ToString(),
                        provInfo.CaSerialNumber,
                        provInfo.TimeValidityPass.ToString(),
                        provInfo.LastUpdated
                        
                    });
                }
            }
            catch (Exception ex)
            {
                // Logged with its own message code and rethrown.
                Log.Write(LogLevelEnum.Error, "RPOSIT-GPR02", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return report;
        }


        /// <summary>
        /// Produces one row per battery rather than one per system; the three XDocuments supply
        /// display text for chemistry, health state and battery status codes.
        /// </summary>
        public static Report GetBatteryHealthReport(ICollection<Client> clients, XDocument healthStates,
            XDocument batteryStatusCodes, XDocument batteryChemistries)
        {
            var report = new Report();
            report.ReportType = ReportType.BatteryHealth;
            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("DeviceID");
            report.Data.Columns.Add("ElementName");
            report.Data.Columns.Add("Chemistry");
            report.Data.Columns.Add("DesignCapacity");
            report.Data.Columns.Add("FullChargeCapacity");
            report.Data.Columns.Add("OperationalStatus");
            report.Data.Columns.Add("HealthState");
            report.Data.Columns.Add("EnabledState");
            report.Data.Columns.Add("RequestedState");
            report.Data.Columns.Add("BatteryStatus");
            report.Data.Columns.Add("ChargingStatus");
            report.Data.Columns.Add("ChargeRemaining");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            // Obtained outside the try, as in the other report methods.
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                var networkAddresses = NetworkAddressFromClients(clients);
                var results = storage.GetReportContent(StorageReportType.BatteryHealth, networkAddresses);
                Log.Write(LogLevelEnum.Debug, "RPOSIT-GHR1", "data records to process: {0} ", results.Count().ToString());

                // A system whose battery collection is empty adds no rows, so it does not appear
                // in this report at all.
                foreach (BatteryHealth batteryHealth in results)
                {
                    SystemInfo sysInfo = batteryHealth.SystemInfo;
                    // The collection is cast directly to List<BatteryInfo>, so it must actually be
                    // a List at run time; any other collection type throws here.
                    var batteryInfa = (List<BatteryInfo>) batteryHealth.ColBatteryInfo;

                    // Reset for each system so the counter reaches 1 on that system's first
                    // battery; for a system with two batteries the rows get counter values 1 and
                    // 2.
                    int infoCounter = 0;
                    foreach (BatteryInfo bInfo in batteryInfa)
                    {
                        // we only want the system's identifying information to be displayed on the first
                        // battery that was returned from the system.
                        infoCounter++;

                        // Uses the params overload of Rows.Add; the sixteen arguments must follow
                        // the column order declared above.
                        report.Data.Rows.Add(
                           
                            infoCounter == 1 ? sysInfo.ServiceTag : String.Empty,
                            infoCounter == 1 ? sysInfo.HostName : String.Empty,
                            infoCounter == 1 ? sysInfo.DomainName : String.Empty,
                            bInfo.DeviceID,
                            bInfo.ElementName,
                            GetLocalizedValue(bInfo.chemistry.ToString(), (int) bInfo.chemistry, batteryChemistries),
                            bInfo.DesignCapacity,
                            bInfo.FullChargeCapacity,
                            bInfo.OpStatus,
                            GetLocalizedValue(bInfo.healthState.ToString(), (int) bInfo.healthState, healthStates),
                            bInfo.enabledState,
                            bInfo.requestedState,
                            GetLocalizedValue(bInfo.batteryStatus.ToString(), (int) bInfo.batteryStatus, batteryStatusCodes),
                            bInfo.chargingStatus,
                            bInfo.ChargeRemaining,
                            infoCounter == 1 ? bInfo.LastUpdated : (DateTime?) null
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown so the caller sees the original failure.
                Log.Write(LogLevelEnum.Error, "RPOSIT-GHR1", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return report;
        }

        /// <summary>
        /// Looks up display text for an enum value in an XML list of Option elements, matching the
        /// integer selValue attribute against enumValue. For example, an Option with selValue="3"
        /// and display="Good" turns value 3 into "Good". Returns defaultName when nothing matches.
        /// </summary>
        public static string GetLocalizedValue(string defaultName, int enumValue, XDocument localizedValues)
        {
            Log.Write(LogLevelEnum.Debug, "RPOSIT-GLV1" ,"localization");
            // Each Option examined must carry a selValue attribute that converts to int, or the
            // cast throws; scanning stops at the first match, so with duplicate selValue entries
            // the earliest one wins.
            var localValue = localizedValues.Descendants("Option").Where(e => (int)e.Attribute("selValue") == enumValue).FirstOrDefault();
            if (localValue != null)
            {
                // The matched Option must have a display attribute, otherwise reading Value fails.
                return localValue.Attribute("display").Value;
            }
            return defaultName;
        }

        /// <summary>
        /// Display layout: each system produces two rows, with the second row reusing the same
        /// columns for a second set of fields, and multi-valued cells joined with newlines.
        /// </summary>
        public static Report GetHardwareInventoryReport(ICollection<Client> clients)
        {
            var report = new Report();
            report.ReportType = ReportType.HardwareInventory;
            report.Data = new DataTable("HorizontalReport");
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");
            report.Data.Columns.Add("ModelNumber");
            report.Data.Columns.Add("ProcessorType");
            report.Data.Columns.Add("MemoryTechnology");
            report.Data.Columns.Add("MemorySize");
            report.Data.Columns.Add("HDModel");
            report.Data.Columns.Add("CDDVDModel");
            report.Data.Columns.Add("NetworkDevice");
            report.Data.Columns.Add("MaximumNetworkSpeed");
            report.Data.Columns.Add("MACAddress");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            IStorage storage = StorageFacade.GetStorage();

            try
            {
                var networkAddresses = NetworkAddressFromClients(clients);
                var results = storage.GetReportContent(StorageReportType.HardwareInventory, networkAddresses);

                // The typed loop variable already casts each element to HardwareInventory; the
                // explicit cast below repeats it.
                foreach (HardwareInventory result in results)
                {
                    var hwInventory = (HardwareInventory)result;

                    // Each device collection is joined with newlines so all processors, memory
                    // modules, drives and adapters fit in one cell, one per line; two processors
                    // give "TypeA" and "TypeB" on separate lines, in collection order.
                    var processorTypes = string.Join(System.Environment.NewLine,
                        hwInventory.ColProcessorInfo.Select(p => p.ProcessorType.ToString()).ToArray());

                    var processorSpeeds = string.Join(System.Environment.NewLine,
                    hwInventory.ColProcessorInfo.Select(p => p.ProcessorSpeed.ToString()).ToArray());

                    // The memory type is turned into text through the MemoryTypeString table,
                    // indexed by the enum's integer value, so that value must be a valid index
                    // into the table.
                    var memoryTechnologies = string.Join(System.Environment.NewLine,
                      hwInventory.ColMemoryInfo.Select(m => MemoryInfo.MemoryTypeString[(int) m.memoryType]).ToArray());

                    var memorySizes = string.Join(System.Environment.NewLine,
                        hwInventory.ColMemoryInfo.Select(m => m.MemorySize.ToString()).ToArray());

                    var memorySpeeds = string.Join(System.Environment.NewLine,
                        hwInventory.ColMemoryInfo.Select(m => m.MemorySpeed.ToString()).ToArray());

                    var hddModels = string.Join(System.Environment.NewLine,
                        hwInventory.ColHddInfo.Select(h => h.HddModel.ToString()).ToArray());

                    var hddSizes = string.Join(System.Environment.NewLine,
                        hwInventory.ColHddInfo.Select(h => h.HddSize.ToString()).ToArray());

                    var cdDvMmodels = string.Join(System.Environment.NewLine,
                        hwInventory.ColCdDvdInfo.Select(c => c.CdDvdModel.ToString()).ToArray());

                    // Network devices are shown through GetDeviceLabel, unlike the export layout,
                    // which uses DeviceID.
                    var networkDevices = string.Join(System.Environment.NewLine,
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.GetDeviceLabel()).ToArray());

                    // Link technology text comes from LinkTechnologyDict; a LinkTechnology value
                    // with no entry in the dictionary throws and aborts the whole report.
                    var linkTechnologies = string.Join(System.Environment.NewLine,
                        hwInventory.ColNetworkDeviceInfo.Select(n => NetworkDeviceInfo.LinkTechnologyDict[n.LinkTechnology]).ToArray());

                    var maxSpeeds = string.Join(System.Environment.NewLine,
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.MaxSpeed.ToString()).ToArray());

                    var macAddresses = string.Join(System.Environment.NewLine,
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.MacAddress.ToString()).ToArray());

                    var ipAddresses = string.Join(System.Environment.NewLine,
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.IpAddress.ToString()).ToArray());

                    SystemInfo sysInfo = hwInventory.SystemInfo;

                    // First row of the pair: identity, firmware, model, processor types, memory
                    // technologies and sizes, drive and optical models, device labels, maximum
                    // speeds, MAC addresses and LastUpdated, in column order.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.ServiceTag,
                        sysInfo.HostName,
                        sysInfo.DomainName,
                        sysInfo.FirmwareVersion,
                        sysInfo.MachineModel,
                        processorTypes,
                        memoryTechnologies,
                        memorySizes,
                        hddModels,
                        cdDvMmodels,
                        networkDevices,
                        maxSpeeds,
                        macAddresses,
                        sysInfo.LastUpdated
                    });

                    // Second row of the pair fills the same columns by position with related
                    // values: AssetTag sits under ServiceTag, BiosVersion under FirmwareVersion,
                    // MachineType under ModelNumber, speeds under ProcessorType and MemorySize,
                    // drive sizes under HDModel, link technologies under NetworkDevice and IP
                    // addresses under MACAddress. Because the two rows are added one after the
                    // other, they stay adjacent.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.AssetTag,
                        String.Empty,
                        String.Empty,
                        sysInfo.BiosVersion,
                        sysInfo.MachineType.ToString(),
                        processorSpeeds,
                        String.Empty,
                        memorySpeeds,
                        hddSizes,
                        String.Empty,
                        linkTechnologies,
                        String.Empty,
                        ipAddresses,
                        null
                    });
                }
            }
            catch (Exception ex)
            {
                // Logged with its own code and rethrown.
                Log.Write(LogLevelEnum.Error, "RPOSIT-GHIR01", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return report;
        }

        /// <summary>
        /// Gets the Hardware Inventory Report in Export format
        /// </summary>
        /// <param name="clients"></param>
        /// <returns></returns>
        public static Report GetHardwareInventoryReportExport(ICollection<Client> clients)
        {
            // Uses the same HardwareInventory type tag as the display layout, even though the
            // columns differ; the table shape is what distinguishes the two.
            var report = new Report();
            report.ReportType = ReportType.HardwareInventory;
            report.Data = new DataTable("HorizontalReport");
            // Every value that the display layout spreads across a row pair gets its own column
            // here, twenty-two in all, so each system fits in a single row.
            report.Data.Columns.Add("ServiceTag");
            report.Data.Columns.Add("AssetTag");
            report.Data.Columns.Add("HostName");
            report.Data.Columns.Add("DomainName");
            report.Data.Columns.Add("FirmwareVersion");
            report.Data.Columns.Add("BIOSVersion");
            report.Data.Columns.Add("ModelNumber");
            report.Data.Columns.Add("MachineType");
            report.Data.Columns.Add("ProcessorType");
            report.Data.Columns.Add("ProcessorSpeed");
            report.Data.Columns.Add("MemoryTechnology");
            report.Data.Columns.Add("MemorySize");
            report.Data.Columns.Add("MemorySpeed");
            report.Data.Columns.Add("HDModel");
            report.Data.Columns.Add("HDSize");
            report.Data.Columns.Add("CDDVDModel");
            report.Data.Columns.Add("NetworkDevice");
            report.Data.Columns.Add("LinkTechnology");
            report.Data.Columns.Add("MaximumNetworkSpeed");
            report.Data.Columns.Add("MACAddress");
            report.Data.Columns.Add("IPAddress");
            report.Data.Columns.Add("LastUpdated", typeof(DateTime));

            IStorage storage = StorageFacade.GetStorage();

            try
            {
               
                var networkAddresses = NetworkAddressFromClients(clients);
                var results = storage.GetReportContent(StorageReportType.HardwareInventory, networkAddresses);

                Log.Write(LogLevelEnum.Debug, "RPOSIT-GIE1: Reporting on {0} records", results.Count().ToString());
                foreach (HardwareInventory result in results)
                {
                    var hwInventory = (HardwareInventory)result;

                    // Multi-valued cells are comma-joined instead of newline-joined; two
                    // processors give "TypeA,TypeB".
                    var processorTypes = string.Join(",",
                        hwInventory.ColProcessorInfo.Select(p => p.ProcessorType.ToString()).ToArray());

                    var processorSpeeds = string.Join(",",
                        hwInventory.ColProcessorInfo.Select(p => p.ProcessorSpeed.ToString()).ToArray());

                    // Memory type and link technology are written with the enum's own ToString
                    // here, not through the lookup tables used by the display layout.
                    var memoryTechnologies = string.Join(",",
                        hwInventory.ColMemoryInfo.Select(m => m.memoryType.ToString()).ToArray());

                    var memorySizes = string.Join(",",
                        hwInventory.ColMemoryInfo.Select(m => m.MemorySize.ToString()).ToArray());

                    var memorySpeeds = string.Join(",",
                        hwInventory.ColMemoryInfo.Select(m => m.MemorySpeed.ToString()).ToArray());

                    var hddModels = string.Join(",",
                        hwInventory.ColHddInfo.Select(h => h.HddModel.ToString()).ToArray());

                    var hddSizes = string.Join(",",
                        hwInventory.ColHddInfo.Select(h => h.HddSize.ToString()).ToArray());

                    var cdDvMmodels = string.Join(",",
                        hwInventory.ColCdDvdInfo.Select(c => c.CdDvdModel.ToString()).ToArray());

                    // Network devices are identified by DeviceID here, not by the label used in
                    // the display layout.
                    var networkDevices = string.Join(",",
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.DeviceID.ToString()).ToArray());

                    var linkTechnologies = string.Join(",",
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.LinkTechnology.ToString()).ToArray());

                    var maxSpeeds = string.Join(",",
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.MaxSpeed.ToString()).ToArray());

                    var macAddresses = string.Join(",",
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.MacAddress.ToString()).ToArray());

                    var ipAddresses = string.Join(",",
                        hwInventory.ColNetworkDeviceInfo.Select(n => n.IpAddress.ToString()).ToArray());

                    SystemInfo sysInfo = hwInventory.SystemInfo;

                    // Twenty-two values in the same order as the columns above; the nth item in
                    // each comma-joined cell refers to the same device, because every join walks
                    // its collection in order.
                    report.Data.Rows.Add(new object[]
                    {
                        sysInfo.ServiceTag,
                        sysInfo.AssetTag,
                        sysInfo.HostName,
                        sysInfo.DomainName,
                        sysInfo.FirmwareVersion,
                        sysInfo.BiosVersion,
                        sysInfo.MachineModel,
                        sysInfo.MachineType.ToString(),
                        processorTypes,
                        processorSpeeds,
                        memoryTechnologies,
                        memorySizes,
                        memorySpeeds,
                        hddModels,
                        hddSizes,
                        cdDvMmodels,
                        networkDevices,
                        linkTechnologies,
                        maxSpeeds,
                        macAddresses,
                        ipAddresses,
                        sysInfo.LastUpdated
                    });
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown.
                Log.Write(LogLevelEnum.Error, "RPOSIT-GIE02", string.Format("An exception occurred: {0}", ex.Message));
                throw ex;
            }
            return report;
        }

        /// <summary>
        /// Projects each client to its NetworkAddress in collection order; duplicates are kept, an
        /// empty collection gives an empty list, and a null collection makes Select throw.
        /// </summary>
        private static List<string> NetworkAddressFromClients(ICollection<Client> clients)
        {
            Log.Write(LogLevelEnum.Debug, "RPOSIT-NFC1", "returning clients list ");
            // ToList materializes the addresses so the storage call receives a concrete
            // List<string> rather than a lazy query.
            return clients.Select(c => c.NetworkAddress).ToList();
           
        }
    }
}
