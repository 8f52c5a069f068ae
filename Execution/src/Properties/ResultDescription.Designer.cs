namespace Torritix.Command.vProOutOfBand.Execution.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class ResultDescription : global::System.Configuration.ApplicationSettingsBase {
        
        private static ResultDescription defaultInstance = ((ResultDescription)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ResultDescription())));
        
        public static ResultDescription Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The task configuration is not valid")]
        public string BAD_CONFIGURATION {
            get {
                return ((string)(this["BAD_CONFIGURATION"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BIOS configuration is not supported on this system")]
        public string BIOS_CONFIGURATION_UNSUPPORTED {
            get {
                return ((string)(this["BIOS_CONFIGURATION_UNSUPPORTED"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unable to read the BIOS attributes of the system")]
        public string BIOS_ENUMERATION_ERROR {
            get {
                return ((string)(this["BIOS_ENUMERATION_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The BIOS password was set locally and does not match")]
        public string BIOS_PASSWORD_LOCAL_MISMATCH {
            get {
                return ((string)(this["BIOS_PASSWORD_LOCAL_MISMATCH"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The BIOS rejected the password")]
        public string BIOS_PASSWORD_REJECTED {
            get {
                return ((string)(this["BIOS_PASSWORD_REJECTED"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unable to prepare the BIOS configuration")]
        public string BIOS_SCRIPTFILE_ERROR {
            get {
                return ((string)(this["BIOS_SCRIPTFILE_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The BIOS settings could not be verified after they were set")]
        public string BIOS_VERIFICATION_FAILURE {
            get {
                return ((string)(this["BIOS_VERIFICATION_FAILURE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Boot configuration is not supported on this system")]
        public string BOOT_CONFIGURATION_UNSUPPORTED {
            get {
                return ((string)(this["BOOT_CONFIGURATION_UNSUPPORTED"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error clearing the BIOS password")]
        public string CLEAR_BIOS_PASSWORD_ERROR {
            get {
                return ((string)(this["CLEAR_BIOS_PASSWORD_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The BIOS password was not cleared")]
        public string CLEAR_BIOS_PASSWORD_FAILURE {
            get {
                return ((string)(this["CLEAR_BIOS_PASSWORD_FAILURE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The client is unavailable")]
        public string CLIENT_UNAVAILABLE {
            get {
                return ((string)(this["CLIENT_UNAVAILABLE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error enabling the boot configuration")]
        public string ENABLE_BOOTCONFIG_ERROR {
            get {
                return ((string)(this["ENABLE_BOOTCONFIG_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error reading the system power state")]
        public string GET_SYSTEM_POWER_STATE_COMMAND_ERROR {
            get {
                return ((string)(this["GET_SYSTEM_POWER_STATE_COMMAND_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The connection to the client was lost")]
        public string LOST_CONNECTION {
            get {
                return ((string)(this["LOST_CONNECTION"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error reading the Intel manageability settings")]
        public string MANAGEABILITY_ACCESS_ERROR {
            get {
                return ((string)(this["MANAGEABILITY_ACCESS_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Battery health is supported on portable systems only")]
        public string NOTEBOOK_ONLY_SUPPORT {
            get {
                return ((string)(this["NOTEBOOK_ONLY_SUPPORT"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No battery information was found")]
        public string NO_BATTERY_INFORMATION {
            get {
                return ((string)(this["NO_BATTERY_INFORMATION"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No boot sources were found")]
        public string NO_BOOT_SOURCES {
            get {
                return ((string)(this["NO_BOOT_SOURCES"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No configuration change")]
        public string NO_CONFIGURATION_CHANGE {
            get {
                return ((string)(this["NO_CONFIGURATION_CHANGE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No storage device information was found")]
        public string NO_MEDIA_DEVICE_INFO {
            get {
                return ((string)(this["NO_MEDIA_DEVICE_INFO"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No memory information was found")]
        public string NO_MEMORY_INFO {
            get {
                return ((string)(this["NO_MEMORY_INFO"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No network adapter information was found")]
        public string NO_NETWORK_INFO {
            get {
                return ((string)(this["NO_NETWORK_INFO"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No power packages were found")]
        public string NO_POWER_PACKAGES {
            get {
                return ((string)(this["NO_POWER_PACKAGES"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No processor information was found")]
        public string NO_PROCESSOR_INFO {
            get {
                return ((string)(this["NO_PROCESSOR_INFO"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No system information record exists for the client")]
        public string NO_SYSTEMINFO_RECORD {
            get {
                return ((string)(this["NO_SYSTEMINFO_RECORD"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error restarting the operating system")]
        public string OS_RESTART_ERROR {
            get {
                return ((string)(this["OS_RESTART_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error shutting down the operating system")]
        public string OS_SHUTDOWN_ERROR {
            get {
                return ((string)(this["OS_SHUTDOWN_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error changing the power state")]
        public string POWER_STATE_CHANGE_ERROR {
            get {
                return ((string)(this["POWER_STATE_CHANGE_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("S0 - Powered on")]
        public string POWER_STATE_S0_POWER_ON {
            get {
                return ((string)(this["POWER_STATE_S0_POWER_ON"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("S1 - Sleep (light)")]
        public string POWER_STATE_S0_SLEEP_LIGHT {
            get {
                return ((string)(this["POWER_STATE_S0_SLEEP_LIGHT"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("S3 - Sleep (deep)")]
        public string POWER_STATE_S3_SLEEP_DEEP {
            get {
                return ((string)(this["POWER_STATE_S3_SLEEP_DEEP"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("S4 - Hibernate")]
        public string POWER_STATE_S4_HIBERNATE {
            get {
                return ((string)(this["POWER_STATE_S4_HIBERNATE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("S5 - Powered off (soft)")]
        public string POWER_STATE_S5_POWER_OFF_SOFT {
            get {
                return ((string)(this["POWER_STATE_S5_POWER_OFF_SOFT"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unknown power state")]
        public string POWER_STATE_UNKNOWN {
            get {
                return ((string)(this["POWER_STATE_UNKNOWN"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error reading the provisioning information")]
        public string PROVISIONING_ACCESS_ERROR {
            get {
                return ((string)(this["PROVISIONING_ACCESS_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error setting the BIOS attribute")]
        public string SET_BIOS_ERROR {
            get {
                return ((string)(this["SET_BIOS_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error setting the BIOS password")]
        public string SET_BIOS_PASSWORD_ERROR {
            get {
                return ((string)(this["SET_BIOS_PASSWORD_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error setting the boot order")]
        public string SET_BOOTORDER_ERROR {
            get {
                return ((string)(this["SET_BOOTORDER_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Error reading the system information")]
        public string SYSTEMINFO_ACCESS_ERROR {
            get {
                return ((string)(this["SYSTEMINFO_ACCESS_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The system did not power off in time")]
        public string TRANSITION_TO_POWEROFF_STATE_ERROR {
            get {
                return ((string)(this["TRANSITION_TO_POWEROFF_STATE_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The system did not power on in time")]
        public string TRANSITION_TO_POWERON_STATE_ERROR {
            get {
                return ((string)(this["TRANSITION_TO_POWERON_STATE_ERROR"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("A requested boot source was not found on the system")]
        public string UNIDENTIFIED_BOOT_SOURCE {
            get {
                return ((string)(this["UNIDENTIFIED_BOOT_SOURCE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Unable to determine the machine type")]
        public string UNIDENTIFIED_MACHINE_TYPE {
            get {
                return ((string)(this["UNIDENTIFIED_MACHINE_TYPE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No trust relationship with the BIOS: the BIOS password is set")]
        public string UNSUCCESSFUL_BIOS_PASSWORD_SET {
            get {
                return ((string)(this["UNSUCCESSFUL_BIOS_PASSWORD_SET"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The BIOS attribute is not supported on this system")]
        public string UNSUPPORTED_BIOS_ATTRIBUTE {
            get {
                return ((string)(this["UNSUPPORTED_BIOS_ATTRIBUTE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The boot source is not supported")]
        public string UNSUPPORTED_BOOTSOURCE {
            get {
                return ((string)(this["UNSUPPORTED_BOOTSOURCE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The feature is not supported on this system")]
        public string UNSUPPORTED_FEATURE {
            get {
                return ((string)(this["UNSUPPORTED_FEATURE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("The power package is not supported on this system")]
        public string UNSUPPORTED_POWER_PACKAGE {
            get {
                return ((string)(this["UNSUPPORTED_POWER_PACKAGE"]));
            }
        }
    }
}
