using System;
using Torritix.Command.vProOutOfBand.Defs;
using mylog = Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Data.Tasks
{
    /// <summary>
    /// This class contains OOB system-specific information.
    /// </summary>
    public class SystemInfo
    {
        /// <summary>get/set network address, generally from client host mapping list
        /// </summary>
        public String NetworkAddress { get; set; }

        /// <summary>get/set the date time when the information is updated, 'now'
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>get/set machines service tag string
        /// </summary>
        public String ServiceTag { get; set; }

        /// <summary>get/set asset tag string
        /// </summary>
        public String AssetTag { get; set; }

        /// <summary>get/set host-only name
        /// </summary>
        public String HostName { get; set; }

        /// <summary>get/set domain name
        /// </summary>
        public String DomainName { get; set; }

        /// <summary>get/set firmware version string
        /// </summary>
        public String FirmwareVersion { get; set; }

        /// <summary>get/set bios version number
        /// </summary>
        public String BiosVersion { get; set; }

        /// <summary>get/set the laptop model name string
        /// </summary>
        public String MachineModel { get; set; }

        /// <summary> get/set the @MachineType enum - guessed by model name
        /// </summary>
        public MachineType MachineType { get; set; }

        /// <summary>get/set the OS Majoar version string if machine is fully online
        /// </summary>
        public String OsVersion { get; set; }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="client">object containing the network address and status of this machine</param>
        public SystemInfo(Client client)
        {
            // Only the address is copied, and client must not be null. Every other string stays
            // null and LastUpdated stays DateTime.MinValue until a caller fills them in.
            NetworkAddress = client.NetworkAddress;
        }


        /// <summary>
        /// Serialize task
        /// </summary>
        /// <returns>serialized background task</returns>
        public override String ToString()
        {
            // Null strings concatenate as empty text, so unset fields print as blank values and do
            // not throw.
            return mylog.Log.CLASS_BEGIN +
                        "networkAddress: " + NetworkAddress + mylog.Log.STR_DELIM +
                        "lastUpdated: " + LastUpdated.ToString() + mylog.Log.STR_DELIM +
                        "serviceTag: " + ServiceTag + mylog.Log.STR_DELIM +
                        "assetTag: " + AssetTag + mylog.Log.STR_DELIM +
                        "hostName: " + HostName + mylog.Log.STR_DELIM +
                        "domainName: " + DomainName + mylog.Log.STR_DELIM +
                        "firmwareVersion: " + FirmwareVersion + mylog.Log.STR_DELIM +
                        "biosVersion: " + BiosVersion + mylog.Log.STR_DELIM +
                        "machineModel: " + MachineModel + mylog.Log.STR_DELIM +
                        "machineType: " + MachineType.ToString() + mylog.Log.STR_DELIM +
                        "OsVersion: " + OsVersion + mylog.Log.CLASS_END;
        }
    }
}
