namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class SoftwareGalleryInternalSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static SoftwareGalleryInternalSettings defaultInstance = ((SoftwareGalleryInternalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SoftwareGalleryInternalSettings())));
        
        public static SoftwareGalleryInternalSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Registry_LastPackageSourceSysDvrLib")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Registry_LastPackageSourceSysDvrLib {
            get {
                return ((string)(this["Registry_LastPackageSourceSysDvrLib"]));
            }
        }
    }
}
