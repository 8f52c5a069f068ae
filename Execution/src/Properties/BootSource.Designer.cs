namespace Torritix.Command.vProOutOfBand.Execution.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class BootSource : global::System.Configuration.ApplicationSettingsBase {
        
        private static BootSource defaultInstance = ((BootSource)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new BootSource())));
        
        public static BootSource Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Hard-Disk|HDD")]
        public string BOOT_SOURCE_HDD {
            get {
                return ((string)(this["BOOT_SOURCE_HDD"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CD/DVD|Optical")]
        public string BOOT_SOURCE_CD_DVD {
            get {
                return ((string)(this["BOOT_SOURCE_CD_DVD"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Network|NIC|PXE")]
        public string BOOT_SOURCE_NIC {
            get {
                return ((string)(this["BOOT_SOURCE_NIC"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("USB")]
        public string BOOT_SOURCE_USB {
            get {
                return ((string)(this["BOOT_SOURCE_USB"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Floppy|Diskette")]
        public string BOOT_SOURCE_DISKETTE {
            get {
                return ((string)(this["BOOT_SOURCE_DISKETTE"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("|")]
        public char MATCH_OR {
            get {
                return ((char)(this["MATCH_OR"]));
            }
        }
    }
}
