/*
 * Drives a dialog that turns a chosen self-contained executable into a Configuration Manager
 * software package and hands it to a results form for creation on the checked distribution points.
 * On load it checks config and permissions, fills the distribution point list and restores the
 * last destination folder; the OK handler validates the file, builds the package and passes it on.
 * The field _pkgDestinationPath is the shared model for the destination: the text box, browse
 * button and restore link all write it or drive the TextChanged validation that accepts it. Last
 * used file, folder and destination are kept in the registry between runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Windows.Forms;

using Torritix.CommandIntegrationSuite.FenveDex.Properties;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.UiCommon;
using Torritix.CommonFramework;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommandIntegrationSuite.FenveDex.Dialogs
{
    public partial class ImportPackageForm : TorritixSmsCustomDialog
    {
        /// <summary>
        /// Created on the first successful OK click and reused after that; each reuse calls
        /// InitializeFormData with the new package before it is shown.
        /// </summary>
        ResultsForm _ResultsForm;
        /// <summary>
        /// Accepted package destination folder. TextChanged only sets it after a path proves to be
        /// an existing, listable UNC folder, the restore link sets it directly, and buttonOK_Click
        /// copies it to the package and to the registry.
        /// </summary>
        private string _pkgDestinationPath = string.Empty;        
        #region Constants
        /// <summary>
        ///   Connection string constants for ConnectingServer and ConnectingSite
        /// </summary>
        public const string SITE_CODE = "ConnectedSiteCode";
        /// <summary>
        /// SITE_CODE and SERVER_NAME are keys read from the connection's NamedValueDictionary in
        /// GetDefaultSiteSharePath.
        /// </summary>
        public const string SERVER_NAME = "ServerName";

        /// <summary>
        /// Format arguments are server, site code and share folder; for server "srv01", site code
        /// "ABC" and share folder "Pkgs" it yields \\srv01\SMS_ABC\Pkgs.
        /// </summary>
        public const string SITESHARE = @"\\{0}\SMS_{1}\{2}";

        #endregion

        /// <summary>
        /// Source of the server name and site code for the default share path, separate from the
        /// ConnectionManager used to build and import the package.
        /// </summary>
        private readonly Connection _configMgrConnection = new Connection();

        /// <summary>
        ///   Initializes a new instance of the <see cref="ImportPackageForm" /> class
        ///   and loads the last used package file path
        /// </summary>  
        
        public ImportPackageForm()
        {      
            // The controls must exist before the saved path can be written into the file text box.
            InitializeComponent();
            // An empty string is the default when no file was stored, which leaves the text box
            // blank and makes the browse dialog fall back to the last folder.
            this.textBoxCCTKFile.Text = SccmUtils.Registry.GetValue<string>(RegSettingType.Default, Resources.Registry_LastPath, string.Empty);          
        }

        /// <summary>
        /// Runs the import in this order: validate the file name, build and check the package, read
        /// its package.xml data, save paths, resolve an existing package, then show the results
        /// form. Each failed check shows a message and returns with this form still open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // validate package file is not empty
            string filename = this.textBoxCCTKFile.Text.Trim();
            // Whitespace-only input is trimmed to empty here and rejected before any package work
            // starts.
            if (string.IsNullOrEmpty(filename))
            {
                MessageBox.Show(@"No File specified" + "\n" + @"Please select a valid Torritix Command | Configure DUP file to proceed",
                    @"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Create a software install package object from the package file name
            CCTKPackageUtils cctkPackageObj = new CCTKPackageUtils(ConnectionManager);
            // A null result and a package that isSCE reports as invalid are treated alike as a bad
            // executable.
            SoftwarePackage package = cctkPackageObj.CreateCCTKPackage(filename);
            if ((package == null) || (cctkPackageObj.isInvalidSCE(package)))
            {
                Log.Write(LogLevelEnum.INFO, "DCCPI-IPF02", "Invalid Torritix Command | Configure SCE file: " + package);
                MessageBox.Show(@"Invalid SCE file selected" + "\n" + @"Select another EXE",
                    @"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Fills package properties from the file; PackageName is only checked after this call,
            // so it must run first.
            cctkPackageObj.PopulateInformation(package, filename);

            // An empty package name after PopulateInformation means the embedded package.xml could
            // not be read.
            if (string.IsNullOrEmpty(package.PackageName))
            {
                Log.Write(LogLevelEnum.INFO, "DCCPI-IPF03", "Invalid  package.xml in Torritix Command | Configure SCE file: " + package);
                MessageBox.Show(@"Unable to load the package.xml file contained in the specified SCE file. The package.xml file does not appear to be valid.",
                    @"Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Setting Registry_LastPath registry key will keep the cctk install file path for future reference
            SccmUtils.Registry.SetValue<string>(RegSettingType.Default, Resources.Registry_LastPath, filename);
            // Both paths are saved before the duplicate check, so they persist even when the user
            // then declines to replace an existing package.
            SccmUtils.Registry.SetValue<string>(RegSettingType.Default, FenveDexSettings.Default.Registry_LastPackageSourceConfigurePackageImport, this._pkgDestinationPath);

            // Set destination path retrieved for manual adavance import
            package.PackageFolderPath = this._pkgDestinationPath;

            // Passed to the results form so it knows whether to remove the existing package before
            // recreating it.
            bool deleteExisting = false;
            // Compares the new package name against the packages that GetCCTKPackages returns.
            if (cctkPackageObj.IsPackagePresent(package.PackageName, cctkPackageObj.GetCCTKPackages()))
            {
                Log.Write(LogLevelEnum.INFO, "DCCPI-IPF04", "Torritix Command | Configure package is already present in SCCM");
                DialogResult choice = MessageBox.Show(@"The Torritix Command | Configure package is already present in SCCM." + "\n Do you wish to delete the existing package and recreate it ?" + "\n",
                    @"Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Answering No ends the click with nothing imported.
                if (choice == DialogResult.Yes)
                {
                    deleteExisting = true;
                    Log.Write(LogLevelEnum.INFO, "DCCPI-IPF05", "Deleted existing Torritix Command | Configure package and recreate");
                }
                else
                {
                    return;
                }
            }

            // Only the distribution points checked in the list are handed on.
            List < string > distributionPointList = this.GetSelectedDP(this.checkedListDistributionPoints);
            if ( _ResultsForm == null)
            {                
                _ResultsForm = new ResultsForm();
            }
            // The package, delete flag, owner form, connection and targets go to the results form,
            // which carries out the rest of the import.
            _ResultsForm.InitializeFormData(package, deleteExisting, this, this.ConnectionManager, distributionPointList);
            // Hiding first leaves only the results dialog on screen; this form closes once that
            // modal dialog returns.
            this.Hide();
            _ResultsForm.ShowDialog(this);
            this.Close();
        }

        /// <summary>
        /// Sets the result explicitly so a caller that showed this dialog sees Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Shows the import help text from resources in a plain message box.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Resources.CCTK_Package_Import_Help, Resources.Help_Caption);
        }

        /// <summary>
        /// Lets the user pick the install executable, opening the file dialog where the last choice
        /// was made.
        /// </summary>
        private void buttonBrowseCCTK_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;

            // show open file dialog at last selected folder location
            if (!String.IsNullOrEmpty(this.textBoxCCTKFile.Text))
            {
                // An existing file is preselected; otherwise the dialog starts in its folder if
                // that folder still exists, and if neither exists the dialog opens with its own
                // defaults.
                if (File.Exists(this.textBoxCCTKFile.Text))
                {
                    ofd.FileName = this.textBoxCCTKFile.Text;
                }
                else if (Directory.Exists(Path.GetDirectoryName(this.textBoxCCTKFile.Text)))
                {
                    ofd.InitialDirectory = Path.GetDirectoryName(this.textBoxCCTKFile.Text);
                }
            }
            else
            {
                // With no current file the last browsed folder from the registry is used; null is
                // the default so a missing value is skipped.
                string lastFolder = SccmUtils.Registry.GetValue<string>(RegSettingType.Default, Resources.Registry_LastDir, null);
                if (lastFolder != null && Directory.Exists(lastFolder))
                {
                    ofd.InitialDirectory = lastFolder;
                }
            }

            // choose Package filter to limit file selection to just the install executable
            ofd.Filter = "Torritix Command Configure install|*.exe";

            // Cancelling the dialog leaves the text box and registry unchanged.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.textBoxCCTKFile.Text = ofd.FileName;
                // Stores only the folder, which the next browse uses when the text box is empty.
                SccmUtils.Registry.SetValue<string>(RegSettingType.Default, Resources.Registry_LastDir, Path.GetDirectoryName(ofd.FileName));
                Log.Write(LogLevelEnum.TRACE, "DCCPI-BBC01", "Selected Torritix Command | Configure file: " + this.textBoxCCTKFile.Text);
            }
        }

        /// <summary>
        /// Must run after the connection is available, as both the distribution point list and the
        /// default share path depend on it.
        /// </summary>
        private void InitializeFormData()
        {
            populateCheckedListBoxWithDistributionPoints(checkedListDistributionPoints);
            // Setting the text box afterwards raises TextChanged, which re-validates the restored
            // path and sets the OK button and warning label to match.
            _pkgDestinationPath = GetLastUsedDestinationPath();
            configurePackageDestPathTxtBx.Text = _pkgDestinationPath;
        }

        /// <summary>
        /// Load sequence: program config, logging, permission check, connection logging, then form
        /// data; an early exit skips everything after it.
        /// </summary>
        private void CreateCCTKPackageForm_Load(object sender, EventArgs e)
        {
            // If configuration cannot be initialised the form stays open but no distribution
            // points or destination path are loaded.
            if (!ProgramConfigData.InitProgramConfigData(true))
            {
                return;
            }

            // setup logging here since this is the main entry point
            Log.Write(LogLevelEnum.INFO, string.Empty, string.Format("Logging started at: {0}", DateTime.Now.ToString()));
            // The empty-code line before this records the start time, so each launch is marked in
            // the log.
            Log.Write(LogLevelEnum.INFO, "DCCPI-CCPFL01", "Launching the Import Torritix Command | Configure Package feature");

            // Without the needed permissions the dialog closes before anything touches the
            // connection.
            if (!DoesUserHavePermissions())
            {
                this.Close();
                return;
            }

            // The cast requires ConnectionManager to be a WqlConnectionManager at this point.
            LogUtils.LogConnectionInfo((Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager)ConnectionManager);

            InitializeFormData();
        }

        private static void p_OutputDataReceived(object sendingProcess, DataReceivedEventArgs outLine)
        {
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                string tstmsg = outLine.Data;
            }
        }

        private static void p_ErrorDataReceived(object sendingProcess, DataReceivedEventArgs outLine)
        {
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                string tstmsg = outLine.Data;
            }
        }

        /// <summary>
        /// The validator is given the app name and launch error text from resources, and its result
        /// decides whether Load carries on.
        /// </summary>
        private bool DoesUserHavePermissions()
        {
            RuntimePermissionsValidator validator = new RuntimePermissionsValidator(
                Resources.localAppName,
                Resources.localErrorLaunchingFeature);

            return validator.CheckRuntimePermissions();
        }

        /// <summary>
        /// Returns true only for a non-blank absolute path that Uri reports as UNC, such as
        /// \\server\share. A relative or unparseable string makes the Uri constructor throw, which
        /// the TextChanged handler's outer catch reports in a message box.
        /// </summary>
        private static bool IsUncPath(string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                var uri = new Uri(path);
                if (uri.IsUnc)
                {
                    return true;
                }

                Log.Write(LogLevelEnum.INFO, "DCCPI-IUP01", string.Format("The path is not a UNC path: {0}", path));
                return false;
            }

            Log.Write(LogLevelEnum.INFO, "DCCPI-IUP02", string.Format("The path is not a UNC path: {0}", path));
            return false;
        }

        /// <summary>
        /// Validates each edit of the destination text box and keeps the warning label, OK button
        /// and _pkgDestinationPath in step with it.
        /// </summary>
        private void configurePackageDestPathTxtBx_TextChanged(object sender, EventArgs e)
        {
            try
            {
                string destinationPath = (sender as TextBox).Text;
                // Existing folders take the UNC route; empty text and missing folders go to the
                // else branch further down.
                if (!string.IsNullOrEmpty(destinationPath) && Directory.Exists(destinationPath))
                {
                    bool bError = false;
                    // A local folder that exists is still rejected: only UNC paths can be
                    // accepted.
                    if (IsUncPath(destinationPath))
                    {
                        try
                        {
                            // Check if the destination path is valid and accessible
                            DirectoryInfo di = new DirectoryInfo(destinationPath);
                            // Listing the folder's contents is the access test; a folder that
                            // exists but cannot be read fails here.
                            di.GetFileSystemInfos();
                        }
                        catch (SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCCPI-CPDPTBTC01", string.Format("An security exception occurred: {0}", ex.Message));
                            configurePackageDestPathWarningLbl.Text = Resources.localPathPermissionError;
                            configurePackageDestPathWarningLbl.Visible = true;
                            buttonOK.Enabled = false;
                            bError = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCCPI-CPDPTBTC02", string.Format("An exception occurred: {0}", ex.Message));
                            configurePackageDestPathWarningLbl.Text = Resources.localPathPermissionError;
                            configurePackageDestPathWarningLbl.Visible = true;
                            buttonOK.Enabled = false;
                            bError = true;
                        }

                        // No permission errors. Populate the model
                        if (!bError)
                        {
                            // Success is the only place this handler re-enables OK and updates the
                            // model, so a failed edit leaves the previously accepted path in
                            // _pkgDestinationPath.
                            configurePackageDestPathWarningLbl.Visible = false;
                            buttonOK.Enabled = true;
                            _pkgDestinationPath = destinationPath;
                        }
                    }
                    else
                    {
                        configurePackageDestPathWarningLbl.Text = Resources.localInvalidDestinationPathError;
                        configurePackageDestPathWarningLbl.Visible = true;
                        buttonOK.Enabled = false;
                    }
                }
                else
                {
                    // For a folder that does not exist, building and listing it raises an
                    // exception whose handling picks the warning text.
                    if (!Directory.Exists(destinationPath))
                    {
                        try
                        {
                            // Check if the destination path is valid and accessible
                            DirectoryInfo di = new DirectoryInfo(destinationPath);
                            di.GetFileSystemInfos();
                        }
                        catch (SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCCPI-CPDPTBTC03", string.Format("A security exception occurred: {0}", ex.Message));
                            configurePackageDestPathWarningLbl.Text = Resources.localPathPermissionError;
                            configurePackageDestPathWarningLbl.Visible = true;
                            buttonOK.Enabled = false;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCCPI-CPDPTBTC04", string.Format("A exception occurred: {0}", ex.Message));

                            // The exception message decides the wording: text containing "denied"
                            // gives the permission warning, anything else the invalid path
                            // warning.
                            if (ex.Message.Contains("denied"))
                            {
                                configurePackageDestPathWarningLbl.Text = Resources.localPathPermissionError;
                            }
                            else
                            {
                                configurePackageDestPathWarningLbl.Text = Resources.localInvalidDestinationPathError;
                            }

                            configurePackageDestPathWarningLbl.Visible = true;
                            buttonOK.Enabled = false;
                        }

                    }
                    else
                    {
                        configurePackageDestPathWarningLbl.Text = Resources.localInvalidDestinationPathError;
                        configurePackageDestPathWarningLbl.Visible = true;
                        buttonOK.Enabled = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from outside the inner try blocks, such as those from IsUncPath, end
                // up here and only show a message; the OK button and warning label keep their
                // previous state.
                Log.Write(LogLevelEnum.INFO, "DCCPI-CPDPTBTC05", string.Format("An exception occurred: {0}", ex.Message));
                string errMsg = string.Format(Resources.localErrorDestinationPathSelection, ex.Message);
                MessageBox.Show(errMsg, "Torritix Command | Configure Package Import Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Lets the user pick a destination folder; the chosen path is validated through
        /// TextChanged rather than here.
        /// </summary>
        private void configurePackageDestPathBrowseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                configurePackageDestPathWarningLbl.Visible = false;
                FolderBrowserDialog fld = new FolderBrowserDialog();

                // Set the last used path, if any
                if (!string.IsNullOrEmpty(_pkgDestinationPath))
                {
                    // Only an existing folder is preselected in the dialog; the text box is reset
                    // to the model value either way.
                    if (Directory.Exists(_pkgDestinationPath))
                    {
                        fld.SelectedPath = _pkgDestinationPath;
                    }

                    // Another defensive measure
                    configurePackageDestPathTxtBx.Text = _pkgDestinationPath;
                }
                else // Use the last saved path
                {
                    // With no path in the model, the last destination saved by a successful OK
                    // click is offered instead.
                    string lastFolder = SccmUtils.Registry.GetValue<string>(RegSettingType.Default, FenveDexSettings.Default.Registry_LastPackageSourceConfigurePackageImport, null);
                    if (lastFolder != null && Directory.Exists(lastFolder))
                    {
                        fld.SelectedPath = lastFolder;
                    }
                }

                // Assigning the selection to the text box raises TextChanged, which alone decides
                // whether the folder is accepted.
                if (fld.ShowDialog() == DialogResult.OK)
                {
                    configurePackageDestPathTxtBx.Text = fld.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "DCCPI-CPDPBBC01", string.Format("An exception occurred: {0}", ex.Message));
                configurePackageDestPathWarningLbl.Visible = false;
                string errMsg = string.Format(Resources.localErrorDestinationPathSelection, ex.Message);
                MessageBox.Show(errMsg, "Torritix Command | Configure Package Import Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Resets the destination to the site's default share, checks access, then shows it in the
        /// text box.
        /// </summary>
        private void configurePackageRestoreDefaultPathLinkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                configurePackageDestPathWarningLbl.Visible = false;
                // The model is replaced before any check, so it holds the default path even if
                // access then fails.
                _pkgDestinationPath = GetDefaultSiteSharePath();
                
                // Populate the UI from model
                try
                {
                    if (string.IsNullOrEmpty(_pkgDestinationPath) && Directory.Exists(_pkgDestinationPath))
                    {
                        configurePackageDestPathWarningLbl.Text = Resources.localInvalidDestinationPathError;
                        configurePackageDestPathWarningLbl.Visible = true;
                        buttonOK.Enabled = false;
                    }
                    else
                    {
                        // verify access to the selected new path
                        try
                        {
                            // Check if the destination path is valid and accessible
                            DirectoryInfo di = new DirectoryInfo(_pkgDestinationPath);
                            // Failing this listing shows the permission warning and disables OK;
                            // success leaves OK to the TextChanged run started below.
                            di.GetFileSystemInfos();
                        }
                        catch (SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCCPI-CPRDPLLC01", string.Format("A security exception occurred: {0}", ex.Message));
                            configurePackageDestPathWarningLbl.Text = Resources.localPathPermissionError;
                            configurePackageDestPathWarningLbl.Visible = true;
                            buttonOK.Enabled = false;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.INFO, "DCCPI-CPRDPLLC02", string.Format("An exception occurred: {0}", ex.Message));
                            configurePackageDestPathWarningLbl.Text = Resources.localPathPermissionError;
                            configurePackageDestPathWarningLbl.Visible = true;
                            buttonOK.Enabled = false;
                        }

                    }
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.INFO, "DCCPI-CPRDPLLC03", string.Format("An exception occurred: {0}", ex.Message));
                    configurePackageDestPathWarningLbl.Visible = false;
                    string errMsg = string.Format(Resources.localErrorDestinationPathRestore, ex.Message);
                    MessageBox.Show(errMsg, "Torritix Command | Configure Package Import Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Setting the text raises TextChanged, which checks the path again and enables OK
                // if it is accepted.
                configurePackageDestPathTxtBx.Text = _pkgDestinationPath;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, "DCCPI-CPRDPLLC04", string.Format("An exception occurred: {0}", ex.Message));
                configurePackageDestPathWarningLbl.Visible = false;
                string errMsg = string.Format(Resources.localErrorDestinationPathRestore, ex.Message);
                MessageBox.Show(errMsg, "Torritix Command | Configure Package Import Wizard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns the destination saved in the registry, or the default site share when none is
        /// stored; an exception is logged and whatever value was reached is returned, possibly
        /// empty.
        /// </summary>
        private string GetLastUsedDestinationPath()
        {
            string destinationPath = string.Empty;
            try
            {
                destinationPath = SccmUtils.Registry.GetValue<string>(RegSettingType.Default, FenveDexSettings.Default.Registry_LastPackageSourceConfigurePackageImport, string.Empty);
                if (string.IsNullOrEmpty(destinationPath))
                {
                    // Last used path not found. Default to site share path
                    destinationPath = GetDefaultSiteSharePath();
                }
            }
            catch (Exception e)
            {
                Log.Write(LogLevelEnum.INFO, e, "DCCPI");
            }

            return destinationPath;
        }

        /// <summary>
        /// Builds the default share path from the server name and site code in the connection's
        /// named values.
        /// </summary>
        private string GetDefaultSiteSharePath()
        {
            string defaultSiteShare = string.Empty;
            try
            {
                string server = string.Empty;
                string siteCode = string.Empty;

                // The as casts give null for values that are not strings, and a null is then
                // treated as blank below.
                server = _configMgrConnection.ConnectionManager.NamedValueDictionary[SERVER_NAME] as string;
                siteCode = _configMgrConnection.ConnectionManager.NamedValueDictionary[SITE_CODE] as string;

                Log.Write(LogLevelEnum.TRACE, "DCCPI-GDSSP01", string.Format("Server name: {0}", server));
                Log.Write(LogLevelEnum.TRACE, "DCCPI-GDSSP02", string.Format("Site Code: {0}", siteCode));

                // If either value is blank the method returns an empty string, which callers then
                // handle as an invalid destination.
                if (!string.IsNullOrWhiteSpace(siteCode) && !string.IsNullOrWhiteSpace(server))
                {
                    defaultSiteShare = string.Format(SITESHARE, (server), siteCode, FenveDexSettings.Default.SharePath_CCTKPluginDefault);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.INFO, ex, "DCCPI-GDSSP01");
            }

            // Also empty when reading the named values throws, since the exception is only logged.
            return defaultSiteShare;
        }
    }
}
