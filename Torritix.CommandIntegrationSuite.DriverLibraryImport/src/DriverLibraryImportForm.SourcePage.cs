/*
 * Runs the source page of the driver library import dialog. The user picks a local CAB or EXE
 * driver file, or a downloaded cab catalog with optional proxy settings. Event handlers check each
 * input as it changes and toggle panels, warning labels and nextBtn. ValidateSourcePage runs the
 * final check and calls GetDriverPackagesToLoad, which fills the WinPE or system library grids.
 * Shared flags such as _driverLibrariesLoaded, _reloadPackages and _isCatalogDownloaded link these
 * steps: handlers set them when the source changes, and validation reads them to decide whether
 * packages must be loaded again.
 */
namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    using Torritix.CommonFramework;
    using Torritix.CommonFramework.Download;
    using Torritix.CommonFramework.Logging;
    using Torritix.CommandIntegrationSuite.OSDLib;
    using Torritix.CommandIntegrationSuite.OSDMLLib;
    using Torritix.CommandIntegrationSuite.SccmUtils;
    using Microsoft.ConfigurationManagement.AdminConsole;
    using Microsoft.ConfigurationManagement.DialogFramework;
    using Microsoft.ConfigurationManagement.UI.Framework;
    using Microsoft.SystemCenter.ServiceManager.UI.Common;
    using global::ServiceContracts.Security;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Security;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Threading.Tasks;

    /// <summary>
    /// Class for Driver Library configuration for a task sequence
    /// </summary>
    public partial class DriverLibraryImportForm : SmsCustomDialog
    {
        /// <summary>
        /// Validate selection in Source page
        /// </summary>
        /// <returns>returns true if source validation is successful else false</returns>
        private bool ValidateSourcePage()
        {
            // Exceptions are logged with code DLMUI-VSP01 and rethrown to the caller. A false
            // return only means the page input is incomplete or no packages could be loaded.
            try
            {
                // Validate package type is selected
                if (driverCabRadioBtn.Checked == false && cabCatalogRadioBtn.Checked == false)
                {
                    // Neither source radio button is checked, so the general source warning is
                    // shown and Next stays disabled.
                    selectSourceWarningLbl.Visible = true;
                    selectSourceWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localSourceSelectionWarning;
                    this.nextBtn.Enabled = false;
                    return false;
                }
                // Local file source. An empty path fails at once; otherwise packages are loaded
                // from the file unless they are already loaded and no reload is pending.
                if (driverCabRadioBtn.Checked)
                {
                    // validate cab path
                    if (driverLibPathTxtBox.Text == string.Empty)
                    {
                        // This mirrors driverLibPathTxtBox_TextChanged, which also keeps Next
                        // disabled for an empty path, but here a red warning is shown as well.
                        driverLibWarningLbl.Visible = true;
                        driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
                        driverLibWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localSelectDriverLibrarySourceWarning;
                        this.nextBtn.Enabled = false;
                        return false;
                    }
                    // A local file does not use the catalog download, so the download panel is
                    // hidden. The system libraries panel is shown only outside WinPE mode.
                    DownloadPanel.Visible = false;
                    if (!IsWinPE)
                    {
                        this.SystemLibrariesPanel.Visible = true;
                    }
                    // For WinPE the configuration data is loaded once, guarded by
                    // _configDataLoaded. Later validations in WinPE mode do no further loading in
                    // this branch.
                    if (IsWinPE && (!this._configDataLoaded))
                    {
                        LoadWinPEConfigurationData();
                    }
                    else if (!IsWinPE)
                    {
                        bool selectedDriverPackagesLoaded = true;
                        // Packages are loaded the first time, or again when _reloadPackages was
                        // set because the file or source changed. Otherwise the grids keep what
                        // was loaded earlier and selectedDriverPackagesLoaded stays true.
                        if (!this._driverLibrariesLoaded || (this._driverLibrariesLoaded && this._reloadPackages))
                        {
                            selectedDriverPackagesLoaded = GetDriverPackagesToLoad();

                            // The local selection is replaced only after GetDriverPackagesToLoad
                            // has run. That call therefore still sees the previous contents of
                            // _selectedLocalDvrPkgs when it decides whether to apply a selection
                            // or disable Next.
                            if (_reloadPackages)
                            {
                                _selectedLocalDvrPkgs = new List<DriverPackData>();
                            }
                        }

                        // False means the file gave no packages, because GetDriverPackagesToLoad
                        // returns false for an empty list. The library is then reported as
                        // unavailable.
                        if (!selectedDriverPackagesLoaded)
                        {
                            driverLibWarningLbl.Visible = true;
                            driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
                            driverLibWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localDriverLibraryUnavailable;
                            this.nextBtn.Enabled = false;
                            return false;
                        }
                        // Clearing the flag after a successful load stops the next validation from
                        // loading the same packages again.
                        _reloadPackages = false;
                    }
                }
                else
                {
                    // Catalog source. Packages can be loaded only after a download has set
                    // _isCatalogDownloaded. Before that, loading is skipped and the method still
                    // reaches the proxy step and returns true.
                    bool selectedDriverPackagesLoaded = true;
                    if (_isCatalogDownloaded)
                    {
                        // Same reload rule as the local branch: load when nothing is loaded yet or
                        // when a reload was requested.
                        if (!this._driverLibrariesLoaded || (this._driverLibrariesLoaded && this._reloadPackages))
                        {
                            selectedDriverPackagesLoaded = GetDriverPackagesToLoad();
                        }

                        // False here covers both an empty or missing master catalog and a catalog
                        // with no packages of the type needed for the current mode.
                        if (!selectedDriverPackagesLoaded)
                        {
                            selectSourceWarningLbl.Visible = true;
                            selectSourceWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localCatalogDriverPackagesNotAvailable;
                            this.nextBtn.Enabled = false;
                            return false;
                        }
                        _reloadPackages = false;
                    }

                    // Save or clear Proxy settings
                    if (radioButtonCustomProxy.Checked)
                    {
                        // Custom proxy values are copied into _driverLibraryInfo.ProxySettings.
                        // Any other choice replaces them with empty defaults, so values from an
                        // earlier custom entry are not kept.
                        SaveProxyData();
                    }
                    else
                    {
                        ClearProxyData();
                    }
                    // Warnings are cleared only in the catalog branch. The local branch leaves
                    // driverLibWarningLbl as the text-changed handler last set it.
                    selectSourceWarningLbl.Visible = false;
                    selectSourceWarningLbl.Text = string.Empty;
                    driverLibWarningLbl.Visible = false;
                    driverLibWarningLbl.Text = string.Empty;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "DLMUI-VSP01", $"An exception occurred: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Catalog Cabs Radio button checked changed
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void cabCatalogRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Exceptions are logged and shown to the user in a message box; they are not rethrown
            // out of the event handler.
            try
            {
                if (cabCatalogRadioBtn.Checked)
                {
                    // Switching to the catalog discards what was loaded before: packages must be
                    // reloaded. Because _isCatalogDownloaded is reset, a new download is needed
                    // before ValidateSourcePage will load catalog packages.
                    _reloadPackages = true;
                    _driverLibrariesLoaded = false;
                    // Proxy panels are usable only while the catalog source is checked; the else
                    // branch disables them again.
                    panelProxySettings.Enabled = true;
                    panelProxyInfo.Enabled = true;
                    selectSourceWarningLbl.Visible = false;
                    driverCABPanel.Visible = false;
                    driverCABPanel.Enabled = false;
                    // Next is enabled at once. ValidateSourcePage decides later whether catalog
                    // packages can be loaded.
                    this.nextBtn.Enabled = true;
                    _isCatalogDownloaded = false;
                    DownloadPanel.Visible = true;
                    // The filter and library panels are hidden, so only the download panel is
                    // shown for the catalog source.
                    WinPeFilterPagePanel.Visible = false;
                    SystemCatalogFilterPagePanel.Visible = false;
                    SystemLibrariesPanel.Visible = false;
                    // In WinPE mode the visibility of the selected-pack summary grid is left
                    // unchanged.
                    if (!IsWinPE)
                    {
                        selectedPackSummaryDataGridView.Visible = false;
                    }
                    // Earlier boot image and distribution point choices are unchecked so they do
                    // not carry over to the new source.
                    ClearConfigurationSelections();
                }
                else
                {
                    // Leaving the catalog source turns off proxy input and shows the system
                    // libraries panel again.
                    this.panelProxySettings.Enabled = false;
                    this.panelProxyInfo.Enabled = false;
                    DownloadPanel.Visible = false;
                    WinPeFilterPagePanel.Visible = false;
                    SystemCatalogFilterPagePanel.Visible = false;
                    SystemLibrariesPanel.Visible = true;
                    if (!IsWinPE)
                    {
                        selectedPackSummaryDataGridView.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "DLMUI-CCRBCC01", $"An exception occurred: {ex.Message}");
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorSelectionEvaluation, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Driver cab radio button checked changed
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void driverCabRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Exceptions are logged and shown in a message box, as in the catalog handler.
            try
            {
                if (driverCabRadioBtn.Checked)
                {
                    // Marking the libraries as unloaded makes the next ValidateSourcePage load
                    // packages from the file again. Next starts disabled and is enabled below only
                    // when a path is already entered.
                    _driverLibrariesLoaded = false;
                    selectSourceWarningLbl.Visible = false;
                    nextBtn.Enabled = false;
                    driverCABPanel.Visible = true;
                    driverCABPanel.Enabled = true;
                    if (string.IsNullOrEmpty(driverLibPathTxtBox.Text))
                    {
                        // With no path yet, Next stays disabled and existing selections are kept.
                        // driverLibPathTxtBox_TextChanged takes over once a path is typed or
                        // browsed.
                        return;
                    }

                    if (driverLibWarningLbl.Visible)
                    {
                        this.nextBtn.Enabled = false;
                    }
                    else
                    {
                        this.nextBtn.Enabled = true;
                    }

                    // The cab summary grid is hidden and configuration choices are cleared, so
                    // selections made for the other source are not reused.
                    selectedCabsSummaryDataGridView.Visible = false;
                    ClearConfigurationSelections();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "DLMUI-DCRBCC01", $"An exception occurred: {ex.Message}");
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorSelectionEvaluation, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Clear(Uncheck all) all configuration datagridview selection
        /// </summary>
        private void ClearConfigurationSelections()
        {
            // Checks are removed by clearing each list box and populating it again. Exceptions are
            // logged and rethrown; both radio button handlers that call this method catch them and
            // show a message.
            try
            {
                if (IsWinPE)
                {
                    // Boot images are reset only in WinPE mode, and only when something is
                    // selected, either in the stored list or in the checked list box.
                    if ((_selectedBootImagesList != null && _selectedBootImagesList.Count > 0) || checkedListBoxBootImage.CheckedItems.Count > 0)
                    {
                        _selectedBootImagesList.Clear();
                        checkedListBoxBootImage.Items.Clear();
                        PopulateCheckedListBoxWithBootImages();
                    }
                }

                // Distribution points are reset only when the stored list is not empty and at
                // least one item is checked in either list box. Only the list box for the current
                // mode is then rebuilt.
                if (_selectedDistributionPointsList != null && _selectedDistributionPointsList.Count > 0)
                {
                    if (winPEDistPtsCheckedListBox.CheckedItems.Count > 0 || sysDvrLibDistPtsCheckedListBox.CheckedItems.Count > 0)
                    {
                        _selectedDistributionPointsList.Clear();
                        if (IsWinPE)
                        {
                            winPEDistPtsCheckedListBox.Items.Clear();
                            PopulateWinPEDistributionPoints();
                        }
                        else
                        {
                            sysDvrLibDistPtsCheckedListBox.Items.Clear();
                            PopulateSysDvrLibDistributionPoints();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "DLMUI-CCS01", $"An exception occurred: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Driver Library path text box text changed
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void driverLibPathTxtBox_TextChanged(object sender, EventArgs e)
        {
            // Validation runs on every text change, including when driverLibBrowseBtn_Click sets
            // the text. The warning label and Next therefore follow the latest path.
            try
            {
                if (string.IsNullOrEmpty(driverLibPathTxtBox.Text))
                {
                    // An empty path hides the warning but keeps Next disabled.
                    driverLibWarningLbl.Visible = false;
                    this.nextBtn.Enabled = false;
                }
                else if (!string.IsNullOrEmpty(driverLibPathTxtBox.Text))
                {
                    // The extension check ignores case. For example, "pack.CAB" gives ".cab" and
                    // passes, "pack.zip" gives ".zip" and fails, and a name with no extension
                    // gives an empty string and also fails.
                    if (System.IO.Path.GetExtension(driverLibPathTxtBox.Text).ToLower() != ".cab" && Path.GetExtension(driverLibPathTxtBox.Text).ToLower() != ".exe")
                    {
                        driverLibWarningLbl.Visible = true;
                        driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
                        driverLibWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidCabFileWarning;
                        this.nextBtn.Enabled = false;
                    }
                    else
                    {
                        // The first accepted path is stored in _previousFile, and later accepted
                        // paths are compared with it to set _reloadPackages. ValidateSourcePage
                        // reads that flag before loading packages.
                        FileInfo currentFile = new FileInfo(driverLibPathTxtBox.Text);
                        if (_previousFile == null)
                        {
                            _previousFile = new FileInfo(driverLibPathTxtBox.Text);
                        }
                        else if (_previousFile != currentFile)
                        {
                            _reloadPackages = true;
                        }
                        else{
                            _reloadPackages = false;
                        }

                        // WinPE files go through ValidateCAB. Only a full success, or a result
                        // limited to a failure to display model metadata, is accepted.
                        if (IsWinPE)
                        {
                            WinPECABValidationErrors winPECABValidation = _driverLibraryInfo.ValidateCAB(driverLibPathTxtBox.Text);
                            switch (winPECABValidation)
                            {
                                case WinPECABValidationErrors.ValidatedSuccessfully:
                                case WinPECABValidationErrors.DisplayModelMetadataFailed:
                                    // A parity version of -1 still enables Next, but the warning
                                    // is shown in orange instead of red as a notice that does not
                                    // block.
                                    if (_driverLibraryInfo.GetCABParityVersion(driverLibPathTxtBox.Text) == -1)
                                    {
                                        driverLibWarningLbl.Visible = true;
                                        driverLibWarningLbl.ForeColor = System.Drawing.Color.Orange;
                                        driverLibWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localWinPECabSelectionVersionParityWarning;
                                    }
                                    else
                                    {
                                        driverLibWarningLbl.Visible = false;
                                    }
                                    this.nextBtn.Enabled = true;
                                    break;
                                // Any other validation result is turned into a message by
                                // GetValidationErrorMessage and blocks Next.
                                default:
                                    driverLibWarningLbl.Visible = true;
                                    driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
                                    driverLibWarningLbl.Text = GetValidationErrorMessage(winPECABValidation);
                                    this.nextBtn.Enabled = false;
                                    break;

                            }
                         }
                        else
                        {
                            // Outside WinPE the file must be a system driver library package. Any
                            // other package type is rejected with a red warning.
                            OSDPackageType packageType = _driverLibraryInfo.GetPackageType(driverLibPathTxtBox.Text);
                            if (packageType != OSDPackageType.System)
                            {
                                driverLibWarningLbl.Visible = true;
                                driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
                                driverLibWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidSystemDriverLibraryWarning;
                                this.nextBtn.Enabled = false;
                            }
                            else
                            {
                                driverLibWarningLbl.Visible = false;
                                this.nextBtn.Enabled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from reading or validating the file are logged and shown as a
                // library-load error. The label and Next keep the state they had when the
                // exception occurred.
                Log.Write(LogLevelEnum.Verbose, "DLMUI-DLPTBTC01", $"An exception occurred: {ex.Message}");
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorLibraryLoad, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Driver Library Path Browse button click event
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void driverLibBrowseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openLibFileDialog = new OpenFileDialog();
                openLibFileDialog.Multiselect = false;
                // The dialog opens at the current file if it exists, otherwise at its folder if
                // that exists. With an empty box it opens at the last folder saved for the user in
                // the registry.
                if (!string.IsNullOrEmpty(driverLibPathTxtBox.Text))
                {
                    if (System.IO.File.Exists(driverLibPathTxtBox.Text))
                    {
                        openLibFileDialog.FileName = driverLibPathTxtBox.Text;
                    }
                    else if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(driverLibPathTxtBox.Text)))
                    {
                        openLibFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(driverLibPathTxtBox.Text);
                    }
                }
                else
                {
                    // A null or missing folder leaves the dialog's initial directory unset.
                    string lastDir = Registry.GetValue<string>(RegSettingType.User, OSDInternalSettings.Default.Registry_LastDir, null);
                    if (lastDir != null && System.IO.Directory.Exists(lastDir))
                    {
                        openLibFileDialog.InitialDirectory = lastDir;
                    }
                }
                // Each filter is a description and a pattern joined by a bar. The second pair
                // allows DUP EXE files, which driverLibPathTxtBox_TextChanged also accepts.
                openLibFileDialog.Filter = "CAB files (*.cab)|*.CAB|DUP files (*.exe)|*.EXE";
                DialogResult dialogResult = openLibFileDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(openLibFileDialog.FileName))
                    {
                        // Setting the text fires driverLibPathTxtBox_TextChanged, which validates
                        // the chosen file. The file's folder is then saved so the next browse can
                        // open there.
                        driverLibPathTxtBox.Text = openLibFileDialog.FileName;
                        Registry.SetValue<string>(RegSettingType.User, OSDInternalSettings.Default.Registry_LastDir, System.IO.Path.GetDirectoryName(openLibFileDialog.FileName));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "DLMUI-DLBBC01", $"An exception occurred: {ex.Message}");
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorLibraryLoad, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Event to be raised on default proxy option checked changed
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void radioButtonDefaultProxy_CheckedChanged(object sender, EventArgs e)
        {
            // The default proxy needs no input, so all custom proxy panels are disabled and Next
            // is enabled.
            if (radioButtonDefaultProxy.Checked)
            {
                panelProxyInfo.Enabled = false;
                panelServerInfo.Enabled = false;
                panelProxyCredentials.Enabled = false;
                nextBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Event to be raised on custom proxy option checked changed
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void radioButtonCustomProxy_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonCustomProxy.Checked)
            {
                panelProxyInfo.Enabled = true;
                panelServerInfo.Enabled = true;
                // The credential panel follows the authentication checkbox.
                if (checkBoxProxyAuth.Checked)
                {
                    panelProxyCredentials.Enabled = true;
                }
                else
                {
                    panelProxyCredentials.Enabled = false;
                }
                // Choosing a custom proxy disables Next. Each proxy text handler judges only its
                // own field, and whichever handler runs last decides Next.
                nextBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Event to be raised on proxy authentication checked changed
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void checkBoxProxyAuth_CheckedChanged(object sender, EventArgs e)
        {
            // With authentication on, Next depends only on a non-blank username here. Password
            // length is checked separately by txtBoxPassword_TextChanged, which does not change
            // Next.
            if (checkBoxProxyAuth.Checked)
            {
                panelProxyCredentials.Enabled = true;
                if (string.IsNullOrWhiteSpace(txtBoxUsername.Text))
                {
                    nextBtn.Enabled = false;
                }
                else
                {
                    nextBtn.Enabled = true;
                }
            }
            else
            {
                // If the username was not empty, clearing it fires txtBoxUsername_TextChanged,
                // which shows an empty-username warning and disables Next. The checks below run
                // afterwards and overwrite that state. Unchecking show-password masks the password
                // box again through checkBoxShowPswd_CheckedChanged.
                txtBoxUsername.Clear();
                txtBoxPassword.Clear();
                checkBoxShowPswd.Checked = false;
                panelProxyCredentials.Enabled = false;
                // Once authentication is off, Next depends only on the proxy server name.
                if (string.IsNullOrWhiteSpace(txtBoxProxyServer.Text))
                {
                    nextBtn.Enabled = false;
                    labelProxyWarning.Visible = true;
                    labelProxyWarning.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidProxyServerName;
                }
                else
                {
                    nextBtn.Enabled = true;
                    labelProxyWarning.Visible = false;
                }
            }
        }

        /// <summary>
        /// Event to be raised on clicking the show password check box
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void checkBoxShowPswd_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxShowPswd.Checked)
            {
                // A PasswordChar of '\0' shows the typed characters, and '*' masks them.
                txtBoxPassword.PasswordChar = '\0';
            }
            else
            {
                txtBoxPassword.PasswordChar = '*';
            }
        }

        /// <summary>
        /// Handling inputs in port number box to be only numerals
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void textBoxProxyPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled drops the key, so only digits and control keys such as Backspace
            // reach the box. Pasted text can still arrive, which is why
            // textBoxProxyPort_TextChanged checks the value as well.
            e.Handled = !(char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar));
        }

        /// <summary>
        /// Event to be raised on change of user-entered text in port number box
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void textBoxProxyPort_TextChanged(object sender, EventArgs e)
        {
            int portNumber;
            // A failed parse leaves portNumber at 0, so it fails the lower bound. For example, ""
            // gives 0 and "99999999999", too large for an int, also gives 0.
            Int32.TryParse(textBoxProxyPort.Text, out portNumber);
            // Valid ports run from 1 to MAXPORTNUMBER inclusive. Anything outside that range shows
            // the port warning and disables Next.
            if (portNumber < 1 || portNumber > MAXPORTNUMBER)
            {
                labelProxyWarning.Visible = true;
                labelProxyWarning.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidProxyPortNumber;
                nextBtn.Enabled = false;
            }
            else
            {
                labelProxyWarning.Visible = false;
                nextBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Event to be raised on change of user-entered text in server name box
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void txtBoxProxyServer_TextChanged(object sender, EventArgs e)
        {
            // A blank or whitespace-only server name shows the server warning and disables Next.
            // Any other text hides the warning and enables Next.
            if (string.IsNullOrWhiteSpace(txtBoxProxyServer.Text))
            {
                labelProxyWarning.Visible = true;
                labelProxyWarning.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidProxyServerName;
                nextBtn.Enabled = false;
            }
            else
            {
                labelProxyWarning.Visible = false;
                nextBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Event to be raised on change of user-entered text in password box
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void txtBoxPassword_TextChanged(object sender, EventArgs e)
        {
            // Only the warning label changes here; Next is left as other handlers set it. The
            // label text names the field using lblPassword's text.
            if (txtBoxPassword.Text.Length > MAXCHARLIMIT)
            {
                labelProxyWarning.Visible = true;
                labelProxyWarning.Text = string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localCharacterLimitWarning, lblPassword.Text);
            }
            else
            {
                labelProxyWarning.Visible = false;
            }
        }

        /// <summary>
        /// Event to be raised on change of user-entered text in username box
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">event arguments</param>
        private void txtBoxUsername_TextChanged(object sender, EventArgs e)
        {
            // Checks run in order: blank username, then length over MAXCHARLIMIT, then a blank
            // server name. The first failure sets its warning and disables Next.
            if (string.IsNullOrWhiteSpace(txtBoxUsername.Text))
            {
                labelProxyWarning.Visible = true;
                labelProxyWarning.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidUsernameWarning;
                nextBtn.Enabled = false;
            }
            else
            {
                if (txtBoxUsername.Text.Length > MAXCHARLIMIT)
                {
                    labelProxyWarning.Visible = true;
                    labelProxyWarning.Text = string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localCharacterLimitWarning, lblUsername.Text);
                    nextBtn.Enabled = false;
                }
                else
                {
                    // A valid username is not enough on its own; the server name must also be
                    // filled in before Next is enabled.
                    if (string.IsNullOrWhiteSpace(txtBoxProxyServer.Text))
                    {
                        labelProxyWarning.Visible = true;
                        labelProxyWarning.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidProxyServerName;
                        nextBtn.Enabled = false;
                    }
                    else
                    {
                        labelProxyWarning.Visible = false;
                        nextBtn.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the proxy details entered by user
        /// </summary>
        private void SaveProxyData()
        {
            // A new ProxySettings object replaces the one on _driverLibraryInfo. The port is
            // stored as the entered text, which textBoxProxyPort_TextChanged has range-checked.
            ProxySettings proxySettings = new ProxySettings();
            proxySettings.UseCustomProxy = true;
            proxySettings.ProxyServer = txtBoxProxyServer.Text;
            proxySettings.ProxyPort = textBoxProxyPort.Text;
            // Without authentication, the user is set to an empty string and the password to an
            // empty secure string rather than left null.
            if (checkBoxProxyAuth.Checked)
            {
                proxySettings.UseAuthentication = true;
                proxySettings.ProxyUser = txtBoxUsername.Text;
                // The password text is converted with ToSecureString before it is stored.
                proxySettings.ProxyUserPassword = txtBoxPassword.Text.ToSecureString();
            }
            else
            {
                proxySettings.UseAuthentication = false;
                proxySettings.ProxyUser = string.Empty;
                proxySettings.ProxyUserPassword = string.Empty.ToSecureString();
            }
            _driverLibraryInfo.ProxySettings = proxySettings;
        }

        /// <summary>
        /// Clears the proxy details
        /// </summary>
        private void ClearProxyData()
        {
            // Every field is reset to false or empty, including an empty secure password, so
            // nothing from an earlier custom proxy stays on _driverLibraryInfo.
            ProxySettings proxySettings = new ProxySettings();
            proxySettings.UseAuthentication = false;
            proxySettings.UseCustomProxy = false;
            proxySettings.ProxyServer = string.Empty;
            proxySettings.ProxyPort = string.Empty;
            proxySettings.ProxyUser = string.Empty;
            proxySettings.ProxyUserPassword = string.Empty.ToSecureString();
            _driverLibraryInfo.ProxySettings = proxySettings;
        }

        /// <summary>
        /// Initialize the download progress bar to start
        /// </summary>
        private void DownloadProgressStart()
        {
            // Marquee style animates without a known percentage; Value is reset to 0 first.
            _isDownloading = true;
            downloadProgressBar.Value = 0;
            downloadProgressBar.Style = ProgressBarStyle.Marquee;
            downloadProgressBar.MarqueeAnimationSpeed = 100;
        }

        /// <summary>
        /// Update the download progress bar to stop
        /// </summary>
        private void DownloadProgressStop(bool complete)
        {
            // Setting the marquee speed to 0 and switching to Continuous shows a still bar. It is
            // full when complete is true and empty otherwise.
            _isDownloading = false;
            downloadProgressBar.MarqueeAnimationSpeed = 0;
            downloadProgressBar.Value = complete ? downloadProgressBar.Maximum : downloadProgressBar.Minimum;
            downloadProgressBar.Style = ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// Initiates catalog download
        /// </summary>
        private void DownloadCatalog()
        {
            // Start the download in the background
            _tokenSource = new CancellationTokenSource();
            // The token is kept in _token so the running download can be cancelled through
            // _tokenSource.
            _token = _tokenSource.Token;
            // An outer task creates and starts the long-running worker, which is attached to it.
            // This method returns at once and does not wait for the download.
            Task.Factory.StartNew(() =>
            {
                _catalogDownloadWorkerTask = new Task(() =>
                {
                    // _driverLibraryInfo is both the object called and an argument to
                    // DownloadCabCatalog, together with the cancellation token.
                    _driverLibraryInfo.DownloadCabCatalog(_token, _driverLibraryInfo);
                }, _token, TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent);
                _catalogDownloadWorkerTask.Start();
            });
        }

        /// <summary>
        /// Callback to receive download status updates
        /// </summary>
        /// <param name="statusObject">Callback Status object</param>
        private void DownloadStatusUpdated(DLMDownloadCallbackObject statusObject)
        {
            // Callbacks can arrive on a background thread. Invoke runs this method again on the UI
            // thread, where InvokeRequired is false, and blocks the caller until that run
            // finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<DLMDownloadCallbackObject>(DownloadStatusUpdated), statusObject);
                return;
            }

            CatalogDownload_Progress(statusObject);
            this.Update();
        }

        /// <summary>
        /// Catalog download progress event
        /// </summary>
        /// <param name="progress">Download Progress</param>
        private void CatalogDownload_Progress(DLMDownloadCallbackObject progress)
        {
            // A null update is ignored.
            if (progress == null)
            {
                return;
            }
            switch (progress.Status)
            {
                // While downloading, both navigation buttons are disabled, so the page cannot be
                // left in the middle of a download.
                case DLMDownloadStatus.STARTED:
                    this.nextBtn.Enabled = false;
                    this.previousBtn.Enabled = false;
                    _isDownloading = true;
                    downloadStatusTextBox.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localCatalogDownloadingMessage;
                    break;
                case DLMDownloadStatus.SUCCESS:
                    // Success marks the catalog as downloaded, which lets ValidateSourcePage load
                    // catalog packages. Next stays disabled here, and ValidateDownloadPanel runs
                    // unless _cancelDownloading is set.
                    _isCatalogDownloaded = true;
                    _isDownloading = false;
                    previousBtn.Enabled = true;
                    nextBtn.Enabled = false;
                    downloadStatusTextBox.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localCatalogDownloadSuccessMessage;
                    DownloadProgressStop(true);
                    if (!_cancelDownloading)
                    {
                        this.ValidateDownloadPanel();
                    }
                    break;
                // Failure hides Next and shows Close, re-enables Previous, and stops the bar in
                // its full position.
                case DLMDownloadStatus.FAILED:
                    _isDownloading = false;
                    nextBtn.Enabled = false;
                    nextBtn.Visible = false;
                    previousBtn.Enabled = true;
                    closeBtn.Visible = true;
                    closeBtn.Enabled = true;
                    downloadStatusTextBox.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localCatalogDownloadFailedMessage;
                    DownloadProgressStop(true);
                    break;
            }
            this.Update();
        }

        /// <summary>
        /// After validation obtains list of driver packages which are selected to load in the UI
        /// </summary>
        private bool GetDriverPackagesToLoad()
        {
            // Returns true only when packages for the current mode were found.
            // _driverLibrariesLoaded is set true even when the list is empty, and false when an
            // exception is rethrown.
            bool retValue = false;
            try
            {
                // A local file is read directly. The catalog is filtered by PackageType, compared
                // ignoring case, against the WinPE or system constant for the current mode.
                if (driverCabRadioBtn.Checked && driverLibPathTxtBox.Text != string.Empty)
                {
                    _availableDvrPkgs = _driverLibraryInfo.GetAvailableSysDriverLibsInfoList(driverLibPathTxtBox.Text);
                }
                else if (cabCatalogRadioBtn.Checked)
                {
                    List<DriverPackageInformation> masterCatalogDriverPack = _driverLibraryInfo.GetCatalogDriverPackforDriverPackInformation();
                    if (masterCatalogDriverPack != null && masterCatalogDriverPack.Count > 0)
                    {
                        if (IsWinPE)
                        {
                            _availableDvrPkgs = masterCatalogDriverPack.Where(pkg => string.Equals(pkg.PackageType, PACKAGETYPE_WINPE, StringComparison.OrdinalIgnoreCase)).ToList();
                        }
                        else
                        {
                            _availableDvrPkgs = masterCatalogDriverPack.Where(pkg => string.Equals(pkg.PackageType, PACKAGETYPE_SYSTEM, StringComparison.OrdinalIgnoreCase)).ToList();
                        }
                    }
                    else
                    {
                        // An empty or missing master catalog returns false before
                        // _driverLibrariesLoaded is set, so the flag keeps its earlier value.
                        return false;
                    }
                }
                // When packages are found, the grid for the current mode is filled. A stored
                // selection is applied if one exists; otherwise Next is disabled.
                if (_availableDvrPkgs != null && _availableDvrPkgs.Count > 0)
                {
                    retValue = true;

                    if (IsWinPE)
                    {
                        //populate the windows driver libraries grid & update
                        //packages selection based on config data loaded
                        GetWinPEDriverLibraries(_availableDvrPkgs);
                        if (_selectedWinPEPkgs != null && _selectedWinPEPkgs.Count > 0)
                        {
                            UpdateAvailablePackageWithSelection();
                        }
                        else
                        {
                            nextBtn.Enabled = false;
                        }
                    }
                    else if (cabCatalogRadioBtn.Checked)
                    {
                        //populate the windows driver libraries grid
                        //and update the packages selection based on loaded config data
                        GetDriverLibraries(_availableDvrPkgs);
                        if (_selectedCatalogDvrPkgs != null && _selectedCatalogDvrPkgs.Count > 0)
                        {
                            UpdateAvailablePackageWithSelection();
                        }
                        else
                        {
                            nextBtn.Enabled = false;
                        }
                    }
                    else
                    {
                        GetDriverLibraries(_availableDvrPkgs);
                        if (_selectedLocalDvrPkgs != null && _selectedLocalDvrPkgs.Count > 0)
                        {
                            UpdateAvailablePackageWithSelection();
                        }
                        else
                        {
                            nextBtn.Enabled = false;
                        }
                    }

                    // The header font is set on whichever grid was filled: the WinPE grid, the
                    // catalog system filter grid, or the local system libraries grid.
                    if (IsWinPE)
                    {
                        WinpeDataGridView.ColumnHeadersDefaultCellStyle.Font = DATAGRID_HEADER_FONTSTYLE;
                        WinpeDataGridView.Update();
                    }
                    else if (cabCatalogRadioBtn.Checked)
                    {
                        SystemFilterDataGridView.ColumnHeadersDefaultCellStyle.Font = DATAGRID_HEADER_FONTSTYLE;
                        SystemFilterDataGridView.Update();
                    }
                    else
                    {
                        systemLibrariesDataGridView.ColumnHeadersDefaultCellStyle.Font = DATAGRID_HEADER_FONTSTYLE;
                        systemLibrariesDataGridView.Update();
                    }
                }
                // Reached for both empty and non-empty results, so a later ValidateSourcePage
                // skips reloading unless _reloadPackages is set.
                _driverLibrariesLoaded = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Verbose, "DLMUI-GDPTL01", $"An exception occurred: {ex.Message}");
                _driverLibrariesLoaded = false;
                throw;
            }
            return retValue;
        }

        /// <summary>
        /// Returns the list of <seealso cref="DriverPackageInformation"/> for the proper associated
        /// driver library. This is done by comparing all the packages from the 
        /// selection the user has made with the other determinates so we can do an exact match.
        /// </summary>
        /// <returns>Returns the list of packages</returns>
        private List<DriverPackageInformation> GetSelectedPackages()
        {
            // Packages are matched with nested loops over available and selected entries, adding
            // one PackageInfo per matching pair. Duplicate entries on either side therefore give
            // duplicate results, and an empty selection gives an empty list.
            List<DriverPackageInformation> retList = new List<DriverPackageInformation>();
            try
            {
                if (!IsWinPE)
                {
                    if (cabCatalogRadioBtn.Checked)
                    {
                        // Catalog system packages match on equal ReleaseID, Architecture, OS and
                        // Model. For example, two available entries sharing those four values and
                        // one selected entry yield two packages.
                        foreach (DriverLibraryData dpku in _availableDriverLibraries)
                        {
                            foreach (DriverLibraryData dku in _selectedCatalogDvrPkgs)
                            {
                                if ((dku.ReleaseID == dpku.ReleaseID) && (dku.Architecture == dpku.Architecture) &&
                                        (dku.OS == dpku.OS) && (dku.Model == dpku.Model))
                                {
                                    retList.Add(dpku.PackageInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Local file packages use the same four-field match, between
                        // _availableDriverPack and _selectedLocalDvrPkgs.
                        foreach (DriverPackData dpku in _availableDriverPack)
                        {
                            foreach (DriverPackData dku in _selectedLocalDvrPkgs)
                            {
                                if ((dku.ReleaseID == dpku.ReleaseID) && (dku.Architecture == dpku.Architecture) &&
                                        (dku.OS == dpku.OS) && (dku.Model == dpku.Model))
                                {
                                    retList.Add(dpku.PackageInfo);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // WinPE packages match on ReleaseID, Architecture and OS only, with Model
                    // ignored. Both source modes apply the same test.
                    foreach (var dpku in _selectedWinPEPkgs)
                    {
                        foreach (var dku in _availableWinPELibraries)
                        {
                            if (cabCatalogRadioBtn.Checked)
                            {
                                if ((dpku.ReleaseID == dku.ReleaseID) && (dpku.Architecture == dku.Architecture) &&
                                    (dpku.OS == dku.OS))
                                {
                                    retList.Add(dku.PackageInfo);
                                }
                            }
                            else
                            {
                                if ((dpku.ReleaseID == dku.ReleaseID) && (dpku.Architecture == dku.Architecture) &&
                                    (dpku.OS == dku.OS))
                                {
                                    retList.Add(dku.PackageInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and rethrown to the caller.
                Log.Write(LogLevelEnum.Verbose, "DLMUI-GSP01", $"An exception occurred: {ex.Message}");
                throw;
            }
            return retList;
        }
    }
}
