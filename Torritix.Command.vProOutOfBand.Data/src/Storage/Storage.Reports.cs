using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Management;
using System.Security;
using System.Text;
using Torritix.Command.vProOutOfBand.Data.Reports;
using Torritix.Command.vProOutOfBand.Data.Reports.BatteryHealth;
using Torritix.Command.vProOutOfBand.Data.Reports.HardwareInventory;
using Torritix.Command.vProOutOfBand.Data.Reports.IntelManageability;
using Torritix.Command.vProOutOfBand.Data.Reports.Provisioning;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.Defs.Battery;
using Torritix.CommonFramework.Logging;
using ServiceContracts.Security;

namespace Torritix.Command.vProOutOfBand.Data.Storage
{
    /// <summary>
    /// Systems: their information (Torritix_OOBSystems), the report content gathered from them (a
    /// table per kind of record, keyed by fk_system_id), the ConfigMgr/SBS systems list, and the
    /// USB provisioning export.
    /// </summary>
    public partial class Storage
    {
        #region SQL

        private const string SQL_SELECT_SYSTEM = "SELECT * FROM Torritix_OOBSystems WHERE network_address = @NetworkAddress";
        private const string SQL_SELECT_SYSTEM_BY_ID = "SELECT * FROM Torritix_OOBSystems WHERE pk_id = @SystemId";
        private const string SQL_SELECT_SYSTEM_ID = "SELECT pk_id FROM Torritix_OOBSystems WHERE network_address = @NetworkAddress";
        /// <summary>
        /// New rows carry only the address and MachineType.Unknown; the other columns stay empty
        /// until SQL_UPDATE_SYSTEM runs.
        /// </summary>
        private const string SQL_INSERT_SYSTEM = "INSERT INTO Torritix_OOBSystems (network_address, machine_type) VALUES (@NetworkAddress, @MachineType)";
        /// <summary>
        /// Matches by network address, the key SystemId uses, so it updates the row SystemId just
        /// found or added.
        /// </summary>
        private const string SQL_UPDATE_SYSTEM = "UPDATE Torritix_OOBSystems SET last_updated = @LastUpdated, service_tag = @ServiceTag, asset_tag = @AssetTag, host_name = @HostName, domain_name = @DomainName, " +
            "firmware_version = @FirmwareVersion, bios_version = @BiosVersion, machine_model = @MachineModel, machine_type = @MachineType, os_version = @OsVersion WHERE network_address = @NetworkAddress";
        /// <summary>
        /// Table names cannot be bound as parameters, so {0} is filled by string.Format, and only
        /// with the TABLE_ constants.
        /// </summary>
        private const string SQL_SELECT_REPORT_SYSTEMS = "SELECT DISTINCT fk_system_id FROM {0}";
        /// <summary>
        /// Ordered by pk_id so rows come back in insertion order; for the one-row report types the
        /// last row read is the one kept.
        /// </summary>
        private const string SQL_SELECT_REPORT_ROWS = "SELECT * FROM {0} WHERE fk_system_id = @SystemId ORDER BY pk_id";
        /// <summary>
        /// SetReportContent runs this for every table of a type before inserting.
        /// </summary>
        private const string SQL_DELETE_REPORT_ROWS = "DELETE FROM {0} WHERE fk_system_id = @SystemId";

        private const string TABLE_MANAGEABILITY = "Torritix_OOBIntelManageabilityReports";
        private const string TABLE_PROVISIONING = "Torritix_OOBProvisioningReports";
        private const string TABLE_BATTERY = "Torritix_OOBBatteryReports";
        private const string TABLE_CD_DVD = "Torritix_OOBHwCdDvdReports";
        private const string TABLE_HDD = "Torritix_OOBHwHddReports";
        private const string TABLE_MEMORY = "Torritix_OOBHwMemoryReports";
        private const string TABLE_NETWORK = "Torritix_OOBHwNetworkReports";
        private const string TABLE_PROCESSOR = "Torritix_OOBHwProcessorReports";

