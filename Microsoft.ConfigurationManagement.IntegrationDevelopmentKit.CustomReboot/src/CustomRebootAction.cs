using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    /// <summary>
    /// The task sequence editor's page of the custom reboot step. A vendor page derives from it and
    /// gives, in SetupCustomProperties (run when the page loads), its registry keys, names and the WMI
    /// classes of its deployment and reboot actions; the support link opens the vendor's help.
    /// </summary>
    [ToolboxItem(false)]
    public partial class CustomRebootAction : UserControl
    {
        protected Label labelStepName = new Label();
        protected LinkLabel linkSupport = new LinkLabel();

        public CustomRebootAction()
        {
            labelStepName.AutoSize = true;
            labelStepName.Dock = DockStyle.Top;
            linkSupport.AutoSize = true;
            linkSupport.Dock = DockStyle.Bottom;
            linkSupport.Text = "Support";
            Controls.Add(labelStepName);
            Controls.Add(linkSupport);
            linkSupport.LinkClicked += (sender, e) => linkSupport_LinkClicked(sender, e);
            Load += (sender, e) =>
            {
                SetupCustomProperties();
                labelStepName.Text = TaskStepName;
            };
        }

        public CustomRebootAction(SmsPageData pageData)
            : this()
        {
        }

        protected string BaseRegistryKey { get; set; }

        protected string BaseRegistryKey64 { get; set; }

        protected string OemName { get; set; }

        protected string OemShortName { get; set; }

        /// <summary>The name the reboot step is shown under.</summary>
        protected string TaskStepName { get; set; }

        protected string DeploymentWmiClassName { get; set; }

        protected string RebootWmiClassName { get; set; }

        protected virtual void SetupCustomProperties()
        {
        }

        protected virtual void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
    }

    /// <summary>The options page of the custom reboot step; a vendor page gives its title.</summary>
    [ToolboxItem(false)]
    public partial class CustomRebootOptions : UserControl
    {
        public CustomRebootOptions()
        {
        }

        public CustomRebootOptions(SmsPageData pageData)
            : this()
        {
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
