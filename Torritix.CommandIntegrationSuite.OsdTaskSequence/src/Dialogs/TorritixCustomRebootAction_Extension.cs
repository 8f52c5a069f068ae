using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using Torritix.CommandIntegrationSuite.OsdTaskSequence.Properties;

namespace Torritix.CommandIntegrationSuite.OsdTaskSequence.Dialogs
{
    /// <summary>
    /// Class to display custom action options.
    /// </summary>
    public partial class TorritixCustomRebootAction_Extension : CustomRebootAction 
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TorritixCustomRebootAction_Extension"/> class.
        /// </summary>
        public TorritixCustomRebootAction_Extension()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TorritixCustomRebootAction_Extension"/> class.
        /// </summary>
        /// <param name="pageData">The page data.</param>
        public TorritixCustomRebootAction_Extension(SmsPageData pageData)
            : base(pageData)
        {
        }

        #endregion Constructors

        #region Custom overrideable methods

        /// <summary>
        /// Sets up custom properties.
        /// </summary>
        protected override void SetupCustomProperties()
        {
            // These supply the vendor registry keys, names and WMI class names to the base page.
            // TaskStepName is the display name of the reboot step.
            BaseRegistryKey = Resources.Registry_BaseVendorRegKey;
            BaseRegistryKey64 = Resources.Registry_BaseVendorRegKey64bit;
            OemName = Resources.OEMName;
            OemShortName = Resources.OEMShortName;
            TaskStepName = Resources.DefaultDisplay_TorritixCustomRebootAction_Extension;
            DeploymentWmiClassName = Resources.DeploymentWmiClassName;
            RebootWmiClassName = Resources.RebootWmiClassName;
        }

        /// <summary>
        /// Replaces the base support link so that it opens the vendor About box. Show is modeless,
        /// so the page stays usable and every click opens a further About window.
        /// </summary>
        protected override void linkSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            TorritixAbout dlgAbout = new TorritixAbout();
            dlgAbout.Show();
        }
        #endregion Custom overrideable methods

    }
}
