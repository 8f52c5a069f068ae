/*
 * Supplies the export layout for out-of-band manageability rows: fourteen columns mapped to header
 * resource keys, plus converters for five of them. Enumerated values use dedicated converters, and
 * the three enabled flags are rendered through one shared yes/no converter. Both dictionaries are
 * built on their first read and then reused.
 */
using System.Collections.Generic;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.Converters;

namespace Torritix.Command.vProOutOfBand.GUI.Data
{
    public class OutOfBandManageabilityReport : Report
    {
        private static Dictionary<string, string> _exportColumns;

        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                if (_exportColumns == null)
                {
                    _exportColumns = new Dictionary<string, string>
                    {
                        // Header Row
                        // OOBM Agent Info
                        {"HostName",           "localHostHeader"},
                        {"DomainName",         "localDomainHeader"},
                        {"ServiceTag",         "localServiceTagHeader"},
                        // System Asset
                        {"AssetTag",           "localAssetTagHeader"},
                        // ManageabilityInfo
                        {"BiosVersion",        "localBiosVersionHeader"},
                        {"FirmwareVersion",    "localAmtVersionHeader"},
                        {"ManagementType",     "localManagementTypeHeader"},
                        {"UserConsent",        "localUserConsentHeader"},
                        {"UserConsentTimeout", "localUserConsentTimeoutHeader"},
                        {"KVMEnabled",         "localKvmEnabledHeader"},
                        {"SolEnabled",         "localSerialOverLanEnabledHeader"},
                        {"IderEnabled",        "localIdeREnabledHeader"},
                        // PowerPackage
                        {"PowerPackage",       "localPowerPackageHeader"},
                        // Timestamp
                        {"LastUpdated",        "localLastUpdatedHeader"},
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
                    // The object initializer runs the ResourceId setters, so the yes and no texts
                    // are looked up from App.Current resources when ExportConverters is first read
                    // and stay fixed afterwards. A missing resource leaves that text null. A
                    // non-bool flag value converts to an empty string.
                    var yesNoConverter = new BooleanToResourceStringConverter
                    {
                        ResourceIdTrueResult = "localYes",
                        ResourceIdFalseResult = "localNo"
                    };
                    // KVMEnabled, SolEnabled and IderEnabled share the single converter created
                    // above. UserConsentTimeout, PowerPackage and the identity and timestamp
                    // columns have no entry, so their values are not translated.
                    _exportConverters = new Dictionary<string, IValueConverter>
                    {
                        {"ManagementType", new ManagementTypeToStringConverter()},
                        {"UserConsent", new UserConsentToStringConverter()},
                        {"KVMEnabled", yesNoConverter},
                        {"SolEnabled", yesNoConverter},
                        {"IderEnabled", yesNoConverter},
                    };
                }

                return _exportConverters;
            }
        }
    }
}