        private const string SQL_INSERT_MANAGEABILITY = "INSERT INTO Torritix_OOBIntelManageabilityReports (fk_system_id, last_updated, management_type, user_consent, user_consent_timeout, kvm_enabled, sol_enabled, ider_enabled, power_package) " +
            "VALUES (@SystemId, @LastUpdated, @ManagementType, @UserConsent, @UserConsentTimeout, @KvmEnabled, @SolEnabled, @IderEnabled, @PowerPackage)";
        private const string SQL_INSERT_PROVISIONING = "INSERT INTO Torritix_OOBProvisioningReports (fk_system_id, last_updated, mode, ip_address, fqdn, prov_date, dns, host_initiated, hash_data, hash_algorithm, is_default, ca_serial_number, time_validity_pass) " +
            "VALUES (@SystemId, @LastUpdated, @Mode, @IpAddress, @Fqdn, @ProvDate, @Dns, @HostInitiated, @HashData, @HashAlgorithm, @IsDefault, @CaSerialNumber, @TimeValidityPass)";
        private const string SQL_INSERT_BATTERY = "INSERT INTO Torritix_OOBBatteryReports (fk_system_id, last_updated, device_id, element_name, chemistry, design_capacity, full_charge_capacity, operational_status, health_state, enabled_state, requested_state, battery_status, charging_status, charge_remaining) " +
            "VALUES (@SystemId, @LastUpdated, @DeviceId, @ElementName, @Chemistry, @DesignCapacity, @FullChargeCapacity, @OperationalStatus, @HealthState, @EnabledState, @RequestedState, @BatteryStatus, @ChargingStatus, @ChargeRemaining)";
        private const string SQL_INSERT_CD_DVD = "INSERT INTO Torritix_OOBHwCdDvdReports (fk_system_id, last_updated, cd_dvd_model) VALUES (@SystemId, @LastUpdated, @Model)";
        private const string SQL_INSERT_HDD = "INSERT INTO Torritix_OOBHwHddReports (fk_system_id, last_updated, hdd_model, hdd_size) VALUES (@SystemId, @LastUpdated, @Model, @Size)";
        private const string SQL_INSERT_MEMORY = "INSERT INTO Torritix_OOBHwMemoryReports (fk_system_id, last_updated, memory_size, memory_speed, memory_type) VALUES (@SystemId, @LastUpdated, @Size, @Speed, @Type)";
        private const string SQL_INSERT_NETWORK = "INSERT INTO Torritix_OOBHwNetworkReports (fk_system_id, last_updated, device_id, link_technology, max_speed, mac_address, ip_address) VALUES (@SystemId, @LastUpdated, @DeviceId, @LinkTechnology, @MaxSpeed, @MacAddress, @IpAddress)";
        private const string SQL_INSERT_PROCESSOR = "INSERT INTO Torritix_OOBHwProcessorReports (fk_system_id, last_updated, processor_type, processor_speed) VALUES (@SystemId, @LastUpdated, @Type, @Speed)";

        /// <summary>
        /// Ordered by host name so GetSccmSystems returns the list sorted.
        /// </summary>
        private const string SQL_SELECT_SCCM_SYSTEMS = "SELECT host_name, domain_name, model, service_tag, os_name FROM v_TORRITIX_AMT_GS_COMPUTER_SYSTEM ORDER BY host_name";
        /// <summary>
        /// Host name and domain together identify a listed system.
        /// </summary>
        private const string SQL_UPDATE_SCCM_SYSTEM = "UPDATE v_TORRITIX_AMT_GS_COMPUTER_SYSTEM SET model = @Model, service_tag = @ServiceTag, os_name = @OsName WHERE host_name = @HostName AND domain_name = @DomainName";
        private const string SQL_INSERT_SCCM_SYSTEM = "INSERT INTO v_TORRITIX_AMT_GS_COMPUTER_SYSTEM (host_name, domain_name, model, service_tag, os_name) VALUES (@HostName, @DomainName, @Model, @ServiceTag, @OsName)";
        private const string SQL_DELETE_SCCM_SYSTEM = "DELETE FROM v_TORRITIX_AMT_GS_COMPUTER_SYSTEM WHERE host_name = @HostName AND domain_name = @DomainName";

        /// <summary>
        /// The drive letter goes inside quotes in the WQL text.
        /// </summary>
        private const string SQL_SELECT_VOLUME = "SELECT * FROM Win32_Volume WHERE DriveLetter = '{0}'";
        /// <summary>
        /// Written at the root of the chosen drive.
        /// </summary>
        private const string USB_PROVISIONING_FILE = "setup.bin";

        /// <summary>
        /// The tables holding the content of each report type.
        /// </summary>
        private static readonly Dictionary<Report.ReportType, string[]> REPORT_TABLES = new Dictionary<Report.ReportType, string[]>
        {
            { Report.ReportType.IntelManageability, new[] { TABLE_MANAGEABILITY } },
            { Report.ReportType.Provisioning, new[] { TABLE_PROVISIONING } },
            { Report.ReportType.BatteryHealth, new[] { TABLE_BATTERY } },
            { Report.ReportType.HardwareInventory, new[] { TABLE_CD_DVD, TABLE_HDD, TABLE_MEMORY, TABLE_NETWORK, TABLE_PROCESSOR } }
        };

