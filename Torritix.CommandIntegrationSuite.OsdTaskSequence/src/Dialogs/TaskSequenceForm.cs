using System;
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.DialogFramework;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.CustomReboot;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;
using Microsoft.ConfigurationManagement.OemDeployment;

using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.SccmUtilsProperties;

using Torritix.CommandIntegrationSuite.UiCommon;
using Torritix.CommonFramework.Logging;

using Torritix.CommandIntegrationSuite.OsdTaskSequence.Properties;

namespace Torritix.CommandIntegrationSuite.OsdTaskSequence.Dialogs
{
    /// <summary>
    /// Class to display custom task sequence.
    /// </summary>
    public partial class TaskSequenceForm : CreateTaskSequenceDialog
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskSequenceForm"/> class.
        /// </summary>
        /// <param name="connectionManager">The connection manager.</param>
        /// <param name="currentTaskSequenceXml">The current task sequence XML</param>
        /// <param name="baseRegKey">The base registry key.</param>
        /// <param name="templateFile">The template file.</param>
        public TaskSequenceForm(ConnectionManagerBase connectionManager, XmlDocument currentTaskSequenceXml, string baseRegKey, string templateFile)
            : base(connectionManager, currentTaskSequenceXml, baseRegKey, templateFile)
        {
            // Every constructor subscribes the same Load handler, so the configuration and
            // permission checks run however the form was built.
            Load += TaskSequenceForm_Load;
        }

        public TaskSequenceForm()
        {
            Load += TaskSequenceForm_Load;
        }

        public TaskSequenceForm(ConnectionManagerBase connectionManager)
            : base(connectionManager, null, null, null)
        {
            Load += TaskSequenceForm_Load;
        }

        #endregion Constructors

        #region Custom overrideable methods

        /// <summary>
        /// Saves the XML document to the file it was loaded from, clearing the read-only flag first.
        /// </summary>
        /// <param name="XmlDoc">The XML document to save.</param>
        public void SaveXmlInURI(XmlDocument XmlDoc)
        {
            string LocalPath = new Uri(XmlDoc.BaseURI).LocalPath;
            FileInfo fi = new FileInfo(LocalPath);
            if (fi.IsReadOnly)
            {
                // Subtracting the flag is only valid because IsReadOnly was checked first. Without
                // clearing it, Save fails on a read-only file.
                fi.Attributes -= FileAttributes.ReadOnly;
            }
            XmlDoc.Save(LocalPath);
        }

        /// <summary>
        /// Replaces close button's functionality
        /// The TS is appended with possible deployment options.
        /// </summary>
        /// <param name="sender">
        /// sender
        /// </param>
        /// <param name="e">
        /// e
        /// </param>
        protected override void btnCreate_Click(object sender, EventArgs e)
        {
            // An invalid page skips the merge, but the base handler below still runs.
            if (IsPageValid())
            {
                CreateTaskSequenceDialog_ExtensionsUtils TaskSequenceDialog_ExtensionsUtils = new CreateTaskSequenceDialog_ExtensionsUtils();
                // Result codes are merged into both templateXml and configXml in memory.
                templateXml = TaskSequenceDialog_ExtensionsUtils.AddResultCodesFromCCTK(Connection, templateXml, configXml);

                WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                bool hasAdministrativeRight = pricipal.IsInRole(WindowsBuiltInRole.Administrator);
                // Only members of the local Administrators group write the merged documents back
                // to disk. Other users keep the merge in memory only.
                if (hasAdministrativeRight)
                {
                    SaveXmlInURI(templateXml);
                    SaveXmlInURI(configXml);
                }

                // This runs after the save, so the files on disk keep the old package IDs and only
                // the in-memory template gets the replaced reference.
                if (ConfigureBIOS)
                {
                    templateXml = TaskSequenceDialog_ExtensionsUtils.FixCCTKPackageReference(Connection, templateXml, configXml);
                }

            }

            // Runs whether or not the page was valid.
            base.btnCreate_Click(sender, e);
        }

        /// <summary>
        /// The vendor registry keys, names and WMI class names are assigned before the base call,
        /// so base.SetupCustomProperties runs with them already in place.
        /// </summary>
        protected override void SetupCustomProperties()
        {
            BaseRegistryKey = Resources.Registry_BaseVendorRegKey;
            BaseRegistryKey64 = Resources.Registry_BaseVendorRegKey64bit;
            OemName = Resources.OEMName;
            OemShortName = Resources.OEMShortName;
            DeploymentWmiClassName = Resources.DeploymentWmiClassName;
            RebootWmiClassName = Resources.RebootWmiClassName;
            
            SelectedTaskSequenceName = Resources.SelectedTaskSequenceName;
            strDialogName = Resources.DialogName;
            groupHardwareText = Resources.GroupHardwareText;
            strRtbSelectThe = "Select the client hardware items to configure in this task sequence";            
            this.Text = Resources.SelectedTaskSequenceName;
            boolSysprepPackage = false;
            boolcmbSysprepPackage = false;

            base.SetupCustomProperties();
        }

        #endregion Custom overrideable methods

        #region EventHandler

        /// <summary>
        /// Event handler for form load.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void TaskSequenceForm_Load(object sender, EventArgs e)
        {
            // If program configuration cannot be initialised, the handler returns here, skipping
            // both the log lines and the permission check.
            if (!ProgramConfigData.InitProgramConfigData(true))
            {
                return;
            }
            Log.Write(LogLevelEnum.Warning, string.Empty, $"Logging started at: {DateTime.Now.ToString()}");
            Log.Write(LogLevelEnum.Warning, "TSF-TSFL01", "Launching the Create Torritix Task Sequence feature");

            // Do permission checks.
            if (!DoesUserHavePermissions())
            {
                // Closing from Load ends the form before the user can work with it.
                this.Close();
                return;
            }
        }

        /// <summary>
        /// Checks if the user has the required permissions to launch application.
        /// </summary>
        /// <returns>True if user has required permissions.</returns>
        private bool DoesUserHavePermissions()
        {
            return ((new RuntimePermissionsValidator(Resources.localAppName,
                                                    Resources.localErrorLaunchingFeature))
                    .CheckRuntimePermissions());
        }
        
        #endregion EventHandler
    }
}
