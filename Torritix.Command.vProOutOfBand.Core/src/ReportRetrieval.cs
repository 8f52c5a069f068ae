/*
 * Builds four kinds of client report lists from stored report content: Intel manageability,
 * provisioning, battery health and hardware inventory. Each public method turns the clients into
 * network addresses with NetworkAddressFromClients and asks the storage from
 * StorageFacade.GetStorage for one report type's content for those addresses. It then casts each
 * stored record to its concrete type and copies the fields into flat report items. The out status
 * starts at Success. It becomes NoClientDataFound when storage returns nothing,
 * SucceededWithErrors when some records fail but at least one item is built, and Error when no
 * item is built or the retrieval itself throws. Failures inside a single record are logged and
 * that record is skipped, so the other records still appear in the result.
 */
using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;

namespace Torritix.Command.vProOutOfBand.Core
{
    using System;
    using Data.Reports;
    using Torritix.Command.vProOutOfBand.Core.Repository;
    using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
    using Torritix.Command.vProOutOfBand.Data.Tasks;
    using Torritix.Command.vProOutOfBand.Defs;
    using Torritix.Command.vProOutOfBand.Defs.Battery;
    using Torritix.Command.vProOutOfBand.Defs.Reports;
    using System.Collections.Generic;
    using System.Linq;
    using Torritix.Command.vProOutOfBand.Data.Storage;
    using CommonFramework.Logging;

    /// <summary>
    /// Holds no fields, so its static methods share no state and can be called in any order.
    /// </summary>
    public class ReportRetrieval
    {
        /// <summary>
        /// Returns one item per stored record that casts and maps without throwing. A null clients
        /// collection makes the address projection throw inside the outer try, so the caller gets
        /// an empty list and status Error instead of an exception.
        /// </summary>
        public static ICollection<IntelManageabilityReportItem> GetIntelManageabilityReport(ICollection<Client> clients, out ReportRetrievalStatusType status)
        {
            var retVal = new List<IntelManageabilityReportItem>();
            Log.Write(LogLevelEnum.Info, "CRPTS-GIM1", "Getting Intel Manageability report");
            // Success is set before the try so that it stands as the baseline, and only the
            // failure paths below overwrite it; the out parameter is assigned on every return
            // path.
            status = ReportRetrievalStatusType.Success;
            try
            {
                var storage = StorageFacade.GetStorage();

                // These addresses are the keys storage filters on, so a client whose
                // NetworkAddress differs from the stored key gets no record.
                var networkAddresses = NetworkAddressFromClients(clients);

                var reports = storage.GetReportContent(Report.ReportType.IntelManageabilityGeneralData, networkAddresses);
                

                // An empty result returns early with NoClientDataFound rather than Error, which
                // separates "nothing stored for these clients" from "records stored but
                // unreadable".
                if (reports.Count() == 0)
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GIM2", "No data records found");
                    status = ReportRetrievalStatusType.NoClientDataFound;
                    return retVal;
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "CRPTS-GIM3", "Processing " + reports.Count().ToString() + " records");
                }
                // Set by any failed record; read after the loop only when at least one item was
                // built.
                var anyItemsWithErrors = false;
                foreach (var abstractResult in reports)
                {
                    // The per-record try limits a bad cast or a null section to that one record,
                    // so the loop continues with the next record.
                    try
                    {
                        // An explicit cast throws InvalidCastException when the stored record is
                        // not this concrete type, and the catch below then skips it.
                        var intelManageabilityResult = (Data.Reports.IntelManageability.IntelManageability)abstractResult;

                        var sysInfo = intelManageabilityResult.SystemInfo;
                        var hardwareInfo = intelManageabilityResult.IntelManageabilityInfo;

                        var rptItem = new IntelManageabilityReportItem();

                        // The address joins host and domain with a dot, for example "pc01" and
                        // "corp.local" give "pc01.corp.local". A null part concatenates as empty,
                        // so a missing domain gives "pc01.".
                        rptItem.NetworkAddress = sysInfo.HostName + "." + sysInfo.DomainName;
                        rptItem.ServiceTag = sysInfo.ServiceTag;
                        rptItem.AssetTag = sysInfo.AssetTag;
                        rptItem.HostName = sysInfo.HostName;
                        rptItem.DomainName = sysInfo.DomainName;
                        rptItem.FirmwareVersion = sysInfo.FirmwareVersion;
                        rptItem.BiosVersion = sysInfo.BiosVersion;
                        rptItem.MachineModel = sysInfo.MachineModel;
                        // Enum.ToObject converts the stored number without checking that it is a
                        // defined member, so an unknown value such as 99 becomes a MachineType
                        // holding 99 rather than throwing.
                        rptItem.MachineType = (MachineType)Enum.ToObject(typeof(MachineType), sysInfo.MachineType);
                        rptItem.OsVersion = sysInfo.OsVersion;

                        // LastUpdated comes from the manageability section here, not from
                        // SystemInfo as in the hardware inventory report.
                        rptItem.LastUpdated = hardwareInfo.LastUpdated;
                        rptItem.ManagementType = hardwareInfo.ManagementType;
                        rptItem.UserConsent = hardwareInfo.UserConsent;
                        rptItem.UserConsentTimeout = hardwareInfo.UserConsentTimeout;
                        rptItem.KVMEnabled = hardwareInfo.KVMEnabled;
                        rptItem.SolEnabled = hardwareInfo.SolEnabled;
                        rptItem.IderEnabled = hardwareInfo.IderEnabled;
                        rptItem.PowerPackage = hardwareInfo.PowerPackage;

                        // The item is added only after every assignment has succeeded, so a record
                        // that throws part-way never leaves a half-filled item in the list.
                        retVal.Add(rptItem);
                    }
                    catch (Exception e3)
                    {
                        // The exception is logged with its own code and swallowed, and the record
                        // is left out of the result.
                        Log.Write(LogLevelEnum.Error, e3, "CRPTS-GIM4");
                        anyItemsWithErrors = true;
                    }
                }

