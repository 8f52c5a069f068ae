/*
 * Shows a dialog whose body is either plain text in a read-only rich text box or HTML in a web
 * browser that cannot navigate, whichever page property was set last. The dialog closes with OK or
 * Cancel from its two buttons. Callers set the title and whether Cancel is shown before showing
 * it.
 */
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot
{
    public partial class ApplyDialog : Form
    {
        public ApplyDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer gives this button a Cancel DialogResult, so the handler sets OK itself; it
        /// runs after the button's own assignment and wins.
        /// </summary>
        private void buttonOk_Click( object sender, System.EventArgs e )
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click( object sender, System.EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public string PageText
        {
            set
            {
                richTextBox2.Text = value;
                richTextBox2.Visible = true;
                webBrowser1.Visible = false;
            }
        }
        /// <summary>
        /// Setting this hides the text box, so PageText and PageHtml exclude each other and the
        /// later one decides what the dialog shows.
        /// </summary>
        public string PageHtml
        {
            set
            {
                webBrowser1.DocumentText = value;
                richTextBox2.Visible = false;
                webBrowser1.Visible = true;
            }
        }

        public string PageTitle
        {
            set
            {
                this.Text = value;
            }
        }

        public bool IsCancelButtonVisible
        {
            get
            {
                return this.buttonCancel.Visible;
            }
            set
            {
                buttonCancel.Visible = value;
            }
        }

    }
}
