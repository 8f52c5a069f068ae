// Stand-in for the ConfigMgr OEM deployment kit (Microsoft.ConfigurationManagement.OemDeployment):
// the create-task-sequence dialog that an OEM's dialog derives from, and the about box.
using System;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class CreateTaskSequenceDialog : Form
    {
        public CreateTaskSequenceDialog()
        {
            Load += (s, e) => SetupCustomProperties();
        }

        public CreateTaskSequenceDialog(ConnectionManagerBase connectionManager, XmlDocument currentTaskSequenceXml, string baseRegKey, string templateFile)
            : this()
        {
            Connection = connectionManager as WqlConnectionManager;
            configXml = currentTaskSequenceXml;
            BaseRegistryKey = baseRegKey;
            if (!string.IsNullOrEmpty(templateFile))
            {
                templateXml = new XmlDocument();
                templateXml.Load(templateFile);
            }
        }

        protected WqlConnectionManager Connection { get; set; }

        protected XmlDocument templateXml;
        protected XmlDocument configXml;
        protected bool ConfigureBIOS;
        protected string BaseRegistryKey;
        protected string BaseRegistryKey64;
        protected string OemName;
        protected string OemShortName;
        protected string DeploymentWmiClassName;
        protected string RebootWmiClassName;
        protected string SelectedTaskSequenceName;
        protected string strDialogName;
        protected string groupHardwareText;
        protected string strRtbSelectThe;
        protected bool boolSysprepPackage;
        protected bool boolcmbSysprepPackage;

        protected virtual void SetupCustomProperties()
        {
        }

        protected virtual void btnCreate_Click(object sender, EventArgs e)
        {
            CreateTaskSequencePackage();
            DialogResult = DialogResult.OK;
            Close();
        }

        protected bool IsPageValid()
        {
            return templateXml != null && configXml != null;
        }
    }

    public partial class About : Form
    {
        protected PictureBox pictureBoxLogo = new PictureBox();
        protected RichTextBox textBoxFormHeader = new RichTextBox();
        protected LinkLabel linkCopyright = new LinkLabel();
        protected LinkLabel linkSupport = new LinkLabel();
        protected RichTextBox richTextBoxCenterContent = new RichTextBox();
        protected Button buttonOK = new Button();
    }
}
