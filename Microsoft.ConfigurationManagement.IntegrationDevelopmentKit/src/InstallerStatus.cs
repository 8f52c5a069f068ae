namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit
{
    /// <summary>
    /// The installer's progress, as SetStatusMessage last set it: the section being processed,
    /// the percentage done, a message and the result so far.
    /// </summary>
    public class InstallerStatus
    {
        public string CurrentSection { get; set; }
        public int PercentComplete { get; set; }
        public string StatusMessage { get; set; }
        public SccmObjectInstaller.InstallerReturnValue StatusValue { get; set; }
    }
}
