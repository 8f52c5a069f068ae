namespace Torritix.CommandIntegrationSuite.FenveDex {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class FenveDexSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static FenveDexSettings defaultInstance = ((FenveDexSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new FenveDexSettings())));
        
        public static FenveDexSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Registry_LastPackageSourceConfigurePackageImport")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Registry_LastPackageSourceConfigurePackageImport {
            get {
                return ((string)(this["Registry_LastPackageSourceConfigurePackageImport"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("OSD\\lib\\Packages\\Deployment\\Torritix\\Client")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SharePath_CCTKPluginDefault {
            get {
                return ((string)(this["SharePath_CCTKPluginDefault"]));
            }
        }
    }
}
