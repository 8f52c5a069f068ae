/*
 * Carries one discovered machine's identity and management details as settable strings plus a
 * Resolved flag; the constructor is the only logic in it.
 */
using System;

namespace Torritix.Command.vProOutOfBand.Defs
{
    /// <summary>
    /// This class is used for holding discovered system data to send to the GUI.
    /// </summary>
    public class DiscoveredSystem
    {
        public string HostName { get; set; }
        public string AmtVersion { get; set; }
        public string IpAddress { get; set; }
        public string Provisioned { get; set; }
        public string Model { get; set; }
        public string ServiceTag { get; set; }
        public string OperatingSystem { get; set; }
        public bool Resolved { get; set; }
        public string Domain { get; set; }

        /// <summary>
        /// Omitted optional arguments become empty strings, not null, and Resolved starts true.
        /// Positional callers must follow the parameter order, where provisioned comes after os
        /// even though its property is listed earlier.
        /// </summary>
        public DiscoveredSystem (string hostName, string amtVersion, string ipAddress, string model = "", string svctag = "", string os = "", string provisioned = "", string domain = "")
        {
            this.HostName = hostName;
            this.AmtVersion = amtVersion;
            this.IpAddress = ipAddress;
            this.Provisioned = provisioned;
            this.Model = model;
            this.ServiceTag = svctag;
            this.OperatingSystem = os;
            this.Resolved = true;
            this.Domain = domain;
        }
    }
}
