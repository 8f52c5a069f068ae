/*
 * Drives two parts of the driver library import dialog: click-to-sort headers on the system
 * library and WinPE grids, and the WinPE configuration step, which covers boot images,
 * distribution points, a UNC destination share and a tools zip. Sorting works in two stages: after
 * each binding, the DataBindingComplete handlers switch sortable columns to programmatic mode, and
 * the header-click handlers then pick a direction through GetSortDirection using the shared
 * _oldColumn field and the header glyphs. LoadWinPEConfigurationData fills the lists and restores
 * the last destination path, and the change handlers then check each edit and switch nextBtn on or
 * off. Every edit sets _configDataSaved back to false until SaveWinPEConfigData copies the checked
 * items into the selection lists. ValidWinPEConfig re-checks the saved state as a whole.
 */
using Torritix.CommandIntegrationSuite.AdminConsole;
using Torritix.CommandIntegrationSuite.Common;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.UiCommon;
using Torritix.CommandIntegrationSuite.Utilities;
using Torritix.CommonFramework.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AdminUI.DialogFoundation;
using Microsoft.ConfigurationManagement.AdminConsole;
using System.Linq;
using Torritix.CommandIntegrationSuite.ServiceContracts;
using System.Security;
using System.Data;
using Torritix.CommandIntegrationSuite.OSDLib;
using Torritix.CommandIntegrationSuite.OSD.Client.TS;
using Torritix.CommandIntegrationSuite.OSDMLLib;
using System.Security.Principal;

namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    public partial class DriverLibraryImportForm : SmsCustomDialog
    {
        /// <summary>
        /// Sorts the system library grid by the clicked header. The direction comes from the
        /// previous column and its glyph, and the glyph is set afterwards so that the next click on
        /// the same header can reverse it.
        /// </summary>
        private void systemLibrariesDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Clicks on column 0 are ignored, so the checkbox column never becomes the sort
                // key and _oldColumn keeps its earlier value.
                if (e.ColumnIndex != 0) //ignore the first column which is the checkbox
                {
                    DataGridViewColumn newColumn = systemLibrariesDataGridView.Columns[e.ColumnIndex];

                    System.ComponentModel.ListSortDirection sortDirection = GetSortDirection(newColumn, systemLibrariesDataGridView);

                    systemLibrariesDataGridView.Sort(newColumn, sortDirection);

                    //set the glyph direction for sorting
                    newColumn.HeaderCell.SortGlyphDirection = sortDirection == System.ComponentModel.ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;

                    // Remembered so that the next call to GetSortDirection can tell a repeat click
                    // from a click on a different column. Both grids share this single field.
                    _oldColumn = newColumn;

                    //Binding sorting with multiselection
                    UpdateAvailablePackageWithSelection();
                }
            }
            catch (Exception ex)
            {
                // GetSortDirection rethrows after logging, so its failures end up here too. The
                // error is logged and shown as a warning instead of leaving the event handler.
                Log.Write(LogLevelEnum.Error, "DLMUI-SLDGVCHMC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorColumnSort, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs after every rebinding of the grid. It switches each sortable column to Programmatic
        /// mode, so a header click no longer sorts on its own and the ColumnHeaderMouseClick
        /// handler decides the order instead.
        /// </summary>
        private void systemLibrariesDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn column in systemLibrariesDataGridView.Columns)
                {
                    // Columns already marked NotSortable keep that mode, so they stay unsortable
                    // after every rebind.
                    if (column.SortMode != DataGridViewColumnSortMode.NotSortable)
                    {
                        column.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SLDGVDBC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorColumnSort, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Works the same way as the system library header handler, applied to the WinPE grid.
        /// After the rows are reordered it also refreshes the WinPE highlights in the filter grid.
        /// </summary>
        private void WinpeDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.ColumnIndex != 0) //ignore the first column which is the checkbox
                {
                    DataGridViewColumn newColumn = WinpeDataGridView.Columns[e.ColumnIndex];

                    System.ComponentModel.ListSortDirection sortDirection = GetSortDirection(newColumn, WinpeDataGridView);

                    WinpeDataGridView.Sort(newColumn, sortDirection);

                    //set the glyph direction for sorting
                    newColumn.HeaderCell.SortGlyphDirection = sortDirection == System.ComponentModel.ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;

                    _oldColumn = newColumn;
                    UpdateAvailablePackageWithSelection();
                    UpdateFilterGridViewHighlightsForWinPE();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WPDGVCCC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorColumnSort, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs after each WinPE grid binding and switches its sortable columns to Programmatic
        /// mode, so header clicks go through WinpeDataGridView_ColumnHeaderMouseClick.
        /// </summary>
        private void WinpeDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn column in WinpeDataGridView.Columns)
                {
                    if (column.SortMode != DataGridViewColumnSortMode.NotSortable)
                    {
                        column.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WPDGVDBC01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorColumnSort, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Filters _availableDriverLibraries by the selected LOBs, OSes, architectures and release
        /// date range. It wraps the result in a SortableBindingList and binds it to the filter
        /// grid, replacing whatever that grid showed before.
        /// </summary>
        private void filterButton_Click(object sender, EventArgs e)
        {
            try
            {
                SortableBindingList<DriverLibraryData> systemDriverLibraries = new SortableBindingList<DriverLibraryData>(Filter.GetDriverLibraries(_availableDriverLibraries, _selectedLobs, _selectedOses, _selectedArchs, _releaseStartDate, _releaseEndDate));
                SystemFilterDataGridView.DataSource = systemDriverLibraries;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SLDGVCCC01", string.Format("An exception occurred: {0}", ex.Message));
                // A failed filter is reported with an error icon, where the sort and path handlers
                // use a warning icon.
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorFilterLibraries, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Chooses the sort direction from the previous click. With no earlier column the result is
        /// Ascending. For the same column it flips the current glyph, so Ascending gives Descending
        /// and Descending or None gives Ascending. For a different column it returns Ascending and
        /// clears the old header's glyph. Example: clicking Name three times gives Ascending,
        /// Descending, Ascending; clicking Version after that gives Ascending and removes the arrow
        /// from Name.
        /// </summary>
        private ListSortDirection GetSortDirection(DataGridViewColumn newColumn, DataGridView data)
        {
            ListSortDirection sortDirection;
            try
            {
                if (_oldColumn != null)
                {
                    // Sort the same column again, reversing the SortOrder.
                    if (data.Columns[_oldColumn.Index] == data.Columns[newColumn.Index])
                    {
                        if (data.Columns[_oldColumn.Index].HeaderCell.SortGlyphDirection == SortOrder.Ascending)
                        {
                            sortDirection = ListSortDirection.Descending;
                        }
                        else
                        {
                            sortDirection = ListSortDirection.Ascending;
                        }
                    }
                    else
                    {
                        // Sort a new column and remove the old SortGlyph.
                        sortDirection = ListSortDirection.Ascending;
                        // Clears the arrow on the previous header, so only the column that is now
                        // sorted shows a glyph.
                        data.Columns[_oldColumn.Index].HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                }
                else
                {
                    sortDirection = ListSortDirection.Ascending;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GSD01", string.Format("An exception occurred: {0}", ex.Message));
                // Rethrown after logging, so the header-click handler's catch shows the message to
                // the user.
                throw;
            }
            return sortDirection;
        }

        /// <summary>
        /// Returns true only when the text parses as an absolute URI whose IsUnc is set. For
        /// example, \\server\share gives true, while C:\Packages becomes a file URI and gives
        /// false. Null or whitespace is logged and returns false.
        /// </summary>
        public static bool IsUncPath(string path)
        {
            if (!string.IsNullOrWhiteSpace(path))
            {
                // The Uri constructor throws UriFormatException for text it cannot read as an
                // absolute URI, such as a relative path. The exception goes to the caller.
                Uri uri = new Uri(path);
                if (uri.IsUnc)
                {
                    return true;
                }

                return false;
            }

            Log.Write(LogLevelEnum.Error, "DLMUI-IUP01", string.Format("The path is not a UNC path: {0}", path));
            return false;

        }
        /// <summary>
        /// Fills the boot image and distribution point lists, then puts the last used destination
        /// path into the text box. Setting Text raises TextChanged, so any validation attached to
        /// that event runs here.
        /// </summary>
        public void LoadWinPEConfigurationData()
        {
            try
            {
                PopulateCheckedListBoxWithBootImages();
                PopulateWinPEDistributionPoints();

                _pkgDestinationPath = _driverLibraryInfo.GetLastUsedDestinationPath();
                winPEDestPathTxtBx.Text = _pkgDestinationPath;
                // This is set after the text box is filled, so Next always starts disabled however
                // the restored path was judged.
                nextBtn.Enabled = false;
                // Stays true only when every step succeeded. On failure it is set to false and the
                // exception is rethrown to the caller.
                _configDataLoaded = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-LWPCD01", string.Format("An exception occurred: {0}", ex.Message));
                _configDataLoaded = false;
                throw;
            }
        }
        /// <summary>
        /// Copies the current check states into the shared selection lists. It clears them first,
        /// so items unchecked since the last save are dropped and none are added twice.
        /// </summary>
        private void SaveWinPEConfigData()
        {
            try
            {
                _selectedBootImagesList.Clear();
                _selectedDistributionPointsList.Clear();

                foreach (string distributionPoint in winPEDistPtsCheckedListBox.CheckedItems)
                {
                    _selectedDistributionPointsList.Add(distributionPoint);
                }                

                foreach (string bootImage in checkedListBoxBootImage.CheckedItems)
                {
                    _selectedBootImagesList.Add(bootImage);
                }

                // Copies the working path into the field used after the dialog.
                // _pkgDestinationPath is changed by loading, by restoring the default and by the
                // text box handler when it accepts a path.
                _destinationPath = _pkgDestinationPath;
                // The change handlers set this back to false whenever a selection or path is
                // edited after the save.
                _configDataSaved = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SWCD01", string.Format("An exception occurred: {0}", ex.Message));
                _configDataSaved = false;
                throw;
            }
        }
        /// <summary>
        /// Opens a folder picker that starts at the current destination when that folder still
        /// exists. With no current destination it starts at the last WinPE package source stored in
        /// the registry.
        /// </summary>
        private void winPEDestPathBrowseButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Create a folder browser dialog
                FolderBrowserDialog folderDlg = new FolderBrowserDialog();

                if (!string.IsNullOrEmpty(_pkgDestinationPath))
                {
                    if (Directory.Exists(_pkgDestinationPath))
                        folderDlg.SelectedPath = _pkgDestinationPath;

                    // Writing the text again raises TextChanged, so the current path is re-checked
                    // before the dialog opens.
                    winPEDestPathTxtBx.Text = _pkgDestinationPath;
                }
                // Restore previously selected path
                else
                {
                    // Returns null when the value is absent, and the null check below handles that
                    // case.
                    string registrySitePkgPath = Registry.GetValue<string>(RegSettingType.LocalMachineSCCM, OSDInternalSettings.Default.Registry_LastPackageSourceWinPE, null);
                    if (registrySitePkgPath != null && Directory.Exists(registrySitePkgPath))
                        folderDlg.SelectedPath = registrySitePkgPath;
                }

                // Cancelling leaves the text box and _pkgDestinationPath as they were.
                if (folderDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }


                // Only the text box is updated here. Its TextChanged handler decides whether the
                // choice becomes _pkgDestinationPath.
                winPEDestPathTxtBx.Text = folderDlg.SelectedPath;

            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WDPBPC01", string.Format("An exception occurred: {0}", ex.Message));
                winPEDestPathWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorDestinationPathSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Lets the user pick the WinPE tools zip. The dialog filter alone does not stop other
        /// names being typed, so the extension is checked again before the path is accepted.
        /// </summary>
        private void browseWinPEZipButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides any earlier warning, so only the result of this selection is shown.
                winPEToolsWarningLbl.Visible = false;

                var openFileDialog = new OpenFileDialog();

                openFileDialog.Multiselect = false;

                // Start in the folder of the previously selected zip file
                if (!string.IsNullOrEmpty(winPEtoolsZipTextBox.Text) && File.Exists(Path.GetFullPath(winPEtoolsZipTextBox.Text)))
                    openFileDialog.InitialDirectory = Path.GetDirectoryName(winPEtoolsZipTextBox.Text);

                openFileDialog.Filter = "Zip Files (*.zip)|*.ZIP";

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(openFileDialog.FileName))
                        return;

                    StringComparison comparison = StringComparison.InvariantCultureIgnoreCase;
                    // The comparison ignores case, so an upper-case or mixed-case extension is
                    // accepted the same way as a lower-case one.
                    if (Path.GetExtension(openFileDialog.FileName).Equals(ZIPFILE_EXTENSION, comparison))
                    {
                        winPEtoolsZipTextBox.Text = openFileDialog.FileName;
                    }
                    else
                    {
                        // A non-zip choice shows the warning and empties the text box. Emptying it
                        // raises TextChanged, which runs the size check on the empty text.
                        winPEToolsWarningLbl.Visible = true;
                        winPEToolsWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localWinPEToolsInvalidZipFileWarning;
                        winPEtoolsZipTextBox.Text = string.Empty;
                        winPEtoolsZipTextBox.Clear();
                    }
                   
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-BWPZBC01", string.Format("An exception occurred: {0}", ex.Message));
                winPEToolsWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorToolsPathSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
      
        /// <summary>
        /// Puts back the site's default share as the destination. It shows an invalid-path warning
        /// if the share is missing or empty, or a permission warning if its contents cannot be
        /// listed.
        /// </summary>
        private void winPERestoreDefaultPathLinkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The warning is hidden first, so a warning from an earlier path does not survive
                // a default that checks out.
                winPEDestPathWarningLbl.Visible = false;
                _pkgDestinationPath = _driverLibraryInfo.GetDefaultSiteSharePath();
                try
                {                    
                    if (string.IsNullOrEmpty(_pkgDestinationPath) || !Directory.Exists(_pkgDestinationPath))
                    {
                        winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidDestinationPathError;
                        winPEDestPathWarningLbl.Visible = true;
                        nextBtn.Enabled = false;
                    }
                    else
                    {
                        try
                        {
                            // The directory is listed only to test read access. The entries are
                            // discarded, and any exception from the listing means the path is
                            // treated as unreadable.
                            DirectoryInfo dirInfo = new DirectoryInfo(_pkgDestinationPath);

                            FileSystemInfo[] dirEntries = dirInfo.GetFileSystemInfos();
                        }
                        catch (SecurityException se)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-WPRDPL013", string.Format("An security exception occurred: {0}", se.Message));
                            winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localPathPermissionError;
                            winPEDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;

                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-WPRDPL014", string.Format("An exception occurred: {0}", ex.Message));
                            winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localPathPermissionError;
                            winPEDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "DLMUI-WPRDPL012", string.Format("An exception occurred: {0}", ex.Message));
                    winPEDestPathWarningLbl.Visible = false;
                    MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorDestinationPathRestore, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Runs whatever the checks above found. Setting Text raises TextChanged, so the
                // default path also goes through the text box's own UNC and access checks.
                winPEDestPathTxtBx.Text = _pkgDestinationPath;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WPRDPLC01", string.Format("An exception occurred: {0}", ex.Message));

                winPEDestPathWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorDestinationPathRestore, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
        }

        /// <summary>
        /// Records the chosen tools path even when it fails the size check. Next is enabled or
        /// disabled only by IsZipFileSizeValid, and the saved configuration is marked stale.
        /// </summary>
        private void winPEtoolsZipTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _winPEToolsPath = winPEtoolsZipTextBox.Text;
                //Validate the size of the zip file
                if (!_driverLibraryInfo.IsZipFileSizeValid(winPEtoolsZipTextBox.Text))
                {
                    winPEToolsWarningLbl.Visible = true;
                    winPEToolsWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localWinPEZipToolsSizeWarning;
                    nextBtn.Enabled = false;
                }
                else
                {
                    winPEToolsWarningLbl.Visible = false;
                    nextBtn.Enabled = true;
                }
                _configDataSaved = false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WPTZTBTC01", string.Format("An exception occurred: {0}", ex.Message));
                winPEToolsWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorToolsPathSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rebuilds the boot image selection from the checked items. It warns when any selected
        /// image already exists and would be recreated, and sets _overWriteExistingBootImages to
        /// match.
        /// </summary>
        private void checkedListBoxBootImage_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                List<string> selectedbootImagesList = new List<string>();
                bootImagesWarningLbl.Visible = false;
                if (checkedListBoxBootImage.CheckedItems.Count > 0)
                {
                    foreach (string bootImage in checkedListBoxBootImage.CheckedItems)
                    {
                        selectedbootImagesList.Add(bootImage);                        
                    }
                    // The field is replaced with a new list, not filled in place, so any earlier
                    // reference to the old list keeps the previous selection.
                    _selectedBootImagesList = selectedbootImagesList;

                    List<string> bootImagesNeedsRecreationInWithOutLibrary = null;
                    // In WinPE CAB catalog mode each selected WinPE package is checked by version
                    // and release ID. The first package that reports existing images decides the
                    // warning, and the loop stops there. Otherwise the check uses the driver
                    // library path typed in the text box.
                    if (IsWinPE && cabCatalogRadioBtn.Checked == true)
                    {
                        for (int i = 0; i < _selectedWinPEPkgs.Count; i++)
                        {
                            List<string> existingBootImages = _driverLibraryInfo.GetExistingBootImages(_selectedBootImagesList, _selectedWinPEPkgs[i].Version, _selectedWinPEPkgs[i].ReleaseID);
                            if (existingBootImages != null && existingBootImages.Count > 0)
                            {
                                bootImagesNeedsRecreationInWithOutLibrary = existingBootImages;
                                break;
                            }
                        }
                    }
                    else
                    {
                        bootImagesNeedsRecreationInWithOutLibrary = _driverLibraryInfo.GetExistingBootImages(_selectedBootImagesList, driverLibPathTxtBox.Text);
                    }

                    if (bootImagesNeedsRecreationInWithOutLibrary != null && bootImagesNeedsRecreationInWithOutLibrary.Count > 0)
                    {
                        bootImagesWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localBootImageRecreationWarning;
                        bootImagesWarningLbl.Visible = true;
                        _overWriteExistingBootImages = true;
                        _configDataSaved = false;
                    }                    
                    else
                    {
                        _overWriteExistingBootImages = false;
                        bootImagesWarningLbl.Visible = false;
                    }

                    // A valid boot image selection enables Next only when no destination path
                    // warning is showing, so an earlier path error keeps the step blocked.
                    if (!winPEDestPathWarningLbl.Visible)
                    {
                        nextBtn.Enabled = true;
                    }
                    else
                    {
                        nextBtn.Enabled = false;
                    }
                }
                else
                {
                    // With nothing checked the shared list is emptied, which makes
                    // ValidWinPEConfig report the same boot image warning that is shown here.
                    _selectedBootImagesList.Clear();
                    bootImagesWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localBootImageSelectionWarning;
                    bootImagesWarningLbl.Visible = true;
                    nextBtn.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-CLBBISVC01", string.Format("An exception occurred: {0}", ex.Message));
                bootImagesWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorBootImageSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Rebuilds the distribution point selection from the checked items. Next is enabled and
        /// the warning hidden only when at least one is checked. With none checked, the list stays
        /// empty and Next keeps its current state.
        /// </summary>
        private void winPEDistPtsCheckedListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                _selectedDistributionPointsList.Clear();
                if (winPEDistPtsCheckedListBox.CheckedItems.Count > 0)
                {
                    winPEDistPtsWarningLbl.Visible = false;
                    nextBtn.Enabled = true;
                    foreach (string distributionPoint in winPEDistPtsCheckedListBox.CheckedItems)
                        _selectedDistributionPointsList.Add(distributionPoint);
                }
                _configDataSaved = false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WDPCLBSVC01", string.Format("An exception occurred: {0}", ex.Message));
                bootImagesWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorDistributionPointsSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Checks the destination text in three branches. An existing folder is accepted only if it
        /// is a UNC path whose contents can be listed, and then it becomes _pkgDestinationPath. An
        /// existing local folder such as C:\Drivers gets the invalid-path warning. A folder that
        /// does not exist is probed to decide between the permission warning and the invalid-path
        /// warning.
        /// </summary>
        private void winPEDestPathTxtBx_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The cast assumes the handler is attached to a TextBox. Rejected paths leave
                // _pkgDestinationPath at its last accepted value.
                string winPEDestinationPath = (sender as TextBox).Text;

                if (!string.IsNullOrEmpty(winPEDestinationPath) && Directory.Exists(winPEDestinationPath))
                {
                    bool securityError = false;

                    // IsUncPath runs only once Directory.Exists has passed. Text that Uri cannot
                    // parse throws into the outer catch, which shows the selection error.
                    if (IsUncPath(winPEDestinationPath))
                    {
                        try
                        {
                            DirectoryInfo dirInfo = new DirectoryInfo(winPEDestinationPath);

                            // The listing tests read access only. It is run on the share even
                            // though Directory.Exists succeeded.
                            FileSystemInfo[] dirEntries = dirInfo.GetFileSystemInfos();
                        }
                        catch (SecurityException se)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-WPDPTBTC012", string.Format("An security exception occurred: {0}", se.Message));
                            winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localPathPermissionError;
                            winPEDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                            securityError = true;
                        }
                        catch (Exception ex)
                        {
                            Log.Write(LogLevelEnum.Error, "DLMUI-WPDPTBTC013", string.Format("An exception occurred: {0}", ex.Message));
                            winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localPathPermissionError;
                            winPEDestPathWarningLbl.Visible = true;
                            nextBtn.Enabled = false;
                            securityError = true;
                        }
                        // The path is taken as the destination only when listing it raised
                        // nothing, so Next stays disabled after either catch.
                        if (!securityError)
                        {
                        
                            winPEDestPathWarningLbl.Visible = false;
                            nextBtn.Enabled = true;
                        
                            _pkgDestinationPath = winPEDestinationPath;

                        }
                    }
                    else
                    {
                        winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidDestinationPathError;
                        winPEDestPathWarningLbl.Visible = true;

                        nextBtn.Enabled = false;
                    }
                }
                else if(!Directory.Exists(winPEDestinationPath))
                {

                    // Directory.Exists also returns false when access is refused. Trying to list
                    // the path separates a permission problem from a path that is truly missing or
                    // malformed, such as empty text, which makes DirectoryInfo throw.
                    try
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(winPEDestinationPath);

                        FileSystemInfo[] dirEntries = dirInfo.GetFileSystemInfos();
                    }
                    catch (SecurityException se)
                    {
                        Log.Write(LogLevelEnum.Error, "DLMUI-WPDPTBTC014", string.Format("An security exception occurred: {0}", se.Message));
                        winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localPathPermissionError;
                        winPEDestPathWarningLbl.Visible = true;
                        nextBtn.Enabled = false;

                    }
                    catch (Exception ex)
                    {
                        Log.Write(LogLevelEnum.Error, "DLMUI-WPDPTBTC05", string.Format("An exception occurred: {0}", ex.Message));
                        // Only the exception message text chooses between the two warnings. A
                        // message containing "denied" gets the permission text, and any other
                        // failure gets the invalid-path text.
                        if (ex.Message.Contains("denied"))
                            winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localPathPermissionError;
                        else
                            winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidDestinationPathError;
                        winPEDestPathWarningLbl.Visible = true;
                        nextBtn.Enabled = false;
                    }
                   
                }
                else
                {
                    winPEDestPathWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidDestinationPathError;
                    winPEDestPathWarningLbl.Visible = true;
                    nextBtn.Enabled = false;
                }

                // Any edit to the path marks the saved WinPE configuration as stale, whether the
                // path was accepted or rejected.
                _configDataSaved = false;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-WPDPTBTC01", string.Format("An exception occurred: {0}", ex.Message));
                bootImagesWarningLbl.Visible = false;
                MessageBox.Show(string.Format(Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localErrorDestinationPathSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Keeps the tools zip path from being typed, so it can only be set by the browse dialog or
        /// cleared. Ctrl+A selects all and Delete passes through. Every other key, including
        /// Backspace, is suppressed before it reaches the text box.
        /// </summary>
        private void winPEtoolsZipTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Prevent user from typing the path manually.
            // Allow CtrlA for SelectAll and the Delete key, suppress every other key press
            if ((e.Control && e.KeyCode == Keys.A))
                (sender as TextBox)?.SelectAll();
            else if (e.KeyCode == Keys.Delete)
                e.Handled = false;
            else
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Reloads the distribution points and checks again any that are already in
        /// _selectedDistributionPointsList. The match uses the list's default string comparison, so
        /// it is case-sensitive. An empty result disables the list and shows the lookup warning.
        /// </summary>
        private void PopulateWinPEDistributionPoints()
        {
            try
            {
                _distributionPointsList = _driverLibraryInfo.GetDistributionPointsList();

                if (_distributionPointsList.Count > 0)
                {
                    winPEDistPtsCheckedListBox.Enabled = true;
                    winPEDistPtsCheckedListBox.Items.Clear();
                    foreach (string distributionPoint in _distributionPointsList)
                    {
                        if (_selectedDistributionPointsList.Contains(distributionPoint))
                        {
                            winPEDistPtsCheckedListBox.Items.Add(distributionPoint, CheckState.Checked);
                        }
                        else
                        {
                            winPEDistPtsCheckedListBox.Items.Add(distributionPoint, CheckState.Unchecked);
                        }
                    }
                }
                else
                {
                    winPEDistPtsWarningLbl.Visible = true;
                    winPEDistPtsWarningLbl.Text = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localDistributionPointsLookupError;
                    winPEDistPtsCheckedListBox.Enabled = false;

                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-PWPDP01", string.Format("{0}; Exception message: {1} ", Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localDistributionPointsLoadError, ex.Message));
                throw;
            }
        }

        /// <summary>
        /// The first time the box is empty, so every fetched boot image is added unchecked. On
        /// later loads the items are not added again, and only images in the current selection are
        /// checked, matched without regard to case.
        /// </summary>
        private void PopulateCheckedListBoxWithBootImages()
        {
            try
            {

                _bootImagesList = _driverLibraryInfo.GetBootImagesList();
                if (checkedListBoxBootImage.Items.Count > 0)
                {

                    foreach (string bootImages in _bootImagesList)
                    {
                        if (_selectedBootImagesList.Count > 0)
                        {
                            foreach (string selectedBootImage in _selectedBootImagesList)
                            {
                                if (string.Equals(selectedBootImage, bootImages, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // The item index is taken from the image's position in the
                                    // fetched list. This assumes the list box still holds the same
                                    // images in the same order. Example: with the list A, B, C and
                                    // a selection containing b, item 1 is checked.
                                    checkedListBoxBootImage.SetItemCheckState(_bootImagesList.IndexOf(bootImages), CheckState.Checked);
                                    break;
                                }
                            }
                        }

                    }
                }
                else
                {

                    foreach (string bootImages in _bootImagesList)
                        checkedListBoxBootImage.Items.Add(bootImages);
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-PCLBWBI01", string.Format("{0}; Exception message: {1} ", Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localBootImagesLoadError, ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Runs three checks and returns false if any of them fails. A later failure overwrites
        /// validationMessage, so only the last failing message is returned. For example, with no
        /// boot images and a local path the message is the invalid-path text.
        /// </summary>
        private bool ValidWinPEConfig(out string validationMessage)
        {
            validationMessage = string.Empty;

            var validConfig = true;

            if (_selectedBootImagesList.Count < 1)
            {
                validationMessage = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localBootImageSelectionWarning;
                validConfig = false;
            }


            // The destination must be non-empty, start with a double backslash and exist at the
            // time of the call. This is a string-prefix test, not the Uri-based IsUncPath.
            if (string.IsNullOrEmpty(_pkgDestinationPath) || (!_pkgDestinationPath.StartsWith(@"\\")) || !Directory.Exists(_pkgDestinationPath))
            {
                validationMessage = Torritix.CommandIntegrationSuite.DriverLibraryImport.Properties.Resources.localInvalidDestinationPathError;
                validConfig = false;
            }

            // The CAB check runs even after earlier failures. ExistingBootImages only sets the
            // overwrite flag, while any other result is turned into a message and fails the
            // configuration.
            WinPECABValidationErrors validation = _driverLibraryInfo.ValidateCAB(driverLibPathTxtBox.Text, _selectedBootImagesList);
            if (validation != WinPECABValidationErrors.NoError)
            {
                // Existing boot images are not an error; they are marked for overwriting.

                if (validation == WinPECABValidationErrors.ExistingBootImages)
                    _overWriteExistingBootImages = true;

                else
                {
                    validationMessage = GetValidationErrorMessage(validation);
                    validConfig = false;
                }

            }

            return validConfig;
        }

    }

}
