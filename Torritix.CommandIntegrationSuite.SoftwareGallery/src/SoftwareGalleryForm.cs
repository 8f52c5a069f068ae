/*
 * Drives the application selection and configuration steps of a wizard dialog that creates or
 * syncs software gallery applications. IsFilterPageReadyToView loads applications into _filterPage
 * according to the action chosen on _actionPage, binds the grid once and fills the OS and
 * architecture drop-downs. Ticking grid rows updates _filterPage.Data.SelectedApplications through
 * CellValueChanged, and CheckSelectedApplicationsInGrid re-ticks rows after each sort.
 * IsFilterPageComplete lets the wizard move on only with a selection, and it loads the
 * configuration page the first time. Configuration events check the destination path by listing
 * it, and they switch buttonNext and the warning label on or off. SaveApplicationConfigData copies
 * the checked distribution points and the path into page data; the IsDataSaved and DataNotSaved
 * flags make it run again only after the path text has changed.
 */
namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Torritix.CommandIntegrationSuite.SoftwareGallery.Pages;
    using Torritix.CommandIntegrationSuite.SoftwareGallery.Properties;
    using Torritix.CommandIntegrationSuite.UiCommon;
    using Torritix.CommandIntegrationSuite.UiCommon.CustomControls;
    using Torritix.CommandIntegrationSuite.UiCommon.Interfaces;
    using Torritix.CommandIntegrationSuite.UiCommon.UiDataObject;
    using Torritix.CommandIntegrationSuite.UiCommon.UiHelpers;
    using Torritix.ConfigMgr.SoftwareGalleryApi;
    using Torritix.CommonFramework.Common;
    using Torritix.CommonFramework.Creator;
    using Torritix.CommonFramework.Integration;
    using Torritix.CommonFramework.Logging;
    using Torritix.CommonFramework.Security;
    using Torritix.CommonFramework.Services;
    using Microsoft.ConfigurationManagement.AdminConsole;
    using Microsoft.ConfigurationManagement.Utilities;
    using Services.Contracts.ReturnTypes;
    using Services.Contracts.ReturnTypes.Enums;
    using Util;

    /// <summary>
    /// This class is used to represents the gallery component form
    /// </summary>
    public partial class SoftwareGalleryForm : SmsCustomDialog
    {
        /// <summary>
        /// Set once the grid has been bound in FillApplicationDataGridView. IsFilterPageReadyToView
        /// skips rebinding while it is true, so going back to the filter page keeps the grid's
        /// current binding and row order.
        /// </summary>
        private bool IsApplicationDataGridViewFilled = false;
        /// <summary>
        /// Last column sorted by a header click. GetSortDirection compares the newly clicked column
        /// with it, either to toggle the direction or to clear this column's sort glyph.
        /// </summary>
        private DataGridViewColumn _oldColumn;
        private const int FullProgressSpeed = 100;
        private const int StopProgressSpeed = 0;
        private const int ProgressStartValue = 0;
        private const int DropDownMaxItems = 10;
        private const string DropDownValueSeparator = ", ";
        /// <summary>
        /// Text shown in the filter drop-downs for a null OS or architecture value, so that an
        /// entry without a value can still be listed and checked.
        /// </summary>
        private const string NullString = "NULL";
        /// <summary>
        /// Column names used to find cells and columns by name. Each must match the Name of a grid
        /// column, or the lookups return null.
        /// </summary>
        private const string IsSelectedColumn = "columnSelectApplication";
        private const string IdColumn = "columnId";
        private const string DoesSupersedeColumn = "columnDoesSupersede";
        private const string IsInstallableColumn = "columnIsInstallable";
        private Task _catalogDownloaderTask;
        private CancellationTokenSource _catalogDownloadCancellationTokenSource;
        private const int TaskTimeOutInMilliseconds = 1250;
        /// <summary>
        /// Bounds of the valid TCP port range, 1 to 65535, for the proxy port value.
        /// </summary>
        private const int MaxPortNumber = 65535;
        private const int MinPortNumber = 1;
        private const int MaxCredentialCharacterLimit = 64;
        /// <summary>
        /// Used as TextBox.PasswordChar values: '\0' shows the typed characters as they are, and
        /// '*' masks each one.
        /// </summary>
        private const char ShowCharacter = '\0';
        private const char HideCharacter = '*';
        private CancellationTokenSource _createApplicationCancellationTokenSource;
        private Task _createApplicationWorkerTask;
        private CancellationTokenSource _syncApplicationCancellationTokenSource;
        private Task _syncApplicationWorkerTask;
        /// <summary>
        /// Passed as bRevert to GetSystemMenu. False returns the window's current system menu so
        /// its items can be changed, rather than restoring the default menu.
        /// </summary>
        private const bool IsMenuRevert = false;
        private const int CloseButtonItemId = 61536;
        /// <summary>
        /// uEnable flags for EnableMenuItem, used with CloseButtonItemId to switch the dialog's
        /// close item on or off.
        /// </summary>
        private const int MenuItemEnabled = 0;
        private const int MenuItemDisabled = 2;
        private const string AppsToSync = "The following applications will be updated:";
        private const string AppsToCreate = "The following applications will be created:";
        private string _appName;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanelMain;
        private Panel panelWindowTitle;
        private TreeView treeViewSideNavigation;
        private Label subTitleLbl;
        private PictureBox subTitleImage;
        private TableLayoutPanel tableLayoutPanelBody;
        private Label labelHorizontalSeparator;
        private Panel panelFooter;
        public Button buttonNext;
        public Button buttonPrevious;
        public Button buttonClose;
        public Button buttonFinish;
        private Panel panelWizard;
        private TabControl tabControlWizardPages;
        private TabPage tabPageAction;
        private Label driverLibWarningLbl;
        private TabPage tabPageFilter;
        private TabPage tabPageConfiguration;
        private Panel panelApplicationConfig;
        private TableLayoutPanel tableLayoutPanelApplicationSettings;
        private CheckedListBox checkedListBoxDistributionPoints;
        private Label labelDistributionPoints;
        private Label labelWarningDistributionPoints;
        private Label labelDistributionPointsPath;
        private TextBox textBoxDistributionPointsPath;
        private Button buttonBrowseDistributionPointsPath;
        private Label labelWarningDistributionPointsPath;
        private LinkLabel linkLabelRestoreDefaultPath;
        private TabPage tabPageSummary;
        private TabPage tabPageStatus;
        private TableLayoutPanel tableLayoutPanelStatus;
        private ProgressBar progressBarStatus;
        private Label labelVerticalSeparator;
        private TableLayoutPanel tableLayoutPanel4;
        private TextBox downloadStatuTextBoxR;
        private Panel panelApplicationCatalog;
        private TableLayoutPanel tableLayoutPanelCatalogFilters;
        private TextBox labelWarningFilterSelection;
        private Panel panelFilterControls;
        private TableLayoutPanel tableLayoutPanelFilterControls;
        private Button buttonFilter;
        private Panel panelDownloadStatus;
        private TextBox textBox1;
        private ProgressBar progressBar1;
        private TextBox textBox2;
        private TextBox textBox9;
        private TableLayoutPanel tableLayoutPanel5;
        private UICommon.CustomControls.CheckedDropdownControl checkedDropDownFilterOs;
        private UICommon.CustomControls.CheckedDropdownControl checkedDropDownFilterArchitecture;
        private Label labelFilterArchitecture;
        private Label labelFilterOs;
        private Label labelFilterTitle;
        private TableLayoutPanel tableLayoutPanelDownload;
        private TextBox textBoxDownloadStatus;
        private ProgressBar progressBarDownload;
        private TextBox textBoxWarningDownload;
        private Panel panelActionPage;
        private DataGridView dataGridViewApplications;
        private DataGridView dataGridView1;
        private Panel panelStatus;
        private Label labelStatusDetails;
        private DataGridView dataGridViewStatusDetails;
        private DataGridViewTextBoxColumn TimeStamp;
        private DataGridViewTextBoxColumn Message;
        private Panel panelSummary;
        private TableLayoutPanel tableLayoutPanelSummary;
        private Label labelSummary;
        private Label labelSummaryDetail;
        private TableLayoutPanel tableLayoutPanelDistribution;
        private Label labelSummaryDistributionPoints;
        private Label labelSummaryDistributionPath;
        private Label labelSummaryDistributionPathValue;
        private ListBox listBoxDistributionPoints;
        private Panel panelSummaryDetail;
        private DataGridView dataGridViewSelectedApplications;
        private DataGridView selectedPackSummaryDataGridView;
        private DataGridViewTextBoxColumn Lib_SummaryOS;
        private DataGridViewTextBoxColumn Lib_SummaryArch;
        private DataGridViewTextBoxColumn Lib_SummaryModel;
        private DataGridViewTextBoxColumn Lib_SummaryVersion;
        private DataGridViewTextBoxColumn Lib_SummaryReleaseDate;
        private DataGridViewTextBoxColumn Lib_SummaryReleaseID;
        private TextBox txtBoxInstructions;
        private Panel panel2;
        private TableLayoutPanel tableLayoutPanelProxyControls;
        private TableLayoutPanel tableLayoutPanelProxyServerInfo;
        private TextBox txtBoxProxyServer;
        private TextBox txtBoxProxyPort;
        private CheckBox checkBoxProxyAuth;
        private Label lblProxyServer;
        private Label lblProxyPort;
        private Panel panelProxySelect;
        private RadioButton radioButtonCustomProxy;
        private RadioButton radioButtonDefaultProxy;
        private Label labelSelectProxySettings;
        private RadioButton radioButtonPublish;
        private Panel panelProxySettings;
        private TableLayoutPanel tableLayoutPanelProxyCredentials;
        private TextBox txtBoxUsername;
        private Label lblUsername;
        private TextBox txtBoxPassword;
        private Label lblPassword;
        private CheckBox checkBoxShowPswd;
        private RadioButton radioButtonSync;
        private TextBox textBoxFilterTitle;
        private Panel panelProxySettingsBorder;
        private Label labelWarningProxy;
        private BindingSource softwareGalleryApplicationBindingSource;
        private DataGridViewCheckBoxColumn columnSelectApplication;
        private DataGridViewTextBoxColumn columnTitle;
        private DataGridViewTextBoxColumn columnArchitecture;
        private DataGridViewTextBoxColumn columnSize;
        private DataGridViewTextBoxColumn columnDriverId;
        private DataGridViewTextBoxColumn columnDescription;
        private DataGridViewCheckBoxColumn columnIsRetired;
        private DataGridViewCheckBoxColumn columnDoesSupersede;
        private DataGridViewCheckBoxColumn columnIsInstallable;
        private DataGridViewTextBoxColumn columnCreatedDate;
        private DataGridViewTextBoxColumn columnId;
        private Label labelStatusInfo;
        private ToolTip toolTipAction;

        #region To hide Keyboard Foucs and navigating within dataGridViewBindedComboBoxClound
#pragma warning disable SA1300 // Element should begin with upper-case letter

        /// <summary>
        /// The hide caret.
        /// </summary>
        /// <param name="hWnd">
        /// The handle to the Window.
        /// </param>
        /// <returns>
        /// True if successful.
        /// </returns>
        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

#pragma warning restore SA1300 // Element should begin with upper-case letter
        #endregion

        #region SoftwareGallery Filter UI Events

        /// <summary>
        /// Populates drop-downs from data
        /// </summary>
        private void FillFilterDropDowns()
        {
            // Items are added but never cleared here, so this can run on every visit to the filter
            // page without listing an entry twice.
            Log.Write(LogLevelEnum.Info, "SGFAF-FFDD01", "Filling drop-downs.");

            // LoadOperatingSystems fills _filterPage.Data.OperatingSystems, which the loop below
            // reads.
            _filterPage.LoadOperatingSystems();

            foreach (var item in _filterPage.Data.OperatingSystems)
            {
                // A null item becomes NullString, and the Contains check skips values already
                // listed. For example, a second call with the same list adds nothing.
                var value = item ?? NullString;
                if (!checkedDropDownFilterOs.Items.Contains(value))
                {
                    checkedDropDownFilterOs.Items.Add(value);
                }
            }

            // The selection starts empty after each fill. checkedDropDownFilterOs_DropDownClosed
            // refills it from the items that are checked.
            _filterPage.Data.SelectedOperatingSystems = new List<string>();

            // Same pattern as for operating systems: load, map null to NullString, skip
            // duplicates, then reset the selection.
            _filterPage.LoadArchitectures();

            foreach (var item in _filterPage.Data.Architectures)
            {
                var value = item ?? NullString;
                if (!checkedDropDownFilterArchitecture.Items.Contains(value))
                {
                    checkedDropDownFilterArchitecture.Items.Add(value);
                }
            }

            _filterPage.Data.SelectedArchitectures = new List<string>();
        }

        /// <summary>
        /// checkedDropDownFilterOs drop down closed event
        /// </summary>
        /// <param name="sender">
        /// value for sender
        /// </param>
        /// <param name="e">
        /// value for fet
        /// </param>
        private void checkedDropDownFilterOs_DropDownClosed(object sender, EventArgs e)
        {
            // Rebuilt from scratch on every close, so items the user unchecked drop out. Entries
            // chosen under NullString are stored as that text, not as null. The list is read only
            // when buttonFilter is clicked.
            _filterPage.Data.SelectedOperatingSystems.Clear();
            foreach (var item in checkedDropDownFilterOs.CheckedItems)
            {
                _filterPage.Data.SelectedOperatingSystems.Add(item.ToString());
            }
        }

        /// <summary>
        /// checkedDropDownFilterArchitecture drop down closed event
        /// </summary>
        /// <param name="sender">
        /// value for sender
        /// </param>
        /// <param name="e">
        /// value for e
        /// </param>
        private void checkedDropDownFilterArchitecture_DropDownClosed(object sender, EventArgs e)
        {
            // Same rebuild as the OS handler: cleared, then refilled from the checked architecture
            // items each time the drop-down closes.
            _filterPage.Data.SelectedArchitectures.Clear();
            foreach (var item in checkedDropDownFilterArchitecture.CheckedItems)
            {
                _filterPage.Data.SelectedArchitectures.Add(item.ToString());
            }
        }

        /// <summary>
        /// DisableFeatures for labelWarningFilterSelection textbox
        /// </summary>
        /// <param name="sender">
        /// value for sender
        /// </param>
        /// <param name="e">
        /// value for textbox
        /// </param>
        private void labelWarningFilterSelection_DisableFeatures(object sender, EventArgs e)
        {
            // Hides the caret and collapses the selection, so the read-only warning text box shows
            // no cursor or highlighted text when it gets focus.
            HideCaret(labelWarningFilterSelection.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }

        /// <summary>
        /// Filter button event
        /// </summary>
        /// <param name="sender">
        /// value for sender
        /// </param>
        /// <param name="e">
        /// value for event
        /// </param>
        private void buttonFilter_Click(object sender, EventArgs e)
        {
            // The title filter is read only at click time. Typing into the box alone does not
            // refilter.
            _filterPage.Data.TitleSearchText = textBoxFilterTitle.Text;
            // The filtered list is wrapped in a new binding list and replaces the DataSource, so
            // every earlier tick disappears from the grid.
            List<SoftwareGalleryApplication> filteredApplications = _filterPage.GetFilteredApplications();
            SortableBindingList<SoftwareGalleryApplication> dataSource = _filterPage.GetDataGridViewBinding(filteredApplications);
            this.dataGridViewApplications.DataSource = dataSource;
            // The selection is cleared to match the grid that now has no ticks. Next stays
            // disabled until a row is ticked again, which CellValueChanged detects.
            if (_filterPage.Data.SelectedApplications != null)
            {
                _filterPage.Data.SelectedApplications.Clear();
            }
            buttonNext.Enabled = false;
        }

        /// <summary>
        /// If no applications are selected then the warning label is displayed and the next button is not enabled.
        /// Otherwise the application configuration page is loaded and the dialog is moved to the next page.
        /// </summary>
        private bool IsFilterPageComplete()
        {
            // if none selected then throw error
            if (!_filterPage.Data.SelectedApplications.Any())
            {
                // With nothing selected, the warning text is shown and false is returned, so the
                // caller gets no signal to move on.
                labelWarningFilterSelection.Text = Resources.localCabSelectionWarning;
                labelWarningFilterSelection.Visible = true;

                return false;
            }

            // The configuration page is loaded only the first time. LoadApplicationConfigPage ends
            // with SetDataLoaded, which makes IsDataLoaded true for later calls.
            if (!_configurationPage.IsDataLoaded)
            {
                LoadApplicationConfigPage();
            }

            return true;
        }

        /// <summary>
        /// If on the action page and Create/Update is selected, populate the catalog with all applications.
        /// Otherwise, load the applications found to be containing update for our current applications.
        /// Then, populate the drop-downs and the datagridview.
        /// </summary>
        /// <returns>False if none of applications are found.</returns>
        private bool IsFilterPageReadyToView()
        {
            Log.Write(LogLevelEnum.Info, "SGFAL-IFPRTV01", "Populating drop-downs and grids.");

            // Create fetches the whole catalog and Sync fetches only applications with updates.
            // Any other action loads neither and uses whatever is already in Applications.
            if (_actionPage.Data.Action == CatalogActions.Create)
            {
                _filterPage.GetApplications();
            }

            // The columns are looked up by name, so the null checks skip a column that is missing.
            // The supersede and installable columns are shown only for Sync.
            if (dataGridViewApplications.Columns[DoesSupersedeColumn] != null)
            {
                dataGridViewApplications.Columns[DoesSupersedeColumn].Visible = _actionPage.Data.Action == CatalogActions.Sync;
            }

            if (dataGridViewApplications.Columns[IsInstallableColumn] != null)
            {
                dataGridViewApplications.Columns[IsInstallableColumn].Visible = _actionPage.Data.Action == CatalogActions.Sync;
            }

            if (_actionPage.Data.Action == CatalogActions.Sync)
            {
                _filterPage.GetApplicationsToSync();
            }

            // An empty application list stops here, before the grid is bound or the drop-downs are
            // filled.
            if (!_filterPage.Data.Applications.Any())
            {
                Log.Write(LogLevelEnum.Info, "SGFAL-IFPRTV02", "Couldn't find any applications can't continue.");

                return false;
            }

            // The grid is bound once. Later visits keep the existing binding, including any filter
            // result from buttonFilter_Click.
            if (!IsApplicationDataGridViewFilled)
            {
                FillApplicationDataGridView();
            }

            // Runs on every visit. FillFilterDropDowns skips values already listed, so repeated
            // calls add no duplicates.
            FillFilterDropDowns();

            dataGridViewApplications.ColumnHeadersDefaultCellStyle.Font = this._datagridHeaderFontstyle;
            dataGridViewApplications.Update();
            Log.Write(LogLevelEnum.Info, "SGFAL-IFPRTV03", "Filter UI elements populated.");

            return true;
        }

        /// <summary>
        /// Sets dataGridViewApplications.DataSource.
        /// </summary>
        private void FillApplicationDataGridView()
        {
            // WinForms controls must be changed on the thread that created them. Invoke runs the
            // binding on that thread and waits for it, so the flag below is set only after the
            // DataSource is assigned.
            if (dataGridViewApplications.InvokeRequired)
            {
                dataGridViewApplications.Invoke(new MethodInvoker(delegate
                {
                    dataGridViewApplications.DataSource = _filterPage.GetApplicationDataGridViewBinding();
                    return;
                }));
            }
            else
            {
                this.dataGridViewApplications.DataSource = _filterPage.GetApplicationDataGridViewBinding();
            }

            IsApplicationDataGridViewFilled = true;
        }

        /// <summary>
        /// Checks all selected applications from Selected Applications Data source.
        /// </summary>
        private void CheckSelectedApplicationsInGrid()
        {
            // The null-conditional makes the comparison false for a null grid, so nothing is
            // ticked and only Update runs.
            if (dataGridViewApplications?.Rows.Count > 0)
            {
                // Every row is compared with every selected application. For example, 200 rows and
                // 3 selected applications give 600 Id comparisons.
                foreach (DataGridViewRow row in dataGridViewApplications.Rows)
                {
                    if (_filterPage.Data.SelectedApplications != null)
                    {
                        // ToList iterates over a copy. Setting a cell value below can raise
                        // CellValueChanged, which adds to or removes from SelectedApplications,
                        // and changing the list being iterated would throw.
                        foreach (SoftwareGalleryApplication app in _filterPage.Data.SelectedApplications.ToList())
                        {
                            // Ids are compared as strings, because the cell holds the bound value
                            // and the application holds a Guid.
                            // A ticked cell is left as it is: Mono raises CellValueChanged for an
                            // unchanged value too, whose handler calls back here (.NET does not).
                            if (row.Cells[IdColumn].Value.ToString() == app.Id.ToString() && !Equals(row.Cells[IsSelectedColumn].Value, true))
                            {
                                // Only sets ticks. A row whose application is not in the selection
                                // keeps whatever value it already had.
                                dataGridViewApplications.Rows[row.Index].Cells[IsSelectedColumn].Value = true;
                            }
                        }
                    }
                }
            }

            // Repaints the grid so the ticks set above are visible right away.
            this.dataGridViewApplications.Update();
        }

        /// <summary>
        /// DataGridView Event Handlers
        /// </summary>
        private void dataGridViewApplications_DataBindingComplete(object sender, System.Windows.Forms.DataGridViewBindingCompleteEventArgs e)
        {
            // Sortable columns are switched to Programmatic so that a header click does not sort
            // on its own. dataGridViewApplications_ColumnHeaderMouseClick does the sorting and
            // sets the glyph. NotSortable columns stay as they are.
            foreach (DataGridViewColumn col in this.dataGridViewApplications.Columns)
            {
                if (col.SortMode != DataGridViewColumnSortMode.NotSortable)
                {
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }

            // With autosize off, AutoResizeColumns fits the widths to the content once, and the
            // user may then resize the columns freely.
            this.dataGridViewApplications.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.dataGridViewApplications.AutoResizeColumns();
            this.dataGridViewApplications.AllowUserToResizeColumns = true;
        }

        private void dataGridViewApplications_ColumnHeaderMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {
            // Get a reference to the newly clicked column
            if (e.ColumnIndex == 0)
            {
                return;
            }

            DataGridViewColumn newColumn = this.dataGridViewApplications.Columns[e.ColumnIndex];

            // For example, clicking Title twice gives Ascending and then Descending, because the
            // second call finds Title's glyph set to Ascending.
            ListSortDirection direction = GetSortDirection(newColumn, dataGridViewApplications);
            dataGridViewApplications.Sort(newColumn, direction);
            // In Programmatic mode the grid does not draw the glyph itself. It is set here, and
            // GetSortDirection reads it back on the next click.
            newColumn.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            _oldColumn = newColumn;
            // Sorting reorders the rows, so the ticks are put back from the selection list.
            CheckSelectedApplicationsInGrid();
        }

        private ListSortDirection GetSortDirection(DataGridViewBand newColumn, DataGridView grid)
        {
            // Sort the selected column.
            if (_oldColumn == null)
            {
                return ListSortDirection.Ascending;
            }

            // The old column's glyph records its current direction. Clicking the same column again
            // toggles it: Ascending becomes Descending, and None or Descending becomes Ascending.
            SortOrder order = grid.Columns[_oldColumn.Index].HeaderCell.SortGlyphDirection;
            if (grid.Columns[_oldColumn.Index] == grid.Columns[newColumn.Index])
            {
                if (order != SortOrder.Ascending)
                {
                    return ListSortDirection.Ascending;
                }
                else
                {
                    return ListSortDirection.Descending;
                }
            }
            else
            {
                // A different column was clicked, so the old column's arrow is cleared to leave
                // only one column showing an arrow. The new column starts ascending.
                grid.Columns[_oldColumn.Index].HeaderCell.SortGlyphDirection = SortOrder.None;
                return ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Searches the Applications for a single application matching a DataGridViewRow by ID.
        /// </summary>
        /// <param name="selectedApplicationRow">A DataGridViewRow containing an application ID.</param>
        /// <returns>An application corresponding to the ID in the DataGridViewRow.</returns>
        private SoftwareGalleryApplication ToSoftwareGalleryApplication(DataGridViewRow selectedApplicationRow)
        {
            // The Id cell's text is parsed back into a Guid. new Guid throws FormatException if
            // the text is not in a Guid format.
            Guid selectedId = new Guid(selectedApplicationRow.Cells[IdColumn].Value.ToString());
            // Returns null when no loaded application has this Id.
            return _filterPage.Data.Applications.FirstOrDefault(application => application.Id == selectedId);
        }

        /// <summary>
        /// Adds/Removes selected applications from Selected$ApplicationsData source.
        /// </summary>
        private void dataGridViewApplications_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the header row, which holds no application.
            if (e.RowIndex < 0)
            {
                return;
            }

            if (dataGridViewApplications.Columns[0].Index != 0)
            {
                return;
            }

            // Check to see if they want to select or de-select it
            if (_filterPage.Data.SelectedApplications == null)
            {
                _filterPage.Data.SelectedApplications = new List<SoftwareGalleryApplication>();
            }

            DataGridViewRow selectedRow = dataGridViewApplications.Rows[e.RowIndex];
            var selectedApp = ToSoftwareGalleryApplication(selectedRow);
            // EditedFormattedValue gives the checkbox state including an edit not yet committed,
            // which CellMouseUp commits right away.
            var appIsChecked = (bool)selectedRow.Cells[IsSelectedColumn].EditedFormattedValue;
            // The application is already selected and still ticked, so only the grid ticks are
            // refreshed. Returning here also leaves the Next button as it is.
            if (_filterPage.Data.SelectedApplications.Contains(selectedApp) && appIsChecked)
            {
                CheckSelectedApplicationsInGrid();
                return;
            }

            // Added only once, so the list never holds the same application twice.
            if (appIsChecked)
            {
                if (!_filterPage.Data.SelectedApplications.Contains(selectedApp))
                {
                    _filterPage.Data.SelectedApplications.Add(selectedApp);
                }
            }
            else
            {
                // Removes every entry with the row's Id. The ?. lets null entries in the list pass
                // without throwing.
                _filterPage.Data.SelectedApplications.RemoveAll(item => item?.Id == selectedApp.Id);
            }

            CheckSelectedApplicationsInGrid();
            // Next is enabled exactly when at least one application is selected. For example,
            // unticking the last row disables it.
            buttonNext.Enabled = _filterPage.Data.SelectedApplications.Any();
        }

        private void dataGridViewApplications_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // This is going to end all edits on any checkbox click
            if (dataGridViewApplications.Columns[0].Index == e.ColumnIndex && e.RowIndex != -1)
            {
                dataGridViewApplications.EndEdit();
            }
        }
        #endregion
        #region Configuration Page Events

        /// <summary>
        /// Handles the DisableFeatures event of the textBoxDownloadStatus control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void textBoxDownloadStatus_DisableFeatures(object sender, EventArgs e)
        {
            // Same caret hiding as labelWarningFilterSelection_DisableFeatures, here for the
            // read-only download status box.
            HideCaret(textBoxDownloadStatus.Handle);
            ((TextBox)sender).SelectionLength = 0;
        }

        /// <summary>
        /// Loads the distribution points as well as getting the sharename for the destination path.
        /// </summary>
        private void LoadApplicationConfigPage()
        {
            // The distribution points are loaded before the path. The checked list keeps any
            // points already in SelectedDistributionPoints.
            PopulateDistributionPoints();

            // An empty or whitespace path gets the default site share. Otherwise GetLastDirectory
            // is called instead.
            if (string.IsNullOrWhiteSpace(_configurationPage.Data.DestinationPath))
            {
                _configurationPage.SetDefaultSiteShareDestinationPath();
            }
            else
            {
                _configurationPage.GetLastDirectory();
            }

            textBoxDistributionPointsPath.Text = _configurationPage.Data.DestinationPath;

            // After this, IsFilterPageComplete does not reload the page on later visits, so the
            // user's edits are kept.
            _configurationPage.SetDataLoaded();
        }

        /// <summary>
        /// Retrieves a FQDN for each distribution point on the server.
        /// </summary>
        private void PopulateDistributionPoints()
        {
            // GetDistributionPointNames fills _configurationPage.Data.DistributionPoints, which is
            // read next.
            _configurationPage.GetDistributionPointNames();

            List<string> distributionPoints = _configurationPage.Data.DistributionPoints;
            // With no distribution points, the list is disabled and the lookup error is shown.
            // Items already in the list are not removed on this path.
            if (!distributionPoints.Any())
            {
                checkedListBoxDistributionPoints.Enabled = false;
                labelWarningDistributionPoints.Visible = true;
                labelWarningDistributionPoints.Text = Resources.localDistributionPointsLookupError;
            }
            else
            {
                checkedListBoxDistributionPoints.Enabled = true;
                // Cleared before refilling so that a repeated load lists each point once.
                checkedListBoxDistributionPoints.Items.Clear();

                foreach (string dp in distributionPoints)
                {
                    // The ?. with == true treats a null selection list as nothing selected, so
                    // every point starts unchecked.
                    bool selected = _configurationPage.Data.SelectedDistributionPoints?.Contains(dp) == true;
                    CheckState checkState = selected ? CheckState.Checked : CheckState.Unchecked;
                    checkedListBoxDistributionPoints.Items.Add(dp, checkState);
                }
            }
        }

        /// <summary>
        /// Checked event.
        /// </summary>
        /// <param name="sender">The object that sends the event.</param>
        /// <param name="e">The event arguments.</param>
        private void checkedListBoxDistributionPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilt from CheckedItems on every change, so points that were unchecked drop out.
            _configurationPage.Data.SelectedDistributionPoints.Clear();
            CheckedListBox.CheckedItemCollection selectedItems = this.checkedListBoxDistributionPoints.CheckedItems;

            // With no item checked, the list stays empty, and the warning and Next button keep
            // their current state.
            if (selectedItems.Count > 0)
            {
                this.labelWarningDistributionPoints.Visible = false;
                this.buttonNext.Enabled = true;
                foreach (string item in selectedItems)
                {
                    _configurationPage.Data.SelectedDistributionPoints.Add(item);
                }
            }

            _configurationPage.SetDataPending();
        }

        /// <summary>
        /// Select the download folder.
        /// </summary>
        /// <param name="sender">The object that sends the event.</param>
        /// <param name="e">The event arguments.</param>
        private void buttonBrowseDistributionPointsPath_Click(object sender, EventArgs e)
        {
            // The path warning is hidden while the user picks a folder. A valid pick is checked
            // again through the text box's Text.
            this.labelWarningDistributionPointsPath.Visible = false;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            // With no path yet, GetLastDirectory is called before the dialog opens.
            if (string.IsNullOrEmpty(_configurationPage.Data.DestinationPath))
            {
                _configurationPage.GetLastDirectory();
            }

            // The dialog opens at the current path only when IsValidDestinationPath accepts it.
            if (_configurationPage.IsValidDestinationPath())
            {
                folderBrowserDialog.SelectedPath = _configurationPage.Data.DestinationPath;
            }

            // Only OK changes the text box. Cancel leaves both the path and the data unchanged.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxDistributionPointsPath.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// 'Reset' LinkLabel click event.
        /// </summary>
        /// <param name="sender">The object that sends the event.</param>
        /// <param name="e">The event arguments.</param>
        private void linkLabelRestoreDefaultPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Resets to the default site share and shows it before checking whether it can be
            // read.
            _configurationPage.SetDefaultSiteShareDestinationPath();

            this.textBoxDistributionPointsPath.Text = _configurationPage.Data.DestinationPath;
            bool testPathFailed = false;

            // Listing the directory works as an access test; the result itself is thrown away. It
            // throws if the folder is missing, cannot be accessed or has a malformed path.
            try
            {
                DirectoryInfo destinationPath = new DirectoryInfo(_configurationPage.Data.DestinationPath);
                destinationPath.GetFileSystemInfos();
            }
            catch (SecurityException ex)
            {
                Log.Write(LogLevelEnum.Error, "SGFCP-LLRDPLC01", $"A security exception occurred: {ex.Message}");
                this.labelWarningDistributionPointsPath.Text = Resources.localPathPermissionError;
                this.labelWarningDistributionPointsPath.Visible = true;
                this.buttonNext.Enabled = false;
                testPathFailed = true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "SGFCP-LLRDPLC02", $"An exception occurred: {ex.Message}");
                this.labelWarningDistributionPointsPath.Text = Resources.localPathPermissionError;
                this.labelWarningDistributionPointsPath.Visible = true;
                this.buttonNext.Enabled = false;
                testPathFailed = true;
            }

            // On success the warning is hidden and Next is enabled, whatever distribution points
            // are checked.
            if (!testPathFailed)
            {
                this.labelWarningDistributionPointsPath.Visible = false;
                this.buttonNext.Enabled = true;
            }
        }

        /// <summary>
        /// destination path text changed event.
        /// </summary>
        /// <param name="sender">The object that sends the event.</param>
        /// <param name="e">The event arguments.</param>
        private void sysDvrLibDestPathTxtBx_TextChanged(object sender, EventArgs e)
        {
            // The as cast leaves the stored path unchanged when the sender is not a TextBox, so
            // the checks below run on the earlier value.
            TextBox txtBoxValue = sender as TextBox;
            if (txtBoxValue != null)
            {
                _configurationPage.Data.DestinationPath = txtBoxValue.Text;
            }

            bool testPathFailed = false;
            // The directory is listed only for a path that IsValidDestinationPath accepts. The
            // listing throws if the folder is missing or cannot be read.
            if (_configurationPage.IsValidDestinationPath())
            {
                try
                {
                    DirectoryInfo destinationPath = new DirectoryInfo(_configurationPage.Data.DestinationPath);
                    destinationPath.GetFileSystemInfos();
                }
                // if the path is not valid then this will throw an exception
                catch (SecurityException ex)
                {
                    Log.Write(LogLevelEnum.Error, "SGFCP-SDLDPTBTC01", $"A security exception occurred: {ex.Message}");
                    this.labelWarningDistributionPointsPath.Text = Resources.localPathPermissionError;
                    this.labelWarningDistributionPointsPath.Visible = true;
                    this.buttonNext.Enabled = false;
                    testPathFailed = true;
                }
                catch (Exception ex)
                {
                    Log.Write(LogLevelEnum.Error, "SGFCP-SDLDPTBTC02", $"An exception occurred: {ex.Message}");
                    this.labelWarningDistributionPointsPath.Text = Resources.localPathPermissionError;
                    this.labelWarningDistributionPointsPath.Visible = true;
                    this.buttonNext.Enabled = false;
                    testPathFailed = true;
                }

                if (!testPathFailed)
                {
                    this.labelWarningDistributionPointsPath.Visible = false;
                    this.buttonNext.Enabled = true;
                }
            }
            else
            {
                // A rejected path is also cleared from the data. SaveApplicationConfigData would
                // then copy an empty path, and the browse button falls back to GetLastDirectory.
                this.labelWarningDistributionPointsPath.Visible = true;
                this.labelWarningDistributionPointsPath.Text = Resources.localInvalidDestinationPathError;
                this.buttonNext.Enabled = false;
                _configurationPage.Data.DestinationPath = string.Empty;
            }

            // Runs on every text change, so SaveApplicationConfigData copies the data again next
            // time. For example, typing "C:\x" raises four events and may list the directory up to
            // four times.
            _configurationPage.DataNotSaved();
        }

        /// <summary>
        /// Saves data entered into the application configuration page.
        /// </summary>
        private void SaveApplicationConfigData()
        {
            // Skips the copy until DataNotSaved clears the flag, which the destination path
            // handler does on each edit.
            if (_configurationPage.IsDataSaved)
            {
                return;
            }

            // A null list is created first so that the Add calls below have a list to fill.
            if (_configurationPage.Data.SelectedDistributionPoints == null)
            {
                _configurationPage.Data.SelectedDistributionPoints = new List<string>();
            }
            _configurationPage.Data.SelectedDistributionPoints?.Clear();
            // Reads the checkboxes directly instead of trusting the list kept by the checked-list
            // handler, so the saved list matches what is shown.
            foreach (string item in this.checkedListBoxDistributionPoints.CheckedItems)
            {
                _configurationPage.Data.SelectedDistributionPoints.Add(item);
            }

            // With nothing checked, the full list of distribution points is cleared as well, not
            // only the selection.
            if (this.checkedListBoxDistributionPoints.CheckedItems.Count < 1)
            {
                _configurationPage.Data.DistributionPoints.Clear();
            }

            // The summary page gets the destination path. After a rejected path this is the empty
            // string set by the text handler.
            _summaryPage.Data.DistributionDestinationPath = _configurationPage.Data.DestinationPath;

            // Marks the data saved, so later calls return at once until the path text changes
            // again.
            _configurationPage.SetDataSaved();
        }
        #endregion
        #region Helper

        #pragma warning disable SA1300 // Element should begin with upper-case letter

        /// <summary>
        /// Expose the method from user32.dll to set whether the window menu item is enabled or not
        /// </summary>
        /// <param name="hWnd">Window handle of the dialog window</param>
        /// <param name="bRevert">TRUE to restore default system menu; FALSE to retrieve window menu</param>
        /// <returns>IntPtr of current system menu handle (or window handle).</returns>
        [DllImport("user32", SetLastError = true)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// Expose the method from user32.dll to set whether the window menu item is enabled or not
        /// </summary>
        /// <param name="hMenu">The System menu handle or window handle.</param>
        /// <param name="itemId">The window menu ID item.
        /// </param>
        /// <param name="uEnable">Flag contains two integer values to Enable or Disable menu item.</param>
        /// <returns>TRUE if menu item set succeeded, otherwise FALSE.</returns>
        [DllImport("user32", EntryPoint = "EnableMenuItem", ExactSpelling = false, CharSet = CharSet.Auto)]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint itemId, uint uEnable);

        #pragma warning restore SA1300 // Element should begin with upper-case letter

        /// <summary>
        /// The current page on the wizard.
        /// </summary>
        private Pages.WizardPages _currentPage;

        /// <summary>
        /// The node text of the current page sub-menu. Used to display the corresponding sub-title.
        /// </summary>
        private string _menuNodeName;
       
        #endregion
    }
}
