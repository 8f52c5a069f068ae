using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.ConfigurationManagement.OemDeployment;
using Torritix.CommandIntegrationSuite.OsdTaskSequence.Properties;

namespace Torritix.CommandIntegrationSuite.OsdTaskSequence.Dialogs
{
    /// <summary>
    /// This class can be used to display a dialog box with the following format:
    /// -Title
    /// -One large information textbox
    /// -One logo image
    /// -Two linkable labels
    /// <para>
    /// YOU MUST SET THE TEXT ON EVERY CONTROL READ BY THIS LIBRARY,
    /// OR IT MAY NOT DISPLAY ANY KIND OF TEXT!
    /// Note that we are setting the given information here without checking if the hyperlinks
    /// are valid, if these strings are empty or null, or just unable to parse these strings.
    /// </para>
    /// </summary>
    public partial class TorritixAbout : About
    {
		#region Constructor

        /// <summary>
        /// InitializeComponent must run first. It applies the designer resources and wires the
        /// click handlers, and SetupCustomProperties then overwrites those designer texts with the
        /// values from Resources.
        /// </summary>
        public TorritixAbout()
        {
            InitializeComponent();
            textBoxFormHeader.TextChanged -= textBoxFormHeader_TextChanged;
            textBoxFormHeader.Click += textBoxFormHeader_TextChanged;
			SetupCustomProperties();
        }

		#endregion Constructor

		#region Custom overrideable methods

        /// <summary>
        /// Sets all custom properties, including:
        /// - Images
        /// - Hyperlinks and hyperlink labels
        /// - Label texts
        /// </summary>
        private void SetupCustomProperties()
        {
            // See the resources tab to set these properties
			pictureBoxLogo.Image = Resources.OEMLogo;
            // The header text is set before SelectAll, so the selection covers the whole new text.
            textBoxFormHeader.Text = Resources.About_Header;
            this.Text = Resources.About_Title;
            // SelectionAlignment affects only the selected paragraphs, so selecting everything
            // first centres the entire header.
            textBoxFormHeader.SelectAll();
            textBoxFormHeader.SelectionAlignment = HorizontalAlignment.Center;
            linkCopyright.Text = Resources.About_CopyrightLinkText;
            richTextBoxCenterContent.Text = Resources.About_CenterText;
        }

		#endregion Custom overrideable methods

		#region Event handlers

        /// <summary>
        /// Open link when user selects "View Torritix..." link.
        /// </summary>
        private void linkCopyright_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On .NET Framework, Process.Start with a single string goes through the shell, so a
            // link string opens in the default handler for its scheme.
            Process.Start(Resources.About_CopyrightLink);
        }

        private void linkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(Resources.About_SupportLink);
        }

        /// <summary>
        /// Open link when user clicks on Torritix logo
        /// </summary>
        private void pictureBoxLogo_Click(object sender, EventArgs e)
        {
            Process.Start(Resources.About_LogoLink);
        }

        private void textBoxFormHeader_TextChanged(object sender, EventArgs e)
        {
            Process.Start(Resources.About_ProductLink);
        }
        #endregion Event Handlers
    }
}
