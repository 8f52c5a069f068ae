// Stand-in for the ConfigMgr OEM deployment kit (Microsoft.ConfigurationManagement.OemDeployment):
// the create-task-sequence dialog that an OEM's dialog derives from, and the about box.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.OemDeployment
{
    public partial class CreateTaskSequenceDialog : Form
    {
        // The controls an OEM's dialog fills through its custom properties: the dialog's name, the
        // hardware group with its prompt and BIOS choice, and the Create button.
        private readonly Label labelDialogName = new Label { Name = "labelDialogName", AutoSize = true, Location = new Point(12, 12) };
        private readonly GroupBox groupHardware = new GroupBox { Name = "groupHardware", Location = new Point(12, 40), Size = new Size(360, 110) };
        private readonly RichTextBox rtbSelectThe = new RichTextBox { Name = "rtbSelectThe", ReadOnly = true, BorderStyle = BorderStyle.None, Location = new Point(10, 20), Size = new Size(340, 40) };
        private readonly CheckBox checkBoxConfigureBIOS = new CheckBox { Name = "checkBoxConfigureBIOS", Text = "Configure BIOS", AutoSize = true, Location = new Point(10, 70) };
        private readonly Button btnCreate = new Button { Name = "btnCreate", Text = "Create", Location = new Point(297, 162) };

        public CreateTaskSequenceDialog()
        {
            ClientSize = new Size(384, 197);
            groupHardware.Controls.AddRange(new Control[] { rtbSelectThe, checkBoxConfigureBIOS });
            Controls.AddRange(new Control[] { labelDialogName, groupHardware, btnCreate });
            checkBoxConfigureBIOS.CheckedChanged += (s, e) => ConfigureBIOS = checkBoxConfigureBIOS.Checked;
            btnCreate.Click += (s, e) => btnCreate_Click(s, e);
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
            labelDialogName.Text = strDialogName;
            groupHardware.Text = groupHardwareText;
            rtbSelectThe.Text = strRtbSelectThe;
            checkBoxConfigureBIOS.Checked = ConfigureBIOS;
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