                Log.Write(LogLevelEnum.Info, "CRPTS-GIM5", "Added " + retVal.Count().ToString() + " report items");
                // Decision after the loop: items and errors give SucceededWithErrors, items
                // without errors keep Success, and no items give Error. Since reports was
                // non-empty, no items means every record failed. For example, 3 records with 1
                // failed cast give 2 items and SucceededWithErrors.
                if (retVal.Count() > 0)
                {
                    if (anyItemsWithErrors)
                    {
                        Log.Write(LogLevelEnum.Error, "CRPTS-GIM6", "Warning: Report item added for at least one client; but also an error ocurred getting data for one of more clients");
                        status = ReportRetrievalStatusType.SucceededWithErrors;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GIM7", "Error: Failed to add any report items");
                    status = ReportRetrievalStatusType.Error;
                }
            }
            catch (Exception e)
            {
                // Reached when storage lookup, address projection or enumeration of the records
                // themselves throws. Items added before such a failure stay in the returned list
                // even though the status is Error.
                Log.Write(LogLevelEnum.Error, e, "CRPTS-GIM8");
                status = ReportRetrievalStatusType.Error;
            }
            // The list is returned on every path and is never null, though it may be empty.
            return retVal;
        }

        /// <summary>
        /// Uses the same flow as the manageability report, but maps the provisioning section of
        /// each record: one item per record that casts cleanly.
        /// </summary>
        public static ICollection<ProvisioningReportItem> GetProvisioningReport(ICollection<Client> clients, out ReportRetrievalStatusType status)
        {
            var retVal = new List<ProvisioningReportItem>();
            Log.Write(LogLevelEnum.Info, "CRPTS-GPR1", "Getting Provisioning report");
            status = ReportRetrievalStatusType.Success;
            try
            {
                var storage = StorageFacade.GetStorage();

                var networkAddresses = NetworkAddressFromClients(clients);
                // Only the report type passed to storage differs from the other methods; the
                // address filter is the same.
                var reports = storage.GetReportContent(Report.ReportType.Provisioning, networkAddresses);


                if (reports.Count() == 0)
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GPR2", "No data records found");
                    status = ReportRetrievalStatusType.NoClientDataFound;
                    return retVal;
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "CRPTS-GPR3", "Processing " + reports.Count().ToString() + " records");
                }
                var anyItemsWithErrors = false;
                foreach (var abstractResult in reports)
                {
                    try
                    {
                        // A record that is not a Provisioning instance throws here and is counted
                        // as a failed record.
                        var provisioningResult = (Data.Reports.Provisioning.Provisioning)abstractResult;

                        var sysInfo = provisioningResult.SystemInfo;
                        var provisioningItem = provisioningResult.ProvisioningInfo;

                        var rptItem = new ProvisioningReportItem();

                        rptItem.NetworkAddress = sysInfo.HostName + "." + sysInfo.DomainName;
                        rptItem.ServiceTag = sysInfo.ServiceTag;
                        rptItem.AssetTag = sysInfo.AssetTag;
                        rptItem.HostName = sysInfo.HostName;
                        rptItem.DomainName = sysInfo.DomainName;
                        rptItem.FirmwareVersion = sysInfo.FirmwareVersion;
                        rptItem.BiosVersion = sysInfo.BiosVersion;
                        rptItem.MachineModel = sysInfo.MachineModel;
                        rptItem.MachineType = (MachineType)Enum.ToObject(typeof(MachineType), sysInfo.MachineType);
                        rptItem.OsVersion = sysInfo.OsVersion;

                        // Provisioning fields come from ProvisioningInfo, while identity fields
                        // above come from SystemInfo. A null ProvisioningInfo throws here and
                        // skips the whole record.
                        rptItem.LastUpdated = provisioningItem.LastUpdated;
                        rptItem.Mode = provisioningItem.Mode;
                        rptItem.IpAddress = provisioningItem.IpAddress;
                        rptItem.Fqdn = provisioningItem.Fqdn;
                        // The stored ProvDT field feeds ProvisionedDateTime unchanged.
                        rptItem.ProvisionedDateTime = provisioningItem.ProvDT;
                        rptItem.Dns = provisioningItem.Dns;
                        rptItem.HostInitiated = provisioningItem.HostInitiated;
                        rptItem.HashData = provisioningItem.HashData;
                        // The stored numeric hash algorithm is converted to HashAlgorithmType
                        // without a defined-value check, so unknown numbers pass through as raw
                        // enum values.
                        rptItem.HashAlgorithm = (HashAlgorithmType)Enum.ToObject(typeof(HashAlgorithmType), provisioningItem.hashAlgorithm);
                        rptItem.IsDefault = provisioningItem.IsDefault;
                        rptItem.CaSerialNumber = provisioningItem.CaSerialNumber;
                        rptItem.TimeValidityPass = provisioningItem.TimeValidityPass;


                        // As in the other reports, the item is appended only after all of its
                        // fields are set.
                        retVal.Add(rptItem);
                    }
                    catch (Exception e3)
                    {
                        Log.Write(LogLevelEnum.Error, e3, "CRPTS-GPR4");
                        anyItemsWithErrors = true;
                    }
                }

