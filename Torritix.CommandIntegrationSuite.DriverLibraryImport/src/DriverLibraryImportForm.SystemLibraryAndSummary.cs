/*
 * Drives the system driver library and summary pages of the import dialog, then starts and tracks
 * boot image or driver package creation. LoadSysDvrLibConfigurationData fills the distribution
 * point list and the working path. The change handlers validate edits into
 * _selectedDistributionPointsList and _pkgDestinationPath and mark _configDataSaved false, and
 * SaveSysDvrLibConfigData commits the path into _destinationPath. PopulateSummaryPage and
 * UpdateSummaryInfo show those committed values, and CreateBootImage or CreateDriverPackage passes
 * them to the library on a background task. Status callbacks marshal progress back to the UI
 * thread, while ProgressStart and ProgressStop frame each run and manage a watcher on the activity
 * log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommonFramework.Logging;
using DialogFramework = Microsoft.ConfigurationManagement.DialogFramework;
using Torritix.CommandIntegrationSuite.OSDLib;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public partial class DriverLibraryImportForm : Microsoft.ConfigurationManagement.AdminConsole.SmsCustomDialog
    {
        /// <summary>
        /// Returns the localized warning text for a validation error, one resource string for each
        /// listed case. An enum value with no case falls through, and the method returns the empty
        /// string it started with, so an empty result means no message matched. Any exception is
        /// logged under its own code and rethrown with a bare throw, which keeps the original stack
        /// trace.
        /// </summary>
        private string GetValidationErrorMessage(WinPECABValidationErrors errorType)
        {
            string status = string.Empty;
            try
            {
                switch (errorType)
                {
                    case WinPECABValidationErrors.InvalidCabManifest:
                        status = Properties.Resources.localWinPEInvalidCABManifestWarning;
                        break;
                    case WinPECABValidationErrors.InvalidDriverLibraryManifestVersion:
                        status = Properties.Resources.localBootImageSelectionInvalidDriverLibraryManifestVersionWarning;
                        break;
                    case WinPECABValidationErrors.InvalidWinPEDriverLibrary:
                        status = Properties.Resources.localInvalidWinPEDriverLibraryWarning;
                        break;
                    case WinPECABValidationErrors.OSInformationMissingInManifest:
                        status = Properties.Resources.localWinPEOSInfoNotFoundWarning;
                        break;
                    case WinPECABValidationErrors.UnsupportedWinPECABVersion:
                        status = Properties.Resources.localWinPEIncompatibleWinPECABVersionWarning;
                        break;
                    case WinPECABValidationErrors.BootImageRecreation:
                        status = Properties.Resources.localBootImageRecreationWarning;
                        break;
                    case WinPECABValidationErrors.BootImageSelectionOlderDriverVersion:
                        status = Properties.Resources.localBootImageSelectionOlderDriverVersionWarning;
                        break;
                    case WinPECABValidationErrors.BootImageSelectionSameDriverVersion:
                        status = Properties.Resources.localBootImageSelectionSameDriverVersionWarning;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-IVWC01", "Exception message: " + ex.Message + " ");
                throw;
            }
            return status;
        }

        /// <summary>
        /// Gets the system driver library configuration data
        /// </summary>
        public void LoadSysDvrLibConfigurationData()
        {
            // Lists the distribution points first, then restores the last used system library
            // destination path. Writing that path into the text box raises its TextChanged handler
            // when the text differs, so the warning label and Next button follow the same checks
            // as typed input. _configDataLoaded becomes true only when both steps finish; on
            // failure it is reset to false and the exception goes back to the caller.
            try
            {
                PopulateSysDvrLibDistributionPoints();
                _pkgDestinationPath = _driverLibraryInfo.GetLastUsedDestinationPathSysLib();
                sysDvrLibDestPathTxtBx.Text = _pkgDestinationPath;
                _configDataLoaded = true;
            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLIF-LSDLCD01", " An exception occurred: " + ex.Message);
                _configDataLoaded = false;
                throw;
            }
        }

        /// <summary>
        /// Populates distribution points from server
        /// </summary>
        private void PopulateSysDvrLibDistributionPoints()
        {
            try
            {
                // The server's list sets the order and content of the items, so saved names that
                // the server no longer returns are not shown at all.
                _distributionPointsList = _driverLibraryInfo.GetDistributionPointsList();
                if (_distributionPointsList.Count > 0)
                {
                    this.sysDvrLibDistPtsCheckedListBox.Enabled = true;
                    // Clearing first keeps a repeated call from listing every point twice.
                    sysDvrLibDistPtsCheckedListBox.Items.Clear();
                    // For example, with server points A, B and C and a saved selection of B, the
                    // box shows A unchecked, B checked and C unchecked, in server order.
                    foreach (string dp in _distributionPointsList)
                    {
                        // With a saved selection, every distribution point is listed and those in
                        // that selection are added checked; without one, every point is listed
                        // unchecked.
                        if (_selectedDistributionPointsList.Count > 0)
                        {
                            // Matching uses exact, case-sensitive string equality, so a saved name
                            // that differs only in case is not checked.
                            foreach (string sp in _selectedDistributionPointsList)
                            {
                                if (dp.Equals(sp))
                                    this.sysDvrLibDistPtsCheckedListBox.Items.Add(dp, true);
                            }
                            // This second test catches the case where the loop above found no
                            // match, so a point missing from the saved selection still appears,
                            // unchecked.
                            if (!_selectedDistributionPointsList.Contains(dp))
                                this.sysDvrLibDistPtsCheckedListBox.Items.Add(dp, false);
                        }
                        else
                        {
                            this.sysDvrLibDistPtsCheckedListBox.Items.Add(dp, false);
                        }
                    }
                }
                else
                {
                    // An empty server list does not throw; the box stays disabled and the lookup
                    // error is shown in its place.
                    sysDvrLibDistPtsWarningLbl.Visible = true;
                    sysDvrLibDistPtsWarningLbl.Text = Properties.Resources.localDistributionPointsLookupError;
                    sysDvrLibDistPtsCheckedListBox.Enabled = false;
                }
            } //try
            catch (Exception ex)
            {
                // The box is disabled before the error is logged and rethrown, so a partly filled
                // list is not left editable.
                this.sysDvrLibDistPtsCheckedListBox.Enabled = false;
                Log.Write(LogLevelEnum.Error, "DLMUI-PSDLDP01", Properties.Resources.localDistributionPointsLoadError + "; Exception message: " + ex.Message + " ");
                throw;
            }
        }

        /// <summary>
        /// Saves user settings
        /// </summary>
        private void SaveSysDvrLibConfigData()
        {
            try
            {
                // Rebuilds the saved selection from the box's checked items in display order, then
                // commits the working path into _destinationPath, which the summary page and the
                // creation tasks read. _configDataSaved marks the commit, and the selection and
                // path change handlers set it back to false.
                _selectedDistributionPointsList.Clear();
                foreach (string dp in this.sysDvrLibDistPtsCheckedListBox.CheckedItems)
                {
                    _selectedDistributionPointsList.Add(dp);
                }
                _destinationPath = _pkgDestinationPath;
                _configDataSaved = true;
            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SSDLCD01", "An exception occurred: " + ex.Message);
                _configDataSaved = false;
                throw;
            }
        }

        /// <summary>
        /// Selected distribution point handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDvrLibDistPtsCheckedListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The selection is rebuilt from scratch on each change, so unchecking every item
                // leaves it empty. With at least one point checked, the warning is hidden and Next
                // is enabled.
                _selectedDistributionPointsList.Clear();
                if (this.sysDvrLibDistPtsCheckedListBox.CheckedItems.Count > 0)
                {
                    sysDvrLibDistPtsWarningLbl.Visible = false;
                    nextBtn.Enabled = true;
                    foreach (string dp in this.sysDvrLibDistPtsCheckedListBox.CheckedItems)
                    {
                        _selectedDistributionPointsList.Add(dp);
                    }
                }
                // Any change makes the last save stale, and _configDataSaved reports that until
                // SaveSysDvrLibConfigData runs again.
                _configDataSaved = false;
            }//try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-CLBBISVC01", "An exception occurred: " + ex.Message);
                sysDvrLibDistPtsWarningLbl.Visible = false;
                // This runs as a UI event handler, so errors go to a message box instead of being
                // rethrown.
                MessageBox.Show(string.Format(Properties.Resources.localErrorDistributionPointsSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Restores default path link event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDvrLibRestoreDefaultPathLinkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Replaces the working path with the site's default share, then checks that it
                // exists and can be listed. Unlike the TextChanged handler, this check does not
                // test for a UNC path.
                sysDvrLibDestPathWarningLbl.Visible = false;
                _pkgDestinationPath = _driverLibraryInfo.GetDefaultSiteSharePath();
                try
                {
                    // A null, empty or missing default path shows the invalid path warning and
                    // disables Next.
                    if (!string.IsNullOrEmpty(_pkgDestinationPath) && Directory.Exists(_pkgDestinationPath))
                    {
                        try
                        {
                            DirectoryInfo info = new DirectoryInfo(_pkgDestinationPath);
                            // The entries are discarded; only whether listing throws matters. Any
                            // failure there shows the permission warning and disables Next.
                            info.GetFileSystemInfos();
                        }
                        catch (System.Security.SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-SDLEDPLLC013", $"An security exception occurred: {ex.Message}");
                            sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            sysDvrLibDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-SDLEDPLLC014", $"An exception occurred: {ex.Message}");
                            sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            sysDvrLibDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                        }
                    }
                    else
                    {
                        sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                        sysDvrLibDestPathWarningLbl.Visible = true;
                        nextBtn.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // Failures outside the permission probe hide the warning and are reported in a
                    // message box. Execution then goes on to write the path into the text box.
                    Log.Write(LogLevelEnum.Error, "DLMUI-SDLEDPLLC012", $"An exception occurred: {ex.Message}");
                    sysDvrLibDestPathWarningLbl.Visible = false;
                    MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathRestore, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Assigning the text raises TextChanged when it differs from the current value.
                // That handler then runs its own checks, including the UNC test, and may replace
                // the warning and Next state set above.
                sysDvrLibDestPathTxtBx.Text = _pkgDestinationPath;
            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SDLEDPLLC01", "An exception occurred: " + ex.Message);
                sysDvrLibDestPathWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathRestore, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Destination path browse link event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDvrLibDestPathBrowseBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog opens at the current working path when that folder exists. With no
                // working path, it opens at the registry's last source for the system library when
                // that exists; otherwise it opens at its own default.
                sysDvrLibDestPathWarningLbl.Visible = false;
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                if (!string.IsNullOrEmpty(_pkgDestinationPath))
                {
                    if (Directory.Exists(_pkgDestinationPath))
                    {
                        dialog.SelectedPath = _pkgDestinationPath;
                    }
                    // The current path is written back into the box even when the folder no longer
                    // exists, which re-runs validation when the text differs.
                    sysDvrLibDestPathTxtBx.Text = _pkgDestinationPath;
                }
                else
                {
                    // A missing registry value yields the null default passed here, which the next
                    // check skips.
                    string driverPackageDestPath = Registry.GetValue<string>(RegSettingType.Application, OSDInternalSettings.Default.Registry_LastPackageSourceSysDvrLib, null);
                    if (driverPackageDestPath != null && Directory.Exists(driverPackageDestPath))
                    {
                        dialog.SelectedPath = driverPackageDestPath;
                    }

                }
                // Only an OK result changes the box. The chosen folder then goes through
                // TextChanged, which sets _pkgDestinationPath only if the path passes its checks.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    sysDvrLibDestPathTxtBx.Text = dialog.SelectedPath;
                }

            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SDLDPBBC01", "An exception occurred: " + ex.Message);
                sysDvrLibDestPathWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Chnaged event for destination path text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDvrLibDestPathTxtBx_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // A path is accepted only if it exists, IsUncPath accepts it and it can be listed;
                // only then are _pkgDestinationPath updated and Next enabled. An existing path
                // that IsUncPath rejects shows the invalid path warning and leaves the previous
                // working path in place.
                string path = (sender as TextBox).Text;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    bool isRequiredPermission = false;
                    if (IsUncPath(path))
                    {
                        try
                        {
                            DirectoryInfo info = new DirectoryInfo(path);
                            // Listing the entries probes read access. Either catch sets
                            // isRequiredPermission, so the acceptance block below is skipped.
                            info.GetFileSystemInfos();
                        }
                        catch (System.Security.SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-SDLDPTBTC012", $"An security exception occurred: {ex.Message}");
                            sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            sysDvrLibDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                            isRequiredPermission = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-SDLDPTBTC013", $"An exception occurred: {ex.Message}");
                            sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            sysDvrLibDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                            isRequiredPermission = true;
                        }
                        if (!isRequiredPermission)
                        {
                            sysDvrLibDestPathWarningLbl.Visible = false;
                            nextBtn.Enabled = true;
                            _pkgDestinationPath = path;
                        }
                    }
                    else
                    {
                        sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                        sysDvrLibDestPathWarningLbl.Visible = true;
                        nextBtn.Enabled = false;
                    }
                }
                else
                {
                    // This branch handles a null, empty or missing path, and probing it normally
                    // throws: an empty string fails in the DirectoryInfo constructor, and a
                    // missing folder fails when it is listed.
                    if (!Directory.Exists(path))
                    {
                        try
                        {
                            DirectoryInfo info = new DirectoryInfo(path);
                            info.GetFileSystemInfos();
                        }
                        catch (System.Security.SecurityException ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-SDLDPTBTC014", $"An security exception occurred: {ex.Message}");
                            sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            sysDvrLibDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-SDLDPTBTC05", $"An exception occurred: {ex.Message}");
                            // The general catch chooses the permission warning only when the
                            // exception message contains "denied", and the invalid path warning
                            // otherwise. The result therefore depends on the wording and language
                            // of that message.
                            if (ex.Message.Contains("denied"))
                            {
                                sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localPathPermissionError;
                            }
                            else
                            {
                                sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                            }
                            sysDvrLibDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                        }
                    }
                    else
                    {
                        sysDvrLibDestPathWarningLbl.Text = Properties.Resources.localInvalidDestinationPathError;
                        sysDvrLibDestPathWarningLbl.Visible = true;
                        nextBtn.Enabled = false;
                    }
                }
                // Every edit, accepted or not, marks the saved configuration as stale.
                _configDataSaved = false;
            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SDLDPTBTC01", "An exception occurred: " + ex.Message);
                // Unexpected errors are reported in a message box, and the warning label and Next
                // button are left as they were.
                MessageBox.Show(string.Format(Properties.Resources.localErrorDestinationPathSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Populates summary page with details to be modified
        /// </summary>
        private void PopulateSummaryPage()
        {
            try
            {
                // Swaps Next for Import and fills the shared summary fields. It then binds the
                // grid for the mode: the WinPE package list, or for the system library the local
                // driver package list when the driver CAB option is checked and the catalog list
                // otherwise. A null list for the chosen grid is raised as an exception, logged and
                // rethrown to the caller.
                nextBtn.Enabled = false;
                nextBtn.Visible = false;
                importBtn.Visible = true;
                importBtn.Enabled = true;

                UpdateSummaryInfo();
                if (IsWinPE)
                {
                    winPESelectedCABDataGridView.Visible = true;
                    winPESelectedCABDataGridView.ColumnHeadersDefaultCellStyle.Font = DATAGRID_HEADER_FONTSTYLE;

                    if (_selectedWinPEPkgs != null)
                    {
                        // With the driver CAB option checked and nothing selected yet, the
                        // packages are looked up from the library path and the chosen boot images.
                        // In the other case, an empty list is bound as it is.
                        if (driverCabRadioBtn.Checked && _selectedWinPEPkgs.Count == 0)
                        {
                            _selectedWinPEPkgs = GetAvailableWinPEDriverPacks(_driverLibraryInfo.GetSelectedWinPEDriverPackages(this.driverLibPathTxtBox.Text, _selectedBootImagesList));
                        }
                        this.winPESelectedCABDataGridView.DataSource = _selectedWinPEPkgs;
                    }
                    else
                        throw new Exception(Properties.Resources.localErrorSummaryDriverLibrariesRetrieve);
                }
                else
                {
                    if (driverCabRadioBtn.Checked)
                    {
                        selectedPackSummaryDataGridView.Visible = true;
                        selectedPackSummaryDataGridView.ColumnHeadersDefaultCellStyle.Font = DATAGRID_HEADER_FONTSTYLE;

                        if (_selectedLocalDvrPkgs != null)
                        {
                            selectedPackSummaryDataGridView.DataSource = _selectedLocalDvrPkgs;
                        }
                        else
                            throw new Exception(Properties.Resources.localErrorSummaryDriverLibrariesRetrieve);
                    }
                    else
                    {
                        selectedCabsSummaryDataGridView.Visible = true;
                        selectedCabsSummaryDataGridView.ColumnHeadersDefaultCellStyle.Font = DATAGRID_HEADER_FONTSTYLE;
                        if (_selectedCatalogDvrPkgs != null)
                        {
                            selectedCabsSummaryDataGridView.DataSource = _selectedCatalogDvrPkgs;
                        }
                        else
                            throw new Exception(Properties.Resources.localErrorSummaryDriverLibrariesRetrieve);
                    }
                }


            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-PSP01", "Exception message: " + ex.Message + " ");
                throw;
            }
        }

        /// <summary>
        /// Updates the changes info in summary after change happens
        /// </summary>
        private void UpdateSummaryInfo()
        {
            try
            {
                // A placeholder entry is shown when no distribution point was chosen. Otherwise
                // the list box is bound to the selection list itself, not to a copy.
                List<String> distrubPoints = new List<string>();
                if (_selectedDistributionPointsList != null && _selectedDistributionPointsList.Count == 0)
                {
                    distrubPoints.Add(Properties.Resources.localValueNotAvailable);
                }
                else
                {
                    distrubPoints = _selectedDistributionPointsList;
                }

                // These lists have SelectionMode.None. Mono's ListBox selects an item of each new
                // DataSource, which that mode refuses (.NET's does not), so each list takes its data
                // in One mode and goes back to None, which clears that selection.
                if (IsWinPE)
                {
                    this.distPtsListBox.SelectionMode = SelectionMode.One;
                    this.distPtsListBox.DataSource = distrubPoints;
                    this.distPtsListBox.SelectionMode = SelectionMode.None;
                    // _destinationPath is the value committed by SaveSysDvrLibConfigData, not the
                    // text box's current text.
                    this.destPathValueLbl.Text = _destinationPath;
                    this.winPEToolsPathValueLbl.Text = WinPEToolsPath();
                    this.bootImgsListBox.SelectionMode = SelectionMode.One;
                    this.bootImgsListBox.DataSource = _selectedBootImagesList;
                    this.bootImgsListBox.SelectionMode = SelectionMode.None;
                }
                else
                {
                    this.listBoxSysDistPts.SelectionMode = SelectionMode.One;
                    this.listBoxSysDistPts.DataSource = distrubPoints;
                    this.listBoxSysDistPts.SelectionMode = SelectionMode.None;
                    this.labelDestPathValue.Text = _destinationPath;
                }
            } //try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-USI01", "An exception occurred: " + ex.Message);
                throw;
            }
        }

        private void ProgressStart()
        {
            // Marks the start of a run. The close button stays disabled until ProgressStop
            // re-enables it, the bar shows a marquee that updates every 100 milliseconds, and
            // StartLogFileWatch begins following the activity log.
            DisableCloseButton(this);
            _isProcessRunning = true;
            this.cabImportProgressBar.Value = 0;
            this.cabImportProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;

            this.cabImportProgressBar.MarqueeAnimationSpeed = 100;
            StartLogFileWatch();
        }

        private void ProgressStop(bool complete)
        {
            // Stopping the marquee and switching to Continuous lets Value show a result: the
            // maximum when complete, the minimum otherwise. Every status case in
            // CreateBootImage_Progress passes true, so the bar fills even after a failure.
            this.cabImportProgressBar.MarqueeAnimationSpeed = 0;
            this.cabImportProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.cabImportProgressBar.Value = complete ? this.cabImportProgressBar.Maximum : this.cabImportProgressBar.Minimum;
            // The watcher is disposed here, and StartLogFileWatch builds a new one on the next
            // ProgressStart, so every run reads the log with a fresh watcher. A run can stop more
            // than once (a failed package, then the run's end, then Close), so it is disposed once.
            if (_logFileWatcher != null)
            {
                _logFileWatcher.EnableRaisingEvents = false;
                _logFileWatcher.Dispose();
                _logFileWatcher = null;
            }
            EnableCloseButton(this);
        }

        private void StartLogFileWatch()
        {
            try
            {
                // Watches only the activity log file in the log folder, and only for size changes,
                // so each write that grows the log raises Changed. If the watcher cannot be
                // created, for example because the log folder does not exist, the error is logged
                // and the run continues without live log updates.
                _logFileWatcher = new FileSystemWatcher
                {
                    //Invoke callbacks on the same thread which created the FileSystemWatcher (current thread) instead of a worker thread.
                    SynchronizingObject = this,
                    Path = ProgramConfigData.LogLocation,
                    Filter = ProgramConfigData.ActivityLogFileName,
                    NotifyFilter = NotifyFilters.Size,
                    EnableRaisingEvents = true
                };
                // Add event handlers in the main GUI thread for the current dialog to avoid
                // unnecessary UX interactivity issues.
                _logFileWatcher.Changed += new FileSystemEventHandler(OnFileChanged);
            }//try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SLFW01", "An exception occurred: " + ex.Message);
            }
        }

        private void OnFileChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                // SynchronizingObject is the form, so this handler runs on the UI thread and
                // LoadLogEntries can update controls. Its errors are logged and swallowed, so a
                // failed read does not stop the run.
                if (e.ChangeType == WatcherChangeTypes.Changed)
                {
                    LoadLogEntries();
                }
            }//try
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-OFC01", "An exception occurred: " + ex.Message);
            }
        }

        private void clearLogsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the checkbox into _deletePackageLogs; the conditional gives the same value
            // as Checked itself.
            _deletePackageLogs = this.clearLogsCheckBox.Checked ? true : false;
        }

        private void CreateBootImage()
        {
            // Each run gets a new token source, so cancelling an earlier run does not affect this
            // one. The outer StartNew returns at once. The inner task is LongRunning, which asks
            // for a dedicated thread, and AttachedToParent, so the outer task completes only after
            // the library call ends. The token goes both to the inner task, which then does not
            // start if cancellation comes first, and to the library call.
            _tokenSource = new CancellationTokenSource();
            _token = _tokenSource.Token;
            Task.Factory.StartNew(() =>
            {
                _driverImportWorkerTask = new Task(() =>
                {
                    // The library call gets the selection and path committed by
                    // SaveSysDvrLibConfigData, plus the option to overwrite existing boot images.
                    _driverLibraryInfo.CreateBootImage(_token, _selectedBootImagesList, this.driverLibPathTxtBox.Text, _destinationPath, _selectedDistributionPointsList, _winPEToolsPath, _overWriteExistingBootImages);
                }, _token, TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent);
                _driverImportWorkerTask.Start();
            });
        }

        /// <summary>
        /// Method to be called when boot image is being created to update the progress status
        /// </summary>
        /// <param name="statusObject"></param>
        private void BootImageCreationStatusUpdated(OSDStatusCallbackObject statusObject)
        {
            // Status can arrive from the worker thread. Invoke re-enters this method on the UI
            // thread and blocks the caller until it returns, so updates from one thread are
            // applied in the order they are sent.
            if (this.InvokeRequired)
            {
                Invoke(new Action<OSDStatusCallbackObject>(BootImageCreationStatusUpdated), statusObject);
                return;
            }
            CreateBootImage_Progress(statusObject);
            //Update all labels that show the status.
            Update();
        }

        private void CreateBootImage_Progress(OSDStatusCallbackObject progress)
        {
            // The State switch sets the stage text first, and the Status switch can then overwrite
            // it. For example, State CreatingWinPEBootImage with ImageCreationIndex 2 and
            // TotalImageCount 5 formats the creating message with 2 and 5. If Status is also
            // Success, the success text replaces it and the run ends. A status outside the four
            // cases keeps the stage text and the run.
            if (progress == null)
                return;
            switch (progress.State)
            {
                case OSDProgressStates.GatherInfo:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPEImportStateInformationGathering;
                        break;
                    }
                case OSDProgressStates.ExtractingFiles:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPEExtractingFiles;
                        break;
                    }
                case OSDProgressStates.CopyingFiles:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPECopyingFiles;
                        break;
                    }

                case OSDProgressStates.SetUpBootImage:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPEImportStatePreparingBootImage;
                        break;
                    }

                case OSDProgressStates.CreatingWinPEBootImage:
                    {
                        this.statusInfoLbl.Text = string.Format(Properties.Resources.localWinPEImportStateCreatingBootImage, progress.ImageCreationIndex.ToString(), progress.TotalImageCount.ToString());
                        break;
                    }

                case OSDProgressStates.DriverInjection:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPEImportStateDriverInjection;
                        break;
                    }

                case OSDProgressStates.DistributingBootImage:
                    {
                        this.statusInfoLbl.Text = string.Format(Properties.Resources.localWinPEImportStateDistributingBootImagesCount, progress.ImageDistributionIndex.ToString(), progress.TotalImageCount.ToString());
                        break;
                    }

                case OSDProgressStates.Unknown:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localProcessingUnknownStageWinPE;
                        break;
                    }
            }

            // Each of the four end statuses stops progress with a full bar, shows and enables the
            // Close button and records _processEndTime.
            switch (progress.Status)
            {
                case OSDStatus.Success:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPECreateBootImageSuccess;
                        ProgressStop(true);
                        this.closeBtn.Enabled = true;
                        this.closeBtn.Visible = true;
                        _processEndTime = DateTime.Now;
                        break;
                    }

                case OSDStatus.SiteServerUnAvailable:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPEServerNameUnavailable;
                        ProgressStop(true);
                        this.closeBtn.Enabled = true;
                        this.closeBtn.Visible = true;
                        _processEndTime = DateTime.Now;
                        break;
                    }
                case OSDStatus.SiteCodeUnAvailable:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPESiteCodeUnavailable;
                        ProgressStop(true);
                        this.closeBtn.Enabled = true;
                        this.closeBtn.Visible = true;
                        _processEndTime = DateTime.Now;
                        break;
                    }
                case OSDStatus.Failure:
                    {
                        this.statusInfoLbl.Text = Properties.Resources.localWinPECreateBootImageFailure;
                        ProgressStop(true);
                        this.closeBtn.Enabled = true;
                        this.closeBtn.Visible = true;
                        _processEndTime = DateTime.Now;
                        break;
                    }
            }
        }

        private void CreateDriverPackage()
        {
            // Uses the same task arrangement as CreateBootImage. GetSelectedPackages is evaluated
            // inside the worker when it runs, not when this method is called.
            _tokenSource = new CancellationTokenSource();
            _token = _tokenSource.Token;
            Task.Factory.StartNew(() =>
            {
                _driverImportWorkerTask = new Task(() =>
                {
                    _driverLibraryInfo.CreateDriverPackages(_token, GetSelectedPackages(), this.driverLibPathTxtBox.Text, _destinationPath, _selectedDistributionPointsList, _overWriteExistingPackages);
                }, _token, TaskCreationOptions.LongRunning | TaskCreationOptions.AttachedToParent);
                _driverImportWorkerTask.Start();
            });
        }

        /// <summary>
        /// Method to be called when driver pack is being created to update the progress status
        /// </summary>
        /// <param name="statusObject"></param>
        private void DriverPackageCreationStatusUpdated(DLMImportStatusCallbackObject statusObject)
        {
            // Marshals to the UI thread the same way as BootImageCreationStatusUpdated. Update
            // then repaints the status labels at once, without waiting for the message loop.
            if (this.InvokeRequired)
            {
                Invoke(new Action<DLMImportStatusCallbackObject>(DriverPackageCreationStatusUpdated), statusObject);
                return;
            }
            CreateDriverPackage_Progress(statusObject);
            //Update all labels that show the status.
            Update();
        }
    }
}
