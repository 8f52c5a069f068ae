/*
 * Loads driver package lists into three grids: a WinPE grid, a CAB catalog grid and a local
 * driver-pack grid. It keeps the user's ticked rows in _selectedWinPEPkgs, _selectedCatalogDvrPkgs
 * and _selectedLocalDvrPkgs, and collects filter choices from the OS, architecture and LOB combo
 * boxes and the release date pickers. GetDriverLibraries and GetWinPEDriverLibraries bind the
 * data, and the checkbox click handlers read ticked rows back into the selection fields and enable
 * the Next button. After a header click re-sorts the catalog grid,
 * UpdateAvailablePackageWithSelection ticks rows again from those fields. IsWinPE and
 * cabCatalogRadioBtn decide which grid and which list are in play. The data-building methods log
 * and rethrow, while the event handlers log and show a message box.
 */
namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using Microsoft.ConfigurationManagement.AdminConsole;
	using System.ComponentModel;
	using System.Globalization;
    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Torritix.CommonFramework.Logging;
    using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
    using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.DmtfAbstractions;
    using System.Collections.Generic;
    using Torritix.CommandIntegrationSuite.UiCommon;
    using Torritix.CommandIntegrationSuite.OSDMLLib;
    using Torritix.CommandIntegrationSuite.OSDLib;

    public partial class DriverLibraryImportForm : SmsCustomDialog
    {
        /// <summary>
        /// Update selected CheckBox High light in System Library Tab
        /// </summary>
        private void UpdateAvailablePackageWithSelection()
        {
            try
            {
				// The grid to refresh is chosen by the mode flags, not by the grid whose header
				// was clicked. WinPE mode comes first, then the CAB catalog radio button, and
				// otherwise the local driver-pack grid is used; each branch pairs with its own
				// stored selection list.
				if (IsWinPE)
				{
					foreach (DataGridViewRow row_dvrPack in WinpeDataGridView.Rows)
					{						
						// A null or empty selection list leaves every row as it is, because this
						// method only ever ticks boxes and never clears one.
						if (_selectedWinPEPkgs != null && _selectedWinPEPkgs.Count > 0)
						{
							foreach (var selectedPackage in _selectedWinPEPkgs)
							{
								// WinPE rows match on OS (column 1) and architecture (column 2)
								// alone, so every row that shares both values with a stored
								// selection gets ticked, including rows of different versions. A
								// null cell value makes ToString throw, and the catch below
								// handles it.
								if (row_dvrPack.Cells[1].Value.ToString() == selectedPackage.OS &&
								row_dvrPack.Cells[2].Value.ToString() == selectedPackage.Architecture)
								{
									WinpeDataGridView.Rows[row_dvrPack.Index].Cells[0].Value = true;
									// One match is enough for this row, so break moves on to the
									// next row.
									break;
								}
							}
						}						
					}
					// Update makes the grid repaint the changed cells now rather than on a later
					// paint message.
					WinpeDataGridView.Update();
				}
				else if (this.cabCatalogRadioBtn.Checked == true)
                {
                    foreach (DataGridViewRow row_dvrPack in SystemFilterDataGridView.Rows)
                    {
                       if (_selectedCatalogDvrPkgs != null && _selectedCatalogDvrPkgs.Count > 0)
                        {
							foreach (var selectedPackage in _selectedCatalogDvrPkgs)
							{
								// Catalog rows also match on model, which is read from column 4
								// because column 3 of this grid holds the LOB.
								if (row_dvrPack.Cells[1].Value.ToString() == selectedPackage.OS &&
								row_dvrPack.Cells[2].Value.ToString() == selectedPackage.Architecture &&
								row_dvrPack.Cells[4].Value.ToString() == selectedPackage.Model)
								{
									SystemFilterDataGridView.Rows[row_dvrPack.Index].Cells[0].Value = true;
									break;
								}
							}
                        }
                    }
                    SystemFilterDataGridView.Update();
                }
                else
                {
                    foreach (DataGridViewRow row_dvrPack in systemLibrariesDataGridView.Rows)
                    {
                        if (_selectedLocalDvrPkgs != null && _selectedLocalDvrPkgs.Count > 0)
                        {
							foreach (var selectedPackage in _selectedLocalDvrPkgs)
							{
								// The local driver-pack grid carries no LOB, so model is read from
								// column 3 here.
								if (row_dvrPack.Cells[1].Value.ToString() == selectedPackage.OS &&
								row_dvrPack.Cells[2].Value.ToString() == selectedPackage.Architecture &&
								row_dvrPack.Cells[3].Value.ToString() == selectedPackage.Model)
								{
									systemLibrariesDataGridView.Rows[row_dvrPack.Index].Cells[0].Value = true;
									break;
								}
							}
                        }
                    }
                    systemLibrariesDataGridView.Update();
                }
            }
            catch (Exception ex)
            {
                // The error is logged with this method's code and then rethrown, so the calling
                // event handler decides how to report it.
                Log.Write(LogLevelEnum.Error, "DLMUI-UAPWS01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Turns a size string into display text through the _bytes converter, using the current UI
        /// culture. Null or empty input returns string.Empty without calling the converter.
        /// </summary>
        private string FormatSize(string size)
        {
            string value = string.Empty;
            if (!string.IsNullOrEmpty(size))
            {
                value = _bytes.Convert(size.ToString(), typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture)
                            .ToString();
            }

            return value;
        }
		
		/// <summary>
		/// This method is used to pop up only those stuff which are selected
		/// </summary>
        /// <returns></returns>
        private List<WinPELibraryData> GetSelectedWinPELibraries()
        {
            List<WinPELibraryData> _selectedWinPEPkg = new List<WinPELibraryData>();
            try
            {
                foreach (DataGridViewRow row in WinpeDataGridView.Rows)
                {
                    // EditedFormattedValue includes a checkbox change that is not yet committed to
                    // the cell, which matters because the click handlers call this while the click
                    // is still being processed. The cast throws if the cell does not hold a bool.
                    bool isSelectedPackage = (bool)row.Cells[0].EditedFormattedValue;

                    if (isSelectedPackage)
                    {                        
                        // The columns map as 1 OS, 2 architecture, 3 release date, 4 WinPE
                        // version, 5 version and 6 release ID. A null value in any of them throws,
                        // and the error is logged and rethrown.
                        WinPELibraryData win_Pkg = new WinPELibraryData();
                        win_Pkg.OS = row.Cells[1].Value.ToString();
                        win_Pkg.Architecture = row.Cells[2].Value.ToString();
                        win_Pkg.WinPEVersion = row.Cells[4].Value.ToString();
                        win_Pkg.ReleaseDate = row.Cells[3].Value.ToString();
                        win_Pkg.Version = row.Cells[5].Value.ToString();
                        win_Pkg.ReleaseID = row.Cells[6].Value.ToString();
                        _selectedWinPEPkg.Add(win_Pkg);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GSWPL01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
            // When nothing is ticked the result is an empty list, never null.
            return _selectedWinPEPkg;

        }
		/// <summary>
        /// This method is used to get the available driver packages
        /// </summary>
        private List<WinPELibraryData> GetAvailableWinPEDriverPacks(List<DriverLibraryInformation> list)
        {
            // Maps each DriverLibraryInformation into a WinPELibraryData and copies OSVersion into
            // WinPEVersion. PackageInfo is left unset here, unlike in GetWinPEDriverLibraries.
            List<WinPELibraryData> winPeLibraryData = new List<WinPELibraryData>();
            try
            {
                // A null or empty input only logs an error and returns an empty list.
                if (list != null && list.Count > 0)
                {
                    foreach (DriverLibraryInformation driverLibraryInformation in list)
                    {
                        WinPELibraryData win_data = new WinPELibraryData();
                        win_data.Architecture = driverLibraryInformation.Architecture;
                        win_data.OS = driverLibraryInformation.OS;
                        win_data.Version = driverLibraryInformation.Version;
                        win_data.WinPEVersion = driverLibraryInformation.OSVersion;
                        win_data.ReleaseDate = driverLibraryInformation.ReleaseDate;
                        win_data.ReleaseID = driverLibraryInformation.ReleaseID;
                        winPeLibraryData.Add(win_data);
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "DLMUI-GWPDL01", string.Format(CultureInfo.InvariantCulture,
                    "No WinPE driver packages are selected."));
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GSWPDP01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
            return winPeLibraryData;
        }
		
		/// <summary>
        /// This Method is used to Display WinPE Driver Libraries
		/// </summary>
		/// <param name="dvrLibraries"></param>
		public void GetWinPEDriverLibraries(List<DriverPackageInformation> dvrLibraries)
        {
            try
            {
                // The list is built in full before anything is assigned, so an exception while
                // mapping leaves _availableWinPELibraries and the grid unchanged.
                List<WinPELibraryData> winPeLibraryData = new List<WinPELibraryData>();
                if (dvrLibraries != null && dvrLibraries.Count > 0)
                {
                    foreach (DriverPackageInformation driverlibrary in dvrLibraries)
                    {
                        WinPELibraryData wineLibrary = new WinPELibraryData();
						wineLibrary.OS = driverlibrary.OS;
						wineLibrary.Architecture = driverlibrary.Architecture;
						wineLibrary.Version = driverlibrary.Version;
						wineLibrary.WinPEVersion = driverlibrary.OSVersion;
						wineLibrary.ReleaseID = driverlibrary.ReleaseID;
						wineLibrary.ReleaseDate = driverlibrary.ReleaseDate;
						// PackageInfo holds the source DriverPackageInformation next to the
						// display fields taken from it.
						wineLibrary.PackageInfo = driverlibrary;
                        winPeLibraryData.Add(wineLibrary);
                    }

                    // The plain list is kept in _availableWinPELibraries, and the grid is bound
                    // through a SortableBindingList built from that list.
                    _availableWinPELibraries = winPeLibraryData;
                    SortableBindingList<WinPELibraryData> dvrLibraryList;
                    dvrLibraryList = new SortableBindingList<WinPELibraryData>(winPeLibraryData);
                    WinpeDataGridView.DataSource = dvrLibraryList;

                    // Sorting by column 1 (OS) and setting its header glyph gives the initial
                    // ascending order and shows it in the header.
                    WinpeDataGridView.Sort(WinpeDataGridView.Columns[1], ListSortDirection.Ascending);
                    WinpeDataGridView.Columns[1].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
                else
                {
                    // With no packages the grid keeps whatever DataSource it had before.
                    Log.Write(LogLevelEnum.Error, "DLMUI-GWPDL01", string.Format(CultureInfo.InvariantCulture,
                    "No WinPE driver packages are available."));
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GWPDL02", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
        }
		/// <summary>
        /// Highlight the rows/cells in All Package GridView while there is some selection in Filter GridView
        /// </summary>
        private void UpdateFilterGridViewHighlightsForWinPE()
        {
            try
            {
                // This method only acts in CAB catalog mode; in any other mode it changes nothing.
                if (this.cabCatalogRadioBtn.Checked == true)
                {
                    // Ticked rows are read through EditedFormattedValue so that the box just
                    // clicked is counted. The Next button is enabled exactly when at least one row
                    // is ticked.
                    var selectedRowsList = WinpeDataGridView.Rows.Cast<DataGridViewRow>()
                                            .Where(row => (bool)row.Cells[0].EditedFormattedValue)
                                            .ToList();
					nextBtn.Enabled = selectedRowsList.Count > 0 ? true : false;
                    if (selectedRowsList.Count > 0)
                    {
						// _selectedWinPEPkgs is refreshed only while something is ticked; in the
						// else branch below it keeps its last value.
						_selectedWinPEPkgs = GetSelectedWinPELibraries();
                        if (_selectedWinPEPkgs.Count > 0)
                        {
                            // Rows whose release ID (column 6) and version (column 5) both differ
                            // from those of the first ticked row, in grid order, are greyed out
                            // and made read-only. For example, if the first ticked row has version
                            // A and release ID R1, a row with B and R2 is locked, while a row with
                            // A and R2 stays editable because one value still matches.
                            foreach (DataGridViewRow row in WinpeDataGridView.Rows
                                .Cast<DataGridViewRow>()
                                .Where(row => (!object.Equals(row.Cells[6].Value, selectedRowsList[0].Cells[6].Value)) && (!object.Equals(row.Cells[5].Value, selectedRowsList[0].Cells[5].Value))))
                            {
                                foreach (DataGridViewCell col in row.Cells)
                                {
                                    if (col != null && col.GetType() == typeof(DataGridViewCheckBoxCell))//Forecolor of checkbox
                                    {
                                        col.Style.ForeColor = BACKCOLOR_DEFAULT; //Background Color as ForeColor to hide checkbox								
                                    }
                                    // The back colour and selection colours are set to the default
                                    // background, so a locked row shows no highlight when it is
                                    // clicked.
                                    col.Style.BackColor = BACKCOLOR_DEFAULT;
                                    col.Style.SelectionForeColor = FORECOLOR_DEFAULT;
                                    col.Style.SelectionBackColor = BACKCOLOR_DEFAULT;
                                }
								// Making the whole row read-only stops its checkbox from being
								// ticked.
								row.ReadOnly = true;
                            }
							// The WinPE selection warning is hidden once a selection exists.
							WinPEFilterSelectionWarningLbl.Visible = false;
						}
                    }
                    else
                    {
						// With nothing ticked, each row's checkbox cell is made editable again and
						// every cell's colours are reset to the none values, undoing the greying
						// above.
						foreach (DataGridViewRow row in WinpeDataGridView.Rows)
						{
							row.Cells[0].ReadOnly = false;
							foreach (DataGridViewCell wincol in row.Cells)
							{
								wincol.Style.BackColor = BACKCOLOR_NONE;
								wincol.Style.SelectionForeColor = FORECOLOR_DEFAULT;
								wincol.Style.SelectionBackColor = BACKCOLOR_NONE;
							}
						}
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-UFGVGFW01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
        }

		/// <summary>
		/// This Method is used to Pop up the selected Driver Libraries
		/// </summary>
		/// <returns></returns>
		private List<DriverLibraryData> GetSelectedLibraries()
        {
            List<DriverLibraryData> dvrLibList = new List<DriverLibraryData>();
            try
            {
                foreach (DataGridViewRow row in SystemFilterDataGridView.Rows)
                {
                    // As in the WinPE reader, EditedFormattedValue picks up the click that is
                    // still in progress.
                    bool isSelectedPackage = (bool)row.Cells[0].EditedFormattedValue;

                    if (isSelectedPackage)
                    {
                        DriverLibraryData dvrLibrary = new DriverLibraryData();
                        // In this grid, columns 1 to 5 hold OS, architecture, LOB, model and
                        // release date.
                        dvrLibrary.OS = row.Cells[1].Value.ToString();
                        dvrLibrary.Architecture = row.Cells[2].Value.ToString();
                        dvrLibrary.LOB = row.Cells[3].Value.ToString();
                        dvrLibrary.Model = row.Cells[4].Value.ToString();
                        dvrLibrary.ReleaseDate = row.Cells[5].Value.ToString();
                        // These reads follow the grid's column order (the designer's): 6 is the
                        // CAB file name, 7 the version, 8 the formatted size and 9 the release ID.
                        dvrLibrary.Version = row.Cells[7].Value.ToString();
                        dvrLibrary.ReleaseID = row.Cells[9].Value.ToString();
                        // Size takes the formatted display text, not the raw SizeNotFormatted
                        // value.
                        dvrLibrary.Size = row.Cells[8].Value.ToString();
                        dvrLibrary.CABFileName = row.Cells[6].Value.ToString();
                        dvrLibList.Add(dvrLibrary);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GSL01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
            return dvrLibList;

        }
		private List<DriverPackData> GetSelectedDriverPacks()
        {
            List<DriverPackData> dvrPkgList = new List<DriverPackData>();
            try
            {
                foreach (DataGridViewRow row in systemLibrariesDataGridView.Rows)
                {
                    bool isSelectedPackage = (bool)row.Cells[0].EditedFormattedValue;

                    if (isSelectedPackage)
                    {
                        // The local grid is read as OS, architecture, model, release date, version
                        // and release ID in columns 1 to 6. No LOB, CAB name or size is read from
                        // it.
                        DriverPackData dvrPackage = new DriverPackData
                        {
                            OS = row.Cells[1].Value.ToString(),
                            Architecture = row.Cells[2].Value.ToString(),
                            Model = row.Cells[3].Value.ToString(),
                            ReleaseDate = row.Cells[4].Value.ToString(),
                            Version = row.Cells[5].Value.ToString(),
                            ReleaseID = row.Cells[6].Value.ToString(),
                        };
                        dvrPkgList.Add(dvrPackage);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-GSDP01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
            return dvrPkgList;
        }		

		/// <summary>
        /// This Method is used to Display Driver Libraries
		/// </summary>
		/// <param name="dvrLibraries"></param>
		public void GetDriverLibraries(List<DriverPackageInformation> dvrLibraries)
        {
            try
            {
                // Null or empty input only logs; the grids, the stored lists and the warning box
                // are left as they were.
                if (dvrLibraries != null && dvrLibraries.Count > 0)
				{
					// The selection warning box is cleared and hidden before the new data is
					// bound.
					sysLibSelectionWarningTextBox.Text = string.Empty;
					sysLibSelectionWarningTextBox.Visible = false;
					List<DriverLibraryData> dvrLibraryList = new List<DriverLibraryData>();
                    List<DriverPackData> dvrPackDataList = new List<DriverPackData>();

                    // The CAB catalog radio button picks the target. Catalog data goes to
                    // SystemFilterDataGridView as DriverLibraryData, and anything else goes to
                    // systemLibrariesDataGridView as DriverPackData.
                    if (this.cabCatalogRadioBtn.Checked == true)
                    {
                        foreach (DriverPackageInformation driverlibrary in dvrLibraries)
                        {
                            DriverLibraryData dvrLibrary = new DriverLibraryData();
                            dvrLibrary.OS = driverlibrary.OS;
                            dvrLibrary.Architecture = driverlibrary.Architecture;
                            dvrLibrary.LOB = driverlibrary.LOB;
                            dvrLibrary.Model = driverlibrary.Model;
                            dvrLibrary.Version = driverlibrary.Version;
                            dvrLibrary.ReleaseID = driverlibrary.ReleaseID;
                            dvrLibrary.ReleaseDate = driverlibrary.ReleaseDate;
                            dvrLibrary.CABFileName = driverlibrary.CABFileName;
                            dvrLibrary.PackageInfo = driverlibrary;
                            // Size is stored twice: as display text from FormatSize and as the raw
                            // value in SizeNotFormatted. The header-click handler sorts by the
                            // SizeNotFormatted column when column 9 is clicked.
                            dvrLibrary.Size = FormatSize(driverlibrary.Size.ToString());
                            dvrLibrary.SizeNotFormatted = driverlibrary.Size;
                            dvrLibraryList.Add(dvrLibrary);
                        }

                        // _availableDriverLibraries must be set before PopulateFilterData runs,
                        // because that method builds the filter lists from this field.
                        _availableDriverLibraries = dvrLibraryList;
                        SortableBindingList<DriverLibraryData> dvrLibraryGrid;
                        dvrLibraryGrid = new SortableBindingList<DriverLibraryData>(dvrLibraryList);
                        this.SystemFilterDataGridView.DataSource = dvrLibraryGrid;

                        this.SystemFilterDataGridView.Sort(this.SystemFilterDataGridView.Columns[1], ListSortDirection.Ascending);
                        this.SystemFilterDataGridView.Columns[1].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                        // The filter combo boxes are filled only in catalog mode; the local-pack
                        // branch below neither sorts the grid nor fills the combo boxes.
                        PopulateFilterData();
                    }
                    else
                    {
                        foreach (DriverPackageInformation driverlibrary in dvrLibraries)
                        {
                            DriverPackData dvrPack = new DriverPackData();
                            dvrPack.OS = driverlibrary.OS;
                            dvrPack.Architecture = driverlibrary.Architecture;
                            dvrPack.Model = driverlibrary.Model;
                            dvrPack.Version = driverlibrary.Version;
                            dvrPack.ReleaseID = driverlibrary.ReleaseID;
                            dvrPack.ReleaseDate = driverlibrary.ReleaseDate;
                            dvrPack.PackageInfo = driverlibrary;
                            dvrPackDataList.Add(dvrPack);
                        }

                        // The local branch binds without an initial sort, so rows appear in input
                        // order.
                        _availableDriverPack = dvrPackDataList;
                        SortableBindingList<DriverPackData> dvrPackList;
                        dvrPackList = new SortableBindingList<DriverPackData>(dvrPackDataList);
                        this.systemLibrariesDataGridView.DataSource = dvrPackList;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Error, "DLMUI-PBC01", string.Format(CultureInfo.InvariantCulture,
                        "No system driver packages are available."));
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-PBC02", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
        }

		/// <summary>
        /// On selctionchanged event of winpe dataGridView event
        /// </summary>
        private void WinpeDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Only clicks in column 0, the checkbox column, affect the selection. A null
                // CurrentCell throws and is handled by the catch.
                if (WinpeDataGridView.CurrentCell.OwningColumn.Index == 0)
                {
                    UpdateFilterGridViewHighlightsForWinPE();
                }
            }
            catch (Exception ex)
            {
                // Exceptions stop here: they are logged and shown in a message box rather than
                // rethrown, so the dialog keeps running.
                Log.Write(LogLevelEnum.Error, "DLMUI-WPDGVCCC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorDriverLibrarySelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
		/// <summary>
        /// On selctionchanged event of systemFilterDataGridView event
        /// </summary>
        private void SystemFilterDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (SystemFilterDataGridView.CurrentCell.OwningColumn.Index == 0)
                {
                    // The ticked count drives the Next button. Outside WinPE mode,
                    // _selectedCatalogDvrPkgs is rebuilt on every checkbox click and becomes empty
                    // when nothing is ticked.
                    var selectedRowsList = SystemFilterDataGridView.Rows.Cast<DataGridViewRow>()
                                            .Where(row => (bool)row.Cells[0].EditedFormattedValue)
                                            .ToList();
                    if (!IsWinPE)
                    {
                        nextBtn.Enabled = (selectedRowsList.Count > 0) ? true : false;
                        _selectedCatalogDvrPkgs = GetSelectedLibraries();
                        if (selectedRowsList.Count > 0)
                        {
                            if (_selectedCatalogDvrPkgs.Count > 0)
                            {
                                // The warning label is hidden once a package is ticked; unticking
                                // everything does not show it again here.
                                SystemFilterSelectionWarningLbl.Visible = false;
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SFDGVCCC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorDriverLibrarySelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
		 /// <summary>
        /// Driver pack data grid view selection changed
        /// </summary>
        private void systemLibrariesDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (systemLibrariesDataGridView.CurrentCell.OwningColumn.Index == 0)
                {
                    var selectedRowsList = systemLibrariesDataGridView.Rows.Cast<DataGridViewRow>()
                                            .Where(row => (bool)row.Cells[0].EditedFormattedValue)
                                            .ToList();
                    if (!IsWinPE)
                    {
                        nextBtn.Enabled = (selectedRowsList.Count > 0) ? true : false;
                        // _selectedLocalDvrPkgs is replaced only while at least one row is ticked;
                        // when every row is unticked, the previous list stays in place.
                        if (selectedRowsList.Count > 0)
                        {
                            _selectedLocalDvrPkgs = GetSelectedDriverPacks();
                            if (_selectedLocalDvrPkgs.Count > 0)
                            {
                                // The recreation check runs only when driverCabRadioBtn is on and
                                // a library path has been typed. It passes that path and the
                                // result of GetSelectedPackages to GetListDriverPackagestoRecreate
                                // on _driverLibraryInfo.
                                if (driverCabRadioBtn.Checked && !string.IsNullOrEmpty(driverLibPathTxtBox.Text))
                                {
                                    var recreatePkgs = this._driverLibraryInfo.GetListDriverPackagestoRecreate(driverLibPathTxtBox.Text, 
                                        GetSelectedPackages());
                                    // Any non-empty result shows the recreation warning, and an
                                    // empty or null result hides it.
                                    if (recreatePkgs != null && recreatePkgs.Count > 0)
                                    {
                                        sysLibSelectionWarningTextBox.Text = Properties.Resources.localDriverPackageRecreationWarning;
                                        sysLibSelectionWarningTextBox.Visible = true;
                                    }
                                    else
                                    {
                                        sysLibSelectionWarningTextBox.Visible = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SLDGVCCC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorDriverLibrarySelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
		 /// <summary>
        /// Populate filter values in Operating system, Architecture and LOBS drop down box
        /// </summary>
        private void PopulateFilterData()
        {
            try
            {
                // OS names are deduplicated and then sorted with the default string comparer, so
                // each call adds its new OS names in sorted order.
                List<string> oslist = new List<string>();
                foreach (DriverLibraryData dvrLibrary in _availableDriverLibraries)
                {
                    if (!string.IsNullOrEmpty(dvrLibrary.OS) && !oslist.Contains(dvrLibrary.OS))
                    {
                        oslist.Add(dvrLibrary.OS);
                    }
                }

                // Sort the OS list by names
                oslist.Sort();

                // Populate OS list
                foreach (string os in oslist)
                {
                    if (!string.IsNullOrEmpty(os))
                    {
                        // Items already in a combo box are skipped, so calling this again after a
                        // reload adds only new values and never removes old ones.
                        if (!osCustomComboBox.Items.Contains(os))
                        { 
                            this.osCustomComboBox.Items.Add(os);
                        }
                    }
                }

                // populate lob list
                foreach (DriverLibraryData dridvrLibrary in _availableDriverLibraries)
                {
                    // LOB values, like the architectures below, are added in data order without
                    // sorting, and empty strings are skipped.
                    if (!string.IsNullOrEmpty(dridvrLibrary.LOB) && !this.lobCustomComboBox.Items.Contains(dridvrLibrary.LOB))
                    {
                        this.lobCustomComboBox.Items.Add(dridvrLibrary.LOB);
                    }
                }

                // populate arch list
                foreach (DriverLibraryData dridvrLibrary in _availableDriverLibraries)
                {
                    if (!string.IsNullOrEmpty(dridvrLibrary.Architecture) && !this.archCustomComboBox.Items.Contains(dridvrLibrary.Architecture))
                    {
                        this.archCustomComboBox.Items.Add(dridvrLibrary.Architecture);
                    }
                }
            }
            catch (Exception ex)
            {
                // A null _availableDriverLibraries throws in the first loop, and the error is
                // logged and rethrown.
                Log.Write(LogLevelEnum.Error, "DLMUI-PFD01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Select OS custom combo box DropDownClose event
        /// </summary>
        private void osCustomComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Each close rebuilds _selectedOses from the checked items, so unchecking
                // everything gives an empty list rather than null.
                _selectedOses = new List<string>();
                foreach (var item in osCustomComboBox.CheckedItems)
                {
                    _selectedOses.Add(item.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-OSCCBDDC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorOsSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Select arch custom combo box DropDownClose event
        /// </summary>
        private void archCustomComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Builds _selectedArchs the same way as the OS list, from the checked
                // architectures.
                _selectedArchs = new List<string>();
                foreach (var item in archCustomComboBox.CheckedItems)
                {
                    _selectedArchs.Add(item.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-ACCBDDC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorArchSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Select LOB custom combo box DropDownClose event
        /// </summary>
        private void lobCustomComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // Builds _selectedLobs the same way, from the checked LOB values.
                _selectedLobs = new List<string>();
                foreach (var item in lobCustomComboBox.CheckedItems)
                {
                    _selectedLobs.Add(item.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-LCCBDDC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorLobSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Release start date time picker value change event
        /// </summary>
        private void releaseStartDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The short format is set first so that a picker which is checked again shows its
                // date.
                releaseStartDateTimePicker.Format = DateTimePickerFormat.Short;
                if (!releaseStartDateTimePicker.Checked)
                {
                    // An unchecked picker gets a single-space custom format, which shows as blank,
                    // and the start bound is cleared to null.
                    releaseStartDateTimePicker.Format = DateTimePickerFormat.Custom;
                    releaseStartDateTimePicker.CustomFormat = " ";
                    _releaseStartDate = null;
                }
                else
                {
                    // Check if date is valid
                    if (releaseEndDateTimePicker.Value != DateTime.Now)
                    {
                        // TimeSpan.Days truncates toward zero, so a range counts as invalid only
                        // when the end is at least a full day before the start. A start three days
                        // after the end gives -3, which clears the bound and shows a warning,
                        // while a start a few hours later on the same day gives 0 and is accepted.
                        if ((releaseEndDateTimePicker.Value - releaseStartDateTimePicker.Value).Days < 0)
                        {
                            sysFilterWarningLbl.Text = Properties.Resources.localFilterInvalidDateRange;
                            sysFilterWarningLbl.Visible = true;
                            _releaseStartDate = null;
                        }
                        else
                        {
                            sysFilterWarningLbl.Visible = false;
                            // A valid range hides the warning and stores the picker value,
                            // including its time of day.
                            _releaseStartDate = releaseStartDateTimePicker.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-RSDTPVC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorReleaseDateSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Release end date time picker value change event
        /// </summary>
        private void releaseEndDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Works like the start handler: when the picker is unchecked, the end bound is
                // blanked and set to null.
                releaseEndDateTimePicker.Format = DateTimePickerFormat.Short;
                if (!releaseEndDateTimePicker.Checked)
                {
                    releaseEndDateTimePicker.Format = DateTimePickerFormat.Custom;
                    releaseEndDateTimePicker.CustomFormat = " ";
                    _releaseEndDate = null;
                }
                else
                {
                    // Check if date is valid
                    if (releaseStartDateTimePicker.Value != DateTime.Now)
                    {
                        // The same whole-day comparison applies, and an invalid range sets only
                        // the end bound to null, leaving the start bound as it is.
                        if ((releaseEndDateTimePicker.Value - releaseStartDateTimePicker.Value).Days < 0)
                        {
                            sysFilterWarningLbl.Text = Properties.Resources.localFilterInvalidDateRange;
                            sysFilterWarningLbl.Visible = true;
                            _releaseEndDate = null;
                        }
                        else
                        {
                            sysFilterWarningLbl.Visible = false;
                            _releaseEndDate = releaseEndDateTimePicker.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-REDTPVC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorReleaseDateSelection, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        
        private void SystemFilterDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Clicks on the checkbox column header are ignored.
                if (e.ColumnIndex != 0)
                {
                    DataGridViewColumn column = SystemFilterDataGridView.Columns[e.ColumnIndex];
                    // GetSortDirection chooses ascending or descending from the clicked column and
                    // the grid.
                    ListSortDirection direction = GetSortDirection(column, SystemFilterDataGridView);
                    // A click on column 9 sorts by the column named SizeNotFormatted instead of
                    // the clicked one.
                    if (e.ColumnIndex == 9)
                    {
                        SystemFilterDataGridView.Sort(SystemFilterDataGridView.Columns["SizeNotFormatted"], direction);
                    }
                    else
                    {
                        SystemFilterDataGridView.Sort(column, direction);
                    }
                    // With programmatic sort mode the glyph is not drawn automatically, so it is
                    // set here to match the direction.
                    column.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                    // _oldColumn records the column that was just clicked.
                    _oldColumn = column;
                    // Rows are ticked again from the stored selection lists after the sort, with
                    // the grid chosen by the mode flags.
                    UpdateAvailablePackageWithSelection();
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-DFDGVCHMC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorColumnSort, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void SystemFilterDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn column in this.SystemFilterDataGridView.Columns)
                {
                    // Every sortable column is switched to Programmatic, so a header click does
                    // not sort by itself and the header-click handler above controls the order.
                    // NotSortable columns stay as they are.
                    if (column.SortMode != DataGridViewColumnSortMode.NotSortable)
                    {
                        column.SortMode = DataGridViewColumnSortMode.Programmatic;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "DLMUI-SFDGVDBC01", string.Format(CultureInfo.InvariantCulture,
                    "An exception occurred: {0}", ex.Message));
                MessageBox.Show(string.Format(Properties.Resources.localErrorColumnSort, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
