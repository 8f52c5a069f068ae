namespace Torritix.CommandIntegrationSuite.BelneVo {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class BelneVoSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static BelneVoSettings defaultInstance = ((BelneVoSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new BelneVoSettings())));
        
        public static BelneVoSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Registry_LastPackageSourceMonitorPackageImport")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Registry_LastPackageSourceMonitorPackageImport {
            get {
                return ((string)(this["Registry_LastPackageSourceMonitorPackageImport"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OSD\\lib\\Packages\\Deployment\\Torritix\\Client")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SharePath_OMCIPluginDefault {
            get {
                return ((string)(this["SharePath_OMCIPluginDefault"]));
            }
        }
    }
}