        #endregion

        #region System information

        /// <summary>
        /// The stored information of the system, or null when the system is not known.
        /// </summary>
        public SystemInfo GetSystemInfo(string networkAddress)
        {
            SystemInfo systemInfo = null;
            using (DbConnection connection = OpenConnection())
            {
                // The callback assigns per row read; with no matching row systemInfo stays null.
                ReadRows(connection, SQL_SELECT_SYSTEM, r => systemInfo = ReadSystemInfo(r), "@NetworkAddress", networkAddress);
            }
            return systemInfo;
        }

        /// <summary>
        /// Stores the information of the system, adding the system when it is new.
        /// </summary>
        public bool SetSystemInfo(SystemInfo systemInfo)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-SSI01", "SystemInfo: {0}", systemInfo);
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    // No transaction: inserting a new system and updating it run as separate
                    // statements.
                    WriteSystemInfo(connection, null, systemInfo);
                }
                // Failures are logged and reported as false rather than thrown.
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-SSI02", "Unable to save the system information of {0}: {1}", systemInfo.NetworkAddress, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds the clients not known yet, so each has a system information record.
        /// </summary>
        private void AddSystems(IEnumerable<Client> clients)
        {
            using (DbConnection connection = OpenConnection())
            {
                // A null client list adds nothing.
                foreach (Client client in clients ?? Enumerable.Empty<Client>())
                {
                    // Called only for its side effect of inserting unknown addresses; the returned
                    // ID is not needed.
                    SystemId(connection, null, client.NetworkAddress);
                }
            }
        }

        /// <summary>
        /// The ID of the system, added when it is not known.
        /// </summary>
        private static int SystemId(DbConnection connection, DbTransaction transaction, string networkAddress)
        {
            // ExecuteScalar yields null here when no system has this address.
            object id = ExecuteScalar(connection, transaction, SQL_SELECT_SYSTEM_ID, "@NetworkAddress", networkAddress);
            if (id != null)
            {
                // Convert.ToInt32 accepts whichever integer type the provider returns for pk_id.
                return Convert.ToInt32(id);
            }
            ExecuteNonQuery(connection, transaction, SQL_INSERT_SYSTEM, "@NetworkAddress", networkAddress, "@MachineType", (int)MachineType.Unknown);
            // Read right after the insert on the same connection and transaction, so it gives the
            // ID this insert generated.
            return LastIdentity(connection, transaction);
        }

        /// <summary>
        /// Ensures the system row exists, overwrites all its information columns, and returns its
        /// ID for keying report rows.
        /// </summary>
        private static int WriteSystemInfo(DbConnection connection, DbTransaction transaction, SystemInfo systemInfo)
        {
            int systemId = SystemId(connection, transaction, systemInfo.NetworkAddress);
            // DateTime.MinValue marks an unset time and is stored as NULL; ReadSystemInfo maps
            // NULL back to MinValue.
            ExecuteNonQuery(connection, transaction, SQL_UPDATE_SYSTEM,
                "@LastUpdated", systemInfo.LastUpdated == DateTime.MinValue ? (object)null : systemInfo.LastUpdated,
                "@ServiceTag", systemInfo.ServiceTag,
                "@AssetTag", systemInfo.AssetTag,
                "@HostName", systemInfo.HostName,
                "@DomainName", systemInfo.DomainName,
                "@FirmwareVersion", systemInfo.FirmwareVersion,
                "@BiosVersion", systemInfo.BiosVersion,
                "@MachineModel", systemInfo.MachineModel,
                "@MachineType", (int)systemInfo.MachineType,
                "@OsVersion", systemInfo.OsVersion,
                "@NetworkAddress", systemInfo.NetworkAddress);
            return systemId;
        }

        /// <summary>
        /// machine_type is cast without a range check, so an unknown stored number becomes an
        /// undefined MachineType value.
        /// </summary>
        private static SystemInfo ReadSystemInfo(DbDataReader reader)
        {
            return new SystemInfo(new Client(ReadString(reader, "network_address")))
            {
                LastUpdated = ReadDate(reader, "last_updated") ?? DateTime.MinValue,
                ServiceTag = ReadString(reader, "service_tag"),
                AssetTag = ReadString(reader, "asset_tag"),
                HostName = ReadString(reader, "host_name"),
                DomainName = ReadString(reader, "domain_name"),
                FirmwareVersion = ReadString(reader, "firmware_version"),
                BiosVersion = ReadString(reader, "bios_version"),
                MachineModel = ReadString(reader, "machine_model"),
                MachineType = (MachineType)ReadInt(reader, "machine_type"),
                OsVersion = ReadString(reader, "os_version")
            };
        }

