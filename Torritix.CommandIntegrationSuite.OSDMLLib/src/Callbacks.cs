using System;
using Torritix.CommandIntegrationSuite.SccmUtils;

namespace Torritix.CommandIntegrationSuite.OSDMLLib
{
    public delegate void BootImageProcessingCallback(BootImageProcessingCallbackObject status);

    public delegate void DLMImportStatusCallback(DLMImportStatusCallbackObject status);

    public delegate void DLMDownloadCallback(DLMDownloadCallbackObject status);

    public delegate void DLMCatalogProcessingCallback(DLMCatalogProcessingCallbackObject status);

    /// <summary>
    /// The fatal-error delegates take the exception itself rather than a status object, one for the
    /// driver import and one for the download.
    /// </summary>
    public delegate void ImportDriversFatalErrorCallback(Exception error);

    public delegate void DownloadFatalErrorCallback(Exception error);
}

namespace Torritix.CommandIntegrationSuite.SccmUtils
{
    /// <summary>Boot image creation progress; named in SccmUtils beside its status object.</summary>
    public delegate void OSDStatusCallback(OSDStatusCallbackObject status);
}
