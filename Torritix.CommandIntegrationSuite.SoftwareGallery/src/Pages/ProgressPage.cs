/*
 * Tracks whether the progress page's process has started; the flag begins false and nothing here
 * sets it back.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    using CommonFramework.Logging;
    using Properties;
    using ServiceContracts.Sccm.Objects;
    
    class ProgressPage
    {
        internal bool IsProcessRunning { get; private set; }

        internal void SetProgressRunning()
        {
            IsProcessRunning = true;
        }
    }
}