        #endregion

        #region Report content

        /// <summary>
        /// The stored content of the report type for the given systems (all systems with content
        /// when none are given), one report per system that has content.
        /// </summary>
        public ICollection<Report> GetReportContent(Report.ReportType reportType, ICollection<string> networkAddresss)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-GRC01", "Report: {0}, systems: {1}", reportType, networkAddresss == null ? 0 : networkAddresss.Count);
            List<Report> reports = new List<Report>();
            // Throws KeyNotFoundException, outside any catch, for a report type not listed in
            // REPORT_TABLES.
            string[] tables = REPORT_TABLES[reportType];

            using (DbConnection connection = OpenConnection())
            {
                // A set, so a system with rows in several hardware tables is read only once.
                HashSet<int> systemIds = new HashSet<int>();
                foreach (string table in tables)
                {
                    // Collects every system with rows in any table of this type, before any
                    // filtering by address.
                    ReadRows(connection, string.Format(SQL_SELECT_REPORT_SYSTEMS, table), r => systemIds.Add(ReadInt(r, "fk_system_id")));
                }

                List<SystemInfo> systems = new List<SystemInfo>();
                foreach (int systemId in systemIds)
                {
                    SystemInfo systemInfo = null;
                    // Each system costs one lookup plus one query per table: hardware inventory
                    // over 10 systems takes 5 + 10 + 50 = 65 queries.
                    ReadRows(connection, SQL_SELECT_SYSTEM_BY_ID, r => systemInfo = ReadSystemInfo(r), "@SystemId", systemId);
                    // A null or empty filter means all systems, and addresses compare ignoring
                    // case. A system ID with no system row is skipped.
                    if (systemInfo != null && (networkAddresss == null || networkAddresss.Count == 0 ||
                        networkAddresss.Contains(systemInfo.NetworkAddress, StringComparer.OrdinalIgnoreCase)))
                    {
                        reports.Add(ReadReport(connection, reportType, systemId, systemInfo));
                    }
                }
            }

