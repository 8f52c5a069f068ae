using System;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// This class contains TORRITIX Client system-specific information.
    /// </summary>
    public class DelClientSystem
    {
        /// <summary>
        /// Substituted for any constructor argument that is omitted, so a system created with no
        /// details reads "Unknown" in every text field.
        /// </summary>
        private const String UNKNOWN = "Unknown";

        /// <summary>
        /// Enums whether the host is that last known of host-mapped service tag, old service tag or new from import.
        /// </summary>
        public enum DelClientSystemStatus
        {
            /// <summary>
            /// Indicates the most current system
            /// </summary>
            Current = 0,
            /// <summary>
            /// Indicates that the system has been replaced by this case
            /// </summary>
            NotCurrent = 1,

            /// <summary>
            /// Indicates a New system only in the DB, because we imported an SCCM csv
            /// </summary>
            New = 2,
        }

        /// <summary>
        /// TORRITIX Client system constructor.
        /// </summary>
        /// <param name="host">A host mapped to the Torritix Client system.</param>
        /// <param name="domain">The pertinent Domain name</param>
        /// <param name="model">The model no. of the machine</param>
        /// <param name="svctag">The service tag of the machine</param>
        /// <param name="os">the operating system installed on this client machine</param>
        /// <param name="status">Whether this system is current, old or newly added.</param>
        public DelClientSystem(String host = UNKNOWN, String domain = UNKNOWN, String model = UNKNOWN,
            String svctag = UNKNOWN, String os = UNKNOWN, DelClientSystemStatus status = DelClientSystemStatus.Current)
        {
            // Name and Host always start from the same host value; the setters are private, so
            // they stay equal for the object's lifetime.
            Name = host;
            Host = host;
            Domain = domain;
            Model = model;
            ServiceTag = svctag;
            OperatingSystem = os;
            // The default is Current, so a caller must pass New or NotCurrent explicitly to mark
            // an imported or replaced system.
            Status = status;
        }

        /// <summary>
        /// Name property
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Set of host name mapped to the system.
        /// </summary>
        public String Host { get; private set; }

        /// <summary>
        /// Domain name mapped to the system.
        /// </summary>
        public String Domain { get; private set; }

        /// <summary>
        /// Model name, if SCCM import supplies it
        /// </summary>
        public String Model { get; private set; }

        /// <summary>
        ///  Service tag, if SCCM import supplies it
        /// </summary>
        public String ServiceTag { get; private set; }

        /// <summary>
        ///  Operating system, if SCCM import supplies it
        /// </summary>
        public String OperatingSystem { get; private set; }

        /// <summary>
        ///  Whether this system is old, or is part of the current SCCM import file
        /// </summary>
        public DelClientSystemStatus Status { get; private set; }
        
    }
}
