namespace Torritix.ConfigMgr.SoftwareGalleryApi.Domains.Catalog {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class InternalSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static InternalSettings defaultInstance = ((InternalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new InternalSettings())));
        
        public static InternalSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Address of the application catalog. The published address is not part of the sources:
        /// this placeholder resolves nowhere; the program's configuration file or the registry value
        /// SoftwareCatalogPath names the catalog to use.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://softwaregallery.invalid/TorritixAppCatalogPC.cab")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string TorritixApplicationCatalog {
            get {
                return ((string)(this["TorritixApplicationCatalog"]));
            }
        }
    }
}
