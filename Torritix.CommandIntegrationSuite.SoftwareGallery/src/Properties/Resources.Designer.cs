namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Properties {
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new System.Resources.ResourceManager("Torritix.CommandIntegrationSuite.SoftwareGallery.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string localCatalogDirectoryApplicationsNotAvailable {
            get {
                return ResourceManager.GetString("localCatalogDirectoryApplicationsNotAvailable", resourceCulture);
            }
        }
        internal static string localCatalogDriverPackagesNotAvailable {
            get {
                return ResourceManager.GetString("localCatalogDriverPackagesNotAvailable", resourceCulture);
            }
        }
        internal static string localCatalogDownloadSuccessMessage {
            get {
                return ResourceManager.GetString("localCatalogDownloadSuccessMessage", resourceCulture);
            }
        }
        internal static string localCatalogDownloadFailedMessage {
            get {
                return ResourceManager.GetString("localCatalogDownloadFailedMessage", resourceCulture);
            }
        }
        internal static string localCatalogDownloadingMessage {
            get {
                return ResourceManager.GetString("localCatalogDownloadingMessage", resourceCulture);
            }
        }
        internal static string localCatalogNetworkError {
            get {
                return ResourceManager.GetString("localCatalogNetworkError", resourceCulture);
            }
        }
        internal static string localCatalogExtractionFailure {
            get {
                return ResourceManager.GetString("localCatalogExtractionFailure", resourceCulture);
            }
        }
        internal static string localImportStatusUnknown {
            get {
                return ResourceManager.GetString("localImportStatusUnknown", resourceCulture);
            }
        }
        internal static string localImportDownloading {
            get {
                return ResourceManager.GetString("localImportDownloading", resourceCulture);
            }
        }
        internal static string localImportStarting {
            get {
                return ResourceManager.GetString("localImportStarting", resourceCulture);
            }
        }
        internal static string localSyncStatusUnknown {
            get {
                return ResourceManager.GetString("localSyncStatusUnknown", resourceCulture);
            }
        }
        internal static string localInvalidUsernameWarning {
            get {
                return ResourceManager.GetString("localInvalidUsernameWarning", resourceCulture);
            }
        }
        internal static string localInvalidDestinationPathError {
            get {
                return ResourceManager.GetString("localInvalidDestinationPathError", resourceCulture);
            }
        }
        internal static string localDistributionPointsLookupError {
            get {
                return ResourceManager.GetString("localDistributionPointsLookupError", resourceCulture);
            }
        }
        internal static string localNoDistributionPointsAvailable {
            get {
                return ResourceManager.GetString("localNoDistributionPointsAvailable", resourceCulture);
            }
        }
        internal static string localPathPermissionError {
            get {
                return ResourceManager.GetString("localPathPermissionError", resourceCulture);
            }
        }
        internal static string localCabSelectionWarning {
            get {
                return ResourceManager.GetString("localCabSelectionWarning", resourceCulture);
            }
        }
        internal static string localDownloadCanceledError {
            get {
                return ResourceManager.GetString("localDownloadCanceledError", resourceCulture);
            }
        }
        internal static string localDetailDownloadFailure {
            get {
                return ResourceManager.GetString("localDetailDownloadFailure", resourceCulture);
            }
        }
        internal static string localDetailDistributApplicationFailure {
            get {
                return ResourceManager.GetString("localDetailDistributApplicationFailure", resourceCulture);
            }
        }
        internal static string localDetailCreateApplicationFailure {
            get {
                return ResourceManager.GetString("localDetailCreateApplicationFailure", resourceCulture);
            }
        }
        internal static string localErrorSummaryApplicationRetrieve {
            get {
                return ResourceManager.GetString("localErrorSummaryApplicationRetrieve", resourceCulture);
            }
        }
        internal static string localInvalidProxyServerName {
            get {
                return ResourceManager.GetString("localInvalidProxyServerName", resourceCulture);
            }
        }
        internal static string localInvalidProxyPortNumber {
            get {
                return ResourceManager.GetString("localInvalidProxyPortNumber", resourceCulture);
            }
        }
        internal static string localCatalogCanceledMessage {
            get {
                return ResourceManager.GetString("localCatalogCanceledMessage", resourceCulture);
            }
        }
        internal static string localErrorAppClose {
            get {
                return ResourceManager.GetString("localErrorAppClose", resourceCulture);
            }
        }
        internal static string localErrorCatalogDownloadError {
            get {
                return ResourceManager.GetString("localErrorCatalogDownloadError", resourceCulture);
            }
        }
        internal static string localSoftwareGalleryWizardTitle {
            get {
                return ResourceManager.GetString("localSoftwareGalleryWizardTitle", resourceCulture);
            }
        }
        internal static string localUpdateCompleted {
            get {
                return ResourceManager.GetString("localUpdateCompleted", resourceCulture);
            }
        }
        internal static string localNoAppToSync {
            get {
                return ResourceManager.GetString("localNoAppToSync", resourceCulture);
            }
        }
        internal static string localCredentialCharacterLimitWarning {
            get {
                return ResourceManager.GetString("localCredentialCharacterLimitWarning", resourceCulture);
            }
        }
        internal static string localAppLoadFatalError {
            get {
                return ResourceManager.GetString("localAppLoadFatalError", resourceCulture);
            }
        }
        internal static string localCreateApplicationSuccess {
            get {
                return ResourceManager.GetString("localCreateApplicationSuccess", resourceCulture);
            }
        }
        internal static string localCreateApplicationFailure {
            get {
                return ResourceManager.GetString("localCreateApplicationFailure", resourceCulture);
            }
        }
        internal static string localUpdateProcessing {
            get {
                return ResourceManager.GetString("localUpdateProcessing", resourceCulture);
            }
        }
        internal static string localUpdateApplicationSuccess {
            get {
                return ResourceManager.GetString("localUpdateApplicationSuccess", resourceCulture);
            }
        }
        internal static string localUpdateApplicationFailure {
            get {
                return ResourceManager.GetString("localUpdateApplicationFailure", resourceCulture);
            }
        }
        internal static string localApplicationDistributing {
            get {
                return ResourceManager.GetString("localApplicationDistributing", resourceCulture);
            }
        }
        internal static System.Drawing.Icon SccmIcon {
            get {
                object obj = ResourceManager.GetObject("SccmIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static System.Drawing.Bitmap softwareGallerySubTitleImage {
            get {
                object obj = ResourceManager.GetObject("softwareGallerySubTitleImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string localApplicationCreation {
            get {
                return ResourceManager.GetString("localApplicationCreation", resourceCulture);
            }
        }
    }
}
