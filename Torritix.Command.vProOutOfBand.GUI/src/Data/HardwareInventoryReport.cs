/*
 * Defines the export layout for hardware inventory rows. A lazily built static map links each of
 * its twenty-one column keys to a header resource key, and a second map assigns value converters
 * to thirteen of those columns. Most converters are type-specific, while nine list columns share
 * one ListToStringConverter instance. Both maps are created on first access and reused. The eight
 * unmapped columns, such as HostName, BiosVersion, MachineModel and LastUpdated, have no
 * converter.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.Converters;

namespace Torritix.Command.vProOutOfBand.GUI.Data
{
   public class HardwareInventoryReport : Report
    {
        private static Dictionary<string, string> _exportColumns;

        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                if (_exportColumns == null)
                {
                    // Header resource keys are reused across reports. For instance,
                    // FirmwareVersion takes localAmtVersionHeader, and MachineModel takes
                    // localModelHeader, the same header key ClientSystem uses for Model.
                    _exportColumns = new Dictionary<string, string>
                    {
                        // Header Row
                        // OOBM Agent Info
                        {"HostName",              "localHostHeader"},
                        {"DomainName",            "localDomainHeader"},
                        {"ServiceTag",            "localServiceTagHeader"},
                        // System Asset
                        {"AssetTag",              "localAssetTagHeader"},
                        // ManageabilityInfo
                        {"BiosVersion",           "localBiosVersionHeader"},
                        {"FirmwareVersion",       "localAmtVersionHeader"},
                        // HardwareAssetInfo
                        {"MachineModel",          "localModelHeader"},
                        {"MachineType",           "localMachineTypeHeader"},
                        // CPU
                        {"ProcessorTypeList",     "localProcessorTypeHeader"},
                        {"ProcessorSpeedList",    "localProcessorSpeedHeader"},
                        // Memory
                        {"MemoryTypeList",        "localMemoryTypeHeader"},
                        {"MemorySizeList",        "localMemorySizeHeader"},
                        // HardDrive
                        {"HddModelList",          "localHardDriveHeader"},
                        {"HddSizeList",           "localHardDriveSizeHeader"},
                        // OpticalDrive
                        {"CdDvdModelList",        "localOpticalDriveHeader"},
                        // NetworkDevice
                        {"DeviceIDList",          "localNetworkDeviceHeader"},
                        {"LinkTechnologyList",    "localNetworkDeviceTechHeader"},
                        {"MaxSpeedList",          "localNetworkDeviceSpeedHeader"},
                        {"MacAddressList",        "localNetworkMacAddressHeader"},
                        {"IpAddressList",         "localNetworkIpAddressHeader"},
                        // Timestamp
                        {"LastUpdated",           "localLastUpdatedHeader"},
                    };
                }

                return _exportColumns;
            }
        }

        private static Dictionary<string, IValueConverter> _exportConverters;

        public static Dictionary<string, IValueConverter> ExportConverters
        {
            get
            {
                if (_exportConverters == null)
                {
                    // Created once and placed under nine keys, so all nine list columns get the
                    // same object; any setting applied to it would apply to every one of them.
                    var listConverter = new ListToStringConverter();
                    // ProcessorTypeList, MemoryTypeList and LinkTechnologyList are lists too, but
                    // they get their own converters instead of the shared one. A duplicate key
                    // here would throw ArgumentException when ExportConverters is first read.
                    _exportConverters = new Dictionary<string, IValueConverter>
                    {
                        {"MachineType",        new MachineTypeToStringConverter()},
                        {"ProcessorTypeList",  new CpuTypeToStringConverter()},
                        {"ProcessorSpeedList", listConverter},
                        {"MemoryTypeList",     new MemoryTypeToStringConverter()},
                        {"MemorySizeList",     listConverter},
                        {"HddModelList",       listConverter},
                        {"HddSizeList",        listConverter},
                        {"CdDvdModelList",     listConverter},
                        {"DeviceIDList",       listConverter},
                        {"LinkTechnologyList", new NetworkLinkTechToStringConverter()},
                        {"MaxSpeedList",       listConverter},
                        {"MacAddressList",     listConverter},
                        {"IpAddressList",      listConverter},
                    };
                }

                // Later reads return this same dictionary without rebuilding it, so the
                // converters, including the shared list converter, live for the rest of the
                // process.
                return _exportConverters;
            }
        }
    }
}
