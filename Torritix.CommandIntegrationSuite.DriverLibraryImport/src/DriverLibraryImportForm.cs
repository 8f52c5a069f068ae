/*
 * Drives a wizard dialog, built on the Configuration Manager admin console dialog base, that
 * imports driver libraries either for the full operating system or for WinPE boot images. The
 * dialog id that the console passes in fixes which of the two modes runs. The console calls
 * Initialize, which stores the form and page data, works out the mode and the message caption,
 * initializes program configuration, checks permissions and then runs LoadData. LoadData
 * subscribes to the OSDImport object's status and error events for that mode, hides the panels of
 * the other mode and opens the first wizard page. Background catalog-download and driver-import
 * tasks share one cancellation token source; their fatal-error handlers cancel it, wait briefly,
 * dispose it, report the failure and close the dialog.
 */
namespace Torritix.CommandIntegrationSuite.DriverLibraryImport {
    using Torritix.CommandIntegrationSuite.OSDMLLib;
    using Torritix.CommandIntegrationSuite.SccmUtils;
    using Torritix.CommandIntegrationSuite.UiCommon;
    using UICommon.CustomControls;
    using Torritix.CommonFramework.Logging;
    using DriverLibraryImport.Properties;
    using Microsoft.ConfigurationManagement.AdminConsole;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class DriverLibraryImportForm : SmsCustomDialog {
        #region Global Variables

       

        /// <summary>
        /// SCCM form and page data
        /// </summary>
        private SmsPageData _pageData = null;
        /// <summary>
        /// Initialize assigns both fields from its arguments; until then they are null.
        /// </summary>
        private SmsFormData _formData = null;

        #region Properties

        /// <summary>
        /// Plain wrapper over _pageData; Initialize reads DialogId from it, and that id decides
        /// WinPE versus system behaviour for the whole dialog.
        /// </summary>
        public SmsPageData PageData {
            get {
                return _pageData;
            }
            set {
                this._pageData = value;
            }
        }

        /// <summary>
        /// Plain wrapper over _formData, assigned from the console's form data in Initialize.
        /// </summary>
        public SmsFormData FormData {
            get {
                return _formData;
            }
            set {
                this._formData = value;
            }
        }

        /// <summary>
        /// The id compared with WINPE_DIALOG_ID to pick the mode; it starts empty, so IsWinPE reads
        /// false until Initialize sets it.
        /// </summary>
        public string FormDialogId {
            get {
                return _formDialogId;
            }
            set {
                this._formDialogId = value;
            }
        }

        private string _formDialogId = String.Empty;

        /// <summary>
        /// Set once in Initialize from a resource string that depends on the mode. It is the
        /// caption of every message box here and is passed to both permission validators, so it has
        /// to be set before those checks.
        /// </summary>
        private string AppName { get; set; }

        #endregion Properties

        /// <summary>
        /// If there is already a DMLT process running
        /// </summary>
        private bool _isProcessRunning = false;


        /// <summary>
        /// If a download is in progress
        /// </summary>
        private bool _isDownloading = false;


        /// <summary>
        /// Driver library information class object
        /// </summary>
        private OSDImport _driverLibraryInfo = new OSDImport();


        /// <summary>
        /// True if this process is a WINPE Process
        /// </summary>
        private bool _isWinPE = false;

        /// <summary>
        /// Dialog id of the WinPE dialog
        /// </summary>
        private string WINPE_DIALOG_ID = "WinPEDriverLibraryImport";

        /// <summary>
        /// If all checkedBox to delete log is checked
        /// </summary>
        private bool _deletePackageLogs = false;

        /// <summary>
        /// Log file watcher
        /// </summary>
        private FileSystemWatcher _logFileWatcher;

        /// <summary>
        /// separator for usuer selection dropdown
        /// </summary>
        private const string DROPDOWN_VALUESEPERATOR = ", ";

        /// <summary>
        /// max items for the dropdown combobox
        /// </summary>
        private const int DROPDOWN_MAXITEMS = 10;

        /// <summary>
        /// Nullable, so a time that has not been recorded is null rather than DateTime.MinValue;
        /// both start unset.
        /// </summary>
        private DateTime? _processStartTime = null;
        private DateTime? _processEndTime = null;

        /// <summary>
        /// Flag to Cancel download and process
        /// </summary>
        private bool _cancelDownloading;

        /// <summary>
        /// Field initializer, so the time is taken when the form object is constructed, before
        /// InitializeComponent and well before Initialize.
        /// </summary>
        DateTime _beginTimestamp = DateTime.Now;
        /// <summary>
        /// Handles of the background work; each fatal-error handler cancels and waits only when its
        /// matching task is non-null.
        /// </summary>
        private Task _catalogDownloadWorkerTask = null;
        private Task _driverImportWorkerTask = null;
        /// <summary>
        /// One source serves both tasks, so cancelling it signals catalog download and driver
        /// import alike; once an error handler has disposed it, that same instance cannot be
        /// cancelled again.
        /// </summary>
        private CancellationTokenSource _tokenSource = null;
        /// <summary>
        /// A default CancellationToken can never be cancelled; it only reflects cancellation once
        /// it is taken from _tokenSource.
        /// </summary>
        private CancellationToken _token;

        /// <summary>
        /// Milliseconds the error handlers wait for a worker task after cancelling it. Wait returns
        /// after 1250 ms even if the task is still running, so the dialog can close while the task
        /// is still winding down.
        /// </summary>
        private const int TASK_WAITTIME = 1250;

        //page index
        private int _currentPageIndex = 0;

        /// <summary>
        /// selected file info that is used to go back and forth
        /// </summary>
        private FileInfo _previousFile = null;

        /// <summary>
        /// If reload packages
        /// </summary>
        private bool _reloadPackages = false;

        /// <summary>
        /// Max port number for proxy setup
        /// </summary>
        const int MAXPORTNUMBER = 65535;

        /// <summary>
        /// Min port number for proxy setup
        /// </summary>
        const int MINPORTNUMBER = 1;

        /// <summary>
        /// Char limit for proxy textbox
        /// </summary>
        const int MAXCHARLIMIT = 64;

        /// <summary>
        /// flag that marks if the catalog is downloaded or if it is using local files
        /// </summary>
        private bool _isCatalogDownloaded = false;

        /// <summary>
        /// flag that marks if the driver libraries are loaded
        /// </summary>
        private bool _driverLibrariesLoaded = false;

        /// <summary>
        /// package type string for system
        /// </summary>
        const string PACKAGETYPE_SYSTEM = "win";

        /// <summary>
        /// package type string for WINPE
        /// </summary>
        const string PACKAGETYPE_WINPE = "winpe";

        /// <summary>
        /// Datetime picker custom format
        /// </summary>
        const string CUSTOM_DATEFORMAT = " ";

        /// <summary>
        /// Name of the current node
        /// </summary>
        private string _nodeName = string.Empty;

        /// <summary>
        /// driver library list
        /// </summary>
        private List<DriverPackageInformation> _availableDvrPkgs = new List<DriverPackageInformation>();

        /// <summary>
        /// Object to convert bytest to GB/MB
        /// </summary>
        ByteSizeConverter _bytes = new ByteSizeConverter();

        /// <summary>
        /// Font of the data grid headers
        /// </summary>
        private Font DATAGRID_HEADER_FONTSTYLE = new Font("Segoe UI", 9f, FontStyle.Bold);

        /// <summary>
        /// Winpe driver library list
        /// </summary>
        private List<WinPELibraryData> _selectedWinPEPkgs = new List<WinPELibraryData>();

        /// <summary>
        /// Available winpe driver libraries
        /// </summary>
        private List<WinPELibraryData> _availableWinPELibraries = new List<WinPELibraryData>();

        /// <summary>
        /// Catalog driver library list
        /// </summary>
        private List<DriverLibraryData> _selectedCatalogDvrPkgs = new List<DriverLibraryData>();

        /// <summary>
        /// Available driver libraries
        /// </summary>
        private List<DriverLibraryData> _availableDriverLibraries = new List<DriverLibraryData>();

        /// <summary>
        /// Local driver cab list
        /// </summary>
        private List<DriverPackData> _selectedLocalDvrPkgs = new List<DriverPackData>();

        /// <summary>
        /// Avalable driver packs
        /// </summary>
        private List<DriverPackData> _availableDriverPack = new List<DriverPackData>();

        /// <summary>
        /// Release-date bounds; both start null, meaning no date has been stored yet.
        /// </summary>
        private DateTime? _releaseStartDate = null;
        private DateTime? _releaseEndDate = null;

        /// <summary>
        /// grid old sort column
        /// </summary>
        DataGridViewColumn _oldColumn;

        /// <summary>
        /// Selections from the OS, architecture and LOB filter dropdowns; each list starts empty.
        /// </summary>
        private List<string> _selectedOses = new List<string>();
        private List<string> _selectedArchs = new List<string>();
        private List<string> _selectedLobs = new List<string>();

        private bool _configDataLoaded = false;
        private bool _configDataSaved = false;

        /// <summary>
        /// Static path for distribution points
        /// </summary>
        private string _destinationPath = string.Empty;

        /// <summary>
        /// available distibution points
        /// </summary>
        private List<string> _distributionPointsList = new List<string>();

        /// <summary>
        /// selected distirbution points
        /// </summary>
        private List<string> _selectedDistributionPointsList = new List<string>();
        /// <summary>
        /// Holds the leading dot, in the same form that FileInfo.Extension and Path.GetExtension
        /// report extensions.
        /// </summary>
        private const string ZIPFILE_EXTENSION = ".zip";
        private string _winPEToolsPath = string.Empty;
        private List<string> _bootImagesList = new List<string>();
        private List<string> _selectedBootImagesList = new List<string>();
        /// <summary>
        /// Both overwrite choices start false for a new dialog instance.
        /// </summary>
        private bool _overWriteExistingBootImages = false;
        private bool _overWriteExistingPackages = false;
        private string _pkgDestinationPath = string.Empty;

        /// <summary>
        /// System menu constants
        /// </summary>
        private const int SC_CLOSE = 61536;
        /// <summary>
        /// SC_ values are system-menu command ids, meant to be located with MF_BYCOMMAND rather
        /// than by position.
        /// </summary>
        private const int SC_MAXIMIZE = 61488;
        /// <summary>
        /// Because MF_BYCOMMAND is zero, EnableMenuItem treats the item argument as a command id
        /// whenever MF_BYPOSITION (1024) is not set.
        /// </summary>
        private const int MF_BYCOMMAND = 0;
        private const int MF_BYPOSITION = 1024;
        /// <summary>
        /// The state flags are bits that combine with OR: MF_GRAYED | MF_DISABLED gives 3, while
        /// MF_ENABLED is 0 and so sets neither bit.
        /// </summary>
        private const int MF_GRAYED = 1;
        private const int MF_DISABLED = 2;
        private const int MF_ENABLED = 0;

        #endregion Global Variables

        #region Native Methods

        /// <summary>
        /// Win32 call that hides the text caret of the window whose handle is passed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "HideCaret")]
        private static extern bool HideCaret(IntPtr hWnd);

        /// <summary>
        /// With bRevert false, GetSystemMenu returns the window-menu handle that EnableMenuItem can
        /// change; with true it resets the menu to its default.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetSystemMenu")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// uEnable takes a locate flag OR'd with a state flag; for example MF_BYCOMMAND | MF_GRAYED
        /// = 1 greys an item found by its command id.
        /// </summary>
        [DllImport("user32", EntryPoint = "EnableMenuItem")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint itemId, uint uEnable);

        #endregion Native Methods

        #region Controls

        private IContainer components;
        private TableLayoutPanel mainTableLayoutPanel;
        private Panel windowTitlePanel;
        private TreeView sideNavigationTreeView;
        private Label subTitleLbl;
        private PictureBox subTitleImage;
        private TableLayoutPanel HeadertableLayoutPanel;
        private Label horizontalSeperatorLbl;
        private Panel footerPanel;
        /// <summary>
        /// The four footer buttons are public, unlike every other control declared here, so code
        /// outside this class can reach them.
        /// </summary>
        public Button nextBtn;
        public Button previousBtn;
        public Button closeBtn;
        public Button importBtn;
        private Panel wizardPanel;
        private TabControl driverLibImportTabControl;
        private TabPage selectSourceTabPage;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel mainTabPanel;
        private TableLayoutPanel driverLibSourcetableLayoutPanel;
        private Label selectSourceLbl;
        private Panel sourceSelectionPanel;
        private RadioButton driverCabRadioBtn;
        private RadioButton cabCatalogRadioBtn;
        private Panel driverCABPanel;
        private TableLayoutPanel localCabselectTableLayoutPanel;
        private Label driverLibWarningLbl;
        private TextBox driverLibPathTxtBox;
        private Button driverLibBrowseBtn;
        private TabPage filterTabPage;
        private TabPage configurationTabPage;
        private Panel winPEConfigPanel;
        private Panel sysDrvrLibConfigPanel;
        private TableLayoutPanel sysDvrLibSettingsTableLayoutPnl;
        private CheckedListBox sysDvrLibDistPtsCheckedListBox;
        private Label sysDvrLibDistPtsLbl;
        private Label sysDvrLibDistPtsWarningLbl;
        private Label sysDvrLibDestPathLbl;
        private TextBox sysDvrLibDestPathTxtBx;
        private Button sysDvrLibDestPathBrowseBtn;
        private Label sysDvrLibDestPathWarningLbl;
        private LinkLabel sysDvrLibRestoreDefaultPathLinkLbl;
        private TabPage summaryTabPage;
        private TabPage statusTabPage;
        private TableLayoutPanel tableLayoutStatusPanel;
        private ProgressBar cabImportProgressBar;
        private Label selectSourceWarningLbl;
        private Label verticalSeperatorLbl;
        private TableLayoutPanel winPESettingsTableLayoutPnl;
        private Label winPEDestPathWarningLbl;
        private Label winPEToolsWarningLbl;
        private Button browseWinPEZipBtn;
        private Label winPEZiptoolLbl;
        private TextBox winPEDestPathTxtBx;
        private Button winPEDestPathBrowseBtn;
        private Label winPEDestPathLbl;
        private Label winPEDistPtsWarningLbl;
        private Label bootImagesLbl;
        private CheckedListBox checkedListBoxBootImage;
        private Label winPEDistPtsLbl;
        private Label bootImagesWarningLbl;
        private CheckedListBox winPEDistPtsCheckedListBox;
        private TextBox winPEtoolsZipTextBox;
        private LinkLabel winPERestoreDefaultPathLinkLbl;
        private TextBox statusInfoLbl;
        private TableLayoutPanel tableLayoutPanel4;
        private TextBox downloadStatuTextBoxR;
        private Panel SystemCatalogFilterPagePanel;
        private Panel WinPeFilterPagePanel;
        private TableLayoutPanel WinpeFiltertableLayoutPanel;
        private DataGridView WinpeDataGridView;
        private TextBox WinPEFilterSelectionWarningLbl;
        private TableLayoutPanel filterTableLayoutPanel;
        private TextBox SystemFilterSelectionWarningLbl;
        private Panel SystemFilterPanel;
        private TableLayoutPanel SysFilterTableLayoutPanel;
        private DateTimePicker releaseEndDateTimePicker;
        private Button filterButton;
        private Panel DownloadPanel;
        private TextBox textBox1;
        private ProgressBar progressBar1;
        private TextBox textBox2;
        private TextBox textBox9;
        private TableLayoutPanel tableLayoutPanel5;
        private CheckedDropdownControl osCustomComboBox;
        private CheckedDropdownControl archCustomComboBox;
        private CheckedDropdownControl lobCustomComboBox;
        private DateTimePicker releaseStartDateTimePicker;
        private Label rangeLabel;
        private Label filterReleaseDateLabel;
        private Label filterArchLabel;
        private Label filterOsLabel;
        private Label filterLobLabel;
        private Panel releaseDateRangePanel;
        private Label sysFilterWarningLbl;
        private TableLayoutPanel DownloadTableLayoutPanel;
        private TextBox downloadStatusTextBox;
        private ProgressBar downloadProgressBar;
        private TextBox downloadWarningTextBox;
        private Panel SystemLibrariesPanel;
        private TableLayoutPanel systemLibrariesTableLayoutPanel;
        private DataGridView systemLibrariesDataGridView;
        private TextBox sysLibSelectionWarningTextBox;
        private Panel panel1;
        private DataGridView SystemFilterDataGridView;
        private DataGridView dataGridView1;
        private CheckBox clearLogsCheckBox;
        private Panel acctivityPanel;
        private Label processDetailsLbl;
        private DataGridView processDetailsDataGridView;
        private DataGridViewTextBoxColumn TimeStamp;
        private DataGridViewTextBoxColumn Message;
        private DataGridViewCheckBoxColumn LibCABSelection;
        private DataGridViewTextBoxColumn LibOS;
        private DataGridViewTextBoxColumn LibArch;
        private DataGridViewTextBoxColumn LibModel;
        private DataGridViewTextBoxColumn LibReleaseDate;
        private DataGridViewTextBoxColumn LibVersion;
        private DataGridViewTextBoxColumn LibReleaseID;
        private DataGridViewCheckBoxColumn WinPE_CABSelection;
        private DataGridViewTextBoxColumn WinPE_OS;
        private DataGridViewTextBoxColumn WinPE_Architecture;
        private DataGridViewTextBoxColumn WinPE_PEVersion;
        private DataGridViewTextBoxColumn WinPE_ReleaseDate;
        private DataGridViewTextBoxColumn WinPE_Version;
        private DataGridViewTextBoxColumn WinPE_ReleaseID;
        private Panel panelSystemDriverLibrariesSummary;
        private TableLayoutPanel tableLayoutPanelSysLibrariesSummary;
        private Label labelSysSummary;
        private Label labelSysLibInfo;
        private TableLayoutPanel tableLayoutPanelSysConfig;
        private Label labelSysDistPts;
        private Label labelDestPath;
        private Label labelDestPathValue;
        private ListBox listBoxSysDistPts;
        private Panel panelSysLibrariesInfoSummary;
        private DataGridView selectedCabsSummaryDataGridView;
        private DataGridViewTextBoxColumn SummaryOS;
        private DataGridViewTextBoxColumn SummaryArch;
        private DataGridViewTextBoxColumn SummaryLOB;
        private DataGridViewTextBoxColumn SummaryModel;
        private DataGridViewTextBoxColumn SummaryReleaseDate;
        private DataGridViewTextBoxColumn SummaryCABFileName;
        private DataGridViewTextBoxColumn SummaryVersion;
        private DataGridViewTextBoxColumn SummarySize;
        private DataGridViewTextBoxColumn SummaryReleaseID;
        private DataGridView selectedPackSummaryDataGridView;
        private DataGridViewTextBoxColumn Lib_SummaryOS;
        private DataGridViewTextBoxColumn Lib_SummaryArch;
        private DataGridViewTextBoxColumn Lib_SummaryModel;
        private DataGridViewTextBoxColumn Lib_SummaryVersion;
        private DataGridViewTextBoxColumn Lib_SummaryReleaseDate;
        private DataGridViewTextBoxColumn Lib_SummaryReleaseID;
        private Panel panelWinPELibrariesSummary;
        private TableLayoutPanel summaryTableLayoutPanel;
        private Label summaryTitleLbl;
        private Label DriverLibrariesLbl;
        private TableLayoutPanel summaryOptionsInfoTablelayout;
        private Label summaryDistPtsLbl;
        private Label destPathLbl;
        private Label bootImgsLbl;
        private Label winPEToolsPathLbl;
        private Label destPathValueLbl;
        private Label winPEToolsPathValueLbl;
        private ListBox distPtsListBox;
        private ListBox bootImgsListBox;
        private Panel panelWinPELibrariesInfo;
        private DataGridView winPESelectedCABDataGridView;
        private DataGridViewTextBoxColumn Winpe_SummaryOS;
        private DataGridViewTextBoxColumn Winpe_SummaryArch;
        private DataGridViewTextBoxColumn Winpe_SummaryPEVersion;
        private DataGridViewTextBoxColumn Winpe_SummaryVersion;
        private DataGridViewTextBoxColumn Winpe_SummaryReleaseDate;
        private DataGridViewTextBoxColumn Winpe_SummaryReleaseID;
        private Panel panelProxySettings;
        private TableLayoutPanel tableLayoutPanelProxyOptions;
        private Panel panelProxyOptions;
        private TableLayoutPanel tableLayoutPanelProxyInfo;
        private Label lblProxyServer;
        private TextBox txtBoxProxyServer;
        private CheckBox checkBoxProxyAuth;
        private TextBox textBoxDisclaimer;
        private Panel panelProxyInfo;
        private Panel panelServerInfo;
        private TableLayoutPanel tableLayoutPanelServerInfo;
        private Label lblProxyPort;
        private Panel panelProxyCredentials;
        private TableLayoutPanel tableLayoutPanelProxyCredentials;
        private CheckBox checkBoxShowPswd;
        private Label lblUsername;
        private Label lblPassword;
        private TextBox txtBoxUsername;
        private TextBox txtBoxPassword;
        private Panel panel2;
        private RadioButton radioButtonCustomProxy;
        private RadioButton radioButtonDefaultProxy;
        private TextBox textBoxProxyPort;
        private Label labelProxyWarning;
        private DataGridViewCheckBoxColumn CABSelection;
        private DataGridViewTextBoxColumn OS;
        private DataGridViewTextBoxColumn Architecture;
        private DataGridViewTextBoxColumn LOB;
        private DataGridViewTextBoxColumn Model;
        private DataGridViewTextBoxColumn ReleaseDate;
        private DataGridViewTextBoxColumn CABFileName;
        private DataGridViewTextBoxColumn Version;
        private DataGridViewTextBoxColumn Size;
        private DataGridViewTextBoxColumn ReleaseID;
        private DataGridViewTextBoxColumn SizeNotFormatted;

        #endregion Controls

        /// <summary>
        /// Only builds the designer controls; the console data and the mode are unknown until
        /// Initialize runs, so nothing mode-dependent happens here.
        /// </summary>
        public DriverLibraryImportForm() {
            InitializeComponent();
        }

        #region SCCM override Methods

        //This is the initilize method that is called when the smsdialog is initalized then loaddata will be called right after.
        public override bool Initialize(Assembly assembly, SmsFormData formdata, SmsPageData pagedata) {
            // The base dialog is initialized first, then the local copies. FormDialogId has to be
            // assigned before the IsWinPE test below, because IsWinPE is recomputed from it on
            // every read.
            base.Initialize(assembly, formdata, pagedata);
            PageData = pagedata;
            FormData = formdata;
            FormDialogId = this.PageData.DialogId;
            //Sets the Application Name on if starting from winpe or system
            if (!IsWinPE) {
                AppName = Resources.localSystemMessageBoxTitle;
            } else {
                AppName = Resources.localWinPEMessageBoxTitle;
            }

            //Initializes the Programe configuration data
            if (!ProgramConfigData.InitProgramConfigData(true)) {
                // If program configuration cannot be initialized, the method returns false without
                // logging the launch or checking permissions.
                return false;
            } else {
                // These launch entries are written only after configuration has initialized
                // successfully.
                Log.Write(LogLevelEnum.INFO, String.Empty, String.Format("Logging started at: {0}", DateTime.Now.ToString()));
                Log.Write(LogLevelEnum.INFO, "DLIF-INIT01", string.Format("Launching the Torritix Command | {0} feature", AppName));
            }

            //Makes sure that the right permissions are given to the user
            if (IsWinPE && !DoesUserHaveWPPermissions()) {
                // WinPE mode needs two checks: the WinPE permissions here and the general ones
                // below. Either failure closes the dialog and reports false to the console, while
                // system mode runs only the general check.
                Close();
                return false;
            }

            //Makes sure that the right permissions are given to the user
            if (!DoesUserHavePermissions()) {
                Close();
                return false;
            }

            //Loads all of the data or returns false if it fails to
            if (LoadData()) {
                // The result mirrors LoadData; when LoadData fails it has already shown its
                // message and closed the dialog.
                return true;
            } else {
                return false;
            }            
        }

        /// <summary>
        /// Validates if the user has the right permissions to run the custom action at the 
        /// system level.
        /// </summary>
        /// <returns>Returns the current permissions for the user.</returns>
        private bool DoesUserHavePermissions() {
            // Builds a new validator on each call from the mode caption and the launch-error text,
            // and returns CheckRuntimePermissions' result unchanged.
            RuntimePermissionsValidator runtimePermissions = new RuntimePermissionsValidator(AppName, Resources.localErrorLaunchingFeature);
            return runtimePermissions.CheckRuntimePermissions();
        }

        /// <summary>
        /// Validates if the user has the right permissions to run the custom action on winpe
        /// </summary>
        /// <returns>True if true</returns>
        private bool DoesUserHaveWPPermissions() {
            // Same construction as DoesUserHavePermissions, but runs the WinPE-specific check
            // instead.
            RuntimePermissionsValidator runtimePermissions = new RuntimePermissionsValidator(AppName, Resources.localErrorLaunchingFeature);
            return runtimePermissions.CheckRuntimeWinPEPermissions();
        }

        /// <summary>
        /// Every step runs inside one try. An exception part-way leaves any subscriptions already
        /// made in place, logs the message, shows the fatal-load message, closes the dialog and
        /// makes the method return false.
        /// </summary>
        private bool LoadData() {
            bool isLoadSuccessfull = true;
            try {
                // System mode subscribes to the driver-package import and catalog events, sets the
                // system title and image, configures the three filter dropdowns, hides WinPE
                // configuration and purges older driver logs.
                if (!IsWinPE) {
                    //Setting Up event handlers
                    _driverLibraryInfo.DLMImportStatusChanged += DriverPackageCreationStatusUpdated;                    
                    // Each branch subscribes to different events, so only the handlers for the
                    // active mode receive status from _driverLibraryInfo.
                    _driverLibraryInfo.DLMCatalogProcessingChanged +=  CABCatalog_DriverPackageCreationStatusUpdated;

                    //Sets the title of the dialog
                    Text = Resources.localSystemDriverLibraryImportWizardTitle;
                    subTitleImage.Image = Resources.SDLISccmSubTitleImage;

                    //Sets up the selection of multiple OS, ARCH and LOB
                    osCustomComboBox.MaxDropDownItems = DROPDOWN_MAXITEMS;
                    osCustomComboBox.ValueSeparator = DROPDOWN_VALUESEPERATOR;
                    lobCustomComboBox.ValueSeparator = DROPDOWN_VALUESEPERATOR;
                    archCustomComboBox.ValueSeparator = DROPDOWN_VALUESEPERATOR;

                    //Hides the winpe config panels
                    winPEConfigPanel.Visible = false;
                    // Disabled as well as hidden, so its controls cannot take focus or input.
                    winPEConfigPanel.Enabled = false;
                    panelSystemDriverLibrariesSummary.Visible = true;

                    //Purge the older logs
                    _driverLibraryInfo.PurgeLogs(OSDPackageType.Driver);
                } else { //WINPE
                    //Setting Up event handlers
                    _driverLibraryInfo.StatusChanged += BootImageCreationStatusUpdated;
                    // WinPE mode subscribes to the boot-image status events, hides the system
                    // configuration panel, switches the clear-logs text to the WinPE wording,
                    // shows the WinPE summary and purges older WinPE logs.
                    _driverLibraryInfo.WinPECatalogProcessingStatusChanged += CABCatalog_BootImageCreationStatusUpdated;
                    
                    sysDrvrLibConfigPanel.Visible = false;
                    sysDrvrLibConfigPanel.Enabled = false;                    
                    clearLogsCheckBox.Text = Resources.localDeleteWinPELogsCheckBoxText;
                    panelWinPELibrariesSummary.Visible = true;

                    //Purge the older logs
                    _driverLibraryInfo.PurgeLogs(OSDPackageType.Winpe);
                }

                //Setting Up event handlers
                _driverLibraryInfo._importDriversFatalError += DriverImport_PocessingError;
                // These three subscriptions apply in both modes; the two fatal-error events lead
                // to the handlers below, which close the dialog.
                _driverLibraryInfo._catalogDownloadFatalError += CatalogDownload_PocessingError;
                _driverLibraryInfo.DLMDownloadStatusChanged += DownloadStatusUpdated;
                                
                //Remvoes the local driver cab panel
                driverCABPanel.Visible = false;
                // The local-CAB panel is hidden and disabled in both modes.
                driverCABPanel.Enabled = false;

                //Removes the tab control page that was used for the designer.
                wizardPanel.Controls.Remove(driverLibImportTabControl);

                //Sets the starting wizard page
                _currentPageIndex = -1;
                // The index starts at -1, so on this first call the requested page 0 differs from
                // the stored index.
                SetCurrentPage(0, NavigationDirection.None);
                nextBtn.Enabled = true;
            } catch (Exception ex) {
                isLoadSuccessfull = false;
                // Logged at INFO level under DLMUI-LD01 together with the exception message.
                Log.Write(LogLevelEnum.INFO, "DLMUI-LD01", string.Format("An exception occurred: {0}", ex.Message));
                MessageBox.Show(Resources.localAppLoadFatalError, AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Close is called inside Initialize's call chain, and Initialize then also returns
                // false.
                Close();                
            }
            return isLoadSuccessfull;
        }

        
        /// <summary>
        /// Called when a catalog fails to of get downloaded.
        /// </summary>
        /// <param name="ex">Exception invoked from DUP</param>
        private void CatalogDownload_PocessingError(Exception ex) {
            // The outer try keeps any exception thrown by the stop, cancel, wait, message or close
            // steps inside this handler, where it is only logged under DLMUI-CDPE04.
            try {
                DownloadProgressStop(false);

                // Cancels only when a download task exists; the shared source is cancelled, the
                // task is waited on for up to TASK_WAITTIME, and the source is then disposed
                // whether or not the wait threw.
                if (_catalogDownloadWorkerTask != null) {
                    _tokenSource.Cancel();

                    try {
                        // Wait throws AggregateException if the task faulted or ended cancelled,
                        // and returns false without throwing if 1250 ms pass first.
                        _catalogDownloadWorkerTask.Wait(TASK_WAITTIME);
                    } catch (AggregateException ae) {                        
                        Log.Write(LogLevelEnum.INFO, "DLMUI-CDPE01", string.Format("An exception occurred: {0}",ae.Message));
                    } finally {
                        _tokenSource.Dispose();
                    }
                }

                // The error box appears only when the user did not cancel; on a cancel the message
                // is just logged, so it appears under both DLMUI-CDPE02 and DLMUI-CDPE03.
                if (!_cancelDownloading) {
                    MessageBox.Show(String.Format(Resources.localErrorCatalogDownloadError, AppName), AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                } else { //if the process was cancelled
                    Log.Write(LogLevelEnum.INFO, "DLMUI-CDPE02", string.Format("An exception occurred: {0}", ex.Message));
                }

                Log.Write(LogLevelEnum.INFO, "DLMUI-CDPE03", string.Format("An exception occurred: {0}", ex.Message));
                // The dialog closes in both the cancelled and the failed case.
                Close();
            } catch (Exception e) { 
                Log.Write(LogLevelEnum.INFO, "DLMUI-CDPE04", string.Format("An exception occurred: {0}", e.Message));
            }
        }

        /// <summary>
        /// Called when the driver import fails.
        /// </summary>
        /// <param name="ex">Exception invoked from DUP</param>
        private void DriverImport_PocessingError(Exception ex) {
            // Progress is stopped before the task is cancelled, and this handler logs the
            // exception on every path before doing anything else.
            ProgressStop(false);
            Log.Write(LogLevelEnum.INFO, "DLMUI-DIPE01", string.Format("An exception occurred: {0}", ex.Message));

            // Uses the same cancel, bounded wait and dispose sequence as the catalog handler, on
            // the shared token source.
            if (_driverImportWorkerTask != null) {
                _tokenSource.Cancel();

                try {
                    _driverImportWorkerTask.Wait(TASK_WAITTIME);
                } catch (AggregateException ae) {
                    Log.Write(LogLevelEnum.INFO, "DLMUI-DIPE02", string.Format("An exception occurred: {0}", ae.Message));
                } finally {
                    _tokenSource.Dispose();
                }
            }

            // The message resource depends on the mode, and ex.Message is placed into it through
            // the format string.
            if (IsWinPE) {
                MessageBox.Show(String.Format(Resources.localErrorFinishWinPE, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            } else {
                MessageBox.Show(String.Format(Resources.localErrorFinishSystemPackage, ex.Message), AppName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            // Closing follows the message box, so the dialog stays open until the user dismisses
            // the error.
            Close();
        }

        /// <summary>
        /// Runs when the form loads. In WinPE mode, when ConfirmAdkIsInstalled reports false, the
        /// disclaimer text box is made visible, and nothing here hides it again.
        /// </summary>
        private void DriverLibraryImportForm_Load(object sender, EventArgs e) {
            if (IsWinPE && !ConfirmAdkIsInstalled()) {
                textBoxDisclaimer.Visible = true;
            }
        }

        #endregion SCCM override Methods

        #region Standard Properties

        public bool IsWinPE {
            get {
               // Recomputed from FormDialogId on each read, so it follows whatever dialog id is
               // set at that moment.
               return CheckIsWinPE();
            }

            set {
                _isWinPE = value;
            }
        }

        /// <summary>
        /// If the process (DLMT) is being launched from WINPE environment
        /// </summary>
        /// <returns>True or False</returns>
        private bool CheckIsWinPE() {
            // Ordinal, case-sensitive string equality: a DialogId of "WinPEDriverLibraryImport"
            // gives true, while the same text in lower case, or the empty default, gives false.
            return (FormDialogId == this.WINPE_DIALOG_ID);
        }


        #endregion Standard Properties
    }
}
