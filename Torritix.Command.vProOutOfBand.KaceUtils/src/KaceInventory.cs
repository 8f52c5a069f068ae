using System;
using System.Linq;

namespace Torritix.Command.vProOutOfBand.KaceUtils
{
    /// <summary>
    /// Encapsulates inventory information for a particular organization
    /// </summary>
    public class KaceInventory
    {
        /// <summary>
        /// Gets or sets the number of machines in the Machines collection
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the warnings, if any, received during retrieval of the machine information
        /// </summary>
        public object[] Warnings { get; set; }

        /// <summary>
        /// Gets or sets the collection of Machines
        /// </summary>
        public Machine[] Machines { get; set; }
    }

    /// <summary>
    /// Encapsulates machine information retrieved from the KACE server
    /// </summary>
    public class Machine
    {
        /// <summary>
        /// Gets or sets the machine ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the date and time the machine record was last modified
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// Gets or sets the date and time the machine the machine record was created
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the user for whom this machine record was created
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the full name of the user for whom this machine record was created
        /// </summary>
        public string User_fullname { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the MAC address of the machine
        /// </summary>
        public string Mac { get; set; }

        /// <summary>
        /// Gets or sets the IP address of the machine
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// Gets or sets the name of the operating system running on the machine
        /// </summary>
        public string Os_name { get; set; }

        /// <summary>
        /// Gets or sets the number of the operating system running on the machine
        /// </summary>
        public string Os_number { get; set; }

        /// <summary>
        /// Gets or sets the major portion of the version of the operating system running on the machine
        /// </summary>
        public int Os_major { get; set; }

        /// <summary>
        /// Gets or sets the minor portion of the version of the operating system running on the machine
        /// </summary>
        public int Os_minor { get; set; }

        /// <summary>
        /// Gets or sets the revision portion of the version of the operating system running on the machine
        /// </summary>
        public int Os_minor2 { get; set; }

        /// <summary>
        /// Gets or sets additional version information for the operating system running on the machine
        /// </summary>
        public string Service_pack { get; set; }

        /// <summary>
        /// Gets or sets the date and time of the last communication with the machine
        /// </summary>
        public DateTime Last_message { get; set; }

        /// <summary>
        /// Gets or sets the date and time the machine hardware/software inventory was last run
        /// </summary>
        public DateTime Last_inventory { get; set; }

        /// <summary>
        /// Gets or sets the date and time the machine last synced with the KACE server
        /// </summary>
        public DateTime Last_sync { get; set; }

        /// <summary>
        /// Gets or sets the version number of the K2000 agent installed on the machine
        /// </summary>
        public string Last_client_update { get; set; }

        /// <summary>
        /// Gets or sets the domain of the machine
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the version of the operating system running on the machine
        /// </summary>
        public string Os_version { get; set; }

        /// <summary>
        /// Gets or sets the build version of the operating system running on the machine
        /// </summary>
        public string Os_build { get; set; }

        /// <summary>
        /// Gets or sets the date and time the operating system was installed on the machine
        /// </summary>
        public DateTime Os_installed_date { get; set; }

        /// <summary>
        /// Gets or sets the date and time the machine was last rebooted
        /// </summary>
        public DateTime Last_reboot { get; set; }

        /// <summary>
        /// Gets or sets the length of time the machine has been up since it was last rebooted
        /// </summary>
        public string Uptime { get; set; }

        /// <summary>
        /// Gets or sets the path to Windows system32 directory on the machine
        /// </summary>
        public string System_directory { get; set; }

        /// <summary>
        /// Gets or sets the description of the operating system running on the machine
        /// </summary>
        public string System_description { get; set; }

        /// <summary>
        /// Gets or sets the amount of physical memory on the machine
        /// </summary>
        public string RamTotal { get; set; }

        /// <summary>
        /// Gets or sets the maximum amount of memory the system can support. This may not correspond to RamTotal in virtual systems
        /// </summary>
        public string Ram_max { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer of the machine
        /// </summary>
        public string Cs_manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the model of the machine
        /// </summary>
        public string Cs_model { get; set; }

        /// <summary>
        /// Gets or sets the domain the machine is a part of
        /// </summary>
        public string Cs_domain { get; set; }

        /// <summary>
        /// Gets or sets the last user that logged in to the machine
        /// </summary>
        public string Last_user { get; set; }

        /// <summary>
        /// Gets or sets the user currenlty logged in to the machine
        /// </summary>
        public string User_logged { get; set; }

        /// <summary>
        /// Gets or sets the user name of the machine operator
        /// </summary>
        public string User_name { get; set; }

        /// <summary>
        /// Gets or sets the domain the machine operator belongs to
        /// </summary>
        public string User_domain { get; set; }

        /// <summary>
        /// Gets or sets the name of, or reference to, the machine BIOS
        /// </summary>
        public string Bios_name { get; set; }

        /// <summary>
        /// Gets or sets the BIOS release identification
        /// </summary>
        public string Bios_version { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer of the machine BIOS
        /// </summary>
        public string Bios_manufacturer { get; set; }

        /// <summary>
        /// Gets or sets the description of the machine BIOS
        /// </summary>
        public string Bios_description { get; set; }

        /// <summary>
        /// Gets or sets the uniquely assigned value which identifies the release of the BIOS
        /// </summary>
        public string Bios_identification_code { get; set; }

        /// <summary>
        /// Gets or sets the release date of the BIOS
        /// </summary>
        public string Bios_release_date { get; set; }

        /// <summary>
        /// Gets or sets the number of processors installed on the machine
        /// </summary>
        public string Csp_id_number { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the machine is a virtual machine (0) or not (1)
        /// </summary>
        public string Virtual { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the machine use the main system bus (0) or not (1)
        /// </summary>
        public string Motherboard_primary_bus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the machine use the main system bus (0) or not (1)
        /// </summary>
        public string Motherboard_secondary_bus { get; set; }

        /// <summary>
        /// Gets or sets a list of processors (separated by semi-colons) with additional information provided about the processor, including speed (in MHz) and cache size.
        /// </summary>
        public string Processors { get; set; }

        /// <summary>
        /// Gets or sets a list of sound devices (separated by semi-colons)
        /// </summary>
        public string Sound_devices { get; set; }

        /// <summary>
        /// Gets or sets a list of CDROM devices (separated by semi-colons)
        /// </summary>
        public string Cdrom_devices { get; set; }

        /// <summary>
        /// Gets or sets a list of video controller information (separated by semi-colons)
        /// </summary>
        public string Video_controllers { get; set; }

        /// <summary>
        /// Gets or sets the current monitor (as reported by generic display drivers, such as "Default Monitor")
        /// </summary>
        public string Monitor { get; set; }

        /// <summary>
        /// Gets or sets the current size of the registry in MB
        /// </summary>
        public string Registry_size { get; set; }

        /// <summary>
        /// Gets or sets the maximum size of the registry in MB
        /// </summary>
        public string Registry_max_size { get; set; }

        /// <summary>
        /// Gets or sets the current size of the pagefile in MB
        /// </summary>
        public string Pagefile_size { get; set; }

        /// <summary>
        /// Gets or sets the maximum size of the pagefile in MB
        /// </summary>
        public string Pagefile_max_size { get; set; }

        /// <summary>
        /// Gets or sets the uniquely assigned string used to identify the machine
        /// </summary>
        public string Kuid { get; set; }

        /// <summary>
        /// Gets or sets the "manual import entry name", unavailable if the machine was not added via the manual import method
        /// </summary>
        public string Manual_entry { get; set; }

        /// <summary>
        /// Gets or sets the system architecture of the machine
        /// </summary>
        public string Sys_arch { get; set; }

        /// <summary>
        /// Gets or sets the operating system architecture of the machine
        /// </summary>
        public string Os_arch { get; set; }

        /// <summary>
        /// Gets or sets the version of the K2000 agent installed on the machine
        /// </summary>
        public string Client_version { get; set; }

        /// <summary>
        /// Gets or sets the time of the last communication from the machine
        /// </summary>
        public string Connect_time { get; set; }

        /// <summary>
        /// Gets or sets the time at which the machine was disconnected from the KACE server
        /// </summary>
        public string Disconnect_time { get; set; }

        /// <summary>
        /// Gets or sets the date and time of machine time shutdown
        /// </summary>
        public string Last_shutdown { get; set; }

        /// <summary>
        /// Gets or sets the chassis type name of the machine (i.e. Laptop, 2 in 1, etc)
        /// </summary>
        public string Chassis_type { get; set; }

        /// <summary>
        /// Gets or sets collection holding Intel Management Engine (ME) information about this machine.
        /// </summary>
        public Machine_Intel_Amt[] Machine_Intel_Amt { get; set; }
    }

    /// <summary>
    /// Encapsulates firmware information retrieved from the KACE server
    /// </summary>
    public class Machine_Intel_Amt
    {
        /// <summary>
        /// Gets or sets the inventory ID for the Intel™ AMT(s)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the numeric ID representing the Intel® AMT version
        /// </summary>
        public string VERSION { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the EM has been set up for admin, or remote, control mode
        /// </summary>
        public string CONTROL_MODE { get; set; }

        /// <summary>
        /// Gets or sets the provisioning state of the EM device
        /// </summary>
        public string STATE { get; set; }

        /// <summary>
        /// Gets or sets the version of firmware resident in memory on the mother board of the target system
        /// </summary>
        public string FW_VERSION { get; set; }

        /// <summary>
        /// Gets or sets the SKU of the Intel® Management Engine in the target system
        /// </summary>
        public string SKU { get; set; }

        /// <summary>
        /// Gets or sets the configuration mode for the target system
        /// </summary>
        public string CONFIGURATION_MODE { get; set; }

        /// <summary>
        /// Gets or sets the version of Intel® Management Engine firmware used on the target system
        /// </summary>
        public string MEI_VERSION { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Intel® AMT in the target system has been enabled by OEMs (true) or not (false)
        /// </summary>
        public string IS_AMT_SUPPORTED { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Intel® AMT in the target system has been enabled by user in BIOS (true) or not (false)
        /// </summary>
        public string IS_AMT_ENABLED_IN_BIOS { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Intel® AMT in the target system has been set up for remote control (true) or not (false)
        /// </summary>
        public string IS_AMT_CONFIGURED { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a driver has loaded on the target machine (true) or not (false)
        /// </summary>
        public string IS_MEI_ENABLED { get; set; }
    }

}
