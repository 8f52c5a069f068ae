namespace Torritix.CommandIntegrationSuite.DriverLibraryImport
{
    using System.Windows.Forms;

    public partial class DriverLibraryImportForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle17 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle21 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle22 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle23 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle25 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle26 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle27 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle28 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle29 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle30 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle31 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle32 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle33 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle34 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle35 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle36 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle37 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle38 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle39 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle40 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle41 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DriverLibraryImportForm));
            TreeNode treeNode1 = new TreeNode("Select Library Source");
            TreeNode treeNode2 = new TreeNode("Select Driver Libraries");
            TreeNode treeNode3 = new TreeNode("Select Options");
            TreeNode treeNode4 = new TreeNode("Summary");
            TreeNode treeNode5 = new TreeNode("Progress");
            mainTableLayoutPanel = new TableLayoutPanel();
            HeadertableLayoutPanel = new TableLayoutPanel();
            horizontalSeperatorLbl = new Label();
            footerPanel = new Panel();
            nextBtn = new Button();
            previousBtn = new Button();
            closeBtn = new Button();
            importBtn = new Button();
            wizardPanel = new Panel();
            driverLibImportTabControl = new TabControl();
            selectSourceTabPage = new TabPage();
            panel1 = new Panel();
            textBoxDisclaimer = new TextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            mainTabPanel = new Panel();
            driverLibSourcetableLayoutPanel = new TableLayoutPanel();
            selectSourceLbl = new Label();
            sourceSelectionPanel = new Panel();
            panelProxySettings = new Panel();
            tableLayoutPanelProxyOptions = new TableLayoutPanel();
            panelProxyInfo = new Panel();
            tableLayoutPanelProxyInfo = new TableLayoutPanel();
            panelServerInfo = new Panel();
            tableLayoutPanelServerInfo = new TableLayoutPanel();
            txtBoxProxyServer = new TextBox();
            textBoxProxyPort = new TextBox();
            checkBoxProxyAuth = new CheckBox();
            lblProxyServer = new Label();
            lblProxyPort = new Label();
            panelProxyCredentials = new Panel();
            tableLayoutPanelProxyCredentials = new TableLayoutPanel();
            txtBoxUsername = new TextBox();
            lblUsername = new Label();
            txtBoxPassword = new TextBox();
            lblPassword = new Label();
            checkBoxShowPswd = new CheckBox();
            labelProxyWarning = new Label();
            panelProxyOptions = new Panel();
            radioButtonCustomProxy = new RadioButton();
            radioButtonDefaultProxy = new RadioButton();
            driverCabRadioBtn = new RadioButton();
            cabCatalogRadioBtn = new RadioButton();
            driverCABPanel = new Panel();
            selectSourceWarningLbl = new Label();
            localCabselectTableLayoutPanel = new TableLayoutPanel();
            driverLibWarningLbl = new Label();
            driverLibPathTxtBox = new TextBox();
            driverLibBrowseBtn = new Button();
            filterTabPage = new TabPage();
            SystemCatalogFilterPagePanel = new Panel();
            filterTableLayoutPanel = new TableLayoutPanel();
            SystemFilterPanel = new Panel();
            SysFilterTableLayoutPanel = new TableLayoutPanel();
            filterReleaseDateLabel = new Label();
            filterArchLabel = new Label();
            filterOsLabel = new Label();
            lobCustomComboBox = new UICommon.CustomControls.CheckedDropdownControl();
            osCustomComboBox = new UICommon.CustomControls.CheckedDropdownControl();
            archCustomComboBox = new UICommon.CustomControls.CheckedDropdownControl();
            filterLobLabel = new Label();
            releaseDateRangePanel = new Panel();
            rangeLabel = new Label();
            releaseStartDateTimePicker = new DateTimePicker();
            releaseEndDateTimePicker = new DateTimePicker();
            sysFilterWarningLbl = new Label();
            filterButton = new Button();
            SystemFilterDataGridView = new DataGridView();
            CABSelection = new DataGridViewCheckBoxColumn();
            OS = new DataGridViewTextBoxColumn();
            Architecture = new DataGridViewTextBoxColumn();
            LOB = new DataGridViewTextBoxColumn();
            Model = new DataGridViewTextBoxColumn();
            ReleaseDate = new DataGridViewTextBoxColumn();
            CABFileName = new DataGridViewTextBoxColumn();
            Version = new DataGridViewTextBoxColumn();
            Size = new DataGridViewTextBoxColumn();
            ReleaseID = new DataGridViewTextBoxColumn();
            SizeNotFormatted = new DataGridViewTextBoxColumn();
            SystemFilterSelectionWarningLbl = new TextBox();
            DownloadPanel = new Panel();
            DownloadTableLayoutPanel = new TableLayoutPanel();
            downloadStatusTextBox = new TextBox();
            downloadWarningTextBox = new TextBox();
            downloadProgressBar = new ProgressBar();
            SystemLibrariesPanel = new Panel();
            systemLibrariesTableLayoutPanel = new TableLayoutPanel();
            systemLibrariesDataGridView = new DataGridView();
            LibCABSelection = new DataGridViewCheckBoxColumn();
            LibOS = new DataGridViewTextBoxColumn();
            LibArch = new DataGridViewTextBoxColumn();
            LibModel = new DataGridViewTextBoxColumn();
            LibReleaseDate = new DataGridViewTextBoxColumn();
            LibVersion = new DataGridViewTextBoxColumn();
            LibReleaseID = new DataGridViewTextBoxColumn();
            sysLibSelectionWarningTextBox = new TextBox();
            WinPeFilterPagePanel = new Panel();
            WinpeFiltertableLayoutPanel = new TableLayoutPanel();
            WinpeDataGridView = new DataGridView();
            WinPE_CABSelection = new DataGridViewCheckBoxColumn();
            WinPE_OS = new DataGridViewTextBoxColumn();
            WinPE_Architecture = new DataGridViewTextBoxColumn();
            WinPE_PEVersion = new DataGridViewTextBoxColumn();
            WinPE_ReleaseDate = new DataGridViewTextBoxColumn();
            WinPE_Version = new DataGridViewTextBoxColumn();
            WinPE_ReleaseID = new DataGridViewTextBoxColumn();
            WinPEFilterSelectionWarningLbl = new TextBox();
            configurationTabPage = new TabPage();
            sysDrvrLibConfigPanel = new Panel();
            sysDvrLibSettingsTableLayoutPnl = new TableLayoutPanel();
            sysDvrLibDistPtsCheckedListBox = new CheckedListBox();
            sysDvrLibDistPtsLbl = new Label();
            sysDvrLibDistPtsWarningLbl = new Label();
            sysDvrLibDestPathLbl = new Label();
            sysDvrLibDestPathTxtBx = new TextBox();
            sysDvrLibDestPathBrowseBtn = new Button();
            sysDvrLibDestPathWarningLbl = new Label();
            sysDvrLibRestoreDefaultPathLinkLbl = new LinkLabel();
            winPEConfigPanel = new Panel();
            winPESettingsTableLayoutPnl = new TableLayoutPanel();
            winPEDestPathWarningLbl = new Label();
            winPEToolsWarningLbl = new Label();
            browseWinPEZipBtn = new Button();
            winPEZiptoolLbl = new Label();
            winPEDestPathTxtBx = new TextBox();
            winPEDestPathBrowseBtn = new Button();
            winPEDestPathLbl = new Label();
            winPEDistPtsWarningLbl = new Label();
            bootImagesLbl = new Label();
            checkedListBoxBootImage = new CheckedListBox();
            winPEDistPtsLbl = new Label();
            bootImagesWarningLbl = new Label();
            winPEDistPtsCheckedListBox = new CheckedListBox();
            winPEtoolsZipTextBox = new TextBox();
            winPERestoreDefaultPathLinkLbl = new LinkLabel();
            summaryTabPage = new TabPage();
            panelSystemDriverLibrariesSummary = new Panel();
            tableLayoutPanelSysLibrariesSummary = new TableLayoutPanel();
            labelSysSummary = new Label();
            labelSysLibInfo = new Label();
            tableLayoutPanelSysConfig = new TableLayoutPanel();
            labelSysDistPts = new Label();
            labelDestPath = new Label();
            labelDestPathValue = new Label();
            listBoxSysDistPts = new ListBox();
            panelSysLibrariesInfoSummary = new Panel();
            selectedCabsSummaryDataGridView = new DataGridView();
            SummaryOS = new DataGridViewTextBoxColumn();
            SummaryArch = new DataGridViewTextBoxColumn();
            SummaryLOB = new DataGridViewTextBoxColumn();
            SummaryModel = new DataGridViewTextBoxColumn();
            SummaryReleaseDate = new DataGridViewTextBoxColumn();
            SummaryCABFileName = new DataGridViewTextBoxColumn();
            SummaryVersion = new DataGridViewTextBoxColumn();
            SummarySize = new DataGridViewTextBoxColumn();
            SummaryReleaseID = new DataGridViewTextBoxColumn();
            selectedPackSummaryDataGridView = new DataGridView();
            Lib_SummaryOS = new DataGridViewTextBoxColumn();
            Lib_SummaryArch = new DataGridViewTextBoxColumn();
            Lib_SummaryModel = new DataGridViewTextBoxColumn();
            Lib_SummaryVersion = new DataGridViewTextBoxColumn();
            Lib_SummaryReleaseDate = new DataGridViewTextBoxColumn();
            Lib_SummaryReleaseID = new DataGridViewTextBoxColumn();
            panelWinPELibrariesSummary = new Panel();
            summaryTableLayoutPanel = new TableLayoutPanel();
            summaryTitleLbl = new Label();
            DriverLibrariesLbl = new Label();
            summaryOptionsInfoTablelayout = new TableLayoutPanel();
            summaryDistPtsLbl = new Label();
            destPathLbl = new Label();
            bootImgsLbl = new Label();
            winPEToolsPathLbl = new Label();
            destPathValueLbl = new Label();
            winPEToolsPathValueLbl = new Label();
            distPtsListBox = new ListBox();
            bootImgsListBox = new ListBox();
            panelWinPELibrariesInfo = new Panel();
            winPESelectedCABDataGridView = new DataGridView();
            Winpe_SummaryOS = new DataGridViewTextBoxColumn();
            Winpe_SummaryArch = new DataGridViewTextBoxColumn();
            Winpe_SummaryPEVersion = new DataGridViewTextBoxColumn();
            Winpe_SummaryVersion = new DataGridViewTextBoxColumn();
            Winpe_SummaryReleaseDate = new DataGridViewTextBoxColumn();
            Winpe_SummaryReleaseID = new DataGridViewTextBoxColumn();
            statusTabPage = new TabPage();
            tableLayoutStatusPanel = new TableLayoutPanel();
            acctivityPanel = new Panel();
            clearLogsCheckBox = new CheckBox();
            processDetailsLbl = new Label();
            processDetailsDataGridView = new DataGridView();
            TimeStamp = new DataGridViewTextBoxColumn();
            Message = new DataGridViewTextBoxColumn();
            cabImportProgressBar = new ProgressBar();
            statusInfoLbl = new TextBox();
            windowTitlePanel = new Panel();
            subTitleLbl = new Label();
            subTitleImage = new PictureBox();
            sideNavigationTreeView = new TreeView();
            verticalSeperatorLbl = new Label();
            tableLayoutPanel4 = new TableLayoutPanel();
            downloadStatuTextBoxR = new TextBox();
            textBox1 = new TextBox();
            progressBar1 = new ProgressBar();
            textBox2 = new TextBox();
            tableLayoutPanel5 = new TableLayoutPanel();
            textBox9 = new TextBox();
            dataGridView1 = new DataGridView();
            panel2 = new Panel();
            mainTableLayoutPanel.SuspendLayout();
            HeadertableLayoutPanel.SuspendLayout();
            footerPanel.SuspendLayout();
            wizardPanel.SuspendLayout();
            driverLibImportTabControl.SuspendLayout();
            selectSourceTabPage.SuspendLayout();
            panel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            mainTabPanel.SuspendLayout();
            driverLibSourcetableLayoutPanel.SuspendLayout();
            sourceSelectionPanel.SuspendLayout();
            panelProxySettings.SuspendLayout();
            tableLayoutPanelProxyOptions.SuspendLayout();
            panelProxyInfo.SuspendLayout();
            tableLayoutPanelProxyInfo.SuspendLayout();
            panelServerInfo.SuspendLayout();
            tableLayoutPanelServerInfo.SuspendLayout();
            panelProxyCredentials.SuspendLayout();
            tableLayoutPanelProxyCredentials.SuspendLayout();
            panelProxyOptions.SuspendLayout();
            driverCABPanel.SuspendLayout();
            localCabselectTableLayoutPanel.SuspendLayout();
            filterTabPage.SuspendLayout();
            SystemCatalogFilterPagePanel.SuspendLayout();
            filterTableLayoutPanel.SuspendLayout();
            SystemFilterPanel.SuspendLayout();
            SysFilterTableLayoutPanel.SuspendLayout();
            releaseDateRangePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)SystemFilterDataGridView).BeginInit();
            DownloadPanel.SuspendLayout();
            DownloadTableLayoutPanel.SuspendLayout();
            SystemLibrariesPanel.SuspendLayout();
            systemLibrariesTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)systemLibrariesDataGridView).BeginInit();
            WinPeFilterPagePanel.SuspendLayout();
            WinpeFiltertableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)WinpeDataGridView).BeginInit();
            configurationTabPage.SuspendLayout();
            sysDrvrLibConfigPanel.SuspendLayout();
            sysDvrLibSettingsTableLayoutPnl.SuspendLayout();
            winPEConfigPanel.SuspendLayout();
            winPESettingsTableLayoutPnl.SuspendLayout();
            summaryTabPage.SuspendLayout();
            panelSystemDriverLibrariesSummary.SuspendLayout();
            tableLayoutPanelSysLibrariesSummary.SuspendLayout();
            tableLayoutPanelSysConfig.SuspendLayout();
            panelSysLibrariesInfoSummary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)selectedCabsSummaryDataGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)selectedPackSummaryDataGridView).BeginInit();
            panelWinPELibrariesSummary.SuspendLayout();
            summaryTableLayoutPanel.SuspendLayout();
            summaryOptionsInfoTablelayout.SuspendLayout();
            panelWinPELibrariesInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)winPESelectedCABDataGridView).BeginInit();
            statusTabPage.SuspendLayout();
            tableLayoutStatusPanel.SuspendLayout();
            acctivityPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)processDetailsDataGridView).BeginInit();
            windowTitlePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)subTitleImage).BeginInit();
            tableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            mainTableLayoutPanel.ColumnCount = 3;
            mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17.75312F));
            mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 4F));
            mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 82.24688F));
            mainTableLayoutPanel.Controls.Add(HeadertableLayoutPanel, 2, 1);
            mainTableLayoutPanel.Controls.Add(windowTitlePanel, 0, 0);
            mainTableLayoutPanel.Controls.Add(sideNavigationTreeView, 0, 1);
            mainTableLayoutPanel.Controls.Add(verticalSeperatorLbl, 1, 1);
            mainTableLayoutPanel.Dock = DockStyle.Fill;
            mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            mainTableLayoutPanel.RowCount = 2;
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 13.1579F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 86.8421F));
            mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            mainTableLayoutPanel.Size = new System.Drawing.Size(749, 530);
            mainTableLayoutPanel.TabIndex = 0;
            // 
            // HeadertableLayoutPanel
            // 
            HeadertableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            HeadertableLayoutPanel.ColumnCount = 1;
            HeadertableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            HeadertableLayoutPanel.Controls.Add(horizontalSeperatorLbl, 0, 1);
            HeadertableLayoutPanel.Controls.Add(footerPanel, 0, 2);
            HeadertableLayoutPanel.Controls.Add(wizardPanel, 0, 0);
            HeadertableLayoutPanel.Dock = DockStyle.Fill;
            HeadertableLayoutPanel.Location = new System.Drawing.Point(136, 69);
            HeadertableLayoutPanel.Margin = new Padding(0);
            HeadertableLayoutPanel.Name = "HeadertableLayoutPanel";
            HeadertableLayoutPanel.RowCount = 3;
            HeadertableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            HeadertableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 3F));
            HeadertableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            HeadertableLayoutPanel.Size = new System.Drawing.Size(613, 461);
            HeadertableLayoutPanel.TabIndex = 3;
            // 
            // horizontalSeperatorLbl
            // 
            horizontalSeperatorLbl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            horizontalSeperatorLbl.BackColor = System.Drawing.SystemColors.Window;
            horizontalSeperatorLbl.ForeColor = System.Drawing.SystemColors.Window;
            horizontalSeperatorLbl.Location = new System.Drawing.Point(3, 408);
            horizontalSeperatorLbl.Name = "horizontalSeperatorLbl";
            horizontalSeperatorLbl.Size = new System.Drawing.Size(607, 2);
            horizontalSeperatorLbl.TabIndex = 19;
            // 
            // footerPanel
            // 
            footerPanel.BackColor = System.Drawing.SystemColors.Control;
            footerPanel.Controls.Add(nextBtn);
            footerPanel.Controls.Add(previousBtn);
            footerPanel.Controls.Add(closeBtn);
            footerPanel.Controls.Add(importBtn);
            footerPanel.Location = new System.Drawing.Point(0, 411);
            footerPanel.Margin = new Padding(0);
            footerPanel.Name = "footerPanel";
            footerPanel.Size = new System.Drawing.Size(613, 50);
            footerPanel.TabIndex = 14;
            // 
            // nextBtn
            // 
            nextBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            nextBtn.BackColor = System.Drawing.SystemColors.Control;
            nextBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            nextBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            nextBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            nextBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            nextBtn.ForeColor = System.Drawing.Color.Black;
            nextBtn.Location = new System.Drawing.Point(513, 8);
            nextBtn.Name = "nextBtn";
            nextBtn.Size = new System.Drawing.Size(75, 25);
            nextBtn.TabIndex = 15;
            nextBtn.Text = "Next >";
            nextBtn.UseVisualStyleBackColor = true;
            nextBtn.Click += nextBtn_Click;
            // 
            // previousBtn
            // 
            previousBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            previousBtn.BackColor = System.Drawing.SystemColors.Control;
            previousBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            previousBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            previousBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            previousBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            previousBtn.ForeColor = System.Drawing.Color.Black;
            previousBtn.Location = new System.Drawing.Point(423, 8);
            previousBtn.Name = "previousBtn";
            previousBtn.Size = new System.Drawing.Size(75, 25);
            previousBtn.TabIndex = 14;
            previousBtn.Text = "< Previous";
            previousBtn.UseVisualStyleBackColor = true;
            previousBtn.Visible = false;
            previousBtn.Click += previousBtn_Click;
            // 
            // closeBtn
            // 
            closeBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            closeBtn.BackColor = System.Drawing.SystemColors.Control;
            closeBtn.DialogResult = DialogResult.Cancel;
            closeBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            closeBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            closeBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            closeBtn.Font = new System.Drawing.Font("Tahoma", 9F);
            closeBtn.ForeColor = System.Drawing.Color.Black;
            closeBtn.Location = new System.Drawing.Point(513, 8);
            closeBtn.Name = "closeBtn";
            closeBtn.Size = new System.Drawing.Size(75, 25);
            closeBtn.TabIndex = 18;
            closeBtn.Text = "Close";
            closeBtn.UseVisualStyleBackColor = true;
            closeBtn.Visible = false;
            closeBtn.Click += closeBtn_Click;
            // 
            // importBtn
            // 
            importBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            importBtn.BackColor = System.Drawing.SystemColors.Control;
            importBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            importBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            importBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            importBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            importBtn.ForeColor = System.Drawing.Color.Black;
            importBtn.Location = new System.Drawing.Point(513, 8);
            importBtn.Name = "importBtn";
            importBtn.Size = new System.Drawing.Size(75, 25);
            importBtn.TabIndex = 17;
            importBtn.Text = "Finish";
            importBtn.UseVisualStyleBackColor = true;
            importBtn.Visible = false;
            importBtn.Click += importBtn_Click;
            // 
            // wizardPanel
            // 
            wizardPanel.Controls.Add(driverLibImportTabControl);
            wizardPanel.Dock = DockStyle.Fill;
            wizardPanel.Location = new System.Drawing.Point(0, 0);
            wizardPanel.Margin = new Padding(0);
            wizardPanel.Name = "wizardPanel";
            wizardPanel.Size = new System.Drawing.Size(613, 408);
            wizardPanel.TabIndex = 1;
            // 
            // driverLibImportTabControl
            // 
            driverLibImportTabControl.Controls.Add(selectSourceTabPage);
            driverLibImportTabControl.Controls.Add(filterTabPage);
            driverLibImportTabControl.Controls.Add(configurationTabPage);
            driverLibImportTabControl.Controls.Add(summaryTabPage);
            driverLibImportTabControl.Controls.Add(statusTabPage);
            driverLibImportTabControl.Dock = DockStyle.Fill;
            driverLibImportTabControl.HotTrack = true;
            driverLibImportTabControl.Location = new System.Drawing.Point(0, 0);
            driverLibImportTabControl.Margin = new Padding(30, 30, 10, 10);
            driverLibImportTabControl.Name = "driverLibImportTabControl";
            driverLibImportTabControl.SelectedIndex = 0;
            driverLibImportTabControl.Size = new System.Drawing.Size(613, 408);
            driverLibImportTabControl.TabIndex = 3;
            // 
            // selectSourceTabPage
            // 
            selectSourceTabPage.BackColor = System.Drawing.SystemColors.Control;
            selectSourceTabPage.Controls.Add(panel1);
            selectSourceTabPage.Location = new System.Drawing.Point(4, 24);
            selectSourceTabPage.Margin = new Padding(3, 10, 3, 3);
            selectSourceTabPage.Name = "selectSourceTabPage";
            selectSourceTabPage.Size = new System.Drawing.Size(605, 380);
            selectSourceTabPage.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Controls.Add(textBoxDisclaimer);
            panel1.Controls.Add(tableLayoutPanel1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(605, 380);
            panel1.TabIndex = 1;
            // 
            // textBoxDisclaimer
            // 
            textBoxDisclaimer.BackColor = System.Drawing.SystemColors.Control;
            textBoxDisclaimer.BorderStyle = BorderStyle.None;
            textBoxDisclaimer.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            textBoxDisclaimer.ForeColor = System.Drawing.SystemColors.WindowText;
            textBoxDisclaimer.Location = new System.Drawing.Point(31, 5);
            textBoxDisclaimer.Name = "textBoxDisclaimer";
            textBoxDisclaimer.Size = new System.Drawing.Size(525, 15);
            textBoxDisclaimer.TabIndex = 13;
            textBoxDisclaimer.Text = "A Microsoft Windows Deployment Kit must be installed, prior to proceeding with this feature";
            textBoxDisclaimer.Visible = false;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(mainTabPanel, 0, 0);
            tableLayoutPanel1.Location = new System.Drawing.Point(27, 25);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 431F));
            tableLayoutPanel1.Size = new System.Drawing.Size(557, 431);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // mainTabPanel
            // 
            mainTabPanel.Controls.Add(driverLibSourcetableLayoutPanel);
            mainTabPanel.Location = new System.Drawing.Point(0, 0);
            mainTabPanel.Margin = new Padding(0);
            mainTabPanel.Name = "mainTabPanel";
            mainTabPanel.Size = new System.Drawing.Size(532, 428);
            mainTabPanel.TabIndex = 0;
            // 
            // driverLibSourcetableLayoutPanel
            // 
            driverLibSourcetableLayoutPanel.ColumnCount = 1;
            driverLibSourcetableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            driverLibSourcetableLayoutPanel.Controls.Add(selectSourceLbl, 0, 0);
            driverLibSourcetableLayoutPanel.Controls.Add(sourceSelectionPanel, 0, 1);
            driverLibSourcetableLayoutPanel.Controls.Add(driverCABPanel, 0, 2);
            driverLibSourcetableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            driverLibSourcetableLayoutPanel.Margin = new Padding(0);
            driverLibSourcetableLayoutPanel.Name = "driverLibSourcetableLayoutPanel";
            driverLibSourcetableLayoutPanel.RowCount = 3;
            driverLibSourcetableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            driverLibSourcetableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 75F));
            driverLibSourcetableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            driverLibSourcetableLayoutPanel.Size = new System.Drawing.Size(557, 456);
            driverLibSourcetableLayoutPanel.TabIndex = 10;
            // 
            // selectSourceLbl
            // 
            selectSourceLbl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            selectSourceLbl.AutoSize = true;
            selectSourceLbl.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            selectSourceLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            selectSourceLbl.Location = new System.Drawing.Point(0, 4);
            selectSourceLbl.Margin = new Padding(0);
            selectSourceLbl.Name = "selectSourceLbl";
            selectSourceLbl.Size = new System.Drawing.Size(557, 17);
            selectSourceLbl.TabIndex = 5;
            selectSourceLbl.Text = "Select Library Source";
            // 
            // sourceSelectionPanel
            // 
            sourceSelectionPanel.Controls.Add(panelProxySettings);
            sourceSelectionPanel.Controls.Add(driverCabRadioBtn);
            sourceSelectionPanel.Controls.Add(cabCatalogRadioBtn);
            sourceSelectionPanel.Dock = DockStyle.Fill;
            sourceSelectionPanel.Location = new System.Drawing.Point(3, 28);
            sourceSelectionPanel.Name = "sourceSelectionPanel";
            sourceSelectionPanel.Size = new System.Drawing.Size(551, 317);
            sourceSelectionPanel.TabIndex = 9;
            // 
            // panelProxySettings
            // 
            panelProxySettings.BorderStyle = BorderStyle.FixedSingle;
            panelProxySettings.Controls.Add(tableLayoutPanelProxyOptions);
            panelProxySettings.Location = new System.Drawing.Point(69, 43);
            panelProxySettings.Margin = new Padding(0);
            panelProxySettings.Name = "panelProxySettings";
            panelProxySettings.Size = new System.Drawing.Size(457, 243);
            panelProxySettings.TabIndex = 3;
            // 
            // tableLayoutPanelProxyOptions
            // 
            tableLayoutPanelProxyOptions.ColumnCount = 1;
            tableLayoutPanelProxyOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanelProxyOptions.Controls.Add(panelProxyInfo, 0, 1);
            tableLayoutPanelProxyOptions.Controls.Add(panelProxyOptions, 0, 0);
            tableLayoutPanelProxyOptions.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanelProxyOptions.Margin = new Padding(0);
            tableLayoutPanelProxyOptions.Name = "tableLayoutPanelProxyOptions";
            tableLayoutPanelProxyOptions.RowCount = 2;
            tableLayoutPanelProxyOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 21.83406F));
            tableLayoutPanelProxyOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 78.16594F));
            tableLayoutPanelProxyOptions.Size = new System.Drawing.Size(451, 238);
            tableLayoutPanelProxyOptions.TabIndex = 0;
            // 
            // panelProxyInfo
            // 
            panelProxyInfo.BackColor = System.Drawing.SystemColors.Control;
            panelProxyInfo.Controls.Add(tableLayoutPanelProxyInfo);
            panelProxyInfo.Enabled = false;
            panelProxyInfo.Location = new System.Drawing.Point(0, 51);
            panelProxyInfo.Margin = new Padding(0);
            panelProxyInfo.Name = "panelProxyInfo";
            panelProxyInfo.Size = new System.Drawing.Size(451, 186);
            panelProxyInfo.TabIndex = 2;
            // 
            // tableLayoutPanelProxyInfo
            // 
            tableLayoutPanelProxyInfo.Anchor = AnchorStyles.None;
            tableLayoutPanelProxyInfo.ColumnCount = 1;
            tableLayoutPanelProxyInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelProxyInfo.Controls.Add(panelServerInfo, 0, 0);
            tableLayoutPanelProxyInfo.Controls.Add(panelProxyCredentials, 0, 1);
            tableLayoutPanelProxyInfo.Controls.Add(labelProxyWarning, 0, 2);
            tableLayoutPanelProxyInfo.Location = new System.Drawing.Point(31, 0);
            tableLayoutPanelProxyInfo.Margin = new Padding(0);
            tableLayoutPanelProxyInfo.Name = "tableLayoutPanelProxyInfo";
            tableLayoutPanelProxyInfo.RowCount = 3;
            tableLayoutPanelProxyInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanelProxyInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanelProxyInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanelProxyInfo.Size = new System.Drawing.Size(417, 187);
            tableLayoutPanelProxyInfo.TabIndex = 3;
            // 
            // panelServerInfo
            // 
            panelServerInfo.Controls.Add(tableLayoutPanelServerInfo);
            panelServerInfo.Enabled = false;
            panelServerInfo.Location = new System.Drawing.Point(0, 0);
            panelServerInfo.Margin = new Padding(0);
            panelServerInfo.Name = "panelServerInfo";
            panelServerInfo.Size = new System.Drawing.Size(417, 78);
            panelServerInfo.TabIndex = 4;
            // 
            // tableLayoutPanelServerInfo
            // 
            tableLayoutPanelServerInfo.BackColor = System.Drawing.SystemColors.Control;
            tableLayoutPanelServerInfo.ColumnCount = 2;
            tableLayoutPanelServerInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanelServerInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanelServerInfo.Controls.Add(txtBoxProxyServer, 0, 1);
            tableLayoutPanelServerInfo.Controls.Add(textBoxProxyPort, 1, 1);
            tableLayoutPanelServerInfo.Controls.Add(checkBoxProxyAuth, 0, 2);
            tableLayoutPanelServerInfo.Controls.Add(lblProxyServer, 0, 0);
            tableLayoutPanelServerInfo.Controls.Add(lblProxyPort, 1, 0);
            tableLayoutPanelServerInfo.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelServerInfo.Margin = new Padding(0);
            tableLayoutPanelServerInfo.Name = "tableLayoutPanelServerInfo";
            tableLayoutPanelServerInfo.RowCount = 3;
            tableLayoutPanelServerInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 33.75F));
            tableLayoutPanelServerInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 66.25F));
            tableLayoutPanelServerInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tableLayoutPanelServerInfo.Size = new System.Drawing.Size(419, 80);
            tableLayoutPanelServerInfo.TabIndex = 0;
            // 
            // txtBoxProxyServer
            // 
            txtBoxProxyServer.Anchor = AnchorStyles.Left;
            txtBoxProxyServer.BackColor = System.Drawing.SystemColors.Window;
            txtBoxProxyServer.Location = new System.Drawing.Point(3, 24);
            txtBoxProxyServer.Name = "txtBoxProxyServer";
            txtBoxProxyServer.Size = new System.Drawing.Size(198, 23);
            txtBoxProxyServer.TabIndex = 5;
            txtBoxProxyServer.TextChanged += txtBoxProxyServer_TextChanged;
            // 
            // textBoxProxyPort
            // 
            textBoxProxyPort.Anchor = AnchorStyles.Left;
            textBoxProxyPort.BackColor = System.Drawing.SystemColors.Window;
            textBoxProxyPort.Location = new System.Drawing.Point(212, 24);
            textBoxProxyPort.Name = "textBoxProxyPort";
            textBoxProxyPort.Size = new System.Drawing.Size(198, 23);
            textBoxProxyPort.TabIndex = 8;
            textBoxProxyPort.Text = "80";
            textBoxProxyPort.TextChanged += textBoxProxyPort_TextChanged;
            textBoxProxyPort.KeyPress += textBoxProxyPort_KeyPress;
            // 
            // checkBoxProxyAuth
            // 
            checkBoxProxyAuth.Anchor = AnchorStyles.Left;
            checkBoxProxyAuth.AutoSize = true;
            checkBoxProxyAuth.Location = new System.Drawing.Point(3, 57);
            checkBoxProxyAuth.Name = "checkBoxProxyAuth";
            checkBoxProxyAuth.Size = new System.Drawing.Size(157, 19);
            checkBoxProxyAuth.TabIndex = 7;
            checkBoxProxyAuth.Text = "Use proxy authentication";
            checkBoxProxyAuth.UseVisualStyleBackColor = true;
            checkBoxProxyAuth.CheckedChanged += checkBoxProxyAuth_CheckedChanged;
            // 
            // lblProxyServer
            // 
            lblProxyServer.Anchor = AnchorStyles.Left;
            lblProxyServer.AutoSize = true;
            lblProxyServer.Location = new System.Drawing.Point(3, 1);
            lblProxyServer.Name = "lblProxyServer";
            lblProxyServer.Size = new System.Drawing.Size(71, 15);
            lblProxyServer.TabIndex = 2;
            lblProxyServer.Text = "Proxy Server";
            // 
            // lblProxyPort
            // 
            lblProxyPort.Anchor = AnchorStyles.Left;
            lblProxyPort.AutoSize = true;
            lblProxyPort.Location = new System.Drawing.Point(212, 1);
            lblProxyPort.Name = "lblProxyPort";
            lblProxyPort.Size = new System.Drawing.Size(61, 15);
            lblProxyPort.TabIndex = 3;
            lblProxyPort.Text = "Proxy Port";
            // 
            // panelProxyCredentials
            // 
            panelProxyCredentials.BackColor = System.Drawing.SystemColors.Control;
            panelProxyCredentials.Controls.Add(tableLayoutPanelProxyCredentials);
            panelProxyCredentials.Enabled = false;
            panelProxyCredentials.Location = new System.Drawing.Point(0, 78);
            panelProxyCredentials.Margin = new Padding(0);
            panelProxyCredentials.Name = "panelProxyCredentials";
            panelProxyCredentials.Size = new System.Drawing.Size(417, 78);
            panelProxyCredentials.TabIndex = 8;
            // 
            // tableLayoutPanelProxyCredentials
            // 
            tableLayoutPanelProxyCredentials.ColumnCount = 2;
            tableLayoutPanelProxyCredentials.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 49.76303F));
            tableLayoutPanelProxyCredentials.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.23697F));
            tableLayoutPanelProxyCredentials.Controls.Add(txtBoxUsername, 0, 1);
            tableLayoutPanelProxyCredentials.Controls.Add(lblUsername, 0, 0);
            tableLayoutPanelProxyCredentials.Controls.Add(txtBoxPassword, 1, 1);
            tableLayoutPanelProxyCredentials.Controls.Add(lblPassword, 1, 0);
            tableLayoutPanelProxyCredentials.Controls.Add(checkBoxShowPswd, 1, 2);
            tableLayoutPanelProxyCredentials.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelProxyCredentials.Margin = new Padding(0);
            tableLayoutPanelProxyCredentials.Name = "tableLayoutPanelProxyCredentials";
            tableLayoutPanelProxyCredentials.RowCount = 3;
            tableLayoutPanelProxyCredentials.RowStyles.Add(new RowStyle(SizeType.Percent, 32.89474F));
            tableLayoutPanelProxyCredentials.RowStyles.Add(new RowStyle(SizeType.Percent, 67.10526F));
            tableLayoutPanelProxyCredentials.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            tableLayoutPanelProxyCredentials.Size = new System.Drawing.Size(422, 78);
            tableLayoutPanelProxyCredentials.TabIndex = 0;
            // 
            // txtBoxUsername
            // 
            txtBoxUsername.Anchor = AnchorStyles.Left;
            txtBoxUsername.BackColor = System.Drawing.SystemColors.Window;
            txtBoxUsername.Location = new System.Drawing.Point(3, 24);
            txtBoxUsername.Name = "txtBoxUsername";
            txtBoxUsername.Size = new System.Drawing.Size(198, 23);
            txtBoxUsername.TabIndex = 3;
            txtBoxUsername.TextChanged += txtBoxUsername_TextChanged;
            // 
            // lblUsername
            // 
            lblUsername.Anchor = AnchorStyles.Left;
            lblUsername.AutoSize = true;
            lblUsername.Location = new System.Drawing.Point(3, 1);
            lblUsername.Name = "lblUsername";
            lblUsername.Size = new System.Drawing.Size(60, 15);
            lblUsername.TabIndex = 1;
            lblUsername.Text = "Username";
            // 
            // txtBoxPassword
            // 
            txtBoxPassword.Anchor = AnchorStyles.Left;
            txtBoxPassword.BackColor = System.Drawing.SystemColors.Window;
            txtBoxPassword.Location = new System.Drawing.Point(212, 24);
            txtBoxPassword.Name = "txtBoxPassword";
            txtBoxPassword.PasswordChar = '*';
            txtBoxPassword.Size = new System.Drawing.Size(198, 23);
            txtBoxPassword.TabIndex = 4;
            txtBoxPassword.TextChanged += txtBoxPassword_TextChanged;
            // 
            // lblPassword
            // 
            lblPassword.Anchor = AnchorStyles.Left;
            lblPassword.AutoSize = true;
            lblPassword.Location = new System.Drawing.Point(212, 1);
            lblPassword.Name = "lblPassword";
            lblPassword.Size = new System.Drawing.Size(57, 15);
            lblPassword.TabIndex = 2;
            lblPassword.Text = "Password";
            // 
            // checkBoxShowPswd
            // 
            checkBoxShowPswd.Anchor = AnchorStyles.Left;
            checkBoxShowPswd.AutoSize = true;
            checkBoxShowPswd.Location = new System.Drawing.Point(212, 57);
            checkBoxShowPswd.Name = "checkBoxShowPswd";
            checkBoxShowPswd.Size = new System.Drawing.Size(108, 18);
            checkBoxShowPswd.TabIndex = 5;
            checkBoxShowPswd.Text = "Show password";
            checkBoxShowPswd.UseVisualStyleBackColor = true;
            checkBoxShowPswd.CheckedChanged += checkBoxShowPswd_CheckedChanged;
            // 
            // labelProxyWarning
            // 
            labelProxyWarning.AutoSize = true;
            labelProxyWarning.ForeColor = System.Drawing.Color.Red;
            labelProxyWarning.Location = new System.Drawing.Point(3, 156);
            labelProxyWarning.Name = "labelProxyWarning";
            labelProxyWarning.Size = new System.Drawing.Size(0, 15);
            labelProxyWarning.TabIndex = 9;
            // 
            // panelProxyOptions
            // 
            panelProxyOptions.Controls.Add(radioButtonCustomProxy);
            panelProxyOptions.Controls.Add(radioButtonDefaultProxy);
            panelProxyOptions.Location = new System.Drawing.Point(0, 0);
            panelProxyOptions.Margin = new Padding(0);
            panelProxyOptions.Name = "panelProxyOptions";
            panelProxyOptions.Size = new System.Drawing.Size(451, 48);
            panelProxyOptions.TabIndex = 0;
            // 
            // radioButtonCustomProxy
            // 
            radioButtonCustomProxy.AutoSize = true;
            radioButtonCustomProxy.Location = new System.Drawing.Point(4, 26);
            radioButtonCustomProxy.Name = "radioButtonCustomProxy";
            radioButtonCustomProxy.Size = new System.Drawing.Size(143, 19);
            radioButtonCustomProxy.TabIndex = 1;
            radioButtonCustomProxy.Text = "Custom proxy settings";
            radioButtonCustomProxy.UseVisualStyleBackColor = true;
            radioButtonCustomProxy.CheckedChanged += radioButtonCustomProxy_CheckedChanged;
            // 
            // radioButtonDefaultProxy
            // 
            radioButtonDefaultProxy.AutoSize = true;
            radioButtonDefaultProxy.Checked = true;
            radioButtonDefaultProxy.Location = new System.Drawing.Point(4, 0);
            radioButtonDefaultProxy.Name = "radioButtonDefaultProxy";
            radioButtonDefaultProxy.Size = new System.Drawing.Size(205, 19);
            radioButtonDefaultProxy.TabIndex = 0;
            radioButtonDefaultProxy.TabStop = true;
            radioButtonDefaultProxy.Text = "Use current internet proxy settings";
            radioButtonDefaultProxy.UseVisualStyleBackColor = true;
            radioButtonDefaultProxy.CheckedChanged += radioButtonDefaultProxy_CheckedChanged;
            // 
            // driverCabRadioBtn
            // 
            driverCabRadioBtn.AutoSize = true;
            driverCabRadioBtn.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            driverCabRadioBtn.ForeColor = System.Drawing.Color.Black;
            driverCabRadioBtn.Location = new System.Drawing.Point(24, 295);
            driverCabRadioBtn.Margin = new Padding(0);
            driverCabRadioBtn.Name = "driverCabRadioBtn";
            driverCabRadioBtn.Size = new System.Drawing.Size(125, 17);
            driverCabRadioBtn.TabIndex = 1;
            driverCabRadioBtn.Text = "Local Driver Library";
            driverCabRadioBtn.UseVisualStyleBackColor = true;
            driverCabRadioBtn.CheckedChanged += driverCabRadioBtn_CheckedChanged;
            // 
            // cabCatalogRadioBtn
            // 
            cabCatalogRadioBtn.AutoSize = true;
            cabCatalogRadioBtn.Checked = true;
            cabCatalogRadioBtn.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            cabCatalogRadioBtn.Location = new System.Drawing.Point(24, 13);
            cabCatalogRadioBtn.Margin = new Padding(0);
            cabCatalogRadioBtn.Name = "cabCatalogRadioBtn";
            cabCatalogRadioBtn.Size = new System.Drawing.Size(154, 17);
            cabCatalogRadioBtn.TabIndex = 2;
            cabCatalogRadioBtn.TabStop = true;
            cabCatalogRadioBtn.Text = "Torritix Update/Support site";
            cabCatalogRadioBtn.UseVisualStyleBackColor = true;
            cabCatalogRadioBtn.CheckedChanged += cabCatalogRadioBtn_CheckedChanged;
            // 
            // driverCABPanel
            // 
            driverCABPanel.Controls.Add(selectSourceWarningLbl);
            driverCABPanel.Controls.Add(localCabselectTableLayoutPanel);
            driverCABPanel.Dock = DockStyle.Fill;
            driverCABPanel.Location = new System.Drawing.Point(3, 351);
            driverCABPanel.Name = "driverCABPanel";
            driverCABPanel.Size = new System.Drawing.Size(551, 102);
            driverCABPanel.TabIndex = 10;
            // 
            // selectSourceWarningLbl
            // 
            selectSourceWarningLbl.AutoSize = true;
            selectSourceWarningLbl.ForeColor = System.Drawing.Color.Red;
            selectSourceWarningLbl.Location = new System.Drawing.Point(37, 82);
            selectSourceWarningLbl.Name = "selectSourceWarningLbl";
            selectSourceWarningLbl.Size = new System.Drawing.Size(0, 15);
            selectSourceWarningLbl.TabIndex = 11;
            selectSourceWarningLbl.Visible = false;
            // 
            // localCabselectTableLayoutPanel
            // 
            localCabselectTableLayoutPanel.ColumnCount = 2;
            localCabselectTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            localCabselectTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 83F));
            localCabselectTableLayoutPanel.Controls.Add(driverLibWarningLbl, 0, 1);
            localCabselectTableLayoutPanel.Controls.Add(driverLibPathTxtBox, 0, 0);
            localCabselectTableLayoutPanel.Controls.Add(driverLibBrowseBtn, 1, 0);
            localCabselectTableLayoutPanel.Location = new System.Drawing.Point(37, 0);
            localCabselectTableLayoutPanel.Margin = new Padding(50, 0, 0, 0);
            localCabselectTableLayoutPanel.Name = "localCabselectTableLayoutPanel";
            localCabselectTableLayoutPanel.RowCount = 2;
            localCabselectTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            localCabselectTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
            localCabselectTableLayoutPanel.Size = new System.Drawing.Size(434, 60);
            localCabselectTableLayoutPanel.TabIndex = 8;
            // 
            // driverLibWarningLbl
            // 
            driverLibWarningLbl.AutoSize = true;
            localCabselectTableLayoutPanel.SetColumnSpan(driverLibWarningLbl, 2);
            driverLibWarningLbl.Dock = DockStyle.Fill;
            driverLibWarningLbl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
            driverLibWarningLbl.Location = new System.Drawing.Point(3, 29);
            driverLibWarningLbl.Name = "driverLibWarningLbl";
            driverLibWarningLbl.Size = new System.Drawing.Size(428, 31);
            driverLibWarningLbl.TabIndex = 9;
            driverLibWarningLbl.Visible = false;
            // 
            // driverLibPathTxtBox
            // 
            driverLibPathTxtBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            driverLibPathTxtBox.Location = new System.Drawing.Point(3, 3);
            driverLibPathTxtBox.Name = "driverLibPathTxtBox";
            driverLibPathTxtBox.ReadOnly = true;
            driverLibPathTxtBox.Size = new System.Drawing.Size(345, 23);
            driverLibPathTxtBox.TabIndex = 9;
            driverLibPathTxtBox.TextChanged += driverLibPathTxtBox_TextChanged;
            // 
            // driverLibBrowseBtn
            // 
            driverLibBrowseBtn.Anchor = AnchorStyles.None;
            driverLibBrowseBtn.BackColor = System.Drawing.SystemColors.Control;
            driverLibBrowseBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            driverLibBrowseBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            driverLibBrowseBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            driverLibBrowseBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            driverLibBrowseBtn.ForeColor = System.Drawing.Color.Black;
            driverLibBrowseBtn.Location = new System.Drawing.Point(357, 2);
            driverLibBrowseBtn.Margin = new Padding(0);
            driverLibBrowseBtn.Name = "driverLibBrowseBtn";
            driverLibBrowseBtn.Size = new System.Drawing.Size(70, 25);
            driverLibBrowseBtn.TabIndex = 12;
            driverLibBrowseBtn.Text = "Browse...";
            driverLibBrowseBtn.UseVisualStyleBackColor = true;
            driverLibBrowseBtn.Click += driverLibBrowseBtn_Click;
            // 
            // filterTabPage
            // 
            filterTabPage.Controls.Add(SystemCatalogFilterPagePanel);
            filterTabPage.Controls.Add(DownloadPanel);
            filterTabPage.Controls.Add(SystemLibrariesPanel);
            filterTabPage.Controls.Add(WinPeFilterPagePanel);
            filterTabPage.Location = new System.Drawing.Point(4, 24);
            filterTabPage.Name = "filterTabPage";
            filterTabPage.Size = new System.Drawing.Size(605, 481);
            filterTabPage.TabIndex = 1;
            filterTabPage.UseVisualStyleBackColor = true;
            // 
            // SystemCatalogFilterPagePanel
            // 
            SystemCatalogFilterPagePanel.Controls.Add(filterTableLayoutPanel);
            SystemCatalogFilterPagePanel.Dock = DockStyle.Fill;
            SystemCatalogFilterPagePanel.Location = new System.Drawing.Point(0, 0);
            SystemCatalogFilterPagePanel.Name = "SystemCatalogFilterPagePanel";
            SystemCatalogFilterPagePanel.Size = new System.Drawing.Size(605, 481);
            SystemCatalogFilterPagePanel.TabIndex = 1;
            SystemCatalogFilterPagePanel.Visible = false;
            // 
            // filterTableLayoutPanel
            // 
            filterTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            filterTableLayoutPanel.ColumnCount = 1;
            filterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            filterTableLayoutPanel.Controls.Add(SystemFilterPanel, 0, 0);
            filterTableLayoutPanel.Controls.Add(SystemFilterDataGridView, 0, 1);
            filterTableLayoutPanel.Controls.Add(SystemFilterSelectionWarningLbl, 0, 2);
            filterTableLayoutPanel.Dock = DockStyle.Fill;
            filterTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            filterTableLayoutPanel.Name = "filterTableLayoutPanel";
            filterTableLayoutPanel.RowCount = 3;
            filterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 36.76991F));
            filterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 63.23009F));
            filterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            filterTableLayoutPanel.Size = new System.Drawing.Size(605, 481);
            filterTableLayoutPanel.TabIndex = 3;
            // 
            // SystemFilterPanel
            // 
            SystemFilterPanel.Controls.Add(SysFilterTableLayoutPanel);
            SystemFilterPanel.Dock = DockStyle.Fill;
            SystemFilterPanel.Location = new System.Drawing.Point(5, 5);
            SystemFilterPanel.Margin = new Padding(5, 5, 0, 0);
            SystemFilterPanel.Name = "SystemFilterPanel";
            SystemFilterPanel.Size = new System.Drawing.Size(600, 163);
            SystemFilterPanel.TabIndex = 8;
            // 
            // SysFilterTableLayoutPanel
            // 
            SysFilterTableLayoutPanel.ColumnCount = 5;
            SysFilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15.27314F));
            SysFilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 29.18867F));
            SysFilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17.39931F));
            SysFilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35.59322F));
            SysFilterTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 3.050848F));
            SysFilterTableLayoutPanel.Controls.Add(filterReleaseDateLabel, 0, 2);
            SysFilterTableLayoutPanel.Controls.Add(filterArchLabel, 2, 0);
            SysFilterTableLayoutPanel.Controls.Add(filterOsLabel, 0, 0);
            SysFilterTableLayoutPanel.Controls.Add(lobCustomComboBox, 1, 1);
            SysFilterTableLayoutPanel.Controls.Add(osCustomComboBox, 1, 0);
            SysFilterTableLayoutPanel.Controls.Add(archCustomComboBox, 3, 0);
            SysFilterTableLayoutPanel.Controls.Add(filterLobLabel, 0, 1);
            SysFilterTableLayoutPanel.Controls.Add(releaseDateRangePanel, 1, 2);
            SysFilterTableLayoutPanel.Controls.Add(sysFilterWarningLbl, 0, 4);
            SysFilterTableLayoutPanel.Controls.Add(filterButton, 3, 3);
            SysFilterTableLayoutPanel.Location = new System.Drawing.Point(7, 7);
            SysFilterTableLayoutPanel.Margin = new Padding(0);
            SysFilterTableLayoutPanel.Name = "SysFilterTableLayoutPanel";
            SysFilterTableLayoutPanel.RowCount = 5;
            SysFilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            SysFilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            SysFilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            SysFilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            SysFilterTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            SysFilterTableLayoutPanel.Size = new System.Drawing.Size(590, 143);
            SysFilterTableLayoutPanel.TabIndex = 1;
            // 
            // filterReleaseDateLabel
            // 
            filterReleaseDateLabel.Anchor = AnchorStyles.Left;
            filterReleaseDateLabel.AutoSize = true;
            filterReleaseDateLabel.Location = new System.Drawing.Point(3, 67);
            filterReleaseDateLabel.Name = "filterReleaseDateLabel";
            filterReleaseDateLabel.Size = new System.Drawing.Size(79, 15);
            filterReleaseDateLabel.TabIndex = 22;
            filterReleaseDateLabel.Text = "Release Date :";
            filterReleaseDateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // filterArchLabel
            // 
            filterArchLabel.Anchor = AnchorStyles.Left;
            filterArchLabel.AutoSize = true;
            filterArchLabel.Location = new System.Drawing.Point(263, 7);
            filterArchLabel.Name = "filterArchLabel";
            filterArchLabel.Size = new System.Drawing.Size(78, 15);
            filterArchLabel.TabIndex = 21;
            filterArchLabel.Text = "Architecture :";
            filterArchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // filterOsLabel
            // 
            filterOsLabel.Anchor = AnchorStyles.Left;
            filterOsLabel.AutoSize = true;
            filterOsLabel.Location = new System.Drawing.Point(3, 0);
            filterOsLabel.Name = "filterOsLabel";
            filterOsLabel.Size = new System.Drawing.Size(63, 30);
            filterOsLabel.TabIndex = 20;
            filterOsLabel.Text = "Operating System :";
            filterOsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lobCustomComboBox
            // 
            lobCustomComboBox.CheckOnClick = true;
            lobCustomComboBox.Dock = DockStyle.Fill;
            lobCustomComboBox.DrawMode = DrawMode.OwnerDrawVariable;
            lobCustomComboBox.DropDownHeight = 1;
            lobCustomComboBox.FormattingEnabled = true;
            lobCustomComboBox.IntegralHeight = false;
            lobCustomComboBox.Location = new System.Drawing.Point(92, 33);
            lobCustomComboBox.Name = "lobCustomComboBox";
            lobCustomComboBox.Size = new System.Drawing.Size(165, 24);
            lobCustomComboBox.TabIndex = 14;
            lobCustomComboBox.ValueSeparator = null;
            lobCustomComboBox.DropDownClosed += lobCustomComboBox_DropDownClosed;
            // 
            // osCustomComboBox
            // 
            osCustomComboBox.CheckOnClick = true;
            osCustomComboBox.DrawMode = DrawMode.OwnerDrawVariable;
            osCustomComboBox.DropDownHeight = 1;
            osCustomComboBox.FormattingEnabled = true;
            osCustomComboBox.IntegralHeight = false;
            osCustomComboBox.Location = new System.Drawing.Point(92, 3);
            osCustomComboBox.Name = "osCustomComboBox";
            osCustomComboBox.Size = new System.Drawing.Size(165, 24);
            osCustomComboBox.Sorted = true;
            osCustomComboBox.TabIndex = 12;
            osCustomComboBox.ValueSeparator = null;
            osCustomComboBox.DropDownClosed += osCustomComboBox_DropDownClosed;
            // 
            // archCustomComboBox
            // 
            archCustomComboBox.CheckOnClick = true;
            archCustomComboBox.DrawMode = DrawMode.OwnerDrawVariable;
            archCustomComboBox.DropDownHeight = 1;
            archCustomComboBox.FormattingEnabled = true;
            archCustomComboBox.IntegralHeight = false;
            archCustomComboBox.Location = new System.Drawing.Point(365, 3);
            archCustomComboBox.Name = "archCustomComboBox";
            archCustomComboBox.Size = new System.Drawing.Size(59, 24);
            archCustomComboBox.TabIndex = 16;
            archCustomComboBox.ValueSeparator = null;
            archCustomComboBox.DropDownClosed += archCustomComboBox_DropDownClosed;
            // 
            // filterLobLabel
            // 
            filterLobLabel.Anchor = AnchorStyles.Left;
            filterLobLabel.AutoSize = true;
            filterLobLabel.Location = new System.Drawing.Point(3, 37);
            filterLobLabel.Name = "filterLobLabel";
            filterLobLabel.Size = new System.Drawing.Size(80, 15);
            filterLobLabel.TabIndex = 18;
            filterLobLabel.Text = "Product Line :";
            filterLobLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // releaseDateRangePanel
            // 
            SysFilterTableLayoutPanel.SetColumnSpan(releaseDateRangePanel, 3);
            releaseDateRangePanel.Controls.Add(rangeLabel);
            releaseDateRangePanel.Controls.Add(releaseStartDateTimePicker);
            releaseDateRangePanel.Controls.Add(releaseEndDateTimePicker);
            releaseDateRangePanel.Location = new System.Drawing.Point(89, 60);
            releaseDateRangePanel.Margin = new Padding(0);
            releaseDateRangePanel.Name = "releaseDateRangePanel";
            releaseDateRangePanel.Size = new System.Drawing.Size(458, 27);
            releaseDateRangePanel.TabIndex = 24;
            // 
            // rangeLabel
            // 
            rangeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            rangeLabel.AutoSize = true;
            rangeLabel.Location = new System.Drawing.Point(122, 4);
            rangeLabel.Name = "rangeLabel";
            rangeLabel.Size = new System.Drawing.Size(18, 15);
            rangeLabel.TabIndex = 23;
            rangeLabel.Text = "to";
            rangeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // releaseStartDateTimePicker
            // 
            releaseStartDateTimePicker.Anchor = AnchorStyles.None;
            releaseStartDateTimePicker.Checked = false;
            releaseStartDateTimePicker.CustomFormat = " ";
            releaseStartDateTimePicker.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            releaseStartDateTimePicker.Format = DateTimePickerFormat.Custom;
            releaseStartDateTimePicker.Location = new System.Drawing.Point(4, 3);
            releaseStartDateTimePicker.Margin = new Padding(0);
            releaseStartDateTimePicker.Name = "releaseStartDateTimePicker";
            releaseStartDateTimePicker.ShowCheckBox = true;
            releaseStartDateTimePicker.Size = new System.Drawing.Size(106, 22);
            releaseStartDateTimePicker.TabIndex = 17;
            releaseStartDateTimePicker.ValueChanged += releaseStartDateTimePicker_ValueChanged;
            // 
            // releaseEndDateTimePicker
            // 
            releaseEndDateTimePicker.Anchor = AnchorStyles.None;
            releaseEndDateTimePicker.CalendarFont = new System.Drawing.Font("Segoe UI", 8.25F);
            releaseEndDateTimePicker.Checked = false;
            releaseEndDateTimePicker.CustomFormat = " ";
            releaseEndDateTimePicker.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            releaseEndDateTimePicker.Format = DateTimePickerFormat.Custom;
            releaseEndDateTimePicker.Location = new System.Drawing.Point(148, 3);
            releaseEndDateTimePicker.Margin = new Padding(0);
            releaseEndDateTimePicker.Name = "releaseEndDateTimePicker";
            releaseEndDateTimePicker.ShowCheckBox = true;
            releaseEndDateTimePicker.Size = new System.Drawing.Size(104, 22);
            releaseEndDateTimePicker.TabIndex = 1;
            releaseEndDateTimePicker.ValueChanged += releaseEndDateTimePicker_ValueChanged;
            // 
            // sysFilterWarningLbl
            // 
            sysFilterWarningLbl.Anchor = AnchorStyles.Left;
            sysFilterWarningLbl.AutoSize = true;
            SysFilterTableLayoutPanel.SetColumnSpan(sysFilterWarningLbl, 4);
            sysFilterWarningLbl.ForeColor = System.Drawing.Color.Red;
            sysFilterWarningLbl.Location = new System.Drawing.Point(3, 122);
            sysFilterWarningLbl.Name = "sysFilterWarningLbl";
            sysFilterWarningLbl.Size = new System.Drawing.Size(0, 15);
            sysFilterWarningLbl.TabIndex = 25;
            sysFilterWarningLbl.Visible = false;
            // 
            // filterButton
            // 
            filterButton.Anchor = AnchorStyles.Right;
            filterButton.Location = new System.Drawing.Point(483, 90);
            filterButton.Margin = new Padding(0);
            filterButton.Name = "filterButton";
            filterButton.Size = new System.Drawing.Size(87, 26);
            filterButton.TabIndex = 10;
            filterButton.Text = "Filter";
            filterButton.UseVisualStyleBackColor = true;
            filterButton.Click += filterButton_Click;
            // 
            // SystemFilterDataGridView
            // 
            SystemFilterDataGridView.AllowUserToAddRows = false;
            SystemFilterDataGridView.AllowUserToDeleteRows = false;
            SystemFilterDataGridView.AllowUserToResizeRows = false;
            SystemFilterDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            SystemFilterDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            SystemFilterDataGridView.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            SystemFilterDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            SystemFilterDataGridView.ColumnHeadersHeight = 40;
            SystemFilterDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            SystemFilterDataGridView.Columns.AddRange(new DataGridViewColumn[] { CABSelection, OS, Architecture, LOB, Model, ReleaseDate, CABFileName, Version, Size, ReleaseID, SizeNotFormatted });
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            SystemFilterDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            SystemFilterDataGridView.Location = new System.Drawing.Point(15, 173);
            SystemFilterDataGridView.Margin = new Padding(15, 5, 15, 0);
            SystemFilterDataGridView.Name = "SystemFilterDataGridView";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            SystemFilterDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            SystemFilterDataGridView.RowHeadersVisible = false;
            SystemFilterDataGridView.Size = new System.Drawing.Size(569, 273);
            SystemFilterDataGridView.TabIndex = 9;
            SystemFilterDataGridView.CellContentClick += SystemFilterDataGridView_CellContentClick;
            SystemFilterDataGridView.ColumnHeaderMouseClick += SystemFilterDataGridView_ColumnHeaderMouseClick;
            SystemFilterDataGridView.DataBindingComplete += SystemFilterDataGridView_DataBindingComplete;
            // 
            // CABSelection
            // 
            CABSelection.HeaderText = "";
            CABSelection.MinimumWidth = 20;
            CABSelection.Name = "CABSelection";
            CABSelection.SortMode = DataGridViewColumnSortMode.Automatic;
            CABSelection.Width = 30;
            // 
            // OS
            // 
            OS.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            OS.DataPropertyName = "OS";
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            OS.DefaultCellStyle = dataGridViewCellStyle4;
            OS.HeaderText = "Operating System";
            OS.MinimumWidth = 130;
            OS.Name = "OS";
            OS.ReadOnly = true;
            OS.Width = 130;
            // 
            // Architecture
            // 
            Architecture.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Architecture.DataPropertyName = "Architecture";
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            Architecture.DefaultCellStyle = dataGridViewCellStyle5;
            Architecture.HeaderText = "Architecture";
            Architecture.MinimumWidth = 105;
            Architecture.Name = "Architecture";
            Architecture.ReadOnly = true;
            Architecture.Width = 105;
            // 
            // LOB
            // 
            LOB.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            LOB.DataPropertyName = "LOB";
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            LOB.DefaultCellStyle = dataGridViewCellStyle6;
            LOB.HeaderText = "LOB";
            LOB.MinimumWidth = 60;
            LOB.Name = "LOB";
            LOB.ReadOnly = true;
            LOB.Width = 60;
            // 
            // Model
            // 
            Model.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Model.DataPropertyName = "Model";
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            Model.DefaultCellStyle = dataGridViewCellStyle7;
            Model.HeaderText = "Model";
            Model.MinimumWidth = 70;
            Model.Name = "Model";
            Model.ReadOnly = true;
            Model.Width = 70;
            // 
            // ReleaseDate
            // 
            ReleaseDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            ReleaseDate.DataPropertyName = "ReleaseDate";
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            ReleaseDate.DefaultCellStyle = dataGridViewCellStyle8;
            ReleaseDate.HeaderText = "Release Date";
            ReleaseDate.MinimumWidth = 100;
            ReleaseDate.Name = "ReleaseDate";
            ReleaseDate.ReadOnly = true;
            // 
            // CABFileName
            // 
            CABFileName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            CABFileName.DataPropertyName = "CABFileName";
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            CABFileName.DefaultCellStyle = dataGridViewCellStyle9;
            CABFileName.HeaderText = "Driver Library Name";
            CABFileName.MinimumWidth = 130;
            CABFileName.Name = "CABFileName";
            CABFileName.ReadOnly = true;
            CABFileName.Width = 130;
            // 
            // Version
            // 
            Version.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Version.DataPropertyName = "Version";
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            Version.DefaultCellStyle = dataGridViewCellStyle10;
            Version.HeaderText = "Version";
            Version.MinimumWidth = 85;
            Version.Name = "Version";
            Version.ReadOnly = true;
            Version.Width = 85;
            // 
            // Size
            // 
            Size.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Size.DataPropertyName = "Size";
            Size.HeaderText = "Size";
            Size.MinimumWidth = 75;
            Size.Name = "Size";
            Size.ReadOnly = true;
            Size.Width = 75;
            // 
            // ReleaseID
            // 
            ReleaseID.DataPropertyName = "ReleaseID";
            ReleaseID.HeaderText = "";
            ReleaseID.Name = "ReleaseID";
            ReleaseID.Visible = false;
            ReleaseID.Width = 35;
            // 
            // SizeNotFormatted
            // 
            SizeNotFormatted.DataPropertyName = "SizeNotFormatted";
            SizeNotFormatted.HeaderText = "SizeNotFormatted";
            SizeNotFormatted.Name = "SizeNotFormatted";
            SizeNotFormatted.ReadOnly = true;
            SizeNotFormatted.Visible = false;
            // 
            // SystemFilterSelectionWarningLbl
            // 
            SystemFilterSelectionWarningLbl.BackColor = System.Drawing.SystemColors.Control;
            SystemFilterSelectionWarningLbl.BorderStyle = BorderStyle.None;
            SystemFilterSelectionWarningLbl.Dock = DockStyle.Bottom;
            SystemFilterSelectionWarningLbl.ForeColor = System.Drawing.Color.Red;
            SystemFilterSelectionWarningLbl.Location = new System.Drawing.Point(15, 457);
            SystemFilterSelectionWarningLbl.Margin = new Padding(15, 0, 25, 0);
            SystemFilterSelectionWarningLbl.Multiline = true;
            SystemFilterSelectionWarningLbl.Name = "SystemFilterSelectionWarningLbl";
            SystemFilterSelectionWarningLbl.ReadOnly = true;
            SystemFilterSelectionWarningLbl.Size = new System.Drawing.Size(565, 24);
            SystemFilterSelectionWarningLbl.TabIndex = 6;
            SystemFilterSelectionWarningLbl.Visible = false;
            SystemFilterSelectionWarningLbl.Click += SystemFilterSelectionWarningLbl_DisableFeatures;
            SystemFilterSelectionWarningLbl.DoubleClick += SystemFilterSelectionWarningLbl_DisableFeatures;
            // 
            // DownloadPanel
            // 
            DownloadPanel.BackColor = System.Drawing.SystemColors.Control;
            DownloadPanel.Controls.Add(DownloadTableLayoutPanel);
            DownloadPanel.Location = new System.Drawing.Point(0, 0);
            DownloadPanel.Margin = new Padding(0);
            DownloadPanel.Name = "DownloadPanel";
            DownloadPanel.Size = new System.Drawing.Size(606, 463);
            DownloadPanel.TabIndex = 0;
            // 
            // DownloadTableLayoutPanel
            // 
            DownloadTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            DownloadTableLayoutPanel.ColumnCount = 1;
            DownloadTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            DownloadTableLayoutPanel.Controls.Add(downloadStatusTextBox, 0, 0);
            DownloadTableLayoutPanel.Controls.Add(downloadWarningTextBox, 0, 2);
            DownloadTableLayoutPanel.Controls.Add(downloadProgressBar, 0, 1);
            DownloadTableLayoutPanel.Location = new System.Drawing.Point(30, 30);
            DownloadTableLayoutPanel.Margin = new Padding(0, 0, 30, 0);
            DownloadTableLayoutPanel.Name = "DownloadTableLayoutPanel";
            DownloadTableLayoutPanel.RowCount = 3;
            DownloadTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            DownloadTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            DownloadTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            DownloadTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            DownloadTableLayoutPanel.Size = new System.Drawing.Size(554, 131);
            DownloadTableLayoutPanel.TabIndex = 1;
            // 
            // downloadStatusTextBox
            // 
            downloadStatusTextBox.BackColor = System.Drawing.SystemColors.Control;
            downloadStatusTextBox.BorderStyle = BorderStyle.None;
            downloadStatusTextBox.Dock = DockStyle.Fill;
            downloadStatusTextBox.Location = new System.Drawing.Point(0, 0);
            downloadStatusTextBox.Margin = new Padding(0);
            downloadStatusTextBox.Multiline = true;
            downloadStatusTextBox.Name = "downloadStatusTextBox";
            downloadStatusTextBox.ReadOnly = true;
            downloadStatusTextBox.Size = new System.Drawing.Size(554, 48);
            downloadStatusTextBox.TabIndex = 3;
            downloadStatusTextBox.Click += downloadStatusTextBox_DisableFeatures;
            downloadStatusTextBox.DoubleClick += downloadStatusTextBox_DisableFeatures;
            // 
            // downloadWarningTextBox
            // 
            downloadWarningTextBox.BackColor = System.Drawing.SystemColors.Control;
            downloadWarningTextBox.BorderStyle = BorderStyle.None;
            downloadWarningTextBox.Dock = DockStyle.Fill;
            downloadWarningTextBox.ForeColor = System.Drawing.Color.Red;
            downloadWarningTextBox.Location = new System.Drawing.Point(0, 96);
            downloadWarningTextBox.Margin = new Padding(0);
            downloadWarningTextBox.Multiline = true;
            downloadWarningTextBox.Name = "downloadWarningTextBox";
            downloadWarningTextBox.ReadOnly = true;
            downloadWarningTextBox.Size = new System.Drawing.Size(554, 35);
            downloadWarningTextBox.TabIndex = 2;
            downloadWarningTextBox.Visible = false;
            // 
            // downloadProgressBar
            // 
            downloadProgressBar.Anchor = AnchorStyles.Top;
            downloadProgressBar.ForeColor = System.Drawing.SystemColors.Control;
            downloadProgressBar.Location = new System.Drawing.Point(77, 48);
            downloadProgressBar.Margin = new Padding(0);
            downloadProgressBar.Name = "downloadProgressBar";
            downloadProgressBar.Size = new System.Drawing.Size(400, 23);
            downloadProgressBar.TabIndex = 1;
            // 
            // SystemLibrariesPanel
            // 
            SystemLibrariesPanel.AutoSize = true;
            SystemLibrariesPanel.Controls.Add(systemLibrariesTableLayoutPanel);
            SystemLibrariesPanel.Dock = DockStyle.Fill;
            SystemLibrariesPanel.Location = new System.Drawing.Point(0, 0);
            SystemLibrariesPanel.Name = "SystemLibrariesPanel";
            SystemLibrariesPanel.Size = new System.Drawing.Size(605, 481);
            SystemLibrariesPanel.TabIndex = 2;
            SystemLibrariesPanel.Visible = false;
            // 
            // systemLibrariesTableLayoutPanel
            // 
            systemLibrariesTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            systemLibrariesTableLayoutPanel.ColumnCount = 1;
            systemLibrariesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            systemLibrariesTableLayoutPanel.Controls.Add(systemLibrariesDataGridView, 0, 0);
            systemLibrariesTableLayoutPanel.Controls.Add(sysLibSelectionWarningTextBox, 0, 1);
            systemLibrariesTableLayoutPanel.Dock = DockStyle.Fill;
            systemLibrariesTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            systemLibrariesTableLayoutPanel.Name = "systemLibrariesTableLayoutPanel";
            systemLibrariesTableLayoutPanel.RowCount = 2;
            systemLibrariesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 86.14801F));
            systemLibrariesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 13.85199F));
            systemLibrariesTableLayoutPanel.Size = new System.Drawing.Size(605, 481);
            systemLibrariesTableLayoutPanel.TabIndex = 2;
            // 
            // systemLibrariesDataGridView
            // 
            systemLibrariesDataGridView.AllowUserToAddRows = false;
            systemLibrariesDataGridView.AllowUserToDeleteRows = false;
            systemLibrariesDataGridView.AllowUserToResizeColumns = false;
            systemLibrariesDataGridView.AllowUserToResizeRows = false;
            systemLibrariesDataGridView.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            systemLibrariesDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            systemLibrariesDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            systemLibrariesDataGridView.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.True;
            systemLibrariesDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            systemLibrariesDataGridView.ColumnHeadersHeight = 25;
            systemLibrariesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            systemLibrariesDataGridView.Columns.AddRange(new DataGridViewColumn[] { LibCABSelection, LibOS, LibArch, LibModel, LibReleaseDate, LibVersion, LibReleaseID });
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.False;
            systemLibrariesDataGridView.DefaultCellStyle = dataGridViewCellStyle12;
            systemLibrariesDataGridView.Location = new System.Drawing.Point(30, 38);
            systemLibrariesDataGridView.Margin = new Padding(30, 30, 30, 0);
            systemLibrariesDataGridView.Name = "systemLibrariesDataGridView";
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = DataGridViewTriState.True;
            systemLibrariesDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle13;
            systemLibrariesDataGridView.RowHeadersVisible = false;
            systemLibrariesDataGridView.Size = new System.Drawing.Size(545, 368);
            systemLibrariesDataGridView.TabIndex = 5;
            systemLibrariesDataGridView.CellContentClick += systemLibrariesDataGridView_CellContentClick;
            systemLibrariesDataGridView.ColumnHeaderMouseClick += systemLibrariesDataGridView_ColumnHeaderMouseClick;
            systemLibrariesDataGridView.DataBindingComplete += systemLibrariesDataGridView_DataBindingComplete;
            // 
            // LibCABSelection
            // 
            LibCABSelection.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle14.NullValue = false;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Window;
            LibCABSelection.DefaultCellStyle = dataGridViewCellStyle14;
            LibCABSelection.HeaderText = "";
            LibCABSelection.MinimumWidth = 20;
            LibCABSelection.Name = "LibCABSelection";
            LibCABSelection.Resizable = DataGridViewTriState.False;
            LibCABSelection.SortMode = DataGridViewColumnSortMode.Automatic;
            LibCABSelection.Width = 20;
            // 
            // LibOS
            // 
            LibOS.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            LibOS.DataPropertyName = "OS";
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            LibOS.DefaultCellStyle = dataGridViewCellStyle15;
            LibOS.HeaderText = "Operating System";
            LibOS.MinimumWidth = 140;
            LibOS.Name = "LibOS";
            LibOS.ReadOnly = true;
            LibOS.Width = 140;
            // 
            // LibArch
            // 
            LibArch.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            LibArch.DataPropertyName = "Architecture";
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            LibArch.DefaultCellStyle = dataGridViewCellStyle16;
            LibArch.HeaderText = "Architecture";
            LibArch.MinimumWidth = 105;
            LibArch.Name = "LibArch";
            LibArch.ReadOnly = true;
            LibArch.Resizable = DataGridViewTriState.True;
            LibArch.Width = 105;
            // 
            // LibModel
            // 
            LibModel.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            LibModel.DataPropertyName = "Model";
            LibModel.HeaderText = "Model";
            LibModel.MinimumWidth = 100;
            LibModel.Name = "LibModel";
            LibModel.ReadOnly = true;
            // 
            // LibReleaseDate
            // 
            LibReleaseDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            LibReleaseDate.DataPropertyName = "ReleaseDate";
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            LibReleaseDate.DefaultCellStyle = dataGridViewCellStyle17;
            LibReleaseDate.HeaderText = "Release Date";
            LibReleaseDate.MinimumWidth = 135;
            LibReleaseDate.Name = "LibReleaseDate";
            LibReleaseDate.ReadOnly = true;
            LibReleaseDate.Width = 135;
            // 
            // LibVersion
            // 
            LibVersion.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            LibVersion.DataPropertyName = "Version";
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            LibVersion.DefaultCellStyle = dataGridViewCellStyle18;
            LibVersion.HeaderText = "Version";
            LibVersion.MinimumWidth = 85;
            LibVersion.Name = "LibVersion";
            LibVersion.ReadOnly = true;
            LibVersion.Width = 85;
            // 
            // LibReleaseID
            // 
            LibReleaseID.DataPropertyName = "ReleaseID";
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            LibReleaseID.DefaultCellStyle = dataGridViewCellStyle19;
            LibReleaseID.HeaderText = "";
            LibReleaseID.Name = "LibReleaseID";
            LibReleaseID.ReadOnly = true;
            LibReleaseID.Visible = false;
            LibReleaseID.Width = 5;
            // 
            // sysLibSelectionWarningTextBox
            // 
            sysLibSelectionWarningTextBox.BackColor = System.Drawing.SystemColors.Control;
            sysLibSelectionWarningTextBox.BorderStyle = BorderStyle.None;
            sysLibSelectionWarningTextBox.ForeColor = System.Drawing.Color.Red;
            sysLibSelectionWarningTextBox.Location = new System.Drawing.Point(30, 414);
            sysLibSelectionWarningTextBox.Margin = new Padding(30, 0, 0, 0);
            sysLibSelectionWarningTextBox.Multiline = true;
            sysLibSelectionWarningTextBox.Name = "sysLibSelectionWarningTextBox";
            sysLibSelectionWarningTextBox.ReadOnly = true;
            sysLibSelectionWarningTextBox.Size = new System.Drawing.Size(554, 54);
            sysLibSelectionWarningTextBox.TabIndex = 6;
            sysLibSelectionWarningTextBox.Visible = false;
            sysLibSelectionWarningTextBox.Click += sysLibSelectionWarningTextBox_DisableFeatures;
            sysLibSelectionWarningTextBox.DoubleClick += sysLibSelectionWarningTextBox_DisableFeatures;
            // 
            // WinPeFilterPagePanel
            // 
            WinPeFilterPagePanel.AutoSize = true;
            WinPeFilterPagePanel.Controls.Add(WinpeFiltertableLayoutPanel);
            WinPeFilterPagePanel.Dock = DockStyle.Fill;
            WinPeFilterPagePanel.Location = new System.Drawing.Point(0, 0);
            WinPeFilterPagePanel.Name = "WinPeFilterPagePanel";
            WinPeFilterPagePanel.Size = new System.Drawing.Size(605, 481);
            WinPeFilterPagePanel.TabIndex = 0;
            WinPeFilterPagePanel.Visible = false;
            // 
            // WinpeFiltertableLayoutPanel
            // 
            WinpeFiltertableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            WinpeFiltertableLayoutPanel.ColumnCount = 1;
            WinpeFiltertableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            WinpeFiltertableLayoutPanel.Controls.Add(WinpeDataGridView, 0, 0);
            WinpeFiltertableLayoutPanel.Controls.Add(WinPEFilterSelectionWarningLbl, 0, 1);
            WinpeFiltertableLayoutPanel.Dock = DockStyle.Fill;
            WinpeFiltertableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            WinpeFiltertableLayoutPanel.Name = "WinpeFiltertableLayoutPanel";
            WinpeFiltertableLayoutPanel.RowCount = 2;
            WinpeFiltertableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 86.71727F));
            WinpeFiltertableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 13.28273F));
            WinpeFiltertableLayoutPanel.Size = new System.Drawing.Size(605, 481);
            WinpeFiltertableLayoutPanel.TabIndex = 2;
            // 
            // WinpeDataGridView
            // 
            WinpeDataGridView.AllowUserToAddRows = false;
            WinpeDataGridView.AllowUserToDeleteRows = false;
            WinpeDataGridView.AllowUserToResizeColumns = false;
            WinpeDataGridView.AllowUserToResizeRows = false;
            WinpeDataGridView.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            WinpeDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            WinpeDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            WinpeDataGridView.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewCellStyle20.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = DataGridViewTriState.True;
            WinpeDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle20;
            WinpeDataGridView.ColumnHeadersHeight = 25;
            WinpeDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            WinpeDataGridView.Columns.AddRange(new DataGridViewColumn[] { WinPE_CABSelection, WinPE_OS, WinPE_Architecture, WinPE_PEVersion, WinPE_ReleaseDate, WinPE_Version, WinPE_ReleaseID });
            dataGridViewCellStyle21.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle21.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle21.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle21.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle21.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle21.WrapMode = DataGridViewTriState.False;
            WinpeDataGridView.DefaultCellStyle = dataGridViewCellStyle21;
            WinpeDataGridView.Location = new System.Drawing.Point(30, 38);
            WinpeDataGridView.Margin = new Padding(30, 30, 35, 0);
            WinpeDataGridView.Name = "WinpeDataGridView";
            dataGridViewCellStyle22.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle22.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle22.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle22.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle22.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle22.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle22.WrapMode = DataGridViewTriState.True;
            WinpeDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle22;
            WinpeDataGridView.RowHeadersVisible = false;
            WinpeDataGridView.Size = new System.Drawing.Size(540, 371);
            WinpeDataGridView.TabIndex = 5;
            WinpeDataGridView.CellContentClick += WinpeDataGridView_CellContentClick;
            WinpeDataGridView.ColumnHeaderMouseClick += WinpeDataGridView_ColumnHeaderMouseClick;
            WinpeDataGridView.DataBindingComplete += WinpeDataGridView_DataBindingComplete;
            // 
            // WinPE_CABSelection
            // 
            WinPE_CABSelection.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            dataGridViewCellStyle23.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle23.NullValue = false;
            dataGridViewCellStyle23.SelectionBackColor = System.Drawing.SystemColors.Window;
            WinPE_CABSelection.DefaultCellStyle = dataGridViewCellStyle23;
            WinPE_CABSelection.HeaderText = "";
            WinPE_CABSelection.MinimumWidth = 20;
            WinPE_CABSelection.Name = "WinPE_CABSelection";
            WinPE_CABSelection.Resizable = DataGridViewTriState.False;
            WinPE_CABSelection.SortMode = DataGridViewColumnSortMode.Automatic;
            WinPE_CABSelection.Width = 20;
            // 
            // WinPE_OS
            // 
            WinPE_OS.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            WinPE_OS.DataPropertyName = "OS";
            dataGridViewCellStyle24.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle24.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            WinPE_OS.DefaultCellStyle = dataGridViewCellStyle24;
            WinPE_OS.HeaderText = "Operating System";
            WinPE_OS.MinimumWidth = 130;
            WinPE_OS.Name = "WinPE_OS";
            WinPE_OS.ReadOnly = true;
            WinPE_OS.Width = 130;
            // 
            // WinPE_Architecture
            // 
            WinPE_Architecture.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            WinPE_Architecture.DataPropertyName = "Architecture";
            dataGridViewCellStyle25.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle25.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            WinPE_Architecture.DefaultCellStyle = dataGridViewCellStyle25;
            WinPE_Architecture.HeaderText = "Architecture";
            WinPE_Architecture.MinimumWidth = 105;
            WinPE_Architecture.Name = "WinPE_Architecture";
            WinPE_Architecture.ReadOnly = true;
            WinPE_Architecture.Resizable = DataGridViewTriState.True;
            WinPE_Architecture.Width = 105;
            // 
            // WinPE_PEVersion
            // 
            WinPE_PEVersion.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            WinPE_PEVersion.DataPropertyName = "WinPEVersion";
            dataGridViewCellStyle26.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle26.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            WinPE_PEVersion.DefaultCellStyle = dataGridViewCellStyle26;
            WinPE_PEVersion.HeaderText = "Windows PE Version";
            WinPE_PEVersion.MinimumWidth = 145;
            WinPE_PEVersion.Name = "WinPE_PEVersion";
            WinPE_PEVersion.ReadOnly = true;
            WinPE_PEVersion.Width = 145;
            // 
            // WinPE_ReleaseDate
            // 
            WinPE_ReleaseDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            WinPE_ReleaseDate.DataPropertyName = "ReleaseDate";
            dataGridViewCellStyle27.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle27.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            WinPE_ReleaseDate.DefaultCellStyle = dataGridViewCellStyle27;
            WinPE_ReleaseDate.HeaderText = "Release Date";
            WinPE_ReleaseDate.MinimumWidth = 135;
            WinPE_ReleaseDate.Name = "WinPE_ReleaseDate";
            WinPE_ReleaseDate.ReadOnly = true;
            WinPE_ReleaseDate.Width = 135;
            // 
            // WinPE_Version
            // 
            WinPE_Version.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            WinPE_Version.DataPropertyName = "Version";
            dataGridViewCellStyle28.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle28.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            WinPE_Version.DefaultCellStyle = dataGridViewCellStyle28;
            WinPE_Version.HeaderText = "Version";
            WinPE_Version.MinimumWidth = 85;
            WinPE_Version.Name = "WinPE_Version";
            WinPE_Version.ReadOnly = true;
            WinPE_Version.Width = 85;
            // 
            // WinPE_ReleaseID
            // 
            WinPE_ReleaseID.DataPropertyName = "ReleaseID";
            dataGridViewCellStyle29.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle29.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            WinPE_ReleaseID.DefaultCellStyle = dataGridViewCellStyle29;
            WinPE_ReleaseID.HeaderText = "";
            WinPE_ReleaseID.Name = "WinPE_ReleaseID";
            WinPE_ReleaseID.ReadOnly = true;
            WinPE_ReleaseID.Visible = false;
            WinPE_ReleaseID.Width = 5;
            // 
            // WinPEFilterSelectionWarningLbl
            // 
            WinPEFilterSelectionWarningLbl.BackColor = System.Drawing.SystemColors.Control;
            WinPEFilterSelectionWarningLbl.BorderStyle = BorderStyle.None;
            WinPEFilterSelectionWarningLbl.ForeColor = System.Drawing.Color.Red;
            WinPEFilterSelectionWarningLbl.Location = new System.Drawing.Point(30, 417);
            WinPEFilterSelectionWarningLbl.Margin = new Padding(30, 0, 0, 0);
            WinPEFilterSelectionWarningLbl.Multiline = true;
            WinPEFilterSelectionWarningLbl.Name = "WinPEFilterSelectionWarningLbl";
            WinPEFilterSelectionWarningLbl.ReadOnly = true;
            WinPEFilterSelectionWarningLbl.Size = new System.Drawing.Size(554, 51);
            WinPEFilterSelectionWarningLbl.TabIndex = 6;
            WinPEFilterSelectionWarningLbl.Visible = false;
            WinPEFilterSelectionWarningLbl.Click += WinPEFilterSelectionWarningLbl_DisableFeatures;
            WinPEFilterSelectionWarningLbl.DoubleClick += WinPEFilterSelectionWarningLbl_DisableFeatures;
            // 
            // configurationTabPage
            // 
            configurationTabPage.BackColor = System.Drawing.SystemColors.Control;
            configurationTabPage.Controls.Add(sysDrvrLibConfigPanel);
            configurationTabPage.Controls.Add(winPEConfigPanel);
            configurationTabPage.Location = new System.Drawing.Point(4, 24);
            configurationTabPage.Name = "configurationTabPage";
            configurationTabPage.Size = new System.Drawing.Size(605, 481);
            configurationTabPage.TabIndex = 4;
            // 
            // sysDrvrLibConfigPanel
            // 
            sysDrvrLibConfigPanel.Controls.Add(sysDvrLibSettingsTableLayoutPnl);
            sysDrvrLibConfigPanel.Dock = DockStyle.Fill;
            sysDrvrLibConfigPanel.Location = new System.Drawing.Point(0, 0);
            sysDrvrLibConfigPanel.Name = "sysDrvrLibConfigPanel";
            sysDrvrLibConfigPanel.Size = new System.Drawing.Size(605, 481);
            sysDrvrLibConfigPanel.TabIndex = 1;
            // 
            // sysDvrLibSettingsTableLayoutPnl
            // 
            sysDvrLibSettingsTableLayoutPnl.ColumnCount = 2;
            sysDvrLibSettingsTableLayoutPnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            sysDvrLibSettingsTableLayoutPnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDistPtsCheckedListBox, 0, 1);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDistPtsLbl, 0, 0);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDistPtsWarningLbl, 0, 2);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDestPathLbl, 0, 3);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDestPathTxtBx, 0, 4);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDestPathBrowseBtn, 1, 4);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibDestPathWarningLbl, 0, 5);
            sysDvrLibSettingsTableLayoutPnl.Controls.Add(sysDvrLibRestoreDefaultPathLinkLbl, 1, 5);
            sysDvrLibSettingsTableLayoutPnl.Location = new System.Drawing.Point(18, 17);
            sysDvrLibSettingsTableLayoutPnl.Name = "sysDvrLibSettingsTableLayoutPnl";
            sysDvrLibSettingsTableLayoutPnl.RowCount = 8;
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Absolute, 150F));
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            sysDvrLibSettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            sysDvrLibSettingsTableLayoutPnl.Size = new System.Drawing.Size(566, 491);
            sysDvrLibSettingsTableLayoutPnl.TabIndex = 1;
            // 
            // sysDvrLibDistPtsCheckedListBox
            // 
            sysDvrLibDistPtsCheckedListBox.BackColor = System.Drawing.SystemColors.Window;
            sysDvrLibDistPtsCheckedListBox.CheckOnClick = true;
            sysDvrLibSettingsTableLayoutPnl.SetColumnSpan(sysDvrLibDistPtsCheckedListBox, 2);
            sysDvrLibDistPtsCheckedListBox.Dock = DockStyle.Fill;
            sysDvrLibDistPtsCheckedListBox.FormattingEnabled = true;
            sysDvrLibDistPtsCheckedListBox.Location = new System.Drawing.Point(0, 33);
            sysDvrLibDistPtsCheckedListBox.Margin = new Padding(0);
            sysDvrLibDistPtsCheckedListBox.Name = "sysDvrLibDistPtsCheckedListBox";
            sysDvrLibDistPtsCheckedListBox.Size = new System.Drawing.Size(566, 150);
            sysDvrLibDistPtsCheckedListBox.TabIndex = 22;
            sysDvrLibDistPtsCheckedListBox.SelectedValueChanged += sysDvrLibDistPtsCheckedListBox_SelectedValueChanged;
            // 
            // sysDvrLibDistPtsLbl
            // 
            sysDvrLibDistPtsLbl.AutoSize = true;
            sysDvrLibSettingsTableLayoutPnl.SetColumnSpan(sysDvrLibDistPtsLbl, 2);
            sysDvrLibDistPtsLbl.Dock = DockStyle.Fill;
            sysDvrLibDistPtsLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibDistPtsLbl.Location = new System.Drawing.Point(0, 12);
            sysDvrLibDistPtsLbl.Margin = new Padding(0, 12, 0, 6);
            sysDvrLibDistPtsLbl.Name = "sysDvrLibDistPtsLbl";
            sysDvrLibDistPtsLbl.Size = new System.Drawing.Size(566, 15);
            sysDvrLibDistPtsLbl.TabIndex = 21;
            sysDvrLibDistPtsLbl.Text = "Select the target distribution points";
            // 
            // sysDvrLibDistPtsWarningLbl
            // 
            sysDvrLibDistPtsWarningLbl.AutoSize = true;
            sysDvrLibSettingsTableLayoutPnl.SetColumnSpan(sysDvrLibDistPtsWarningLbl, 2);
            sysDvrLibDistPtsWarningLbl.Dock = DockStyle.Fill;
            sysDvrLibDistPtsWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibDistPtsWarningLbl.ForeColor = System.Drawing.Color.Red;
            sysDvrLibDistPtsWarningLbl.Location = new System.Drawing.Point(0, 183);
            sysDvrLibDistPtsWarningLbl.Margin = new Padding(0);
            sysDvrLibDistPtsWarningLbl.Name = "sysDvrLibDistPtsWarningLbl";
            sysDvrLibDistPtsWarningLbl.Size = new System.Drawing.Size(566, 15);
            sysDvrLibDistPtsWarningLbl.TabIndex = 23;
            sysDvrLibDistPtsWarningLbl.Visible = false;
            // 
            // sysDvrLibDestPathLbl
            // 
            sysDvrLibDestPathLbl.AutoSize = true;
            sysDvrLibSettingsTableLayoutPnl.SetColumnSpan(sysDvrLibDestPathLbl, 2);
            sysDvrLibDestPathLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibDestPathLbl.Location = new System.Drawing.Point(0, 210);
            sysDvrLibDestPathLbl.Margin = new Padding(0, 12, 0, 6);
            sysDvrLibDestPathLbl.Name = "sysDvrLibDestPathLbl";
            sysDvrLibDestPathLbl.Size = new System.Drawing.Size(174, 15);
            sysDvrLibDestPathLbl.TabIndex = 24;
            sysDvrLibDestPathLbl.Text = "Specify a UNC destination path:";
            // 
            // sysDvrLibDestPathTxtBx
            // 
            sysDvrLibDestPathTxtBx.AcceptsTab = true;
            sysDvrLibDestPathTxtBx.AllowDrop = true;
            sysDvrLibDestPathTxtBx.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            sysDvrLibDestPathTxtBx.BackColor = System.Drawing.SystemColors.ControlLightLight;
            sysDvrLibDestPathTxtBx.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibDestPathTxtBx.Location = new System.Drawing.Point(0, 239);
            sysDvrLibDestPathTxtBx.Margin = new Padding(0);
            sysDvrLibDestPathTxtBx.Name = "sysDvrLibDestPathTxtBx";
            sysDvrLibDestPathTxtBx.Size = new System.Drawing.Size(426, 23);
            sysDvrLibDestPathTxtBx.TabIndex = 25;
            sysDvrLibDestPathTxtBx.WordWrap = false;
            sysDvrLibDestPathTxtBx.TextChanged += sysDvrLibDestPathTxtBx_TextChanged;
            // 
            // sysDvrLibDestPathBrowseBtn
            // 
            sysDvrLibDestPathBrowseBtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            sysDvrLibDestPathBrowseBtn.BackColor = System.Drawing.SystemColors.Control;
            sysDvrLibDestPathBrowseBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            sysDvrLibDestPathBrowseBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            sysDvrLibDestPathBrowseBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            sysDvrLibDestPathBrowseBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibDestPathBrowseBtn.ForeColor = System.Drawing.Color.Black;
            sysDvrLibDestPathBrowseBtn.Location = new System.Drawing.Point(436, 231);
            sysDvrLibDestPathBrowseBtn.Margin = new Padding(10, 0, 0, 0);
            sysDvrLibDestPathBrowseBtn.Name = "sysDvrLibDestPathBrowseBtn";
            sysDvrLibDestPathBrowseBtn.Size = new System.Drawing.Size(75, 39);
            sysDvrLibDestPathBrowseBtn.TabIndex = 26;
            sysDvrLibDestPathBrowseBtn.Text = "Browse...";
            sysDvrLibDestPathBrowseBtn.UseVisualStyleBackColor = true;
            sysDvrLibDestPathBrowseBtn.Click += sysDvrLibDestPathBrowseBtn_Click;
            // 
            // sysDvrLibDestPathWarningLbl
            // 
            sysDvrLibDestPathWarningLbl.AutoSize = true;
            sysDvrLibDestPathWarningLbl.Dock = DockStyle.Fill;
            sysDvrLibDestPathWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibDestPathWarningLbl.ForeColor = System.Drawing.Color.Red;
            sysDvrLibDestPathWarningLbl.Location = new System.Drawing.Point(0, 270);
            sysDvrLibDestPathWarningLbl.Margin = new Padding(0);
            sysDvrLibDestPathWarningLbl.Name = "sysDvrLibDestPathWarningLbl";
            sysDvrLibDestPathWarningLbl.Size = new System.Drawing.Size(426, 34);
            sysDvrLibDestPathWarningLbl.TabIndex = 27;
            sysDvrLibDestPathWarningLbl.Visible = false;
            // 
            // sysDvrLibRestoreDefaultPathLinkLbl
            // 
            sysDvrLibRestoreDefaultPathLinkLbl.ActiveLinkColor = System.Drawing.Color.MediumBlue;
            sysDvrLibRestoreDefaultPathLinkLbl.Anchor = AnchorStyles.Bottom;
            sysDvrLibRestoreDefaultPathLinkLbl.AutoSize = true;
            sysDvrLibRestoreDefaultPathLinkLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            sysDvrLibRestoreDefaultPathLinkLbl.LinkColor = System.Drawing.Color.DodgerBlue;
            sysDvrLibRestoreDefaultPathLinkLbl.Location = new System.Drawing.Point(436, 289);
            sysDvrLibRestoreDefaultPathLinkLbl.Margin = new Padding(10, 0, 3, 0);
            sysDvrLibRestoreDefaultPathLinkLbl.Name = "sysDvrLibRestoreDefaultPathLinkLbl";
            sysDvrLibRestoreDefaultPathLinkLbl.Size = new System.Drawing.Size(127, 15);
            sysDvrLibRestoreDefaultPathLinkLbl.TabIndex = 28;
            sysDvrLibRestoreDefaultPathLinkLbl.TabStop = true;
            sysDvrLibRestoreDefaultPathLinkLbl.Text = "Restore to default path";
            sysDvrLibRestoreDefaultPathLinkLbl.LinkClicked += sysDvrLibRestoreDefaultPathLinkLbl_LinkClicked;
            // 
            // winPEConfigPanel
            // 
            winPEConfigPanel.Controls.Add(winPESettingsTableLayoutPnl);
            winPEConfigPanel.Dock = DockStyle.Fill;
            winPEConfigPanel.Location = new System.Drawing.Point(0, 0);
            winPEConfigPanel.Name = "winPEConfigPanel";
            winPEConfigPanel.Size = new System.Drawing.Size(605, 481);
            winPEConfigPanel.TabIndex = 0;
            // 
            // winPESettingsTableLayoutPnl
            // 
            winPESettingsTableLayoutPnl.BackColor = System.Drawing.SystemColors.Control;
            winPESettingsTableLayoutPnl.ColumnCount = 2;
            winPESettingsTableLayoutPnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            winPESettingsTableLayoutPnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            winPESettingsTableLayoutPnl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            winPESettingsTableLayoutPnl.Controls.Add(winPEDestPathWarningLbl, 0, 9);
            winPESettingsTableLayoutPnl.Controls.Add(winPEToolsWarningLbl, 0, 13);
            winPESettingsTableLayoutPnl.Controls.Add(browseWinPEZipBtn, 1, 12);
            winPESettingsTableLayoutPnl.Controls.Add(winPEZiptoolLbl, 0, 11);
            winPESettingsTableLayoutPnl.Controls.Add(winPEDestPathTxtBx, 0, 8);
            winPESettingsTableLayoutPnl.Controls.Add(winPEDestPathBrowseBtn, 1, 8);
            winPESettingsTableLayoutPnl.Controls.Add(winPEDestPathLbl, 0, 7);
            winPESettingsTableLayoutPnl.Controls.Add(winPEDistPtsWarningLbl, 0, 5);
            winPESettingsTableLayoutPnl.Controls.Add(bootImagesLbl, 0, 0);
            winPESettingsTableLayoutPnl.Controls.Add(checkedListBoxBootImage, 0, 1);
            winPESettingsTableLayoutPnl.Controls.Add(winPEDistPtsLbl, 0, 3);
            winPESettingsTableLayoutPnl.Controls.Add(bootImagesWarningLbl, 0, 2);
            winPESettingsTableLayoutPnl.Controls.Add(winPEDistPtsCheckedListBox, 0, 4);
            winPESettingsTableLayoutPnl.Controls.Add(winPEtoolsZipTextBox, 0, 12);
            winPESettingsTableLayoutPnl.Controls.Add(winPERestoreDefaultPathLinkLbl, 1, 9);
            winPESettingsTableLayoutPnl.Location = new System.Drawing.Point(18, 17);
            winPESettingsTableLayoutPnl.Margin = new Padding(0);
            winPESettingsTableLayoutPnl.Name = "winPESettingsTableLayoutPnl";
            winPESettingsTableLayoutPnl.RowCount = 14;
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle());
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            winPESettingsTableLayoutPnl.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            winPESettingsTableLayoutPnl.Size = new System.Drawing.Size(547, 443);
            winPESettingsTableLayoutPnl.TabIndex = 29;
            // 
            // winPEDestPathWarningLbl
            // 
            winPEDestPathWarningLbl.AutoSize = true;
            winPEDestPathWarningLbl.Dock = DockStyle.Fill;
            winPEDestPathWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEDestPathWarningLbl.ForeColor = System.Drawing.Color.Red;
            winPEDestPathWarningLbl.Location = new System.Drawing.Point(0, 329);
            winPEDestPathWarningLbl.Margin = new Padding(0);
            winPEDestPathWarningLbl.Name = "winPEDestPathWarningLbl";
            winPEDestPathWarningLbl.Size = new System.Drawing.Size(407, 25);
            winPEDestPathWarningLbl.TabIndex = 42;
            winPEDestPathWarningLbl.Visible = false;
            // 
            // winPEToolsWarningLbl
            // 
            winPEToolsWarningLbl.AutoSize = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(winPEToolsWarningLbl, 2);
            winPEToolsWarningLbl.Dock = DockStyle.Fill;
            winPEToolsWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEToolsWarningLbl.ForeColor = System.Drawing.Color.Red;
            winPEToolsWarningLbl.Location = new System.Drawing.Point(0, 417);
            winPEToolsWarningLbl.Margin = new Padding(0);
            winPEToolsWarningLbl.Name = "winPEToolsWarningLbl";
            winPEToolsWarningLbl.Size = new System.Drawing.Size(547, 26);
            winPEToolsWarningLbl.TabIndex = 41;
            winPEToolsWarningLbl.Visible = false;
            // 
            // browseWinPEZipBtn
            // 
            browseWinPEZipBtn.Anchor = AnchorStyles.Left;
            browseWinPEZipBtn.BackColor = System.Drawing.SystemColors.Control;
            browseWinPEZipBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            browseWinPEZipBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            browseWinPEZipBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            browseWinPEZipBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            browseWinPEZipBtn.ForeColor = System.Drawing.Color.Black;
            browseWinPEZipBtn.Location = new System.Drawing.Point(417, 388);
            browseWinPEZipBtn.Margin = new Padding(10, 0, 0, 0);
            browseWinPEZipBtn.Name = "browseWinPEZipBtn";
            browseWinPEZipBtn.Size = new System.Drawing.Size(75, 25);
            browseWinPEZipBtn.TabIndex = 40;
            browseWinPEZipBtn.Text = "Browse...";
            browseWinPEZipBtn.UseVisualStyleBackColor = true;
            browseWinPEZipBtn.Click += browseWinPEZipButton_Click;
            // 
            // winPEZiptoolLbl
            // 
            winPEZiptoolLbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            winPEZiptoolLbl.AutoSize = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(winPEZiptoolLbl, 2);
            winPEZiptoolLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEZiptoolLbl.Location = new System.Drawing.Point(0, 364);
            winPEZiptoolLbl.Margin = new Padding(0, 10, 0, 5);
            winPEZiptoolLbl.Name = "winPEZiptoolLbl";
            winPEZiptoolLbl.Size = new System.Drawing.Size(547, 15);
            winPEZiptoolLbl.TabIndex = 38;
            winPEZiptoolLbl.Text = "Optionally specify a tools .zip file  (max 5Mb):";
            // 
            // winPEDestPathTxtBx
            // 
            winPEDestPathTxtBx.AcceptsTab = true;
            winPEDestPathTxtBx.AllowDrop = true;
            winPEDestPathTxtBx.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            winPEDestPathTxtBx.BackColor = System.Drawing.SystemColors.ControlLightLight;
            winPEDestPathTxtBx.Location = new System.Drawing.Point(0, 305);
            winPEDestPathTxtBx.Margin = new Padding(0);
            winPEDestPathTxtBx.Name = "winPEDestPathTxtBx";
            winPEDestPathTxtBx.Size = new System.Drawing.Size(407, 23);
            winPEDestPathTxtBx.TabIndex = 35;
            winPEDestPathTxtBx.WordWrap = false;
            winPEDestPathTxtBx.TextChanged += winPEDestPathTxtBx_TextChanged;
            // 
            // winPEDestPathBrowseBtn
            // 
            winPEDestPathBrowseBtn.Anchor = AnchorStyles.Left;
            winPEDestPathBrowseBtn.BackColor = System.Drawing.SystemColors.Control;
            winPEDestPathBrowseBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            winPEDestPathBrowseBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            winPEDestPathBrowseBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            winPEDestPathBrowseBtn.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEDestPathBrowseBtn.ForeColor = System.Drawing.Color.Black;
            winPEDestPathBrowseBtn.Location = new System.Drawing.Point(417, 304);
            winPEDestPathBrowseBtn.Margin = new Padding(10, 0, 0, 0);
            winPEDestPathBrowseBtn.Name = "winPEDestPathBrowseBtn";
            winPEDestPathBrowseBtn.Size = new System.Drawing.Size(75, 25);
            winPEDestPathBrowseBtn.TabIndex = 34;
            winPEDestPathBrowseBtn.Text = "Browse...";
            winPEDestPathBrowseBtn.UseVisualStyleBackColor = true;
            winPEDestPathBrowseBtn.Click += winPEDestPathBrowseButton_Click;
            // 
            // winPEDestPathLbl
            // 
            winPEDestPathLbl.AutoSize = true;
            winPEDestPathLbl.Dock = DockStyle.Fill;
            winPEDestPathLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEDestPathLbl.Location = new System.Drawing.Point(0, 284);
            winPEDestPathLbl.Margin = new Padding(0, 10, 0, 5);
            winPEDestPathLbl.Name = "winPEDestPathLbl";
            winPEDestPathLbl.Size = new System.Drawing.Size(407, 15);
            winPEDestPathLbl.TabIndex = 33;
            winPEDestPathLbl.Text = "Specify a UNC destination path:";
            // 
            // winPEDistPtsWarningLbl
            // 
            winPEDistPtsWarningLbl.AutoSize = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(winPEDistPtsWarningLbl, 2);
            winPEDistPtsWarningLbl.Dock = DockStyle.Fill;
            winPEDistPtsWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEDistPtsWarningLbl.ForeColor = System.Drawing.Color.Red;
            winPEDistPtsWarningLbl.Location = new System.Drawing.Point(0, 259);
            winPEDistPtsWarningLbl.Margin = new Padding(0);
            winPEDistPtsWarningLbl.Name = "winPEDistPtsWarningLbl";
            winPEDistPtsWarningLbl.Size = new System.Drawing.Size(547, 15);
            winPEDistPtsWarningLbl.TabIndex = 32;
            winPEDistPtsWarningLbl.Visible = false;
            // 
            // bootImagesLbl
            // 
            bootImagesLbl.AutoSize = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(bootImagesLbl, 2);
            bootImagesLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            bootImagesLbl.Location = new System.Drawing.Point(0, 0);
            bootImagesLbl.Margin = new Padding(0, 0, 0, 5);
            bootImagesLbl.Name = "bootImagesLbl";
            bootImagesLbl.Size = new System.Drawing.Size(138, 15);
            bootImagesLbl.TabIndex = 4;
            bootImagesLbl.Text = "Select the boot image(s):";
            // 
            // checkedListBoxBootImage
            // 
            checkedListBoxBootImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBoxBootImage.BackColor = System.Drawing.SystemColors.Window;
            checkedListBoxBootImage.CheckOnClick = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(checkedListBoxBootImage, 2);
            checkedListBoxBootImage.FormattingEnabled = true;
            checkedListBoxBootImage.Location = new System.Drawing.Point(0, 20);
            checkedListBoxBootImage.Margin = new Padding(0);
            checkedListBoxBootImage.Name = "checkedListBoxBootImage";
            checkedListBoxBootImage.Size = new System.Drawing.Size(547, 94);
            checkedListBoxBootImage.TabIndex = 9;
            checkedListBoxBootImage.SelectedValueChanged += checkedListBoxBootImage_SelectedValueChanged;
            // 
            // winPEDistPtsLbl
            // 
            winPEDistPtsLbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            winPEDistPtsLbl.AutoSize = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(winPEDistPtsLbl, 2);
            winPEDistPtsLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPEDistPtsLbl.Location = new System.Drawing.Point(0, 142);
            winPEDistPtsLbl.Margin = new Padding(0, 10, 0, 5);
            winPEDistPtsLbl.Name = "winPEDistPtsLbl";
            winPEDistPtsLbl.Size = new System.Drawing.Size(547, 15);
            winPEDistPtsLbl.TabIndex = 20;
            winPEDistPtsLbl.Text = "Select the target distribution points: ";
            // 
            // bootImagesWarningLbl
            // 
            bootImagesWarningLbl.AutoSize = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(bootImagesWarningLbl, 2);
            bootImagesWarningLbl.Dock = DockStyle.Fill;
            bootImagesWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            bootImagesWarningLbl.ForeColor = System.Drawing.Color.Red;
            bootImagesWarningLbl.Location = new System.Drawing.Point(0, 117);
            bootImagesWarningLbl.Margin = new Padding(0);
            bootImagesWarningLbl.Name = "bootImagesWarningLbl";
            bootImagesWarningLbl.Size = new System.Drawing.Size(547, 15);
            bootImagesWarningLbl.TabIndex = 31;
            bootImagesWarningLbl.Visible = false;
            // 
            // winPEDistPtsCheckedListBox
            // 
            winPEDistPtsCheckedListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            winPEDistPtsCheckedListBox.BackColor = System.Drawing.SystemColors.Window;
            winPEDistPtsCheckedListBox.CheckOnClick = true;
            winPESettingsTableLayoutPnl.SetColumnSpan(winPEDistPtsCheckedListBox, 2);
            winPEDistPtsCheckedListBox.FormattingEnabled = true;
            winPEDistPtsCheckedListBox.Location = new System.Drawing.Point(0, 162);
            winPEDistPtsCheckedListBox.Margin = new Padding(0);
            winPEDistPtsCheckedListBox.Name = "winPEDistPtsCheckedListBox";
            winPEDistPtsCheckedListBox.Size = new System.Drawing.Size(547, 94);
            winPEDistPtsCheckedListBox.TabIndex = 30;
            winPEDistPtsCheckedListBox.SelectedValueChanged += winPEDistPtsCheckedListBox_SelectedValueChanged;
            // 
            // winPEtoolsZipTextBox
            // 
            winPEtoolsZipTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            winPEtoolsZipTextBox.BackColor = System.Drawing.SystemColors.Window;
            winPEtoolsZipTextBox.Location = new System.Drawing.Point(0, 389);
            winPEtoolsZipTextBox.Margin = new Padding(0);
            winPEtoolsZipTextBox.Name = "winPEtoolsZipTextBox";
            winPEtoolsZipTextBox.Size = new System.Drawing.Size(407, 23);
            winPEtoolsZipTextBox.TabIndex = 39;
            winPEtoolsZipTextBox.WordWrap = false;
            winPEtoolsZipTextBox.TextChanged += winPEtoolsZipTextBox_TextChanged;
            winPEtoolsZipTextBox.KeyDown += winPEtoolsZipTextBox_KeyDown;
            // 
            // winPERestoreDefaultPathLinkLbl
            // 
            winPERestoreDefaultPathLinkLbl.ActiveLinkColor = System.Drawing.Color.MediumBlue;
            winPERestoreDefaultPathLinkLbl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            winPERestoreDefaultPathLinkLbl.AutoSize = true;
            winPERestoreDefaultPathLinkLbl.Font = new System.Drawing.Font("Segoe UI", 9F);
            winPERestoreDefaultPathLinkLbl.LinkColor = System.Drawing.Color.DodgerBlue;
            winPERestoreDefaultPathLinkLbl.Location = new System.Drawing.Point(417, 339);
            winPERestoreDefaultPathLinkLbl.Margin = new Padding(10, 0, 3, 0);
            winPERestoreDefaultPathLinkLbl.Name = "winPERestoreDefaultPathLinkLbl";
            winPERestoreDefaultPathLinkLbl.Size = new System.Drawing.Size(127, 15);
            winPERestoreDefaultPathLinkLbl.TabIndex = 36;
            winPERestoreDefaultPathLinkLbl.TabStop = true;
            winPERestoreDefaultPathLinkLbl.Text = "Restore to default path";
            winPERestoreDefaultPathLinkLbl.LinkClicked += winPERestoreDefaultPathLinkLbl_LinkClicked;
            // 
            // summaryTabPage
            // 
            summaryTabPage.BackColor = System.Drawing.SystemColors.Control;
            summaryTabPage.Controls.Add(panelSystemDriverLibrariesSummary);
            summaryTabPage.Controls.Add(panelWinPELibrariesSummary);
            summaryTabPage.Location = new System.Drawing.Point(4, 24);
            summaryTabPage.Name = "summaryTabPage";
            summaryTabPage.Size = new System.Drawing.Size(605, 380);
            summaryTabPage.TabIndex = 3;
            // 
            // panelSystemDriverLibrariesSummary
            // 
            panelSystemDriverLibrariesSummary.Controls.Add(tableLayoutPanelSysLibrariesSummary);
            panelSystemDriverLibrariesSummary.Location = new System.Drawing.Point(23, 27);
            panelSystemDriverLibrariesSummary.Margin = new Padding(15);
            panelSystemDriverLibrariesSummary.Name = "panelSystemDriverLibrariesSummary";
            panelSystemDriverLibrariesSummary.Size = new System.Drawing.Size(558, 410);
            panelSystemDriverLibrariesSummary.TabIndex = 2;
            panelSystemDriverLibrariesSummary.Visible = false;
            // 
            // tableLayoutPanelSysLibrariesSummary
            // 
            tableLayoutPanelSysLibrariesSummary.ColumnCount = 1;
            tableLayoutPanelSysLibrariesSummary.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelSysLibrariesSummary.Controls.Add(labelSysSummary, 0, 0);
            tableLayoutPanelSysLibrariesSummary.Controls.Add(labelSysLibInfo, 0, 2);
            tableLayoutPanelSysLibrariesSummary.Controls.Add(tableLayoutPanelSysConfig, 0, 1);
            tableLayoutPanelSysLibrariesSummary.Controls.Add(panelSysLibrariesInfoSummary, 0, 3);
            tableLayoutPanelSysLibrariesSummary.Dock = DockStyle.Fill;
            tableLayoutPanelSysLibrariesSummary.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelSysLibrariesSummary.Name = "tableLayoutPanelSysLibrariesSummary";
            tableLayoutPanelSysLibrariesSummary.RowCount = 4;
            tableLayoutPanelSysLibrariesSummary.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanelSysLibrariesSummary.RowStyles.Add(new RowStyle(SizeType.Percent, 18.7935F));
            tableLayoutPanelSysLibrariesSummary.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
            tableLayoutPanelSysLibrariesSummary.RowStyles.Add(new RowStyle(SizeType.Percent, 81.2065F));
            tableLayoutPanelSysLibrariesSummary.Size = new System.Drawing.Size(558, 410);
            tableLayoutPanelSysLibrariesSummary.TabIndex = 3;
            // 
            // labelSysSummary
            // 
            labelSysSummary.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelSysSummary.AutoSize = true;
            labelSysSummary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            labelSysSummary.ForeColor = System.Drawing.SystemColors.ControlText;
            labelSysSummary.Location = new System.Drawing.Point(0, 2);
            labelSysSummary.Margin = new Padding(0);
            labelSysSummary.Name = "labelSysSummary";
            labelSysSummary.Size = new System.Drawing.Size(558, 15);
            labelSysSummary.TabIndex = 24;
            labelSysSummary.Text = "Summary:";
            // 
            // labelSysLibInfo
            // 
            labelSysLibInfo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelSysLibInfo.AutoSize = true;
            labelSysLibInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            labelSysLibInfo.Location = new System.Drawing.Point(10, 95);
            labelSysLibInfo.Margin = new Padding(10, 0, 0, 0);
            labelSysLibInfo.Name = "labelSysLibInfo";
            labelSysLibInfo.Size = new System.Drawing.Size(548, 15);
            labelSysLibInfo.TabIndex = 27;
            labelSysLibInfo.Text = "Driver libraries information:";
            labelSysLibInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tableLayoutPanelSysConfig
            // 
            tableLayoutPanelSysConfig.ColumnCount = 2;
            tableLayoutPanelSysConfig.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23.06238F));
            tableLayoutPanelSysConfig.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 76.93762F));
            tableLayoutPanelSysConfig.Controls.Add(labelSysDistPts, 0, 0);
            tableLayoutPanelSysConfig.Controls.Add(labelDestPath, 0, 1);
            tableLayoutPanelSysConfig.Controls.Add(labelDestPathValue, 1, 1);
            tableLayoutPanelSysConfig.Controls.Add(listBoxSysDistPts, 1, 0);
            tableLayoutPanelSysConfig.Dock = DockStyle.Fill;
            tableLayoutPanelSysConfig.Location = new System.Drawing.Point(10, 20);
            tableLayoutPanelSysConfig.Margin = new Padding(10, 0, 0, 0);
            tableLayoutPanelSysConfig.Name = "tableLayoutPanelSysConfig";
            tableLayoutPanelSysConfig.RowCount = 2;
            tableLayoutPanelSysConfig.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelSysConfig.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            tableLayoutPanelSysConfig.Size = new System.Drawing.Size(548, 67);
            tableLayoutPanelSysConfig.TabIndex = 28;
            // 
            // labelSysDistPts
            // 
            labelSysDistPts.AutoSize = true;
            labelSysDistPts.Location = new System.Drawing.Point(3, 0);
            labelSysDistPts.Name = "labelSysDistPts";
            labelSysDistPts.Size = new System.Drawing.Size(111, 15);
            labelSysDistPts.TabIndex = 0;
            labelSysDistPts.Text = "Distribution Points :";
            // 
            // labelDestPath
            // 
            labelDestPath.AutoSize = true;
            labelDestPath.Location = new System.Drawing.Point(3, 45);
            labelDestPath.Name = "labelDestPath";
            labelDestPath.Size = new System.Drawing.Size(100, 15);
            labelDestPath.TabIndex = 1;
            labelDestPath.Text = "Destination path :";
            // 
            // labelDestPathValue
            // 
            labelDestPathValue.AutoEllipsis = true;
            labelDestPathValue.AutoSize = true;
            labelDestPathValue.Location = new System.Drawing.Point(129, 45);
            labelDestPathValue.Name = "labelDestPathValue";
            labelDestPathValue.Size = new System.Drawing.Size(0, 15);
            labelDestPathValue.TabIndex = 6;
            // 
            // listBoxSysDistPts
            // 
            listBoxSysDistPts.BackColor = System.Drawing.SystemColors.Control;
            listBoxSysDistPts.BorderStyle = BorderStyle.None;
            listBoxSysDistPts.Dock = DockStyle.Fill;
            listBoxSysDistPts.FormattingEnabled = true;
            listBoxSysDistPts.IntegralHeight = false;
            listBoxSysDistPts.ItemHeight = 15;
            listBoxSysDistPts.Location = new System.Drawing.Point(129, 3);
            listBoxSysDistPts.Name = "listBoxSysDistPts";
            listBoxSysDistPts.SelectionMode = SelectionMode.None;
            listBoxSysDistPts.Size = new System.Drawing.Size(416, 39);
            listBoxSysDistPts.TabIndex = 8;
            // 
            // panelSysLibrariesInfoSummary
            // 
            panelSysLibrariesInfoSummary.Controls.Add(selectedCabsSummaryDataGridView);
            panelSysLibrariesInfoSummary.Controls.Add(selectedPackSummaryDataGridView);
            panelSysLibrariesInfoSummary.Location = new System.Drawing.Point(10, 118);
            panelSysLibrariesInfoSummary.Margin = new Padding(10, 0, 0, 0);
            panelSysLibrariesInfoSummary.Name = "panelSysLibrariesInfoSummary";
            panelSysLibrariesInfoSummary.Size = new System.Drawing.Size(544, 292);
            panelSysLibrariesInfoSummary.TabIndex = 0;
            // 
            // selectedCabsSummaryDataGridView
            // 
            selectedCabsSummaryDataGridView.AllowUserToAddRows = false;
            selectedCabsSummaryDataGridView.AllowUserToDeleteRows = false;
            selectedCabsSummaryDataGridView.AllowUserToResizeColumns = false;
            selectedCabsSummaryDataGridView.AllowUserToResizeRows = false;
            selectedCabsSummaryDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            selectedCabsSummaryDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            selectedCabsSummaryDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            selectedCabsSummaryDataGridView.BorderStyle = BorderStyle.None;
            selectedCabsSummaryDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle30.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle30.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle30.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle30.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle30.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle30.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle30.WrapMode = DataGridViewTriState.True;
            selectedCabsSummaryDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle30;
            selectedCabsSummaryDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            selectedCabsSummaryDataGridView.Columns.AddRange(new DataGridViewColumn[] { SummaryOS, SummaryArch, SummaryLOB, SummaryModel, SummaryReleaseDate, SummaryCABFileName, SummaryVersion, SummarySize, SummaryReleaseID });
            dataGridViewCellStyle31.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle31.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle31.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle31.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle31.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle31.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle31.WrapMode = DataGridViewTriState.False;
            selectedCabsSummaryDataGridView.DefaultCellStyle = dataGridViewCellStyle31;
            selectedCabsSummaryDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            selectedCabsSummaryDataGridView.EnableHeadersVisualStyles = false;
            selectedCabsSummaryDataGridView.Location = new System.Drawing.Point(0, 0);
            selectedCabsSummaryDataGridView.Margin = new Padding(0, 15, 0, 0);
            selectedCabsSummaryDataGridView.MultiSelect = false;
            selectedCabsSummaryDataGridView.Name = "selectedCabsSummaryDataGridView";
            selectedCabsSummaryDataGridView.ReadOnly = true;
            selectedCabsSummaryDataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle32.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle32.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle32.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle32.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle32.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle32.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle32.WrapMode = DataGridViewTriState.True;
            selectedCabsSummaryDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle32;
            selectedCabsSummaryDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle33.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle33.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle33.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle33.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle33.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle33.WrapMode = DataGridViewTriState.True;
            selectedCabsSummaryDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle33;
            selectedCabsSummaryDataGridView.Size = new System.Drawing.Size(544, 223);
            selectedCabsSummaryDataGridView.TabIndex = 28;
            selectedCabsSummaryDataGridView.Visible = false;
            // 
            // SummaryOS
            // 
            SummaryOS.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryOS.DataPropertyName = "OS";
            SummaryOS.HeaderText = "Operating System";
            SummaryOS.MinimumWidth = 135;
            SummaryOS.Name = "SummaryOS";
            SummaryOS.ReadOnly = true;
            SummaryOS.Width = 135;
            // 
            // SummaryArch
            // 
            SummaryArch.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryArch.DataPropertyName = "Architecture";
            SummaryArch.HeaderText = "Architecture";
            SummaryArch.MinimumWidth = 100;
            SummaryArch.Name = "SummaryArch";
            SummaryArch.ReadOnly = true;
            // 
            // SummaryLOB
            // 
            SummaryLOB.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryLOB.DataPropertyName = "LOB";
            SummaryLOB.HeaderText = "LOB";
            SummaryLOB.MinimumWidth = 85;
            SummaryLOB.Name = "SummaryLOB";
            SummaryLOB.ReadOnly = true;
            SummaryLOB.Width = 85;
            // 
            // SummaryModel
            // 
            SummaryModel.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryModel.DataPropertyName = "Model";
            SummaryModel.HeaderText = "Model";
            SummaryModel.MinimumWidth = 85;
            SummaryModel.Name = "SummaryModel";
            SummaryModel.ReadOnly = true;
            SummaryModel.Width = 85;
            // 
            // SummaryReleaseDate
            // 
            SummaryReleaseDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryReleaseDate.DataPropertyName = "ReleaseDate";
            SummaryReleaseDate.HeaderText = "Release Date";
            SummaryReleaseDate.MinimumWidth = 132;
            SummaryReleaseDate.Name = "SummaryReleaseDate";
            SummaryReleaseDate.ReadOnly = true;
            SummaryReleaseDate.Width = 132;
            // 
            // SummaryCABFileName
            // 
            SummaryCABFileName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryCABFileName.DataPropertyName = "CABFileName";
            SummaryCABFileName.HeaderText = "Driver Library Name";
            SummaryCABFileName.MinimumWidth = 115;
            SummaryCABFileName.Name = "SummaryCABFileName";
            SummaryCABFileName.ReadOnly = true;
            SummaryCABFileName.Width = 115;
            // 
            // SummaryVersion
            // 
            SummaryVersion.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummaryVersion.DataPropertyName = "Version";
            SummaryVersion.HeaderText = "Version";
            SummaryVersion.MinimumWidth = 75;
            SummaryVersion.Name = "SummaryVersion";
            SummaryVersion.ReadOnly = true;
            SummaryVersion.Width = 75;
            // 
            // SummarySize
            // 
            SummarySize.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            SummarySize.DataPropertyName = "Size";
            SummarySize.HeaderText = "Size";
            SummarySize.MinimumWidth = 85;
            SummarySize.Name = "SummarySize";
            SummarySize.ReadOnly = true;
            SummarySize.Width = 85;
            // 
            // SummaryReleaseID
            // 
            SummaryReleaseID.DataPropertyName = "ReleaseID";
            SummaryReleaseID.HeaderText = "";
            SummaryReleaseID.Name = "SummaryReleaseID";
            SummaryReleaseID.ReadOnly = true;
            SummaryReleaseID.Visible = false;
            SummaryReleaseID.Width = 18;
            // 
            // selectedPackSummaryDataGridView
            // 
            selectedPackSummaryDataGridView.AllowUserToAddRows = false;
            selectedPackSummaryDataGridView.AllowUserToDeleteRows = false;
            selectedPackSummaryDataGridView.AllowUserToResizeColumns = false;
            selectedPackSummaryDataGridView.AllowUserToResizeRows = false;
            selectedPackSummaryDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            selectedPackSummaryDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            selectedPackSummaryDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            selectedPackSummaryDataGridView.BorderStyle = BorderStyle.None;
            selectedPackSummaryDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle34.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle34.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle34.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle34.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle34.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle34.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle34.WrapMode = DataGridViewTriState.True;
            selectedPackSummaryDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle34;
            selectedPackSummaryDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            selectedPackSummaryDataGridView.Columns.AddRange(new DataGridViewColumn[] { Lib_SummaryOS, Lib_SummaryArch, Lib_SummaryModel, Lib_SummaryVersion, Lib_SummaryReleaseDate, Lib_SummaryReleaseID });
            dataGridViewCellStyle35.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle35.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle35.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle35.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle35.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle35.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle35.WrapMode = DataGridViewTriState.False;
            selectedPackSummaryDataGridView.DefaultCellStyle = dataGridViewCellStyle35;
            selectedPackSummaryDataGridView.Dock = DockStyle.Fill;
            selectedPackSummaryDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            selectedPackSummaryDataGridView.EnableHeadersVisualStyles = false;
            selectedPackSummaryDataGridView.Location = new System.Drawing.Point(0, 0);
            selectedPackSummaryDataGridView.Margin = new Padding(0, 15, 0, 0);
            selectedPackSummaryDataGridView.MultiSelect = false;
            selectedPackSummaryDataGridView.Name = "selectedPackSummaryDataGridView";
            selectedPackSummaryDataGridView.ReadOnly = true;
            selectedPackSummaryDataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            selectedPackSummaryDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle36.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle36.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle36.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle36.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            selectedPackSummaryDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle36;
            selectedPackSummaryDataGridView.Size = new System.Drawing.Size(544, 292);
            selectedPackSummaryDataGridView.TabIndex = 30;
            selectedPackSummaryDataGridView.Visible = false;
            // 
            // Lib_SummaryOS
            // 
            Lib_SummaryOS.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Lib_SummaryOS.DataPropertyName = "OS";
            Lib_SummaryOS.HeaderText = "Operating System";
            Lib_SummaryOS.MinimumWidth = 135;
            Lib_SummaryOS.Name = "Lib_SummaryOS";
            Lib_SummaryOS.ReadOnly = true;
            Lib_SummaryOS.Width = 135;
            // 
            // Lib_SummaryArch
            // 
            Lib_SummaryArch.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Lib_SummaryArch.DataPropertyName = "Architecture";
            Lib_SummaryArch.HeaderText = "Architecture";
            Lib_SummaryArch.MinimumWidth = 90;
            Lib_SummaryArch.Name = "Lib_SummaryArch";
            Lib_SummaryArch.ReadOnly = true;
            Lib_SummaryArch.Width = 90;
            // 
            // Lib_SummaryModel
            // 
            Lib_SummaryModel.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Lib_SummaryModel.DataPropertyName = "Model";
            Lib_SummaryModel.HeaderText = "Model";
            Lib_SummaryModel.MinimumWidth = 95;
            Lib_SummaryModel.Name = "Lib_SummaryModel";
            Lib_SummaryModel.ReadOnly = true;
            Lib_SummaryModel.Width = 95;
            // 
            // Lib_SummaryVersion
            // 
            Lib_SummaryVersion.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Lib_SummaryVersion.DataPropertyName = "Version";
            Lib_SummaryVersion.HeaderText = "Version";
            Lib_SummaryVersion.MinimumWidth = 85;
            Lib_SummaryVersion.Name = "Lib_SummaryVersion";
            Lib_SummaryVersion.ReadOnly = true;
            Lib_SummaryVersion.Width = 85;
            // 
            // Lib_SummaryReleaseDate
            // 
            Lib_SummaryReleaseDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Lib_SummaryReleaseDate.DataPropertyName = "ReleaseDate";
            Lib_SummaryReleaseDate.HeaderText = "Release Date";
            Lib_SummaryReleaseDate.MinimumWidth = 100;
            Lib_SummaryReleaseDate.Name = "Lib_SummaryReleaseDate";
            Lib_SummaryReleaseDate.ReadOnly = true;
            // 
            // Lib_SummaryReleaseID
            // 
            Lib_SummaryReleaseID.DataPropertyName = "ReleaseID";
            Lib_SummaryReleaseID.HeaderText = "";
            Lib_SummaryReleaseID.Name = "Lib_SummaryReleaseID";
            Lib_SummaryReleaseID.ReadOnly = true;
            Lib_SummaryReleaseID.Visible = false;
            Lib_SummaryReleaseID.Width = 18;
            // 
            // panelWinPELibrariesSummary
            // 
            panelWinPELibrariesSummary.Controls.Add(summaryTableLayoutPanel);
            panelWinPELibrariesSummary.Location = new System.Drawing.Point(23, 27);
            panelWinPELibrariesSummary.Margin = new Padding(15);
            panelWinPELibrariesSummary.Name = "panelWinPELibrariesSummary";
            panelWinPELibrariesSummary.Size = new System.Drawing.Size(558, 410);
            panelWinPELibrariesSummary.TabIndex = 3;
            panelWinPELibrariesSummary.Visible = false;
            // 
            // summaryTableLayoutPanel
            // 
            summaryTableLayoutPanel.ColumnCount = 1;
            summaryTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            summaryTableLayoutPanel.Controls.Add(summaryTitleLbl, 0, 0);
            summaryTableLayoutPanel.Controls.Add(DriverLibrariesLbl, 0, 2);
            summaryTableLayoutPanel.Controls.Add(summaryOptionsInfoTablelayout, 0, 1);
            summaryTableLayoutPanel.Controls.Add(panelWinPELibrariesInfo, 0, 3);
            summaryTableLayoutPanel.Dock = DockStyle.Fill;
            summaryTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            summaryTableLayoutPanel.Name = "summaryTableLayoutPanel";
            summaryTableLayoutPanel.RowCount = 4;
            summaryTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            summaryTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            summaryTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            summaryTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 70F));
            summaryTableLayoutPanel.Size = new System.Drawing.Size(558, 410);
            summaryTableLayoutPanel.TabIndex = 2;
            // 
            // summaryTitleLbl
            // 
            summaryTitleLbl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            summaryTitleLbl.AutoSize = true;
            summaryTitleLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            summaryTitleLbl.ForeColor = System.Drawing.SystemColors.ControlText;
            summaryTitleLbl.Location = new System.Drawing.Point(0, 2);
            summaryTitleLbl.Margin = new Padding(0);
            summaryTitleLbl.Name = "summaryTitleLbl";
            summaryTitleLbl.Size = new System.Drawing.Size(558, 15);
            summaryTitleLbl.TabIndex = 24;
            summaryTitleLbl.Text = "Summary:";
            // 
            // DriverLibrariesLbl
            // 
            DriverLibrariesLbl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            DriverLibrariesLbl.AutoSize = true;
            DriverLibrariesLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            DriverLibrariesLbl.Location = new System.Drawing.Point(10, 133);
            DriverLibrariesLbl.Margin = new Padding(10, 0, 0, 0);
            DriverLibrariesLbl.Name = "DriverLibrariesLbl";
            DriverLibrariesLbl.Size = new System.Drawing.Size(548, 15);
            DriverLibrariesLbl.TabIndex = 27;
            DriverLibrariesLbl.Text = "Driver libraries information:";
            DriverLibrariesLbl.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // summaryOptionsInfoTablelayout
            // 
            summaryOptionsInfoTablelayout.ColumnCount = 2;
            summaryOptionsInfoTablelayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23.06238F));
            summaryOptionsInfoTablelayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 76.93762F));
            summaryOptionsInfoTablelayout.Controls.Add(summaryDistPtsLbl, 0, 0);
            summaryOptionsInfoTablelayout.Controls.Add(destPathLbl, 0, 1);
            summaryOptionsInfoTablelayout.Controls.Add(bootImgsLbl, 0, 2);
            summaryOptionsInfoTablelayout.Controls.Add(winPEToolsPathLbl, 0, 3);
            summaryOptionsInfoTablelayout.Controls.Add(destPathValueLbl, 1, 1);
            summaryOptionsInfoTablelayout.Controls.Add(winPEToolsPathValueLbl, 1, 3);
            summaryOptionsInfoTablelayout.Controls.Add(distPtsListBox, 1, 0);
            summaryOptionsInfoTablelayout.Controls.Add(bootImgsListBox, 1, 2);
            summaryOptionsInfoTablelayout.Dock = DockStyle.Fill;
            summaryOptionsInfoTablelayout.Location = new System.Drawing.Point(10, 20);
            summaryOptionsInfoTablelayout.Margin = new Padding(10, 0, 0, 0);
            summaryOptionsInfoTablelayout.Name = "summaryOptionsInfoTablelayout";
            summaryOptionsInfoTablelayout.RowCount = 4;
            summaryOptionsInfoTablelayout.RowStyles.Add(new RowStyle(SizeType.Percent, 35F));
            summaryOptionsInfoTablelayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            summaryOptionsInfoTablelayout.RowStyles.Add(new RowStyle(SizeType.Percent, 65F));
            summaryOptionsInfoTablelayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            summaryOptionsInfoTablelayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            summaryOptionsInfoTablelayout.Size = new System.Drawing.Size(548, 111);
            summaryOptionsInfoTablelayout.TabIndex = 28;
            // 
            // summaryDistPtsLbl
            // 
            summaryDistPtsLbl.AutoSize = true;
            summaryDistPtsLbl.Location = new System.Drawing.Point(3, 0);
            summaryDistPtsLbl.Name = "summaryDistPtsLbl";
            summaryDistPtsLbl.Size = new System.Drawing.Size(111, 15);
            summaryDistPtsLbl.TabIndex = 0;
            summaryDistPtsLbl.Text = "Distribution Points :";
            // 
            // destPathLbl
            // 
            destPathLbl.AutoSize = true;
            destPathLbl.Location = new System.Drawing.Point(3, 24);
            destPathLbl.Name = "destPathLbl";
            destPathLbl.Size = new System.Drawing.Size(100, 15);
            destPathLbl.TabIndex = 1;
            destPathLbl.Text = "Destination path :";
            // 
            // bootImgsLbl
            // 
            bootImgsLbl.AutoSize = true;
            bootImgsLbl.Location = new System.Drawing.Point(3, 44);
            bootImgsLbl.Name = "bootImgsLbl";
            bootImgsLbl.Size = new System.Drawing.Size(79, 15);
            bootImgsLbl.TabIndex = 2;
            bootImgsLbl.Text = "Boot images :";
            // 
            // winPEToolsPathLbl
            // 
            winPEToolsPathLbl.AutoSize = true;
            winPEToolsPathLbl.Location = new System.Drawing.Point(3, 90);
            winPEToolsPathLbl.Name = "winPEToolsPathLbl";
            winPEToolsPathLbl.Size = new System.Drawing.Size(103, 15);
            winPEToolsPathLbl.TabIndex = 3;
            winPEToolsPathLbl.Text = "WinPE tools path :";
            // 
            // destPathValueLbl
            // 
            destPathValueLbl.AutoEllipsis = true;
            destPathValueLbl.AutoSize = true;
            destPathValueLbl.Location = new System.Drawing.Point(129, 24);
            destPathValueLbl.Name = "destPathValueLbl";
            destPathValueLbl.Size = new System.Drawing.Size(0, 15);
            destPathValueLbl.TabIndex = 6;
            // 
            // winPEToolsPathValueLbl
            // 
            winPEToolsPathValueLbl.AutoEllipsis = true;
            winPEToolsPathValueLbl.AutoSize = true;
            winPEToolsPathValueLbl.Location = new System.Drawing.Point(129, 90);
            winPEToolsPathValueLbl.Name = "winPEToolsPathValueLbl";
            winPEToolsPathValueLbl.Size = new System.Drawing.Size(0, 15);
            winPEToolsPathValueLbl.TabIndex = 7;
            // 
            // distPtsListBox
            // 
            distPtsListBox.BackColor = System.Drawing.SystemColors.Control;
            distPtsListBox.BorderStyle = BorderStyle.None;
            distPtsListBox.Dock = DockStyle.Fill;
            distPtsListBox.FormattingEnabled = true;
            distPtsListBox.IntegralHeight = false;
            distPtsListBox.ItemHeight = 15;
            distPtsListBox.Location = new System.Drawing.Point(129, 3);
            distPtsListBox.Name = "distPtsListBox";
            distPtsListBox.SelectionMode = SelectionMode.None;
            distPtsListBox.Size = new System.Drawing.Size(416, 18);
            distPtsListBox.TabIndex = 8;
            // 
            // bootImgsListBox
            // 
            bootImgsListBox.BackColor = System.Drawing.SystemColors.Control;
            bootImgsListBox.BorderStyle = BorderStyle.None;
            bootImgsListBox.FormattingEnabled = true;
            bootImgsListBox.IntegralHeight = false;
            bootImgsListBox.ItemHeight = 15;
            bootImgsListBox.Location = new System.Drawing.Point(129, 47);
            bootImgsListBox.Name = "bootImgsListBox";
            bootImgsListBox.SelectionMode = SelectionMode.None;
            bootImgsListBox.Size = new System.Drawing.Size(413, 40);
            bootImgsListBox.TabIndex = 9;
            // 
            // panelWinPELibrariesInfo
            // 
            panelWinPELibrariesInfo.Controls.Add(winPESelectedCABDataGridView);
            panelWinPELibrariesInfo.Location = new System.Drawing.Point(10, 151);
            panelWinPELibrariesInfo.Margin = new Padding(10, 0, 0, 0);
            panelWinPELibrariesInfo.Name = "panelWinPELibrariesInfo";
            panelWinPELibrariesInfo.Size = new System.Drawing.Size(544, 259);
            panelWinPELibrariesInfo.TabIndex = 0;
            // 
            // winPESelectedCABDataGridView
            // 
            winPESelectedCABDataGridView.AllowUserToAddRows = false;
            winPESelectedCABDataGridView.AllowUserToDeleteRows = false;
            winPESelectedCABDataGridView.AllowUserToResizeColumns = false;
            winPESelectedCABDataGridView.AllowUserToResizeRows = false;
            winPESelectedCABDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            winPESelectedCABDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            winPESelectedCABDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            winPESelectedCABDataGridView.BorderStyle = BorderStyle.None;
            winPESelectedCABDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle37.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle37.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle37.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle37.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle37.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle37.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle37.WrapMode = DataGridViewTriState.True;
            winPESelectedCABDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle37;
            winPESelectedCABDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            winPESelectedCABDataGridView.Columns.AddRange(new DataGridViewColumn[] { Winpe_SummaryOS, Winpe_SummaryArch, Winpe_SummaryPEVersion, Winpe_SummaryVersion, Winpe_SummaryReleaseDate, Winpe_SummaryReleaseID });
            dataGridViewCellStyle38.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle38.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle38.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle38.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle38.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle38.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle38.WrapMode = DataGridViewTriState.False;
            winPESelectedCABDataGridView.DefaultCellStyle = dataGridViewCellStyle38;
            winPESelectedCABDataGridView.Dock = DockStyle.Fill;
            winPESelectedCABDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            winPESelectedCABDataGridView.EnableHeadersVisualStyles = false;
            winPESelectedCABDataGridView.Location = new System.Drawing.Point(0, 0);
            winPESelectedCABDataGridView.Margin = new Padding(0, 15, 0, 0);
            winPESelectedCABDataGridView.MultiSelect = false;
            winPESelectedCABDataGridView.Name = "winPESelectedCABDataGridView";
            winPESelectedCABDataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            winPESelectedCABDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle39.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle39.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle39.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle39.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            winPESelectedCABDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle39;
            winPESelectedCABDataGridView.Size = new System.Drawing.Size(544, 259);
            winPESelectedCABDataGridView.TabIndex = 30;
            winPESelectedCABDataGridView.Visible = false;
            // 
            // Winpe_SummaryOS
            // 
            Winpe_SummaryOS.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Winpe_SummaryOS.DataPropertyName = "OS";
            Winpe_SummaryOS.HeaderText = "Operating System";
            Winpe_SummaryOS.MinimumWidth = 135;
            Winpe_SummaryOS.Name = "Winpe_SummaryOS";
            Winpe_SummaryOS.ReadOnly = true;
            Winpe_SummaryOS.Width = 135;
            // 
            // Winpe_SummaryArch
            // 
            Winpe_SummaryArch.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Winpe_SummaryArch.DataPropertyName = "Architecture";
            Winpe_SummaryArch.HeaderText = "Architecture";
            Winpe_SummaryArch.MinimumWidth = 90;
            Winpe_SummaryArch.Name = "Winpe_SummaryArch";
            Winpe_SummaryArch.ReadOnly = true;
            Winpe_SummaryArch.Width = 90;
            // 
            // Winpe_SummaryPEVersion
            // 
            Winpe_SummaryPEVersion.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Winpe_SummaryPEVersion.DataPropertyName = "WinPEVersion";
            Winpe_SummaryPEVersion.HeaderText = "Windows PE Version";
            Winpe_SummaryPEVersion.MinimumWidth = 135;
            Winpe_SummaryPEVersion.Name = "Winpe_SummaryPEVersion";
            Winpe_SummaryPEVersion.ReadOnly = true;
            Winpe_SummaryPEVersion.Width = 135;
            // 
            // Winpe_SummaryVersion
            // 
            Winpe_SummaryVersion.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Winpe_SummaryVersion.DataPropertyName = "Version";
            Winpe_SummaryVersion.HeaderText = "Version";
            Winpe_SummaryVersion.MinimumWidth = 85;
            Winpe_SummaryVersion.Name = "Winpe_SummaryVersion";
            Winpe_SummaryVersion.ReadOnly = true;
            Winpe_SummaryVersion.Width = 85;
            // 
            // Winpe_SummaryReleaseDate
            // 
            Winpe_SummaryReleaseDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Winpe_SummaryReleaseDate.DataPropertyName = "ReleaseDate";
            Winpe_SummaryReleaseDate.HeaderText = "Release Date";
            Winpe_SummaryReleaseDate.MinimumWidth = 100;
            Winpe_SummaryReleaseDate.Name = "Winpe_SummaryReleaseDate";
            Winpe_SummaryReleaseDate.ReadOnly = true;
            // 
            // Winpe_SummaryReleaseID
            // 
            Winpe_SummaryReleaseID.DataPropertyName = "ReleaseID";
            Winpe_SummaryReleaseID.HeaderText = "";
            Winpe_SummaryReleaseID.Name = "Winpe_SummaryReleaseID";
            Winpe_SummaryReleaseID.ReadOnly = true;
            Winpe_SummaryReleaseID.Visible = false;
            Winpe_SummaryReleaseID.Width = 18;
            // 
            // statusTabPage
            // 
            statusTabPage.BackColor = System.Drawing.SystemColors.Control;
            statusTabPage.Controls.Add(tableLayoutStatusPanel);
            statusTabPage.Location = new System.Drawing.Point(4, 24);
            statusTabPage.Name = "statusTabPage";
            statusTabPage.Size = new System.Drawing.Size(605, 380);
            statusTabPage.TabIndex = 2;
            // 
            // tableLayoutStatusPanel
            // 
            tableLayoutStatusPanel.BackColor = System.Drawing.SystemColors.Control;
            tableLayoutStatusPanel.ColumnCount = 1;
            tableLayoutStatusPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutStatusPanel.Controls.Add(acctivityPanel, 0, 4);
            tableLayoutStatusPanel.Controls.Add(cabImportProgressBar, 0, 2);
            tableLayoutStatusPanel.Controls.Add(statusInfoLbl, 0, 0);
            tableLayoutStatusPanel.Location = new System.Drawing.Point(30, 30);
            tableLayoutStatusPanel.Margin = new Padding(0);
            tableLayoutStatusPanel.Name = "tableLayoutStatusPanel";
            tableLayoutStatusPanel.RowCount = 6;
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 13F));
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 12F));
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 356F));
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 19F));
            tableLayoutStatusPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutStatusPanel.Size = new System.Drawing.Size(554, 433);
            tableLayoutStatusPanel.TabIndex = 0;
            // 
            // acctivityPanel
            // 
            acctivityPanel.Controls.Add(clearLogsCheckBox);
            acctivityPanel.Controls.Add(processDetailsLbl);
            acctivityPanel.Controls.Add(processDetailsDataGridView);
            acctivityPanel.Location = new System.Drawing.Point(3, 95);
            acctivityPanel.Name = "acctivityPanel";
            acctivityPanel.Size = new System.Drawing.Size(548, 335);
            acctivityPanel.TabIndex = 6;
            // 
            // clearLogsCheckBox
            // 
            clearLogsCheckBox.AutoSize = true;
            clearLogsCheckBox.Location = new System.Drawing.Point(0, 310);
            clearLogsCheckBox.Name = "clearLogsCheckBox";
            clearLogsCheckBox.Size = new System.Drawing.Size(245, 19);
            clearLogsCheckBox.TabIndex = 2;
            clearLogsCheckBox.Text = "Delete driver package logs for this session";
            clearLogsCheckBox.UseVisualStyleBackColor = true;
            clearLogsCheckBox.CheckedChanged += clearLogsCheckBox_CheckedChanged;
            // 
            // processDetailsLbl
            // 
            processDetailsLbl.AutoSize = true;
            processDetailsLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            processDetailsLbl.Location = new System.Drawing.Point(3, 9);
            processDetailsLbl.Name = "processDetailsLbl";
            processDetailsLbl.Size = new System.Drawing.Size(93, 15);
            processDetailsLbl.TabIndex = 1;
            processDetailsLbl.Text = "Process Details:";
            // 
            // processDetailsDataGridView
            // 
            processDetailsDataGridView.AllowUserToAddRows = false;
            processDetailsDataGridView.AllowUserToDeleteRows = false;
            processDetailsDataGridView.AllowUserToResizeColumns = false;
            processDetailsDataGridView.AllowUserToResizeRows = false;
            processDetailsDataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            processDetailsDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            processDetailsDataGridView.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewCellStyle40.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle40.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle40.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle40.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle40.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle40.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle40.WrapMode = DataGridViewTriState.True;
            processDetailsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle40;
            processDetailsDataGridView.ColumnHeadersHeight = 25;
            processDetailsDataGridView.Columns.AddRange(new DataGridViewColumn[] { TimeStamp, Message });
            processDetailsDataGridView.Location = new System.Drawing.Point(0, 27);
            processDetailsDataGridView.Name = "processDetailsDataGridView";
            processDetailsDataGridView.ReadOnly = true;
            processDetailsDataGridView.RowHeadersVisible = false;
            processDetailsDataGridView.Size = new System.Drawing.Size(545, 271);
            processDetailsDataGridView.TabIndex = 0;
            // 
            // TimeStamp
            // 
            TimeStamp.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            TimeStamp.DataPropertyName = "DateTime";
            dataGridViewCellStyle41.Format = "G";
            dataGridViewCellStyle41.NullValue = null;
            TimeStamp.DefaultCellStyle = dataGridViewCellStyle41;
            TimeStamp.HeaderText = "Timestamp";
            TimeStamp.MinimumWidth = 100;
            TimeStamp.Name = "TimeStamp";
            TimeStamp.ReadOnly = true;
            // 
            // Message
            // 
            Message.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            Message.DataPropertyName = "Message";
            Message.HeaderText = "Message";
            Message.MinimumWidth = 440;
            Message.Name = "Message";
            Message.ReadOnly = true;
            Message.Width = 440;
            // 
            // cabImportProgressBar
            // 
            cabImportProgressBar.Location = new System.Drawing.Point(30, 52);
            cabImportProgressBar.Margin = new Padding(30, 3, 30, 3);
            cabImportProgressBar.Name = "cabImportProgressBar";
            cabImportProgressBar.Size = new System.Drawing.Size(475, 19);
            cabImportProgressBar.Style = ProgressBarStyle.Marquee;
            cabImportProgressBar.TabIndex = 3;
            // 
            // statusInfoLbl
            // 
            statusInfoLbl.BackColor = System.Drawing.SystemColors.Control;
            statusInfoLbl.BorderStyle = BorderStyle.None;
            statusInfoLbl.ForeColor = System.Drawing.SystemColors.WindowText;
            statusInfoLbl.Location = new System.Drawing.Point(0, 0);
            statusInfoLbl.Margin = new Padding(0);
            statusInfoLbl.MaximumSize = new System.Drawing.Size(535, 30);
            statusInfoLbl.Multiline = true;
            statusInfoLbl.Name = "statusInfoLbl";
            statusInfoLbl.ReadOnly = true;
            statusInfoLbl.Size = new System.Drawing.Size(535, 30);
            statusInfoLbl.TabIndex = 8;
            statusInfoLbl.Click += statusInfoLbl_DisableFeatures;
            statusInfoLbl.TextChanged += statusInfoLbl_DisableFeatures;
            statusInfoLbl.DoubleClick += statusInfoLbl_DisableFeatures;
            statusInfoLbl.MouseLeave += statusInfoLbl_DisableFeatures;
            // 
            // windowTitlePanel
            // 
            windowTitlePanel.BackColor = System.Drawing.SystemColors.Window;
            mainTableLayoutPanel.SetColumnSpan(windowTitlePanel, 3);
            windowTitlePanel.Controls.Add(subTitleLbl);
            windowTitlePanel.Controls.Add(subTitleImage);
            windowTitlePanel.Dock = DockStyle.Fill;
            windowTitlePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            windowTitlePanel.Location = new System.Drawing.Point(3, 3);
            windowTitlePanel.Name = "windowTitlePanel";
            windowTitlePanel.Size = new System.Drawing.Size(743, 63);
            windowTitlePanel.TabIndex = 0;
            // 
            // subTitleLbl
            // 
            subTitleLbl.AutoSize = true;
            subTitleLbl.Font = new System.Drawing.Font("Segoe UI", 12F);
            subTitleLbl.ForeColor = System.Drawing.Color.Black;
            subTitleLbl.Location = new System.Drawing.Point(82, 22);
            subTitleLbl.Name = "subTitleLbl";
            subTitleLbl.Size = new System.Drawing.Size(109, 21);
            subTitleLbl.TabIndex = 1;
            subTitleLbl.Text = "Import drivers";
            // 
            // subTitleImage
            // 
            subTitleImage.Image = (System.Drawing.Image)resources.GetObject("subTitleImage.Image");
            subTitleImage.Location = new System.Drawing.Point(19, 12);
            subTitleImage.Name = "subTitleImage";
            subTitleImage.Size = new System.Drawing.Size(50, 50);
            subTitleImage.SizeMode = PictureBoxSizeMode.StretchImage;
            subTitleImage.TabIndex = 0;
            subTitleImage.TabStop = false;
            // 
            // sideNavigationTreeView
            // 
            sideNavigationTreeView.BackColor = System.Drawing.SystemColors.Control;
            sideNavigationTreeView.BorderStyle = BorderStyle.None;
            sideNavigationTreeView.Dock = DockStyle.Fill;
            sideNavigationTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            sideNavigationTreeView.Font = new System.Drawing.Font("Segoe UI", 9F);
            sideNavigationTreeView.FullRowSelect = true;
            sideNavigationTreeView.HideSelection = false;
            sideNavigationTreeView.Indent = 20;
            sideNavigationTreeView.ItemHeight = 25;
            sideNavigationTreeView.Location = new System.Drawing.Point(3, 72);
            sideNavigationTreeView.Margin = new Padding(3, 3, 0, 0);
            sideNavigationTreeView.Name = "sideNavigationTreeView";
            treeNode1.BackColor = System.Drawing.SystemColors.Highlight;
            treeNode1.ForeColor = System.Drawing.SystemColors.HighlightText;
            treeNode1.Name = "SourceSelect";
            treeNode1.Text = "Select Library Source";
            treeNode2.ForeColor = System.Drawing.Color.Gray;
            treeNode2.Name = "SelectCabs";
            treeNode2.Text = "Select Driver Libraries";
            treeNode3.ForeColor = System.Drawing.Color.Gray;
            treeNode3.Name = "Configuration";
            treeNode3.Text = "Select Options";
            treeNode4.ForeColor = System.Drawing.Color.Gray;
            treeNode4.Name = "Summary";
            treeNode4.Text = "Summary";
            treeNode5.ForeColor = System.Drawing.Color.Gray;
            treeNode5.Name = "Status";
            treeNode5.Text = "Progress";
            sideNavigationTreeView.Nodes.AddRange(new TreeNode[] { treeNode1, treeNode2, treeNode3, treeNode4, treeNode5 });
            sideNavigationTreeView.Scrollable = false;
            sideNavigationTreeView.ShowLines = false;
            sideNavigationTreeView.ShowPlusMinus = false;
            sideNavigationTreeView.ShowRootLines = false;
            sideNavigationTreeView.Size = new System.Drawing.Size(129, 458);
            sideNavigationTreeView.TabIndex = 1;
            sideNavigationTreeView.DrawNode += sideNavigationTreeView_DrawNode;
            sideNavigationTreeView.AfterSelect += sideNavigationTreeView_AfterSelect;
            sideNavigationTreeView.NodeMouseDoubleClick += sideNavigationTreeView_NodeMouseDoubleClick;
            // 
            // verticalSeperatorLbl
            // 
            verticalSeperatorLbl.BackColor = System.Drawing.SystemColors.Window;
            verticalSeperatorLbl.Dock = DockStyle.Fill;
            verticalSeperatorLbl.ForeColor = System.Drawing.SystemColors.Window;
            verticalSeperatorLbl.Location = new System.Drawing.Point(135, 69);
            verticalSeperatorLbl.Margin = new Padding(3, 0, 2, 0);
            verticalSeperatorLbl.Name = "verticalSeperatorLbl";
            verticalSeperatorLbl.Size = new System.Drawing.Size(1, 461);
            verticalSeperatorLbl.TabIndex = 3;
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 1;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.Location = new System.Drawing.Point(38, 30);
            tableLayoutPanel4.Margin = new Padding(30, 30, 30, 0);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.RowCount = 3;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel4.Size = new System.Drawing.Size(513, 133);
            tableLayoutPanel4.TabIndex = 0;
            // 
            // downloadStatuTextBoxR
            // 
            downloadStatuTextBoxR.BackColor = System.Drawing.SystemColors.Control;
            downloadStatuTextBoxR.BorderStyle = BorderStyle.None;
            downloadStatuTextBoxR.Dock = DockStyle.Fill;
            downloadStatuTextBoxR.Location = new System.Drawing.Point(0, 0);
            downloadStatuTextBoxR.Margin = new Padding(0);
            downloadStatuTextBoxR.Multiline = true;
            downloadStatuTextBoxR.Name = "downloadStatuTextBoxR";
            downloadStatuTextBoxR.ReadOnly = true;
            downloadStatuTextBoxR.Size = new System.Drawing.Size(513, 49);
            downloadStatuTextBoxR.TabIndex = 0;
            // 
            // textBox1
            // 
            textBox1.BackColor = System.Drawing.SystemColors.Control;
            textBox1.BorderStyle = BorderStyle.None;
            textBox1.Dock = DockStyle.Fill;
            textBox1.Location = new System.Drawing.Point(0, 0);
            textBox1.Margin = new Padding(0);
            textBox1.Multiline = true;
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            textBox1.Size = new System.Drawing.Size(513, 49);
            textBox1.TabIndex = 0;
            // 
            // progressBar1
            // 
            progressBar1.ForeColor = System.Drawing.SystemColors.Control;
            progressBar1.Location = new System.Drawing.Point(10, 54);
            progressBar1.Margin = new Padding(10, 5, 10, 5);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(493, 23);
            progressBar1.TabIndex = 1;
            // 
            // textBox2
            // 
            textBox2.BackColor = System.Drawing.SystemColors.Control;
            textBox2.BorderStyle = BorderStyle.None;
            textBox2.Dock = DockStyle.Fill;
            textBox2.ForeColor = System.Drawing.Color.Red;
            textBox2.Location = new System.Drawing.Point(0, 98);
            textBox2.Margin = new Padding(0);
            textBox2.Multiline = true;
            textBox2.Name = "textBox2";
            textBox2.ReadOnly = true;
            textBox2.Size = new System.Drawing.Size(513, 35);
            textBox2.TabIndex = 2;
            textBox2.Text = "test";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 1;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.Controls.Add(textBox1, 0, 0);
            tableLayoutPanel5.Controls.Add(progressBar1, 0, 1);
            tableLayoutPanel5.Controls.Add(textBox2, 0, 2);
            tableLayoutPanel5.Location = new System.Drawing.Point(30, 30);
            tableLayoutPanel5.Margin = new Padding(30, 30, 30, 0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 3;
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel5.Size = new System.Drawing.Size(513, 133);
            tableLayoutPanel5.TabIndex = 1;
            // 
            // textBox9
            // 
            textBox9.Location = new System.Drawing.Point(0, 0);
            textBox9.Name = "textBox9";
            textBox9.Size = new System.Drawing.Size(100, 20);
            textBox9.TabIndex = 0;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridView1.BorderStyle = BorderStyle.Fixed3D;
            dataGridView1.Location = new System.Drawing.Point(3, 178);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.Size = new System.Drawing.Size(240, 150);
            dataGridView1.TabIndex = 9;
            // 
            // panel2
            // 
            panel2.Location = new System.Drawing.Point(0, 0);
            panel2.Margin = new Padding(0);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(451, 48);
            panel2.TabIndex = 0;
            // 
            // DriverLibraryImportForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = closeBtn;
            ClientSize = new System.Drawing.Size(789, 560);
            Controls.Add(mainTableLayoutPanel);
            Font = new System.Drawing.Font("Segoe UI", 9F);
            FormBorderStyle = FormBorderStyle.Sizable;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = true;
            MinimizeBox = true;
            MinimumSize = new System.Drawing.Size(760, 539);
            Name = "DriverLibraryImportForm";
            ShowInTaskbar = true;
            Text = "WinPE Driver Library Import Wizard";
            this.Title = "WinPE Driver Library Import Wizard";
            FormClosing += DriverLibraryImportForm_FormClosing;
            Load += DriverLibraryImportForm_Load;
            Resize += DriverLibraryImportForm_Resize;
            mainTableLayoutPanel.ResumeLayout(false);
            HeadertableLayoutPanel.ResumeLayout(false);
            footerPanel.ResumeLayout(false);
            wizardPanel.ResumeLayout(false);
            driverLibImportTabControl.ResumeLayout(false);
            selectSourceTabPage.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            mainTabPanel.ResumeLayout(false);
            driverLibSourcetableLayoutPanel.ResumeLayout(false);
            driverLibSourcetableLayoutPanel.PerformLayout();
            sourceSelectionPanel.ResumeLayout(false);
            sourceSelectionPanel.PerformLayout();
            panelProxySettings.ResumeLayout(false);
            tableLayoutPanelProxyOptions.ResumeLayout(false);
            panelProxyInfo.ResumeLayout(false);
            tableLayoutPanelProxyInfo.ResumeLayout(false);
            tableLayoutPanelProxyInfo.PerformLayout();
            panelServerInfo.ResumeLayout(false);
            tableLayoutPanelServerInfo.ResumeLayout(false);
            tableLayoutPanelServerInfo.PerformLayout();
            panelProxyCredentials.ResumeLayout(false);
            tableLayoutPanelProxyCredentials.ResumeLayout(false);
            tableLayoutPanelProxyCredentials.PerformLayout();
            panelProxyOptions.ResumeLayout(false);
            panelProxyOptions.PerformLayout();
            driverCABPanel.ResumeLayout(false);
            driverCABPanel.PerformLayout();
            localCabselectTableLayoutPanel.ResumeLayout(false);
            localCabselectTableLayoutPanel.PerformLayout();
            filterTabPage.ResumeLayout(false);
            filterTabPage.PerformLayout();
            SystemCatalogFilterPagePanel.ResumeLayout(false);
            filterTableLayoutPanel.ResumeLayout(false);
            filterTableLayoutPanel.PerformLayout();
            SystemFilterPanel.ResumeLayout(false);
            SysFilterTableLayoutPanel.ResumeLayout(false);
            SysFilterTableLayoutPanel.PerformLayout();
            releaseDateRangePanel.ResumeLayout(false);
            releaseDateRangePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)SystemFilterDataGridView).EndInit();
            DownloadPanel.ResumeLayout(false);
            DownloadTableLayoutPanel.ResumeLayout(false);
            DownloadTableLayoutPanel.PerformLayout();
            SystemLibrariesPanel.ResumeLayout(false);
            systemLibrariesTableLayoutPanel.ResumeLayout(false);
            systemLibrariesTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)systemLibrariesDataGridView).EndInit();
            WinPeFilterPagePanel.ResumeLayout(false);
            WinpeFiltertableLayoutPanel.ResumeLayout(false);
            WinpeFiltertableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)WinpeDataGridView).EndInit();
            configurationTabPage.ResumeLayout(false);
            sysDrvrLibConfigPanel.ResumeLayout(false);
            sysDvrLibSettingsTableLayoutPnl.ResumeLayout(false);
            sysDvrLibSettingsTableLayoutPnl.PerformLayout();
            winPEConfigPanel.ResumeLayout(false);
            winPESettingsTableLayoutPnl.ResumeLayout(false);
            winPESettingsTableLayoutPnl.PerformLayout();
            summaryTabPage.ResumeLayout(false);
            panelSystemDriverLibrariesSummary.ResumeLayout(false);
            tableLayoutPanelSysLibrariesSummary.ResumeLayout(false);
            tableLayoutPanelSysLibrariesSummary.PerformLayout();
            tableLayoutPanelSysConfig.ResumeLayout(false);
            tableLayoutPanelSysConfig.PerformLayout();
            panelSysLibrariesInfoSummary.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)selectedCabsSummaryDataGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)selectedPackSummaryDataGridView).EndInit();
            panelWinPELibrariesSummary.ResumeLayout(false);
            summaryTableLayoutPanel.ResumeLayout(false);
            summaryTableLayoutPanel.PerformLayout();
            summaryOptionsInfoTablelayout.ResumeLayout(false);
            summaryOptionsInfoTablelayout.PerformLayout();
            panelWinPELibrariesInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)winPESelectedCABDataGridView).EndInit();
            statusTabPage.ResumeLayout(false);
            tableLayoutStatusPanel.ResumeLayout(false);
            tableLayoutStatusPanel.PerformLayout();
            acctivityPanel.ResumeLayout(false);
            acctivityPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)processDetailsDataGridView).EndInit();
            windowTitlePanel.ResumeLayout(false);
            windowTitlePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)subTitleImage).EndInit();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