            // Sorted by address ignoring case, since the set gives system IDs in no set order.
            return reports.OrderBy(r => r.NetworkAddress, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Replaces the stored content of the report's type for its system, and stores the system
        /// information it carries.
        /// </summary>
        public bool SetReportContent(Report report)
        {
            WriteLog(LogLevelEnum.Debug, "STORE-SRC01", "Report: {0}", report);
            try
            {
                using (DbConnection connection = OpenConnection())
                using (DbTransaction transaction = connection.BeginTransaction())
                {
                    // All deletes and inserts share one transaction. Disposing it without Commit,
                    // as happens on any exception, rolls them back, so the old content stays.
                    SystemInfo systemInfo = ReportSystemInfo(report);
                    // Without system information only the system row is ensured. With it, the
                    // row's information columns are overwritten first, and the ID is what keys the
                    // report rows.
                    int systemId = systemInfo == null ? SystemId(connection, transaction, report.NetworkAddress) : WriteSystemInfo(connection, transaction, systemInfo);
                    // Every table of the type is cleared, so rows missing from the new report (a
                    // removed disk, say) do not survive. The tables come from reportType, while
                    // WriteReport picks rows by the runtime type, so the two must agree.
                    foreach (string table in REPORT_TABLES[report.reportType])
                    {
                        ExecuteNonQuery(connection, transaction, string.Format(SQL_DELETE_REPORT_ROWS, table), "@SystemId", systemId);
                    }
                    // A report with no content leaves the system with no rows of this type, so
                    // GetReportContent then omits that system.
                    WriteReport(connection, transaction, systemId, report);
                    transaction.Commit();
                }
                // Failures are logged and reported as false rather than thrown.
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-SRC02", "Unable to save the {0} report of {1}: {2}", report.reportType, report.NetworkAddress, ex.Message);
                return false;
            }
        }

        private static SystemInfo ReportSystemInfo(Report report)
        {
            // Other Report types yield null, and SetReportContent then only ensures the system
            // row.
            if (report is IntelManageability) return ((IntelManageability)report).SystemInfo;
            if (report is Provisioning) return ((Provisioning)report).SystemInfo;
            if (report is BatteryHealth) return ((BatteryHealth)report).SystemInfo;
            if (report is HardwareInventory) return ((HardwareInventory)report).SystemInfo;
            return null;
        }

        /// <summary>
        /// Single-record types write nothing when their info is null; null collections count as
        /// empty.
        /// </summary>
        private static void WriteReport(DbConnection connection, DbTransaction transaction, int systemId, Report report)
        {
            if (report is IntelManageability)
            {
                IntelManageabilityInfo info = ((IntelManageability)report).IntelManageabilityInfo;
                if (info != null)
                {
                    // One row per report, matching the single record ReadReport keeps.
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_MANAGEABILITY, "@SystemId", systemId, "@LastUpdated", info.LastUpdated,
                        "@ManagementType", (int)info.ManagementType, "@UserConsent", (int)info.UserConsent, "@UserConsentTimeout", info.UserConsentTimeout,
                        "@KvmEnabled", Flag(info.KVMEnabled), "@SolEnabled", Flag(info.SolEnabled), "@IderEnabled", Flag(info.IderEnabled), "@PowerPackage", info.PowerPackage);
                }
            }
            else if (report is Provisioning)
            {
                ProvisioningInfo info = ((Provisioning)report).ProvisioningInfo;
                if (info != null)
                {
                    // An unset ProvDT (MinValue) is stored as NULL and read back as MinValue.
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_PROVISIONING, "@SystemId", systemId, "@LastUpdated", info.LastUpdated,
                        "@Mode", (int)info.Mode, "@IpAddress", info.IpAddress, "@Fqdn", info.Fqdn, "@ProvDate", info.ProvDT == DateTime.MinValue ? (object)null : info.ProvDT,
                        "@Dns", Flag(info.Dns), "@HostInitiated", Flag(info.HostInitiated), "@HashData", info.HashData, "@HashAlgorithm", (int)info.hashAlgorithm,
                        "@IsDefault", Flag(info.IsDefault), "@CaSerialNumber", info.CaSerialNumber, "@TimeValidityPass", Flag(info.TimeValidityPass));
                }
            }
            else if (report is BatteryHealth)
            {
                foreach (BatteryInfo info in ((BatteryHealth)report).ColBatteryInfo ?? Enumerable.Empty<BatteryInfo>())
                {
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_BATTERY, "@SystemId", systemId, "@LastUpdated", info.LastUpdated,
                        "@DeviceId", info.DeviceID, "@ElementName", info.ElementName, "@Chemistry", (int)info.chemistry, "@DesignCapacity", info.DesignCapacity,
                        "@FullChargeCapacity", info.FullChargeCapacity, "@OperationalStatus", (int)info.OpStatus, "@HealthState", (int)info.healthState,
                        "@EnabledState", (int)info.enabledState, "@RequestedState", (int)info.requestedState, "@BatteryStatus", (int)info.batteryStatus,
                        "@ChargingStatus", (int)info.chargingStatus, "@ChargeRemaining", info.ChargeRemaining);
                }
            }
            else if (report is HardwareInventory)
            {
                // Each kind of device goes to its own table, all under the same system ID.
                HardwareInventory inventory = (HardwareInventory)report;
                foreach (CdDvdInfo info in inventory.ColCdDvdInfo ?? Enumerable.Empty<CdDvdInfo>())
                {
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_CD_DVD, "@SystemId", systemId, "@LastUpdated", info.LastUpdated, "@Model", info.CdDvdModel);
                }
                foreach (HddInfo info in inventory.ColHddInfo ?? Enumerable.Empty<HddInfo>())
                {
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_HDD, "@SystemId", systemId, "@LastUpdated", info.LastUpdated, "@Model", info.HddModel, "@Size", info.HddSize);
                }
                foreach (MemoryInfo info in inventory.ColMemoryInfo ?? Enumerable.Empty<MemoryInfo>())
                {
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_MEMORY, "@SystemId", systemId, "@LastUpdated", info.LastUpdated,
                        "@Size", info.MemorySize, "@Speed", info.MemorySpeed, "@Type", (int)info.memoryType);
                }
                foreach (NetworkDeviceInfo info in inventory.ColNetworkDeviceInfo ?? Enumerable.Empty<NetworkDeviceInfo>())
                {
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_NETWORK, "@SystemId", systemId, "@LastUpdated", info.LastUpdated, "@DeviceId", info.DeviceID,
                        "@LinkTechnology", info.LinkTechnology, "@MaxSpeed", info.MaxSpeed, "@MacAddress", info.MacAddress, "@IpAddress", info.IpAddress);
                }
                foreach (ProcessorInfo info in inventory.ColProcessorInfo ?? Enumerable.Empty<ProcessorInfo>())
                {
                    ExecuteNonQuery(connection, transaction, SQL_INSERT_PROCESSOR, "@SystemId", systemId, "@LastUpdated", info.LastUpdated,
                        "@Type", info.ProcessorType, "@Speed", info.ProcessorSpeed);
                }
            }
        }

        /// <summary>
        /// A table with no rows leaves the single-record info null and the lists empty.
        /// </summary>
        private static Report ReadReport(DbConnection connection, Report.ReportType reportType, int systemId, SystemInfo systemInfo)
        {
            switch (reportType)
            {
                case Report.ReportType.IntelManageability:
                    IntelManageability manageability = new IntelManageability(systemInfo.NetworkAddress) { SystemInfo = systemInfo };
                    // Assigns once per row, so with several rows the last by pk_id is kept.
                    ReadReportRows(connection, TABLE_MANAGEABILITY, systemId, r => manageability.IntelManageabilityInfo = new IntelManageabilityInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        ManagementType = (ManagementType)ReadInt(r, "management_type"),
                        UserConsent = (UserConsent)ReadInt(r, "user_consent"),
                        UserConsentTimeout = ReadInt(r, "user_consent_timeout"),
                        KVMEnabled = ReadBool(r, "kvm_enabled"),
                        SolEnabled = ReadBool(r, "sol_enabled"),
                        IderEnabled = ReadBool(r, "ider_enabled"),
                        PowerPackage = ReadString(r, "power_package")
                    });
                    return manageability;

                case Report.ReportType.Provisioning:
                    Provisioning provisioning = new Provisioning(systemInfo.NetworkAddress) { SystemInfo = systemInfo };
                    ReadReportRows(connection, TABLE_PROVISIONING, systemId, r => provisioning.ProvisioningInfo = new ProvisioningInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        Mode = (ProvisioningMode)ReadInt(r, "mode"),
                        IpAddress = ReadString(r, "ip_address"),
                        Fqdn = ReadString(r, "fqdn"),
                        ProvDT = ReadDate(r, "prov_date") ?? DateTime.MinValue,
                        Dns = ReadBool(r, "dns"),
                        HostInitiated = ReadBool(r, "host_initiated"),
                        HashData = ReadString(r, "hash_data"),
                        hashAlgorithm = (HashAlgorithmType)ReadInt(r, "hash_algorithm"),
                        IsDefault = ReadBool(r, "is_default"),
                        CaSerialNumber = ReadString(r, "ca_serial_number"),
                        TimeValidityPass = ReadBool(r, "time_validity_pass")
                    });
                    return provisioning;

                case Report.ReportType.BatteryHealth:
                    // The list is created before reading so a system with no rows gets an empty
                    // list, not null.
                    BatteryHealth batteryHealth = new BatteryHealth(systemInfo.NetworkAddress) { SystemInfo = systemInfo, ColBatteryInfo = new List<BatteryInfo>() };
                    ReadReportRows(connection, TABLE_BATTERY, systemId, r => batteryHealth.ColBatteryInfo.Add(new BatteryInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        DeviceID = ReadString(r, "device_id"),
                        ElementName = ReadString(r, "element_name"),
                        chemistry = (Chemistry)ReadInt(r, "chemistry"),
                        DesignCapacity = ReadInt(r, "design_capacity"),
                        FullChargeCapacity = ReadInt(r, "full_charge_capacity"),
                        OpStatus = (OperationalStatus)ReadInt(r, "operational_status"),
                        healthState = (HealthState)ReadInt(r, "health_state"),
                        enabledState = (EnabledState)ReadInt(r, "enabled_state"),
                        requestedState = (RequestedState)ReadInt(r, "requested_state"),
                        batteryStatus = (BatteryStatus)ReadInt(r, "battery_status"),
                        chargingStatus = (ChargingStatus)ReadInt(r, "charging_status"),
                        ChargeRemaining = ReadInt(r, "charge_remaining")
                    }));
                    return batteryHealth;

                // Any type other than the three above is read as a hardware inventory.
                default:
                    HardwareInventory inventory = new HardwareInventory(systemInfo.NetworkAddress)
                    {
                        SystemInfo = systemInfo,
                        ColCdDvdInfo = new List<CdDvdInfo>(),
                        ColHddInfo = new List<HddInfo>(),
                        ColMemoryInfo = new List<MemoryInfo>(),
                        ColNetworkDeviceInfo = new List<NetworkDeviceInfo>(),
                        ColProcessorInfo = new List<ProcessorInfo>()
                    };
                    ReadReportRows(connection, TABLE_CD_DVD, systemId, r => inventory.ColCdDvdInfo.Add(new CdDvdInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        CdDvdModel = ReadString(r, "cd_dvd_model")
                    }));
                    ReadReportRows(connection, TABLE_HDD, systemId, r => inventory.ColHddInfo.Add(new HddInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        HddModel = ReadString(r, "hdd_model"),
                        HddSize = ReadInt(r, "hdd_size")
                    }));
                    ReadReportRows(connection, TABLE_MEMORY, systemId, r => inventory.ColMemoryInfo.Add(new MemoryInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        MemorySize = ReadInt(r, "memory_size"),
                        MemorySpeed = ReadInt(r, "memory_speed"),
                        memoryType = (MemoryType)ReadInt(r, "memory_type")
                    }));
                    ReadReportRows(connection, TABLE_NETWORK, systemId, r => inventory.ColNetworkDeviceInfo.Add(new NetworkDeviceInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        DeviceID = ReadString(r, "device_id"),
                        LinkTechnology = ReadInt(r, "link_technology"),
                        MaxSpeed = ReadInt(r, "max_speed"),
                        MacAddress = ReadString(r, "mac_address"),
                        IpAddress = ReadString(r, "ip_address")
                    }));
                    ReadReportRows(connection, TABLE_PROCESSOR, systemId, r => inventory.ColProcessorInfo.Add(new ProcessorInfo
                    {
                        LastUpdated = ReadDate(r, "last_updated") ?? DateTime.MinValue,
                        ProcessorType = ReadInt(r, "processor_type"),
                        ProcessorSpeed = ReadInt(r, "processor_speed")
                    }));
                    return inventory;
            }
        }

        private static void ReadReportRows(DbConnection connection, string table, int systemId, Action<DbDataReader> read)
        {
            ReadRows(connection, string.Format(SQL_SELECT_REPORT_ROWS, table), read, "@SystemId", systemId);
        }

        #endregion

        #region ConfigMgr and SBS systems

        /// <summary>
        /// The systems known from ConfigMgr or added from a discovery.
        /// </summary>
        public IEnumerable<SccmSystem> GetSccmSystems()
        {
            List<SccmSystem> systems = new List<SccmSystem>();
            using (DbConnection connection = OpenConnection())
            {
                ReadRows(connection, SQL_SELECT_SCCM_SYSTEMS, r => systems.Add(new SccmSystem(ReadString(r, "host_name"), ReadString(r, "domain_name"),
                    ReadString(r, "model"), ReadString(r, "service_tag"), ReadString(r, "os_name"))));
            }
            return systems;
        }

        /// <summary>
        /// Adds the discovered systems to the systems list (updating those listed already) and
        /// returns the list.
        /// </summary>
        public IEnumerable<SccmSystem> SetSbsSystems(List<DiscoveredSystem> DiscoveredClients)
        {
            // Errors are logged, not thrown. Systems written before a failure stay, as there is no
            // transaction, and the list is returned either way. A null list also fails here and is
            // only logged.
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    foreach (DiscoveredSystem system in DiscoveredClients)
                    {
                        // A missing domain is stored as an empty string so the later update and
                        // delete, which compare with =, can match it; a NULL would never match.
                        object[] values = { "@HostName", system.HostName, "@DomainName", system.Domain ?? string.Empty, "@Model", system.Model,
                            "@ServiceTag", system.ServiceTag, "@OsName", system.OperatingSystem };
                        // Update first and insert only when no row changed, so a listed system is
                        // not added twice. The same values array serves both statements.
                        if (ExecuteNonQuery(connection, null, SQL_UPDATE_SCCM_SYSTEM, values) == 0)
                        {
                            ExecuteNonQuery(connection, null, SQL_INSERT_SCCM_SYSTEM, values);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-SSS01", "Unable to add the discovered systems: {0}", ex.Message);
            }
            return GetSccmSystems();
        }

        /// <summary>
        /// Removes the given systems from the systems list (system discovery's "clear") and returns
        /// the list.
        /// </summary>
        public IEnumerable<SccmSystem> RemoveSbsSystems(List<DiscoveredSystem> DiscoveredClients)
        {
            // As in SetSbsSystems, errors are logged and the current list is returned anyway.
            try
            {
                using (DbConnection connection = OpenConnection())
                {
                    foreach (DiscoveredSystem system in DiscoveredClients)
                    {
                        // The domain is normalized as in SetSbsSystems so the row written there is
                        // found.
                        ExecuteNonQuery(connection, null, SQL_DELETE_SCCM_SYSTEM, "@HostName", system.HostName, "@DomainName", system.Domain ?? string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-RSS01", "Unable to remove the systems: {0}", ex.Message);
            }
            return GetSccmSystems();
        }

        #endregion

        #region USB provisioning

        /// <summary>
        /// Writes the USB provisioning file (setup.bin) to the root of the drive, formatting the
        /// drive first when a file system is chosen: the MEBx password and the new one, the setup
        /// version, whether to start provisioning, the number of systems the drive may set up (0:
        /// no limit), the user consent policy and the trusted certificate hash.
        /// </summary>
        public bool ExportCertificateHash(SecureString secureCurrentPassword, SecureString secureNewPassword, string usbDrive, string setupVersion, FileSystemType? fileSystem, bool startOOBProv, int maxSystems, bool enableUCPolicyConfig, Certificate certificates)
        {
            try
            {
                // With no file system, or Fat32SkipDriveFormat, the file is written onto the drive
                // as it is.
                if (fileSystem.HasValue && fileSystem.Value != FileSystemType.Fat32SkipDriveFormat)
                {
                    FormatDriveErrorType formatResult = FormatDrive(usbDrive, fileSystem);
                    // A failed format ends the export before any file is written.
                    if (formatResult != FormatDriveErrorType.Success)
                    {
                        WriteLog(LogLevelEnum.Error, "STORE-ECH01", "Formatting {0} failed: {1}", usbDrive, formatResult);
                        return false;
                    }
                }

                StringBuilder content = new StringBuilder();
                content.AppendLine("SetupVersion=" + setupVersion);
                // A null password is written as an empty value; the same holds for the new
                // password.
                content.AppendLine("CurrentMEBxPassword=" + (secureCurrentPassword == null ? string.Empty : secureCurrentPassword.ToUnsecureString()));
                content.AppendLine("NewMEBxPassword=" + (secureNewPassword == null ? string.Empty : secureNewPassword.ToUnsecureString()));
                // Booleans print as "True" or "False".
                content.AppendLine("StartOOBProvisioning=" + startOOBProv);
                content.AppendLine("MaxSystems=" + maxSystems);
                content.AppendLine("UserConsentPolicy=" + enableUCPolicyConfig);
                // The certificate lines are left out entirely when no certificate is given.
                if (certificates != null)
                {
                    content.AppendLine("CertificateName=" + certificates.Name);
                    content.AppendLine("CertificateHashAlgorithm=" + certificates.HashAlgorithm);
                    content.AppendLine("CertificateHash=" + certificates.Hash);
                }

                // Trailing separators are trimmed before one is added: "E:\" and "E:" both give
                // "E:\setup.bin".
                string path = usbDrive.TrimEnd('\\', '/') + Path.DirectorySeparatorChar + USB_PROVISIONING_FILE;
                // Replaces any existing file, and Encoding.UTF8 writes a byte-order mark at the
                // start.
                File.WriteAllText(path, content.ToString(), Encoding.UTF8);
                WriteLog(LogLevelEnum.Normal, "STORE-ECH02", "USB provisioning file written to {0}", path);
                return true;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-ECH03", "Unable to write the USB provisioning file to {0}: {1}", usbDrive, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Quick-formats the drive (Win32_Volume.Format) with the chosen FAT file system.
        /// </summary>
        public FormatDriveErrorType FormatDrive(string usbDrive, FileSystemType? fileSystem)
        {
            // Only Fat16 and Fat32 are formatted; null and Fat32SkipDriveFormat return
            // UnsupportedFileSystem.
            if (!fileSystem.HasValue || (fileSystem.Value != FileSystemType.Fat16 && fileSystem.Value != FileSystemType.Fat32))
            {
                return FormatDriveErrorType.UnsupportedFileSystem;
            }

            try
            {
                // Win32_Volume.DriveLetter holds the letter and colon with no separator, so "E:\"
                // becomes "E:".
                string driveLetter = usbDrive.TrimEnd('\\', '/');
                // Quotes are removed so the value cannot end the quoted literal in the WQL query.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(string.Format(SQL_SELECT_VOLUME, driveLetter.Replace("'", string.Empty))))
                {
                    foreach (ManagementObject volume in searcher.Get())
                    {
                        // WMI names FAT16 "FAT".
                        string format = fileSystem.Value == FileSystemType.Fat16 ? "FAT" : "FAT32";
                        // Arguments are file system, quick format, default cluster size, no label
                        // and no compression.
                        object result = volume.InvokeMethod("Format", new object[] { format, true, null, null, false });
                        // Returns on the first matching volume; the WMI return code is cast
                        // straight onto FormatDriveErrorType.
                        return (FormatDriveErrorType)Convert.ToInt32(result);
                    }
                }
                // Reached only when no volume has that drive letter.
                return FormatDriveErrorType.VolumeIsNotMounted;
            }
            catch (Exception ex)
            {
                WriteLog(LogLevelEnum.Error, "STORE-FMD01", "Unable to format {0}: {1}", usbDrive, ex.Message);
                // WMI and other exceptions are logged and reported as UnknownError.
                return FormatDriveErrorType.UnknownError;
            }
        }

        #endregion
    }
}
