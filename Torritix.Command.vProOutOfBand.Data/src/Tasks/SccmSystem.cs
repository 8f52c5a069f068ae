using System;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// This class contains an SCCM machine system
    /// </summary>
    public class SccmSystem
    {
        /// <summary>get/set host only name
        /// </summary>
        public String HostName { get; set; }

        /// <summary>get/set domain name
        /// </summary>
        public String DomainName { get; set; }

        /// <summary>get/set model name
        /// </summary>
        public String Model { get; set; }

        /// <summary>get/set Service tag string
        /// </summary>
        public String ServiceTag { get; set; }

        /// <summary>get/set OS Name
        /// </summary>
        public String OSName { get; set; }

        /// <summary>
        /// Establishes if the SCCM system has been resolved against the database
        /// </summary>
        public Boolean Resolved { get; set; }

        /// <summary>
        /// Return the FQDN on request, or the host name alone if no domain is set.
        /// </summary>
        public String NetworkAddress
        {
            get
            {
                // A null or empty domain yields the bare host. For example "pc01" with
                // "corp.local" gives "pc01.corp.local", and "pc01" with "" gives "pc01".
                if (! String.IsNullOrEmpty(DomainName))
                {
                    return HostName + "." + DomainName;
                }
                return HostName;
            }
            
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="hostName">machine host name</param>
        /// <param name="domainName">machine domain name</param>
        public SccmSystem(String hostName, String domainName)
        {
            HostName = hostName;
            DomainName = domainName;
            // Systems default to resolved; only the three-argument overload can mark one
            // unresolved.
            Resolved = true;
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="hostName">machine host name</param>
        /// <param name="domainName">machine domain name</param>
        /// <param name="resolved">given value of the resolved switch</param>
        public SccmSystem(String hostName, String domainName, Boolean resolved)
            :this(hostName, domainName)
        {
            // Runs after the chained constructor has set Resolved to true, so the caller's value
            // wins.
            Resolved = resolved;
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="hostName">machine host name</param>
        /// <param name="domainName">machine domain name</param>
        /// <param name="model">machine model</param>
        /// <param name="serviceTag">machine serial number</param>
        /// <param name="osName">machine operating system</param>
        public SccmSystem(String hostName, String domainName, String model, String serviceTag, String osName)
        {
            // This overload does not chain, so it repeats the field assignments and also defaults
            // Resolved to true.
            HostName = hostName;
            DomainName = domainName;
            Model = model;
            ServiceTag = serviceTag;
            OSName = osName;
            Resolved = true;
        }
    }
}
