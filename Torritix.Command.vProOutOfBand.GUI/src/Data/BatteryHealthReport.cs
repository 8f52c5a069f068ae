/*
 * Describes how battery health rows are exported. One static map pairs each column key with the
 * resource key of its header text. Another supplies a value converter for the columns whose raw
 * values need translating into display text. Both maps are built on first access and the same
 * instances are returned afterwards, so a caller that changes them changes every later export.
 * Columns with no converter entry, such as HostName or LastUpdated, get no translation.
 */
using System.Collections.Generic;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.Converters;

namespace Torritix.Command.vProOutOfBand.GUI.Data
{
    public class BatteryHealthReport : Report
    {
        private static Dictionary<string, string> _exportColumns;

        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                if (_exportColumns == null)
                {
                    // Sixteen columns are listed. A repeated key in this initializer would throw
                    // ArgumentException on the first read of ExportColumnSpec.
                    _exportColumns = new Dictionary<string, string>
                    {
                        // Header Row
                        // OOBM Agent Info
                        {"HostName",             "localHostHeader"},
                        {"DomainName",           "localDomainHeader"},
                        {"ServiceTag",           "localServiceTagHeader"},
                        // System Asset
                        {"AssetTag",             "localAssetTagHeader"},
                        // Battery Info
                        {"BatteryIndex",         "localBatteryIndexHeader"},
                        {"DeviceID",             "localDeviceIdHeader"},
                        {"ElementName",          "localElementNameHeader"},
                        {"Chemistry",            "localChemistryHeader"},
                        {"DesignCapacity",       "localDesignCapacityHeader"},
                        {"FullChargeCapacity",   "localFullChargeCapacityHeader"},
                        {"OpStatus",             "localOperationStatusHeader"},
                        {"HealthState",          "localHealthStateHeader"},
                        {"BatteryStatus",        "localBatteryStatusHeader"},
                        {"ChargingStatus",       "localChargingStatusHeader"},
                        {"ChargeRemaining",      "localChargePercentHeader"},
                        // Timestamp
                        {"LastUpdated",          "localLastUpdatedHeader"},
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
                    // All five keys here are also column keys in ExportColumnSpec, with identical
                    // spelling and case. The default string comparer is case-sensitive, so a
                    // lookup by "chemistry" would not find the Chemistry converter.
                    _exportConverters = new Dictionary<string, IValueConverter>
                    {
                        {"Chemistry", new ChemistryToStringConverter()},
                        {"OpStatus", new OperationalStatusToStringConverter()},
                        {"HealthState", new HealthStateToStringConverter()},
                        {"BatteryStatus", new BatteryStatusToStringConverter()},
                        {"ChargingStatus", new ChargingStatusToStringConverter()},
                    };
                }

                return _exportConverters;
            }
        }
    }
}
