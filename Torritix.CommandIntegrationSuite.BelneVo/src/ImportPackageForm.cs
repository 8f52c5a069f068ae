/*
 * Runs a wizard dialog that takes a Command | Monitor install executable, a set of distribution
 * points and a UNC destination folder, then hands them to a results dialog that does the import.
 * On load the form checks configuration and runtime permissions, fills the distribution point list
 * and restores the last destination folder. Every change to the destination text box is validated
 * by probing the folder, and the OK button is enabled or disabled to match. The other destination
 * controls (browse, restore default) only write that text box, so `_pkgDestinationPath` changes
 * only through that validation or the restore link.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Torritix.CommonFramework.Logging;
using Torritix.CommandIntegrationSuite.UiCommon;
using Torritix.CommandIntegrationSuite.SccmUtils;

using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Torritix.CommandIntegrationSuite.BelneVo.Dialogs
{
    public partial class ImportPackageForm:TorritixSmsCustomDialog
    {
        /// <summary>
        /// Created on the first OK click that passes every check and reused on later clicks.
        /// </summary>
        private ResultsForm _resultsForm;
        /// <summary>
        /// Mirrors the MOFImport check box; starts true because the designer starts the box
        /// checked, and the CheckedChanged handler keeps the two in step.
        /// </summary>
        private bool MofFileImportCheckedStatus = true;
        /// <summary>
        /// Destination folder handed to the package on OK; the text box can hold an unaccepted
        /// value, so this field, not the box text, is what gets used.
        /// </summary>
        private string _pkgDestinationPath = string.Empty;
        public const string SERVER_NAME = "ServerName";
        public const string SITE_CODE = "ConnectedSiteCode";
        /// <summary>
        /// Format for the default site share: server, site code, then the share folder from
        /// settings. With server "srv01" and site "ABC" it yields \\srv01\SMS_ABC\ followed by the
        /// configured folder name.
        /// </summary>
        public const string SITESHARE = @"\\{0}\SMS_{1}\{2}";

        /// <summary>
        /// A separate connection, used only to read the server name and site code when building the
        /// default share path; the package work goes through base.ConnectionManager.
        /// </summary>
        private readonly Connection _configMgrConnection = new Connection();

        public ImportPackageForm()
        {
            InitializeComponent();
            // Loads the last chosen executable path into the read-only box before Load runs, so OK
            // can succeed without browsing if that path is still valid.
            textBoxOMCIFile.Text = Registry.GetValue(RegSettingType.HKCU, Properties.Resources.Registry_LastPath, string.Empty);
        }

        /// <summary>
        /// Checks, in order: a file is named, the package is a valid DUP, and an existing package
        /// may be replaced. Only then does it open the results dialog. Any failed check returns and
        /// leaves the wizard open for another try.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string selectedOMCIPath = textBoxOMCIFile.Text;

            if (string.IsNullOrEmpty(selectedOMCIPath))
            {
                // The box is read-only, so it can only be empty when nothing was stored and
                // nothing has been browsed yet.
                MessageBox.Show("No File specified\nPlease select a valid Torritix Command | Monitor DUP file to proceed", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Log.Write(LogLevelEnum.DEBUG, "DCMPI-BOC01", $"Selected Torritix Command | Monitor file: {selectedOMCIPath}");

            OMCIPackageUtils omciPackageUtils = new OMCIPackageUtils(base.ConnectionManager);
            SoftwarePackage softwarePackage = new SoftwarePackage(selectedOMCIPath);
            if (omciPackageUtils.isInvalidOMCIDUP(softwarePackage))
            {
                Log.Write(LogLevelEnum.DEBUG, "DCMPI-BOC02", $"Invalid Torritix Command | Monitor DUP: {softwarePackage}");
                MessageBox.Show("Invalid Torritix Command | Monitor DUP selected\nSelect another EXE", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Fills in the package details, passing whether hardware inventory classes should be
            // imported, before anything is saved or the destination is set.
            omciPackageUtils.PopulateInformation(softwarePackage, MofFileImportCheckedStatus);

            // Both paths are saved here, after validation. A later "No" to the replace prompt
            // therefore still keeps them for next time.
            Registry.SetValue(RegSettingType.HKCU, Properties.Resources.Registry_LastPath, selectedOMCIPath);
            Registry.SetValue(RegSettingType.HKCU, BelneVoSettings.Default.Registry_LastPackageSourceMonitorPackageImport, _pkgDestinationPath);

            // Taken from the field, not the text box, so only a folder accepted by the
            // text-changed handler reaches the package.
            softwarePackage.PackageFolderPath = _pkgDestinationPath;

            bool isPackageExist = false;
            // Looks the name up among the packages the helper lists; a match asks whether to
            // replace it, and "No" ends the click with no further action.
            if (omciPackageUtils.IsPackagePresent(softwarePackage.PackageName, omciPackageUtils.GetOMCIPacakges()))
            {
                Log.Write(LogLevelEnum.INFO,"DCMPI-BOC03","Torritix Command | Monitor Package is already present in SCCM");
               
                if (DialogResult.Yes == MessageBox.Show("The Torritix Command | Monitor Package is already present in SCCM.\n Do you wish to delete the existing package and recreate it ?\n", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    // This flag is passed on to the results dialog, which receives the replace
                    // decision through it.
                    isPackageExist = true;
                   
                    Log.Write(LogLevelEnum.INFO, "DCMPI-BOC04", "Successfully deleted existing Torritix Command | Monitor package and recreate new Torritix Command | Monitor package");

                }
                else
                {
                    return;
                }
            }

            // Read at OK time, so any check changes made while the wizard was open are included.
            List<string> selectedDPs = base.GetSelectedDP(checkedListBoxDPNames);
            if (_resultsForm == null)
            {
                _resultsForm = new ResultsForm();
            }
            _resultsForm.InitializeFormData(softwarePackage, isPackageExist, this, (WqlConnectionManager)base.ConnectionManager, selectedDPs);
            // The wizard is hidden while the modal results dialog runs, with the wizard as owner,
            // and is closed once that dialog returns.
            this.Hide();
            _resultsForm.ShowDialog(this);
            this.Close();
        }

        /// <summary>
        /// Called from Load only after the config and permission checks pass. Writing the text box
        /// fires the text-changed handler, so the restored path is validated and the OK button set
        /// at once.
        /// </summary>
        private void InitializeFormData()
        {
            base.populateCheckedListBoxWithDistributionPoints(this.checkedListBoxDPNames);
            _pkgDestinationPath = GetLastUsedDestinationPath();
            commandMonitorDestPathTxtBx.Text = _pkgDestinationPath;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Matches the designer's DialogResult on this button and the form's CancelButton, so
            // Escape and the button end the same way.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Properties.Resources.OMCI_Package_Import_Help, Properties.Resources.Help_Caption);
        }

        /// <summary>
        /// Starts the file dialog at the current file if it still exists, else at its folder if
        /// that exists. With no file chosen yet, it starts at the last browsed folder kept in the
        /// registry.
        /// </summary>
        private void buttonBrowseOMCI_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Multiselect = false;
            if (!String.IsNullOrEmpty(this.textBoxOMCIFile.Text))
            {
                //user has already selected an OMCI install package so point the browser to the file or, if it has been deleted, to its directory
                if (System.IO.File.Exists(this.textBoxOMCIFile.Text))
                {
                    openFileDlg.FileName = this.textBoxOMCIFile.Text;
                }
                else if (Directory.Exists(System.IO.Path.GetDirectoryName(this.textBoxOMCIFile.Text)))
                {
                    openFileDlg.InitialDirectory = System.IO.Path.GetDirectoryName(this.textBoxOMCIFile.Text);
                }
            }
            else
            {
                //see if we have the last dir in the registry and if valid point the browser to this dir
                string lastDir = Registry.GetValue<string>(RegSettingType.HKCU, Properties.Resources.Registry_LastDir, null);
                if (lastDir != null && Directory.Exists(lastDir))
                {
                    openFileDlg.InitialDirectory = lastDir;
                }
            }
            // Only .exe files are offered, so the DUP check in the OK handler sees executables
            // picked here.
            openFileDlg.Filter = "Torritix Command Monitor install|*.exe";

            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                this.textBoxOMCIFile.Text = openFileDlg.FileName;
                // The folder is stored on every successful pick, not only on OK, so the next
                // browse opens there even if this run is cancelled.
                Registry.SetValue(RegSettingType.HKCU, Properties.Resources.Registry_LastDir, System.IO.Path.GetDirectoryName(openFileDlg.FileName));
            }
        }

        private void CreateOMCIPackageForm_Load(object sender, EventArgs e)
        {
            // A false result returns early, leaving the form open with an empty distribution point
            // list and no destination path.
            if (false == ProgramConfigData.InitProgramConfigData(true))
                return;

            Log.Write(LogLevelEnum.INFO, string.Empty, $"Logging started at: {DateTime.Now.ToString()}");
            Log.Write(LogLevelEnum.INFO, "DCMPI-COPFL01", "Launching the Import Torritix Command | Monitor Package feature");

            // The validator shows its own error text, so a failed check just closes the form
            // quietly.
            if (!DoesUserHavePermissions())
            {
                this.Close();
                return;
            }

            LogUtils.LogConnectionInfo((WqlConnectionManager)base.ConnectionManager);

            InitializeFormData();
        }

        private bool DoesUserHavePermissions()
        {
            RuntimePermissionsValidator runtimeValidaor = new RuntimePermissionsValidator(
                        Properties.Resources.localAppName,
                        Properties.Resources.localErrorLaunchingFeature);

            // Check if user has runtime permissions to launch the feature, the function below will show an error message if the user doesn't have the valid permissions
            return runtimeValidaor.CheckRuntimePermissions();
        }

        #region Import MOF Import related methods
        private void MOFImport_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the check state into the field read by the OK handler.
            if (MOFImport.Checked)
            {
                MofFileImportCheckedStatus = true;
            }
            else
            {
                MofFileImportCheckedStatus = false;
            }
        }

        #region Destination path related methods
        /// <summary>
        /// Builds a Uri and asks whether it is UNC. A local path such as C:\pkgs parses as a file
        /// URI and returns false. A string Uri cannot parse throws, and the caller's catch handles
        /// it. Empty or whitespace input is logged and returns false without parsing.
        /// </summary>
        private static bool IsUncPath(string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                Uri uri = new Uri(path);
                if (uri.IsUnc)
                {
                    return true;
                }
                else
                {
                    Log.Write(LogLevelEnum.INFO, "DCMPI-IUP01", $"The path is not a UNC path: {path}");
                    return false;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.INFO, "DCMPI-IUP02", $"The path is not a UNC path: {path}");
                return false;
            }
        }

        /// <summary>
        /// The single place where a typed or programmatic destination is accepted. An existing UNC
        /// folder that can be listed enables OK and becomes `_pkgDestinationPath`. Every other
        /// outcome shows the red warning and disables OK, leaving the field at its last accepted
        /// value.
        /// </summary>
        private void commandMonitorDestPathTxtBx_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string destinationPath = (sender as TextBox).Text;
                if (!string.IsNullOrEmpty(destinationPath) && Directory.Exists(destinationPath))
                {
                    // Set by either catch so the success branch below runs only when the listing
                    // went through.
                    bool isException = false;
                    if (IsUncPath(destinationPath))
                    {
                        try
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(destinationPath);
                            // The listing result is not used; the call only proves the folder can
                            // be read, since Directory.Exists can be true without read access.
                            FileSystemInfo[] files = dirInfo.GetFileSystemInfos();
                        }
                        catch (System.Security.SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCMPI-CMDPT01", $"An security exception occurred: {ex.Message}");
                            commandMonitorDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            commandMonitorDestPathWarningLbl.Visible = true;
                            this.buttonOK.Enabled = false;
                            isException = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCMPI-CMDPT02", $"An exception occurred: {ex.Message}");
                            commandMonitorDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            commandMonitorDestPathWarningLbl.Visible = true;
                            this.buttonOK.Enabled = false;
                            isException = true;
                        }

                        if (!isException)
                        {
                            commandMonitorDestPathWarningLbl.Visible = false;
                            this.buttonOK.Enabled = true;
                            // The only line in the handler that assigns the field, so it never
                            // holds a path that failed these checks.
                            _pkgDestinationPath = destinationPath;
                        }
                    }
                    else
                    {
                        commandMonitorDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                        commandMonitorDestPathWarningLbl.Visible = true;
                        this.buttonOK.Enabled = false;
                    }
                }
                else
                {
                    // Reached for empty text or a folder that does not exist, which was just
                    // checked above. Listing it is expected to throw, and the exception picks the
                    // warning text.
                    if (!Directory.Exists(destinationPath))
                    {
                        try
                        {
                            // An empty string makes the DirectoryInfo constructor throw
                            // ArgumentException, which falls to the general catch and shows the
                            // invalid-path text.
                            DirectoryInfo dirInfo = new DirectoryInfo(destinationPath);
                            FileSystemInfo[] files = dirInfo.GetFileSystemInfos();
                            // If the listing succeeds anyway, the handler returns and leaves
                            // warning, OK button and field as they were.
                            return;
                        }
                        catch (System.Security.SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCMPI-CMDPT03", $"An security exception occurred: {ex.Message}");
                            commandMonitorDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            commandMonitorDestPathWarningLbl.Visible = true;
                            this.buttonOK.Enabled = false;
                            return;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCMPI-CMDPT04", $"An exception occurred: {ex.Message}");
                            // Matches on message text: a message containing "denied" gets the
                            // permission warning, and any other message gets the invalid-path
                            // warning.
                            if (ex.Message.Contains("denied"))
                            {
                                commandMonitorDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            }
                            else
                            {
                                commandMonitorDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                            }
                            commandMonitorDestPathWarningLbl.Visible = true;
                            this.buttonOK.Enabled = false;
                            return;
                        }
                    }

                    // Reached only when a non-empty existing folder is not UNC is impossible here;
                    // this runs when the text was empty or missing and Directory.Exists now
                    // reports it present.
                    commandMonitorDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                    commandMonitorDestPathWarningLbl.Visible = true;
                    this.buttonOK.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "DCMPI-CMDPT05", $"An exception occurred: {ex.Message}");
                // Catches anything thrown outside the inner probes, such as a path Uri cannot
                // parse, and reports it without changing the OK button state.
                MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathSelection, ex.Message), 
                                "Torritix Command | Monitor Package Import Wizard", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Warning);
            }
        }

        private void commandMonitorDestPathBrowseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The warning is hidden first; resetting the box below re-runs validation and
                // shows it again if needed.
                commandMonitorDestPathWarningLbl.Visible = false;
                FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
                if (!String.IsNullOrEmpty(_pkgDestinationPath))
                {
                    //user has already selected a folder so point the browser to the directory
                    if (System.IO.Directory.Exists(_pkgDestinationPath))
                    {
                        folderBrowserDlg.SelectedPath = _pkgDestinationPath;
                    }

                    // Puts the last accepted path back in the box before the dialog opens, which
                    // discards unaccepted typing and triggers validation.
                    commandMonitorDestPathTxtBx.Text = _pkgDestinationPath;
                }
                else
                {
                    // see if we have the last dir in the registry and if valid point the browser to this dir
                    string lastDir = Registry.GetValue<string>(RegSettingType.HKCU, BelneVoSettings.Default.Registry_LastPackageSourceMonitorPackageImport, null);
                    if (lastDir != null && Directory.Exists(lastDir))
                    {
                        folderBrowserDlg.SelectedPath = lastDir;
                    }
                }

                if (folderBrowserDlg.ShowDialog() == DialogResult.OK)
                {
                    // The folder is not checked here; writing the box hands it to the text-changed
                    // handler.
                    commandMonitorDestPathTxtBx.Text = folderBrowserDlg.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "DCMPI-CMDPBBC01", $"An exception occurred: {ex.Message}");
                commandMonitorDestPathWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathSelection, ex.Message), 
                                "Torritix Command | Monitor Package Import Wizard", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rebuilds the default site share path, warns if it is empty, missing or unreadable, then
        /// puts it in the text box. The text-changed handler then repeats the checks and is the
        /// only code that enables OK again. That handler fires only when the text actually changes.
        /// </summary>
        private void commandMonitorRestoreDefaultPathLinkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                commandMonitorDestPathWarningLbl.Visible = false;
                // Assigned before the checks, so the field holds the default path even when the
                // checks below reject it.
                _pkgDestinationPath = GetDefaultSiteSharePath();
                try
                {

                    // GetDefaultSiteSharePath returns an empty string when the server name or site
                    // code is missing, which lands here.
                    if (string.IsNullOrEmpty(_pkgDestinationPath) || !Directory.Exists(_pkgDestinationPath))
                    {
                        commandMonitorDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                        commandMonitorDestPathWarningLbl.Visible = true;
                        this.buttonOK.Enabled = false;
                    }
                    else
                    {
                        try
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(_pkgDestinationPath);
                            // Lists the share only to test read access; the entries are unused.
                            FileSystemInfo[] files = dirInfo.GetFileSystemInfos();
                        }
                        catch (System.Security.SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCMPI-CMRDPLLC01", $"An security exception occurred: {ex.Message}");
                            commandMonitorDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            commandMonitorDestPathWarningLbl.Visible = true;
                            this.buttonOK.Enabled = false;

                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCMPI-CMRDPLLC02", $"An exception occurred: {ex.Message}");
                            commandMonitorDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            commandMonitorDestPathWarningLbl.Visible = true;
                            this.buttonOK.Enabled = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.INFO, "DCMPI-CMRDPLLC03", $"An exception occurred: {ex.Message}");
                    commandMonitorDestPathWarningLbl.Visible = false;
                    MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathRestore, ex.Message), 
                                    "Torritix Command | Monitor Package Import Wizard", 
                                    MessageBoxButtons.OK, 
                                    MessageBoxIcon.Warning);
                }

                // Runs whether or not the checks passed, so the box always shows the default path
                // after the link is clicked.
                commandMonitorDestPathTxtBx.Text = _pkgDestinationPath;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "DCMPI-CMRDPLLC04", $"An exception occurred: {ex.Message}");
                commandMonitorDestPathWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathRestore, ex.Message), 
                                "Torritix Command | Monitor Package Import Wizard", 
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Prefers the destination saved by the last OK click and falls back to the default site
        /// share when none is stored. Any failure is logged and yields an empty string, which the
        /// text-changed handler shows as an invalid path.
        /// </summary>
        private string GetLastUsedDestinationPath()
        {
            string destinationPath = string.Empty;

            try
            {
                destinationPath = Registry.GetValue(RegSettingType.HKCU, BelneVoSettings.Default.Registry_LastPackageSourceMonitorPackageImport, string.Empty);
                if (string.IsNullOrEmpty(destinationPath))
                {
                    destinationPath = GetDefaultSiteSharePath();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, ex, "DCMPI");
            }

            return destinationPath;
        }

        /// <summary>
        /// Reads the server name and site code from the separate connection's named values and
        /// fills SITESHARE only when both are non-blank. A missing key, a non-string value or any
        /// exception gives an empty string.
        /// </summary>
        private string GetDefaultSiteSharePath()
        {
            string defaultSiteSharePath = string.Empty;
            try
            {
                string serverName = string.Empty;
                string siteCode = string.Empty;

                // The as casts turn a non-string value into null, which the blank check below
                // rejects.
                serverName = _configMgrConnection.ConnectionManager.NamedValueDictionary[SERVER_NAME] as string;
                siteCode = _configMgrConnection.ConnectionManager.NamedValueDictionary[SITE_CODE] as string;

                Log.Write(LogLevelEnum.DEBUG, "DCMPI-GDSSP01", $"Server name: {serverName}");
                Log.Write(LogLevelEnum.DEBUG, "DCMPI-GDSSP02", $"Site Code: {siteCode}");

                // Both values are needed; with either blank the method returns an empty string
                // rather than a partial path such as \\srv01\SMS_\.
                if (!string.IsNullOrWhiteSpace(siteCode) && !string.IsNullOrWhiteSpace(serverName))
                {
                    defaultSiteSharePath = string.Format(SITESHARE, serverName, siteCode, BelneVoSettings.Default.SharePath_OMCIPluginDefault);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, ex, "DCMPI-GDSSP03");
            }

            return defaultSiteSharePath;
        }

        #endregion
        #endregion
    }
}