                Log.Write(LogLevelEnum.Info, "CRPTS-GPR5", "Added " + retVal.Count().ToString() + " report items");
                // Same status rules as the other reports: any item plus any failure gives
                // SucceededWithErrors, and zero items gives Error.
                if (retVal.Count() > 0)
                {
                    if (anyItemsWithErrors)
                    {
                        Log.Write(LogLevelEnum.Error, "CRPTS-GPR6", "Warning: Report item added for at least one client; but also an error ocurred getting data for one of more clients");
                        status = ReportRetrievalStatusType.SucceededWithErrors;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GPR7", "Error: Failed to add any report items");
                    status = ReportRetrievalStatusType.Error;
                }
            }
            catch (Exception e)
            {
                // An outer failure sets Error but keeps whatever items were already added.
                Log.Write(LogLevelEnum.Error, e, "CRPTS-GPR8");
                status = ReportRetrievalStatusType.Error;
            }
            return retVal;
        }

        /// <summary>
        /// Produces one item per battery rather than one per record, so a client with two batteries
        /// yields two rows. A record with no batteries adds nothing and is not flagged as an error.
        /// If every record has zero batteries, the result is empty with status Error even though
        /// nothing threw.
        /// </summary>
        public static ICollection<BatteryHealthReportItem> GetBatteryHealthReport(ICollection<Client> clients, out ReportRetrievalStatusType status)
        {
            var retVal = new List<BatteryHealthReportItem>();
            Log.Write(LogLevelEnum.Info, "CRPTS-GBH1", "Getting Battery Health report");
            status = ReportRetrievalStatusType.Success;
            try
            {
                var storage = StorageFacade.GetStorage();

                var networkAddresses = NetworkAddressFromClients(clients);
                var reports = storage.GetReportContent(Report.ReportType.BatteryHealth, networkAddresses);


                if (reports.Count() == 0)
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GBH2", "No data records found");
                    status = ReportRetrievalStatusType.NoClientDataFound;
                    return retVal;
                }
                else
                {
                    Log.Write(LogLevelEnum.Info, "CRPTS-GBH3", "Processing " + reports.Count().ToString() + " records");
                }
                var anyItemsWithErrors = false;
                foreach (var abstractResult in reports)
                {
                    try
                    {
                        var batteryHealthResult = (Data.Reports.BatteryHealth.BatteryHealth)abstractResult;

                        var sysInfo = batteryHealthResult.SystemInfo;
                        var colBattery = batteryHealthResult.ColBatteryInfo;
                        // The counter is declared inside the record loop, so indexes restart for
                        // each client.
                        var batteryId = 0;
                        foreach (var batteryItem in colBattery)
                        {

                            var rptItem = new BatteryHealthReportItem();

                            // Incrementing before assignment makes indexes start at 1. For
                            // example, a client with two batteries gives BatteryIndex 1 and 2, and
                            // the next client starts again at 1.
                            batteryId++;
                            // The system identity fields are copied onto every battery row so that
                            // each row stands alone.
                            rptItem.NetworkAddress = sysInfo.HostName + "." + sysInfo.DomainName;
                            rptItem.ServiceTag = sysInfo.ServiceTag;
                            rptItem.AssetTag = sysInfo.AssetTag;
                            rptItem.HostName = sysInfo.HostName;
                            rptItem.DomainName = sysInfo.DomainName;
                            rptItem.FirmwareVersion = sysInfo.FirmwareVersion;
                            rptItem.BiosVersion = sysInfo.BiosVersion;
                            rptItem.MachineModel = sysInfo.MachineModel;
                            rptItem.MachineType = (MachineType)Enum.ToObject(typeof(MachineType), sysInfo.MachineType);
                            rptItem.OsVersion = sysInfo.OsVersion;

                            rptItem.LastUpdated = batteryItem.LastUpdated;
                            rptItem.BatteryIndex = batteryId;
                            rptItem.DeviceID = batteryItem.DeviceID;
                            rptItem.ElementName = batteryItem.ElementName;
                            // Like the other enum fields below, chemistry is converted from its
                            // stored number without a defined-value check.
                            rptItem.Chemistry = (Chemistry)Enum.ToObject(typeof(Chemistry), batteryItem.chemistry);
                            rptItem.DesignCapacity = batteryItem.DesignCapacity;
                            rptItem.FullChargeCapacity = batteryItem.FullChargeCapacity;
                            // The six conversions that follow behave alike: an unknown number
                            // becomes an enum holding that number, not an exception.
                            rptItem.OpStatus = (OperationalStatus)Enum.ToObject(typeof(OperationalStatus), batteryItem.OpStatus);
                            rptItem.HealthState = (HealthState)Enum.ToObject(typeof(HealthState), batteryItem.healthState);
                            rptItem.EnabledState = (EnabledState)Enum.ToObject(typeof(EnabledState), batteryItem.enabledState);
                            rptItem.RequestedState = (RequestedState)Enum.ToObject(typeof(RequestedState), batteryItem.requestedState);
                            rptItem.BatteryStatus = (BatteryStatus)Enum.ToObject(typeof(BatteryStatus), batteryItem.batteryStatus);
                            rptItem.ChargingStatus = (ChargingStatus)Enum.ToObject(typeof(ChargingStatus), batteryItem.chargingStatus);
                            rptItem.ChargeRemaining = batteryItem.ChargeRemaining;

                            // Rows are added inside the battery loop. If battery 3 of a record
                            // throws, batteries 1 and 2 of that record are already in the list and
                            // the record is also flagged as failed, giving SucceededWithErrors.
                            retVal.Add(rptItem);
                        }


                    }
                    catch (Exception e3)
                    {
                        // One flag covers the whole record, so a single bad battery marks the
                        // entire run as having errors.
                        Log.Write(LogLevelEnum.Error, e3, "CRPTS-GBH4");
                        anyItemsWithErrors = true;
                    }
                }

                Log.Write(LogLevelEnum.Info, "CRPTS-GBH5", "Added " + retVal.Count().ToString() + " report items");
                // Counts battery rows, not records, when deciding between success, partial success
                // and Error.
                if (retVal.Count() > 0)
                {
                    if (anyItemsWithErrors)
                    {
                        Log.Write(LogLevelEnum.Error, "CRPTS-GBH6", "Warning: Report item added for at least one client; but also an error ocurred getting data for one of more clients");
                        status = ReportRetrievalStatusType.SucceededWithErrors;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GBH7", "Error: Failed to add any report items");
                    status = ReportRetrievalStatusType.Error;
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.Error, e, "CRPTS-GBH8");
                status = ReportRetrievalStatusType.Error;
            }
            return retVal;
        }

        /// <summary>
        /// Builds one item per record and flattens each per-device collection (drives, disks,
        /// memory, network devices, processors) into parallel lists on that item.
        /// </summary>
        public static ICollection<HardwareInventoryReportItem> GetHardwareInventoryReport(ICollection<Client> clients, out ReportRetrievalStatusType status)
        {
            var retVal = new List<HardwareInventoryReportItem>();
            Log.Write(LogLevelEnum.Info, "CRPTS-GHI1", "Getting Hardware Inventory report");
            status = ReportRetrievalStatusType.Success;
            try
            {
                var storage = StorageFacade.GetStorage();

                var networkAddresses = NetworkAddressFromClients(clients);
                var reports = storage.GetReportContent(Report.ReportType.HardwareInventory, networkAddresses);

                if (reports.Count() == 0)
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GHI2", "No data records found");
                    status = ReportRetrievalStatusType.NoClientDataFound;
                    return retVal;
                }


                // With no else branch here, the early return above is the only path that skips
                // this log line, which gives the same behaviour as the other reports.
                Log.Write(LogLevelEnum.Info, "CRPTS-GHI3", "Processing " + reports.Count().ToString() + " records");


                var anyItemsWithErrors = false;
                foreach (var abstractResult in reports)
                {
                    try
                    {
                        var hardwareInventoryResult = (Data.Reports.HardwareInventory.HardwareInventory)abstractResult;

                        var sysInfo = hardwareInventoryResult.SystemInfo;

                        var rptItem = new HardwareInventoryReportItem();

                        rptItem.NetworkAddress = sysInfo.HostName + "." + sysInfo.DomainName;
                        rptItem.ServiceTag = sysInfo.ServiceTag;
                        rptItem.AssetTag = sysInfo.AssetTag;
                        rptItem.HostName = sysInfo.HostName;
                        rptItem.DomainName = sysInfo.DomainName;
                        rptItem.FirmwareVersion = sysInfo.FirmwareVersion;
                        rptItem.BiosVersion = sysInfo.BiosVersion;
                        rptItem.MachineModel = sysInfo.MachineModel;
                        rptItem.MachineType = (MachineType)Enum.ToObject(typeof(MachineType), sysInfo.MachineType);
                        rptItem.OsVersion = sysInfo.OsVersion;

                        // LastUpdated is taken from SystemInfo, since this report maps no separate
                        // hardware section.
                        rptItem.LastUpdated = sysInfo.LastUpdated;


                        // Turn separate CD/DVD items into lists
                        ICollection<string> cdDvdModelList = new List<string>();
                        // An empty drive collection gives an empty list, not null. A null
                        // collection throws NullReferenceException and the whole record is
                        // skipped.
                        foreach (var cdDvdInfo in hardwareInventoryResult.ColCdDvdInfo)
                        {
                            var cdDvdModel = cdDvdInfo.CdDvdModel;
                            cdDvdModelList.Add(cdDvdModel);
                        }
                        rptItem.CdDvdModelList = cdDvdModelList;

                        // Turn separate hard disk items into lists
                        ICollection<string> hddModelList = new List<string>();
                        // The two disk lists are parallel: index i in each describes the same
                        // disk. For example, disks (A, 500) and (B, 1000) give [A, B] and [500,
                        // 1000].
                        ICollection<int> hddSizeList = new List<int>();
                        foreach (var hddInfo in hardwareInventoryResult.ColHddInfo)
                        {
                            var hddModel = hddInfo.HddModel;
                            var hddSize = hddInfo.HddSize;
                            hddModelList.Add(hddModel);
                            hddSizeList.Add(hddSize);
                        }
                        rptItem.HddModelList = hddModelList;
                        rptItem.HddSizeList = hddSizeList;

                        // Turn separate memory slots into lists
                        ICollection<int> memorySizeList = new List<int>();
                        ICollection<int> memorySpeedList = new List<int>();
                        ICollection<MemoryType> memoryTypeList = new List<MemoryType>();
                        // The three memory lists stay index-aligned because each loop pass adds to
                        // all of them together.
                        foreach (var memoryInfo in hardwareInventoryResult.ColMemoryInfo)
                        {
                            var memorySize = memoryInfo.MemorySize;
                            var memorySpeed = memoryInfo.MemorySpeed;
                            // The memory type number is converted without a defined-value check,
                            // so unknown values are kept as raw enum values.
                            var memoryType = (MemoryType)Enum.ToObject(typeof(MemoryType), memoryInfo.memoryType);
                            memorySizeList.Add(memorySize);
                            memorySpeedList.Add(memorySpeed);
                            memoryTypeList.Add(memoryType);
                        }
                        rptItem.MemorySizeList = memorySizeList;
                        rptItem.MemorySpeedList = memorySpeedList;
                        rptItem.MemoryTypeList = memoryTypeList;

                        // These five lists are filled in step below, so position i across all of
                        // them describes one network device.
                        ICollection<string> deviceIDList = new List<string>();
                        ICollection<NetworkLinkTech> linkTechnologyList = new List<NetworkLinkTech>();
                        ICollection<int> maxSpeedList = new List<int>();
                        ICollection<string> macAddressList = new List<string>();
                        ICollection<string> ipAddressList = new List<string>();
                        // Turn separate network items into lists
                        foreach (var networkInfo in hardwareInventoryResult.ColNetworkDeviceInfo)
                        {
                            var deviceID = networkInfo.DeviceID;
                            // A failed conversion or a null device entry here throws and drops the
                            // entire record, including the lists already built.
                            var linkTechnology = (NetworkLinkTech)Enum.ToObject(typeof(NetworkLinkTech), networkInfo.LinkTechnology);
                            var maxSpeed = networkInfo.MaxSpeed;
                            var macAddress = networkInfo.MacAddress;
                            var ipAddress = networkInfo.IpAddress;
                            deviceIDList.Add(deviceID);
                            linkTechnologyList.Add(linkTechnology);
                            maxSpeedList.Add(maxSpeed);
                            macAddressList.Add(macAddress);
                            ipAddressList.Add(ipAddress);
                        }
                        rptItem.DeviceIDList = deviceIDList;
                        rptItem.LinkTechnologyList = linkTechnologyList;
                        rptItem.MaxSpeedList = maxSpeedList;
                        rptItem.MacAddressList = macAddressList;
                        rptItem.IpAddressList = ipAddressList;
                        
                        // The processor type and speed lists are index-aligned in the same way as
                        // the disk and memory lists.
                        ICollection<CpuType> processorTypeList = new List<CpuType>();
                        ICollection<int> processorSpeedList = new List<int>();
                        // Turn separate processor items into lists
                        foreach (var procInfo in hardwareInventoryResult.ColProcessorInfo)
                        {
                            var processorType = (CpuType)Enum.ToObject(typeof(CpuType), procInfo.ProcessorType);
                            var processorSpeed = procInfo.ProcessorSpeed;
                            processorTypeList.Add(processorType);
                            processorSpeedList.Add(processorSpeed);
                        }
                        rptItem.ProcessorTypeList = processorTypeList;
                        rptItem.ProcessorSpeedList = processorSpeedList;

                        // The item is added only after all five device groups are built, so a
                        // record never appears with only some of its lists.
                        retVal.Add(rptItem);
                    }
                    catch (Exception e3)
                    {
                        Log.Write(LogLevelEnum.Error, e3, "CRPTS-GHI4");
                        anyItemsWithErrors = true;
                    }
                }

                Log.Write(LogLevelEnum.Info, "CRPTS-GHI5", "Added " + retVal.Count().ToString() + " report items");
                // Same status rules as the other reports, counted per record because each record
                // yields one item.
                if (retVal.Count() > 0)
                {
                    if (anyItemsWithErrors)
                    {
                        Log.Write(LogLevelEnum.Error, "CRPTS-GHI6", "Warning: Report item added for at least one client; but also an error ocurred getting data for one of more clients");
                        status = ReportRetrievalStatusType.SucceededWithErrors;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "CRPTS-GHI7", "Error: Failed to add any report items");
                    status = ReportRetrievalStatusType.Error;
                }
            }
            catch (Exception e)
            {
                // As elsewhere, Error from the outer catch can come with a partly filled list.
                Log.Write(LogLevelEnum.Error, e, "CRPTS-GHI8");
                status = ReportRetrievalStatusType.Error;
            }
            return retVal;
        }

        /// <summary>
        /// Projects clients to their NetworkAddress values, keeping their order and any duplicates.
        /// A null clients argument throws ArgumentNullException from Select, and a null element
        /// throws NullReferenceException when ToList runs the lambda. Both land in each caller's
        /// outer catch.
        /// </summary>
        private static List<string> NetworkAddressFromClients(ICollection<Client> clients)
        {
            Log.Write(LogLevelEnum.Info, "CRPTS-NFC1", "returning clients list ");
            // ToList forces the projection here, so any failure surfaces before storage is
            // queried.
            return clients.Select(c => c.NetworkAddress).ToList();
        }
    }
}
