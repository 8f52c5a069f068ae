using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Commands;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace Torritix.Command.vProOutOfBand.GUI.Data
{
    /// <summary>
    /// A client row in the UI. Its identity is the service tag when one is set, otherwise the name.
    /// </summary>
    public class ClientSystem
    {
        private static Dictionary<string, string> _exportColumns;
        private static Dictionary<string, IValueConverter> _exportConverters;

        private const string UNKNOWN = "Unknown";

        /// <summary>
        /// Constructor for displayable client using its machine details
        /// </summary>
        /// <param name="host">Machine host name</param>
        /// <param name="domain">Machine domain name</param>
        /// <param name="model">Machine model number</param>
        /// <param name="svctag">Machine service tag</param>
        /// <param name="os">Machine OS name and version</param>
        /// <param name="status">Machine status</param>
        public ClientSystem(
            string host = UNKNOWN,
            string domain = UNKNOWN,
            string model = UNKNOWN,
            string svctag = UNKNOWN,
            string os = UNKNOWN,
            ClientSystemStatus status = ClientSystemStatus.Current)
        {
            // Name and Host both take the host name. The address-only constructor sets Name alone
            // and leaves Host and the other details null.
            Name = host;
            Host = host;
            Domain = domain;
            Model = model;
            ServiceTag = svctag;
            OperatingSystem = os;
            Status = status;
        }

        /// <summary>
        /// Constructor for generic displayable client using network address
        /// </summary>
        /// <param name="networkAddress">An IP or FQDN network address</param>
        /// <param name="status">Machine status</param>
        public ClientSystem(
            string networkAddress,
            ClientSystemStatus status)
        {
            Name = networkAddress;
            Status = status;
        }
        
        /// <summary>
        /// Machine name (host name if available, address if not)
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Machine host name
        /// </summary>
        public string Host { get; private set; }

        /// <summary>
        /// Machine domain name
        /// </summary>
        public string Domain { get; private set; }

        /// <summary>
        /// Machine model number
        /// </summary>
        public string Model { get; private set; }

        /// <summary>
        /// Machine service tag
        /// </summary>
        public string ServiceTag { get; private set; }

        /// <summary>
        /// Machine OS name and version
        /// </summary>
        public string OperatingSystem { get; private set; }

        /// <summary>
        /// Machine status
        /// </summary>
        public ClientSystemStatus Status { get; private set; }

        /// <summary>
        /// Result code of the last task performed against this entity
        /// </summary>
        public TaskResultCode Result { get; set; }

        /// <summary>
        /// Additional information about success or failure of the last task performed against this entity
        /// </summary>
        public string ResultDescription { get; set; }

        /// <summary>
        /// List of unavailable BIOS settings found during the last task
        /// </summary>
        public string UnavailableBiosSettings { get; set; }

        /// <summary>
        /// Calculates a unique hash for this object for use in hash-based collections
        /// </summary>
        /// <returns>Hash of service tag if available, hash of name otherwise</returns>
        public override int GetHashCode()
        {
            // A ClientSystem built from a network address has a null ServiceTag, so it hashes by
            // Name. Name must be non-null here or this throws.
            if (!String.IsNullOrEmpty(ServiceTag))
            {
                return ServiceTag.GetHashCode();
            }
            else
            {
                return Name.GetHashCode();
            }
        }

        /// <summary>
        /// Determines if this object is equal to another object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>True if both objects are non-null clients with the same service tag or name, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as ClientSystem;
            if (other == null)
            {
                return false;
            }

            // Equality compares the service tag when set, otherwise the name, matching GetHashCode.
            string key = !String.IsNullOrEmpty(ServiceTag) ? ServiceTag : Name;
            string otherKey = !String.IsNullOrEmpty(other.ServiceTag) ? other.ServiceTag : other.Name;
            return String.Equals(key, otherKey);
        }

        /// <summary>
        /// The column order follows the insertion order of the Dictionary, so new columns must be
        /// appended in their intended position.
        /// </summary>
        public static Dictionary<string, string> ExportColumnSpec
        {
            get
            {
                if (_exportColumns == null)
                {
                    _exportColumns = new Dictionary<string, string>
                {
                    // Header Row
                    {"Host",              "localHostHeader"},
                    {"Domain",            "localDomainHeader"},
                    {"Model",             "localModelHeader"},
                    {"ServiceTag",        "localServiceTagHeader"},
                    {"OperatingSystem",   "localOperatingSystemHeader"},
                    {"Result",            "localResultHeader"},
                    {"ResultDescription", "localResultDescriptionHeader"},
                    {"UnavailableBiosSettings", "localResultUnavailableBiosSettingsHeader"}
                };
                }

                 return _exportColumns;
            }
        }


        /// <summary>
        /// Result is an enum and is turned into text for export. All the other columns are exported
        /// as their string values.
        /// </summary>
        public static Dictionary<string, IValueConverter> ExportConverters
        {
            get
            {
                if (_exportConverters == null)
                {
                    _exportConverters = new Dictionary<string, IValueConverter>
                {
                    {"Result", new TaskResultCodeToStringConverter()},
                };
                }
                return _exportConverters;
            }
        }    }
}
