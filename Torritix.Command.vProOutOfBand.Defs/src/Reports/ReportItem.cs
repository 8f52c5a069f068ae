using System;
using System.Collections.Generic;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Defs.Reports
{
    /// <summary>
    /// This class is used to define report item, which represent a row in a report.
    /// An instance of a class derived from ReportItem.
    /// This base class defines a system.
    /// </summary>
    public class ReportItem
    {
        /// <summary>
        /// Protected so that only the report-specific subclasses can be created as report rows.
        /// </summary>
        protected ReportItem()
        {
        }

        #region Common properties of all machines

        // Assume IPv4 as default.
        public string NetworkAddress { get; set; }
        public string ServiceTag { get; set; }
        public string AssetTag { get; set; }

        public string HostName { get; set; }
        public string DomainName { get; set; }

        public string FirmwareVersion { get; set; }

        public string BiosVersion { get; set; }
        public string MachineModel { get; set; }

        public MachineType MachineType { get; set; }

        public string OsVersion { get; set; }

        #endregion

        /// <summary>
        /// Null string properties print as empty text, because string concatenation turns null into
        /// an empty string. Subclasses append their own fields after this text.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                "networkAddress: " + NetworkAddress + Log.STR_DELIM +
                "serviceTag: " + ServiceTag + Log.STR_DELIM +
                "assetTag: " + AssetTag + Log.STR_DELIM +
                "hostName: " + HostName + Log.STR_DELIM +
                "domainName: " + DomainName + Log.STR_DELIM +
                "firmwareVersion: " + FirmwareVersion + Log.STR_DELIM +
                "biosVersion: " + BiosVersion + Log.STR_DELIM +
                "machineModel: " + MachineModel + Log.STR_DELIM +
                "machineType: " + MachineType.ToString() + Log.STR_DELIM +
                "OsVersion: " + OsVersion + Log.CLASS_END;
        }
    }

    /// <summary>
    /// This class is used to define report item that is related to Battery Health report.
    /// An instance of this class is a row in a report.
    /// </summary>
    public class BatteryHealthReportItem : ReportItem
    {
        public BatteryHealthReportItem()
        {
        }

        /// <summary>
        /// Each subclass declares its own LastUpdated rather than inheriting one from the base row.
        /// </summary>
        public DateTime LastUpdated { get; set; }

        #region Battery specific properties

        public int BatteryIndex { get; set; }

        public string DeviceID { get; set; }

        public string ElementName { get; set; }

        /// <summary>
        /// These enum types come from the Battery namespace.
        /// </summary>
        public Battery.Chemistry Chemistry { get; set; }

        /// <summary>
        /// Capacities and charge are plain ints. Their unit and scale are whatever the data source
        /// reports; no check is made here.
        /// </summary>
        public int DesignCapacity { get; set; }

        public int FullChargeCapacity { get; set; }

        public Battery.OperationalStatus OpStatus { get; set; }

        public Battery.HealthState HealthState { get; set; }

        public Battery.EnabledState EnabledState { get; set; }

        public Battery.RequestedState RequestedState { get; set; }

        public Battery.BatteryStatus BatteryStatus { get; set; }

        public Battery.ChargingStatus ChargingStatus { get; set; }

        public int ChargeRemaining { get; set; }

        #endregion

        /// <summary>
        /// Writes base.ToString() first, then the battery fields. The base text already ends with
        /// CLASS_END, so this row's text contains two CLASS_END markers.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "lastUpdated: " + LastUpdated.ToString() + Log.STR_DELIM +
                "batteryIndex: " + BatteryIndex.ToString() + Log.STR_DELIM +
                "deviceID: " + DeviceID + Log.STR_DELIM +
                "elementName: " + ElementName + Log.STR_DELIM +
                "chemistry: " + Chemistry.ToString() + Log.STR_DELIM +
                "designCapacity: " + DesignCapacity.ToString() + Log.STR_DELIM +
                "fullChargeCapacity: " + FullChargeCapacity.ToString() + Log.STR_DELIM +
                "opStatus: " + OpStatus.ToString() + Log.STR_DELIM +
                "healthState: " + HealthState.ToString() + Log.STR_DELIM +
                "enabledState: " + EnabledState.ToString() + Log.STR_DELIM +
                "requestedState: " + RequestedState.ToString() + Log.STR_DELIM +
                "batteryStatus: " + BatteryStatus.ToString() + Log.STR_DELIM +
                "chargingStatus: " + ChargingStatus.ToString() + Log.STR_DELIM +
                "chargeRemaining: " + ChargeRemaining.ToString() + Log.CLASS_END;
        }
    }

    /// <summary>
    /// This class is used to define report item that is related to Hardware Inventory report.
    /// An instance of this class is a row in a report.
    /// </summary>
    public class HardwareInventoryReportItem : ReportItem
    {
        public HardwareInventoryReportItem()
        {
        }

        public DateTime LastUpdated { get; set; }

        #region Hardware Inventory report specific properties

        /// <summary>
        /// The collections are left null by the constructor, so callers must assign them before
        /// adding items.
        /// </summary>
        public ICollection<string> CdDvdModelList { get; set; }
        public ICollection<string> HddModelList { get; set; }
        /// <summary>
        /// Entries are matched by position across related lists, such as HddModelList and
        /// HddSizeList. Keep them the same length and order when filling them.
        /// </summary>
        public ICollection<int> HddSizeList { get; set; }

        public ICollection<int> MemorySizeList { get; set; }
        public ICollection<int> MemorySpeedList { get; set; }
        public ICollection<MemoryType> MemoryTypeList { get; set; }

        public ICollection<string> DeviceIDList { get; set; }
        public ICollection<NetworkLinkTech> LinkTechnologyList { get; set; }
        public ICollection<int> MaxSpeedList { get; set; }
        public ICollection<string> MacAddressList { get; set; }
        public ICollection<string> IpAddressList { get; set; }

        public ICollection<CpuType> ProcessorTypeList { get; set; }
        public ICollection<int> ProcessorSpeedList { get; set; }

        #endregion



        /// <summary>
        /// Only LastUpdated is written after the base text; none of the collections appear in the
        /// output.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "lastUpdated: " + LastUpdated.ToString() + Log.STR_DELIM +
                "TODO" + Log.CLASS_END;
        }
    }

    /// <summary>
    /// This class is used to define report item that is related to Intel Manageability report.
    /// An instance of this class is a row in a report.
    /// </summary>
    public class IntelManageabilityReportItem : ReportItem
    {
        public IntelManageabilityReportItem()
        {
        }

        public DateTime LastUpdated { get; set; }

        #region Intel Management Engine (ME) specific properties

        // These properties can be obtained using LMS or local code.
        // For out-of-the-box sharing with Torritix DCM, use LMS.

        public ManagementType ManagementType { get; set; }

        /// <summary>
        /// This uses the UserConsent enum, not the bool in UserKVMSettings.
        /// </summary>
        public UserConsent UserConsent { get; set; }

        /// <summary>
        /// Holds the timeout read from the machine, which is separate from
        /// Constants.UserConsentTimeout.
        /// </summary>
        public int UserConsentTimeout { get; set; }

        public bool KVMEnabled { get; set; }

        public bool SolEnabled { get; set; }

        public bool IderEnabled { get; set; }

        public string PowerPackage { get; set; }

        #endregion

        /// <summary>
        /// Prints every field of this report except the ones inherited from the base row.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "lastUpdated: " + LastUpdated.ToString() + Log.STR_DELIM +
                "managementType: " + ManagementType.ToString() + Log.STR_DELIM +
                "userConsent: " + UserConsent.ToString() + Log.STR_DELIM +
                "userConsentTimeout: " + UserConsentTimeout.ToString() + Log.STR_DELIM +
                "kvmEnabled: " + KVMEnabled.ToString() + Log.STR_DELIM +
                "solEnabled: " + SolEnabled.ToString() + Log.STR_DELIM +
                "iderEnabled: " + IderEnabled.ToString() + Log.STR_DELIM +
                "powerPackage: " + PowerPackage + Log.CLASS_END;
        }
    }

    /// <summary>
    /// This class is used to define report item that is related to Provisioning report.
    /// An instance of this class is a row in a report.
    /// </summary>
    public class ProvisioningReportItem : ReportItem
    {
        public ProvisioningReportItem()
        {
        }

        public DateTime LastUpdated { get; set; }

        #region Intel Management Engine Provisioning specific properties

        // These properties can be retrieved by means of WSMAN
        // or basic network awareness.

        ///<summary> 
        /// Do not make it as collection because it has one-to-one relationship at a time
        /// Provisioning state of the current machine.
        ///</summary>
        public ProvisioningMode Mode { get; set; }

        /// <summary>
        /// This hides nothing from the base class: NetworkAddress and IpAddress are separate fields
        /// and may differ.
        /// </summary>
        public string IpAddress { get; set; }

        public string Fqdn { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset value prints as DateTime.MinValue rather than
        /// being empty.
        /// </summary>
        public DateTime ProvisionedDateTime { get; set; }

        /// <summary>
        /// Dns and HostInitiated both default to false when the data source gives no value.
        /// </summary>
        public bool Dns { get; set; }
        public bool HostInitiated { get; set; }

        // For some modes
        public string HashData { get; set; }
        /// <summary>
        /// This defaults to Unknown, the first member, when it is not set.
        /// </summary>
        public HashAlgorithmType HashAlgorithm { get; set; }

        // For KvmFull (Full TLS mode with trust selection).
        // True == sha-256 thumbprint of an Intel-provisioned
        // cetificate.
        public bool IsDefault { get; set; }
        public string CaSerialNumber { get; set; }

        public bool TimeValidityPass { get; set; }

        #endregion

        /// <summary>
        /// Mode is not included in this output, even though it is a field of the row.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + Log.STR_DELIM +
                "lastUpdated: " + LastUpdated.ToString() + Log.STR_DELIM +
                "ipAddress: " + IpAddress + Log.STR_DELIM +
                "fqdn: " + Fqdn + Log.STR_DELIM +
                "provDT: " + ProvisionedDateTime.ToString() + Log.STR_DELIM +
                "dns: " + Dns.ToString() + Log.STR_DELIM +
                "hostInitiated: " + HostInitiated.ToString() + Log.STR_DELIM +
                "hashData: " + HashData + Log.STR_DELIM +
                "hashAlgorithm: " + HashAlgorithm.ToString() + Log.STR_DELIM +
                "isDefault: " + IsDefault.ToString() + Log.STR_DELIM +
                "caSerialNumber: " + CaSerialNumber + Log.STR_DELIM +
                "timeValidityPass: " + TimeValidityPass.ToString() + Log.CLASS_END;
        }
    }
}

