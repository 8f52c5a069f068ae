// Stand-in for the ConfigMgr console's dialog foundation (AdminUI.DialogFoundation): the form an
// extension dialog derives from. The console (or its stand-in host) gives it the connection, the
// form and page data, and calls Initialize(assembly, formData, pageData) before showing it.
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.AdminConsole
{
    public partial class SmsCustomDialog : Form
    {
        /// <summary>The SMS provider connection of the console session.</summary>
        public ConnectionManagerBase ConnectionManager { get; set; }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Called by the console with the extension's assembly and its form and page data. The
        /// parameterless Initialize is the dialog's own: a dialog that has one calls it itself.
        /// </summary>
        public virtual bool Initialize(Assembly assembly, SmsFormData formData, SmsPageData pageData)
        {
            return true;
        }

        public virtual void Initialize()
        {
        }
    }

    /// <summary>What the console knows of the dialog being opened.</summary>
    public partial class SmsPageData
    {
        public SmsPageData(string dialogId)
        {
            DialogId = dialogId;
        }

        public string DialogId { get; }
    }

    public partial class SmsFormData
    {
    }
}
