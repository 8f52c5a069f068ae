/*
 * Provides the export layout for provisioning rows: thirteen column keys paired with header
 * resource keys, and six value converters. Mode and HashAlgorithm use dedicated converters, while
 * Dns, HostInitiated, IsDefault and TimeValidityPass share one yes/no converter. Both dictionaries
 * are created on first read and returned unchanged afterwards.
 */
using System.Collections.Generic;
using System.Windows.Data;
using Torritix.Command.vProOutOfBand.GUI.Converters;

namespace Torritix.Command.vProOutOfBand.GUI.Data
{
    public class ProvisioningReport : Report
    {
        private static Dictionary<string, string> _exportColumns;

        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                if (_exportColumns == null)
                {
                    // ProvisionedDateTime, HashData and LastUpdated have no converter entry, so,
                    // like the identity columns, they are exported without translation.
                    _exportColumns = new Dictionary<string, string>
                    {
                        // Header Row
                        // OOBM Agent Info
                        {"HostName",             "localHostHeader"},
                        {"DomainName",           "localDomainHeader"},
                        {"ServiceTag",           "localServiceTagHeader"},
                        // System Asset
                        {"AssetTag",             "localAssetTagHeader"},
                        // PublicKeyCertificate
                        {"Mode",                 "localModeHeader"},
                        {"ProvisionedDateTime",  "localProvisionedHeader"},
                        // AMT_Setting
                        {"Dns",                  "localDNSHeader"},
                        {"HostInitiated",        "localHostInitiatedHeader"},
                        // Hash
                        {"HashAlgorithm",        "localHashAlgorithmHeader"},
                        {"IsDefault",            "localIsDefaultCertificateHeader"},
                        {"HashData",             "localHashDataHeader"},
                        // VendorSpecificParameters
                        {"TimeValidityPass",     "localTimeValidityPassHeader"},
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
                    // Its resource texts are resolved once, when this line runs on the first read
                    // of ExportConverters. If localYes or localNo is absent at that moment, the
                    // matching cached text stays null for the rest of the process. Example: a true
                    // Dns value yields the localYes text, and a null value makes the cast throw,
                    // giving an empty string.
                    var yesNoConverter = new BooleanToResourceStringConverter {ResourceIdTrueResult = "localYes", ResourceIdFalseResult = "localNo"};
                    _exportConverters = new Dictionary<string, IValueConverter>
                    {
                        {"Mode", new ProvisioningModeToStringConverter()},
                        {"HashAlgorithm", new HashAlgorithmTypeToStringConverter()},
                        // Booleans
                        {"Dns",                yesNoConverter},
                        {"HostInitiated",      yesNoConverter},
                        {"IsDefault",          yesNoConverter},
                        {"TimeValidityPass",   yesNoConverter},
                    };
                }

                return _exportConverters;
            }
        }
    }
}