namespace Torritix.Command.vProOutOfBand.Defs
{
    /// <summary>
    /// This class is used to hold the Operative System power saving states.
    /// This class is generated for programming ease.
    /// If you need an enum type, use 3rd column type (type in .NET 40 Framework)
    /// shown in the spreadsheet column "Removed class options" in 
    /// MachineHardware-OS Properties.xlsx downloaded from 
    /// http://schemas.microsoft.com/wbem/wmi/1/wmi-schema.xml
    /// </summary>
    public enum OSSavingPowerState
    {
        Unknown = 0,  // use UInt16 type
        Unsupported = 1, // use UInt16 type
        FullPower = 2, // use UInt16 type
        OSpowersaving = 3, // use UInt16 type
    }

    /// <summary>
    /// This class is used to hold OS power saving state return values.
    /// This class is generated for programming ease.
    /// If you need an enum type,  use 3rd column type (type in .NET 40 Framework)
    /// shown in the spreadsheet column "Removed class options" in 
    /// MachineHardware-OS Properties.xlsx downloaded from 
    /// http://schemas.microsoft.com/wbem/wmi/1/wmi-schema.xml
    /// </summary>
    public enum OSPowerSavingSateReturnValues
    {   // See per class .cs file for enum type definition.
        /// <summary>
        /// The gap at 3 is intentional; the values must match the numbers returned by the source
        /// API.
        /// </summary>
        CompletedwithNoError = 0, //  use UInt32 type
        NotSupported = 1, //  use UInt32 type
        UnknownorUnspecifiedError = 2, //  use UInt32 type
        Failed = 4, //  use UInt32 type
        InvalidParameter = 5, //  use UInt32 type
        /// <summary>
        /// This equals 0x1001.
        /// </summary>
        InvalidStateTransition = 4097  // 0x1001  use UInt32 type
    }
}
