namespace Torritix.CommandIntegrationSuite.SoftwareGallery
{
    public partial class SoftwareGalleryForm : Microsoft.ConfigurationManagement.AdminConsole.SmsCustomDialog
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Select Action");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Select Software");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Select Options");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Summary");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Progress");
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelBody = new System.Windows.Forms.TableLayoutPanel();
            this.labelHorizontalSeparator = new System.Windows.Forms.Label();
            this.panelWizard = new System.Windows.Forms.Panel();
            this.tabControlWizardPages = new System.Windows.Forms.TabControl();
            this.tabPageAction = new System.Windows.Forms.TabPage();
            this.panelActionPage = new System.Windows.Forms.Panel();
            this.txtBoxInstructions = new System.Windows.Forms.TextBox();
            this.radioButtonPublish = new System.Windows.Forms.RadioButton();
            this.radioButtonSync = new System.Windows.Forms.RadioButton();
            this.labelSelectProxySettings = new System.Windows.Forms.Label();
            this.panelProxySettingsBorder = new System.Windows.Forms.Panel();
            this.tableLayoutPanelProxyControls = new System.Windows.Forms.TableLayoutPanel();
            this.panelProxySelect = new System.Windows.Forms.Panel();
            this.radioButtonCustomProxy = new System.Windows.Forms.RadioButton();
            this.radioButtonDefaultProxy = new System.Windows.Forms.RadioButton();
            this.panelProxySettings = new System.Windows.Forms.Panel();
            this.tableLayoutPanelProxyServerInfo = new System.Windows.Forms.TableLayoutPanel();
            this.txtBoxProxyServer = new System.Windows.Forms.TextBox();
            this.txtBoxProxyPort = new System.Windows.Forms.TextBox();
            this.checkBoxProxyAuth = new System.Windows.Forms.CheckBox();
            this.lblProxyServer = new System.Windows.Forms.Label();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.tableLayoutPanelProxyCredentials = new System.Windows.Forms.TableLayoutPanel();
            this.txtBoxUsername = new System.Windows.Forms.TextBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtBoxPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.checkBoxShowPswd = new System.Windows.Forms.CheckBox();
            this.labelWarningProxy = new System.Windows.Forms.Label();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.panelApplicationCatalog = new System.Windows.Forms.Panel();
            this.tableLayoutPanelCatalogFilters = new System.Windows.Forms.TableLayoutPanel();
            this.panelFilterControls = new System.Windows.Forms.Panel();
            this.tableLayoutPanelFilterControls = new System.Windows.Forms.TableLayoutPanel();
            this.labelFilterOs = new System.Windows.Forms.Label();
            this.checkedDropDownFilterOs = new UICommon.CustomControls.CheckedDropdownControl();
            this.labelFilterArchitecture = new System.Windows.Forms.Label();
            this.checkedDropDownFilterArchitecture = new UICommon.CustomControls.CheckedDropdownControl();
            this.labelFilterTitle = new System.Windows.Forms.Label();
            this.textBoxFilterTitle = new System.Windows.Forms.TextBox();
            this.buttonFilter = new System.Windows.Forms.Button();
            this.labelWarningFilterSelection = new System.Windows.Forms.TextBox();
            this.dataGridViewApplications = new System.Windows.Forms.DataGridView();
            this.columnSelectApplication = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnArchitecture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDriverId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnIsRetired = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnDoesSupersede = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnIsInstallable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.columnCreatedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.softwareGalleryApplicationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelDownloadStatus = new System.Windows.Forms.Panel();
            this.tableLayoutPanelDownload = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxDownloadStatus = new System.Windows.Forms.TextBox();
            this.progressBarDownload = new System.Windows.Forms.ProgressBar();
            this.textBoxWarningDownload = new System.Windows.Forms.TextBox();
            this.tabPageConfiguration = new System.Windows.Forms.TabPage();
            this.panelApplicationConfig = new System.Windows.Forms.Panel();
            this.tableLayoutPanelApplicationSettings = new System.Windows.Forms.TableLayoutPanel();
            this.checkedListBoxDistributionPoints = new System.Windows.Forms.CheckedListBox();
            this.labelDistributionPoints = new System.Windows.Forms.Label();
            this.labelWarningDistributionPoints = new System.Windows.Forms.Label();
            this.labelDistributionPointsPath = new System.Windows.Forms.Label();
            this.textBoxDistributionPointsPath = new System.Windows.Forms.TextBox();
            this.buttonBrowseDistributionPointsPath = new System.Windows.Forms.Button();
            this.labelWarningDistributionPointsPath = new System.Windows.Forms.Label();
            this.linkLabelRestoreDefaultPath = new System.Windows.Forms.LinkLabel();
            this.tabPageSummary = new System.Windows.Forms.TabPage();
            this.panelSummary = new System.Windows.Forms.Panel();
            this.tableLayoutPanelSummary = new System.Windows.Forms.TableLayoutPanel();
            this.labelSummary = new System.Windows.Forms.Label();
            this.tableLayoutPanelDistribution = new System.Windows.Forms.TableLayoutPanel();
            this.labelSummaryDistributionPoints = new System.Windows.Forms.Label();
            this.listBoxDistributionPoints = new System.Windows.Forms.ListBox();
            this.labelSummaryDistributionPath = new System.Windows.Forms.Label();
            this.labelSummaryDistributionPathValue = new System.Windows.Forms.Label();
            this.labelSummaryDetail = new System.Windows.Forms.Label();
            this.panelSummaryDetail = new System.Windows.Forms.Panel();
            this.dataGridViewSelectedApplications = new System.Windows.Forms.DataGridView();
            this.selectedPackSummaryDataGridView = new System.Windows.Forms.DataGridView();
            this.Lib_SummaryOS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Lib_SummaryArch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Lib_SummaryModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Lib_SummaryVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Lib_SummaryReleaseDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Lib_SummaryReleaseID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.tableLayoutPanelStatus = new System.Windows.Forms.TableLayoutPanel();
            this.labelStatusInfo = new System.Windows.Forms.Label();
            this.progressBarStatus = new System.Windows.Forms.ProgressBar();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelStatusDetails = new System.Windows.Forms.Label();
            this.dataGridViewStatusDetails = new System.Windows.Forms.DataGridView();
            this.TimeStamp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Message = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrevious = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonFinish = new System.Windows.Forms.Button();
            this.panelWindowTitle = new System.Windows.Forms.Panel();
            this.subTitleLbl = new System.Windows.Forms.Label();
            this.subTitleImage = new System.Windows.Forms.PictureBox();
            this.treeViewSideNavigation = new System.Windows.Forms.TreeView();
            this.labelVerticalSeparator = new System.Windows.Forms.Label();
            this.driverLibWarningLbl = new System.Windows.Forms.Label();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.downloadStatuTextBoxR = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolTipAction = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelBody.SuspendLayout();
            this.panelWizard.SuspendLayout();
            this.tabControlWizardPages.SuspendLayout();
            this.tabPageAction.SuspendLayout();
            this.panelActionPage.SuspendLayout();
            this.panelProxySettingsBorder.SuspendLayout();
            this.tableLayoutPanelProxyControls.SuspendLayout();
            this.panelProxySelect.SuspendLayout();
            this.panelProxySettings.SuspendLayout();
            this.tableLayoutPanelProxyServerInfo.SuspendLayout();
            this.tableLayoutPanelProxyCredentials.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.panelApplicationCatalog.SuspendLayout();
            this.tableLayoutPanelCatalogFilters.SuspendLayout();
            this.panelFilterControls.SuspendLayout();
            this.tableLayoutPanelFilterControls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewApplications)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.softwareGalleryApplicationBindingSource)).BeginInit();
            this.panelDownloadStatus.SuspendLayout();
            this.tableLayoutPanelDownload.SuspendLayout();
            this.tabPageConfiguration.SuspendLayout();
            this.panelApplicationConfig.SuspendLayout();
            this.tableLayoutPanelApplicationSettings.SuspendLayout();
            this.tabPageSummary.SuspendLayout();
            this.panelSummary.SuspendLayout();
            this.tableLayoutPanelSummary.SuspendLayout();
            this.tableLayoutPanelDistribution.SuspendLayout();
            this.panelSummaryDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelectedApplications)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selectedPackSummaryDataGridView)).BeginInit();
            this.tabPageStatus.SuspendLayout();
            this.tableLayoutPanelStatus.SuspendLayout();
            this.panelStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStatusDetails)).BeginInit();
            this.panelFooter.SuspendLayout();
            this.panelWindowTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subTitleImage)).BeginInit();
            this.tableLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.75312F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 82.24688F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelBody, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panelWindowTitle, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.treeViewSideNavigation, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelVerticalSeparator, 1, 1);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 2;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.1579F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 86.8421F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(749, 647);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // tableLayoutPanelBody
            // 
            this.tableLayoutPanelBody.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelBody.ColumnCount = 1;
            this.tableLayoutPanelBody.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBody.Controls.Add(this.labelHorizontalSeparator, 0, 1);
            this.tableLayoutPanelBody.Controls.Add(this.panelWizard, 0, 0);
            this.tableLayoutPanelBody.Controls.Add(this.panelFooter, 0, 2);
            this.tableLayoutPanelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBody.Location = new System.Drawing.Point(136, 85);
            this.tableLayoutPanelBody.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelBody.Name = "tableLayoutPanelBody";
            this.tableLayoutPanelBody.RowCount = 3;
            this.tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanelBody.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanelBody.Size = new System.Drawing.Size(613, 562);
            this.tableLayoutPanelBody.TabIndex = 3;
            // 
            // labelHorizontalSeparator
            // 
            this.labelHorizontalSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHorizontalSeparator.BackColor = System.Drawing.SystemColors.Window;
            this.labelHorizontalSeparator.ForeColor = System.Drawing.SystemColors.Window;
            this.labelHorizontalSeparator.Location = new System.Drawing.Point(3, 509);
            this.labelHorizontalSeparator.Name = "labelHorizontalSeparator";
            this.labelHorizontalSeparator.Size = new System.Drawing.Size(607, 2);
            this.labelHorizontalSeparator.TabIndex = 19;
            // 
            // panelWizard
            // 
            this.panelWizard.Controls.Add(this.tabControlWizardPages);
            this.panelWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWizard.Location = new System.Drawing.Point(0, 0);
            this.panelWizard.Margin = new System.Windows.Forms.Padding(0);
            this.panelWizard.Name = "panelWizard";
            this.panelWizard.Size = new System.Drawing.Size(613, 509);
            this.panelWizard.TabIndex = 1;
            // 
            // tabControlWizardPages
            // 
            this.tabControlWizardPages.Controls.Add(this.tabPageAction);
            this.tabControlWizardPages.Controls.Add(this.tabPageFilter);
            this.tabControlWizardPages.Controls.Add(this.tabPageConfiguration);
            this.tabControlWizardPages.Controls.Add(this.tabPageSummary);
            this.tabControlWizardPages.Controls.Add(this.tabPageStatus);
            this.tabControlWizardPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlWizardPages.HotTrack = true;
            this.tabControlWizardPages.Location = new System.Drawing.Point(0, 0);
            this.tabControlWizardPages.Margin = new System.Windows.Forms.Padding(30, 30, DropDownMaxItems, DropDownMaxItems);
            this.tabControlWizardPages.Name = "tabControlWizardPages";
            this.tabControlWizardPages.SelectedIndex = 0;
            this.tabControlWizardPages.Size = new System.Drawing.Size(613, 509);
            this.tabControlWizardPages.TabIndex = 3;
            // 
            // tabPageAction
            // 
            this.tabPageAction.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageAction.Controls.Add(this.panelActionPage);
            this.tabPageAction.Location = new System.Drawing.Point(4, 24);
            this.tabPageAction.Margin = new System.Windows.Forms.Padding(3, DropDownMaxItems, 3, 3);
            this.tabPageAction.Name = "tabPageAction";
            this.tabPageAction.Size = new System.Drawing.Size(605, 481);
            this.tabPageAction.TabIndex = 0;
            // 
            // panelActionPage
            // 
            this.panelActionPage.Controls.Add(this.txtBoxInstructions);
            this.panelActionPage.Controls.Add(this.radioButtonPublish);
            this.panelActionPage.Controls.Add(this.radioButtonSync);
            this.panelActionPage.Controls.Add(this.labelSelectProxySettings);
            this.panelActionPage.Controls.Add(this.panelProxySettingsBorder);
            this.panelActionPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelActionPage.Location = new System.Drawing.Point(0, 0);
            this.panelActionPage.Name = "panelActionPage";
            this.panelActionPage.Size = new System.Drawing.Size(605, 481);
            this.panelActionPage.TabIndex = 1;
            // 
            // txtBoxInstructions
            // 
            this.txtBoxInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.txtBoxInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBoxInstructions.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBoxInstructions.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtBoxInstructions.Location = new System.Drawing.Point(31, 5);
            this.txtBoxInstructions.Multiline = true;
            this.txtBoxInstructions.Name = "txtBoxInstructions";
            this.txtBoxInstructions.ReadOnly = true;
            this.txtBoxInstructions.Size = new System.Drawing.Size(553, 182);
            this.txtBoxInstructions.TabIndex = 13;
            // 
            // radioButtonPublish
            // 
            this.radioButtonPublish.AutoSize = true;
            this.radioButtonPublish.Checked = true;
            this.radioButtonPublish.Location = new System.Drawing.Point(31, 188);
            this.radioButtonPublish.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonPublish.Name = "radioButtonPublish";
            this.radioButtonPublish.Size = new System.Drawing.Size(MaxCredentialCharacterLimit, 19);
            this.radioButtonPublish.TabIndex = 15;
            this.radioButtonPublish.TabStop = true;
            this.radioButtonPublish.Text = "Publish";
            this.radioButtonPublish.UseVisualStyleBackColor = true;
            this.radioButtonPublish.CheckedChanged += new System.EventHandler(this.radioButtonPublish_CheckedChanged);
            this.radioButtonPublish.MouseEnter += new System.EventHandler(this.radioButtonPublish_MouseEnter);
            // 
            // radioButtonSync
            // 
            this.radioButtonSync.AutoSize = true;
            this.radioButtonSync.Location = new System.Drawing.Point(103, 188);
            this.radioButtonSync.Margin = new System.Windows.Forms.Padding(2);
            this.radioButtonSync.Name = "radioButtonSync";
            this.radioButtonSync.Size = new System.Drawing.Size(50, 19);
            this.radioButtonSync.TabIndex = 17;
            this.radioButtonSync.Text = "Sync";
            this.radioButtonSync.UseVisualStyleBackColor = true;
            this.radioButtonSync.CheckedChanged += new System.EventHandler(this.radioButtonSync_CheckedChanged);
            this.radioButtonSync.MouseEnter += new System.EventHandler(this.radioButtonSync_MouseEnter);
            // 
            // labelSelectProxySettings
            // 
            this.labelSelectProxySettings.AutoSize = true;
            this.labelSelectProxySettings.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.labelSelectProxySettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSelectProxySettings.Location = new System.Drawing.Point(28, 209);
            this.labelSelectProxySettings.Margin = new System.Windows.Forms.Padding(0);
            this.labelSelectProxySettings.Name = "labelSelectProxySettings";
            this.labelSelectProxySettings.Size = new System.Drawing.Size(128, 17);
            this.labelSelectProxySettings.TabIndex = 14;
            this.labelSelectProxySettings.Text = "Select Proxy Settings";
            // 
            // panelProxySettingsBorder
            // 
            this.panelProxySettingsBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelProxySettingsBorder.Controls.Add(this.tableLayoutPanelProxyControls);
            this.panelProxySettingsBorder.Location = new System.Drawing.Point(50, 239);
            this.panelProxySettingsBorder.Margin = new System.Windows.Forms.Padding(0);
            this.panelProxySettingsBorder.Name = "panelProxySettingsBorder";
            this.panelProxySettingsBorder.Size = new System.Drawing.Size(454, 232);
            this.panelProxySettingsBorder.TabIndex = 4;
            // 
            // tableLayoutPanelProxyControls
            // 
            this.tableLayoutPanelProxyControls.ColumnCount = 1;
            this.tableLayoutPanelProxyControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelProxyControls.Controls.Add(this.panelProxySelect, 0, 0);
            this.tableLayoutPanelProxyControls.Controls.Add(this.panelProxySettings, 0, 1);
            this.tableLayoutPanelProxyControls.Controls.Add(this.labelWarningProxy, 0, 2);
            this.tableLayoutPanelProxyControls.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelProxyControls.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelProxyControls.Name = "tableLayoutPanelProxyControls";
            this.tableLayoutPanelProxyControls.RowCount = 3;
            this.tableLayoutPanelProxyControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.55023F));
            this.tableLayoutPanelProxyControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 64.7831F));
            this.tableLayoutPanelProxyControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tableLayoutPanelProxyControls.Size = new System.Drawing.Size(452, 242);
            this.tableLayoutPanelProxyControls.TabIndex = 0;
            // 
            // panelProxySelect
            // 
            this.panelProxySelect.Controls.Add(this.radioButtonCustomProxy);
            this.panelProxySelect.Controls.Add(this.radioButtonDefaultProxy);
            this.panelProxySelect.Location = new System.Drawing.Point(0, 0);
            this.panelProxySelect.Margin = new System.Windows.Forms.Padding(0);
            this.panelProxySelect.Name = "panelProxySelect";
            this.panelProxySelect.Size = new System.Drawing.Size(242, 44);
            this.panelProxySelect.TabIndex = 0;
            // 
            // radioButtonCustomProxy
            // 
            this.radioButtonCustomProxy.AutoSize = true;
            this.radioButtonCustomProxy.Location = new System.Drawing.Point(3, 27);
            this.radioButtonCustomProxy.Name = "radioButtonCustomProxy";
            this.radioButtonCustomProxy.Size = new System.Drawing.Size(143, 19);
            this.radioButtonCustomProxy.TabIndex = 1;
            this.radioButtonCustomProxy.Text = "Custom proxy settings";
            this.radioButtonCustomProxy.UseVisualStyleBackColor = true;
            this.radioButtonCustomProxy.CheckedChanged += new System.EventHandler(this.radioButtonCustomProxy_CheckedChanged);
            // 
            // radioButtonDefaultProxy
            // 
            this.radioButtonDefaultProxy.AutoSize = true;
            this.radioButtonDefaultProxy.Checked = true;
            this.radioButtonDefaultProxy.Location = new System.Drawing.Point(3, 3);
            this.radioButtonDefaultProxy.Name = "radioButtonDefaultProxy";
            this.radioButtonDefaultProxy.Size = new System.Drawing.Size(205, 19);
            this.radioButtonDefaultProxy.TabIndex = 0;
            this.radioButtonDefaultProxy.TabStop = true;
            this.radioButtonDefaultProxy.Text = "Use current internet proxy settings";
            this.radioButtonDefaultProxy.UseVisualStyleBackColor = true;
            this.radioButtonDefaultProxy.CheckedChanged += new System.EventHandler(this.radioButtonDefaultProxy_CheckedChanged);
            // 
            // panelProxySettings
            // 
            this.panelProxySettings.BackColor = System.Drawing.SystemColors.Control;
            this.panelProxySettings.Controls.Add(this.tableLayoutPanelProxyServerInfo);
            this.panelProxySettings.Controls.Add(this.tableLayoutPanelProxyCredentials);
            this.panelProxySettings.Enabled = false;
            this.panelProxySettings.Location = new System.Drawing.Point(0, 44);
            this.panelProxySettings.Margin = new System.Windows.Forms.Padding(0);
            this.panelProxySettings.Name = "panelProxySettings";
            this.panelProxySettings.Size = new System.Drawing.Size(452, 156);
            this.panelProxySettings.TabIndex = 8;
            // 
            // tableLayoutPanelProxyServerInfo
            // 
            this.tableLayoutPanelProxyServerInfo.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanelProxyServerInfo.ColumnCount = 2;
            this.tableLayoutPanelProxyServerInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelProxyServerInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelProxyServerInfo.Controls.Add(this.txtBoxProxyServer, 0, 1);
            this.tableLayoutPanelProxyServerInfo.Controls.Add(this.txtBoxProxyPort, 1, 1);
            this.tableLayoutPanelProxyServerInfo.Controls.Add(this.checkBoxProxyAuth, 0, 2);
            this.tableLayoutPanelProxyServerInfo.Controls.Add(this.lblProxyServer, 0, 0);
            this.tableLayoutPanelProxyServerInfo.Controls.Add(this.lblProxyPort, 1, 0);
            this.tableLayoutPanelProxyServerInfo.Location = new System.Drawing.Point(28, 1);
            this.tableLayoutPanelProxyServerInfo.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelProxyServerInfo.Name = "tableLayoutPanelProxyServerInfo";
            this.tableLayoutPanelProxyServerInfo.RowCount = 3;
            this.tableLayoutPanelProxyServerInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.75F));
            this.tableLayoutPanelProxyServerInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.25F));
            this.tableLayoutPanelProxyServerInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelProxyServerInfo.Size = new System.Drawing.Size(424, 79);
            this.tableLayoutPanelProxyServerInfo.TabIndex = 0;
            // 
            // txtBoxProxyServer
            // 
            this.txtBoxProxyServer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtBoxProxyServer.BackColor = System.Drawing.SystemColors.Window;
            this.txtBoxProxyServer.Location = new System.Drawing.Point(3, 24);
            this.txtBoxProxyServer.Name = "txtBoxProxyServer";
            this.txtBoxProxyServer.Size = new System.Drawing.Size(198, 23);
            this.txtBoxProxyServer.TabIndex = 5;
            this.txtBoxProxyServer.TextChanged += new System.EventHandler(this.txtBoxProxyServer_TextChanged);
            // 
            // txtBoxProxyPort
            // 
            this.txtBoxProxyPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtBoxProxyPort.BackColor = System.Drawing.SystemColors.Window;
            this.txtBoxProxyPort.Location = new System.Drawing.Point(215, 24);
            this.txtBoxProxyPort.Name = "txtBoxProxyPort";
            this.txtBoxProxyPort.Size = new System.Drawing.Size(198, 23);
            this.txtBoxProxyPort.TabIndex = 8;
            this.txtBoxProxyPort.Text = "80";
            this.txtBoxProxyPort.TextChanged += new System.EventHandler(this.textBoxProxyPort_TextChanged);
            this.txtBoxProxyPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxProxyPort_KeyPress);
            // 
            // checkBoxProxyAuth
            // 
            this.checkBoxProxyAuth.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxProxyAuth.AutoSize = true;
            this.checkBoxProxyAuth.Location = new System.Drawing.Point(3, 56);
            this.checkBoxProxyAuth.Name = "checkBoxProxyAuth";
            this.checkBoxProxyAuth.Size = new System.Drawing.Size(157, 19);
            this.checkBoxProxyAuth.TabIndex = 7;
            this.checkBoxProxyAuth.Text = "Use proxy authentication";
            this.checkBoxProxyAuth.UseVisualStyleBackColor = true;
            this.checkBoxProxyAuth.CheckedChanged += new System.EventHandler(this.checkBoxProxyAuth_CheckedChanged);
            // 
            // lblProxyServer
            // 
            this.lblProxyServer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblProxyServer.AutoSize = true;
            this.lblProxyServer.Location = new System.Drawing.Point(3, 1);
            this.lblProxyServer.Name = "lblProxyServer";
            this.lblProxyServer.Size = new System.Drawing.Size(71, 15);
            this.lblProxyServer.TabIndex = 2;
            this.lblProxyServer.Text = "Proxy Server";
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Location = new System.Drawing.Point(215, 1);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(61, 15);
            this.lblProxyPort.TabIndex = 3;
            this.lblProxyPort.Text = "Proxy Port";
            // 
            // tableLayoutPanelProxyCredentials
            // 
            this.tableLayoutPanelProxyCredentials.ColumnCount = 2;
            this.tableLayoutPanelProxyCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49.76303F));
            this.tableLayoutPanelProxyCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.23697F));
            this.tableLayoutPanelProxyCredentials.Controls.Add(this.txtBoxUsername, 0, 1);
            this.tableLayoutPanelProxyCredentials.Controls.Add(this.lblUsername, 0, 0);
            this.tableLayoutPanelProxyCredentials.Controls.Add(this.txtBoxPassword, 1, 1);
            this.tableLayoutPanelProxyCredentials.Controls.Add(this.lblPassword, 1, 0);
            this.tableLayoutPanelProxyCredentials.Controls.Add(this.checkBoxShowPswd, 1, 2);
            this.tableLayoutPanelProxyCredentials.Location = new System.Drawing.Point(28, 80);
            this.tableLayoutPanelProxyCredentials.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelProxyCredentials.Name = "tableLayoutPanelProxyCredentials";
            this.tableLayoutPanelProxyCredentials.RowCount = 3;
            this.tableLayoutPanelProxyCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.89474F));
            this.tableLayoutPanelProxyCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 67.10526F));
            this.tableLayoutPanelProxyCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelProxyCredentials.Size = new System.Drawing.Size(424, 78);
            this.tableLayoutPanelProxyCredentials.TabIndex = 0;
            // 
            // txtBoxUsername
            // 
            this.txtBoxUsername.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtBoxUsername.BackColor = System.Drawing.SystemColors.Window;
            this.txtBoxUsername.Location = new System.Drawing.Point(3, 24);
            this.txtBoxUsername.Name = "txtBoxUsername";
            this.txtBoxUsername.Size = new System.Drawing.Size(198, 23);
            this.txtBoxUsername.TabIndex = 3;
            this.txtBoxUsername.TextChanged += new System.EventHandler(this.txtBoxUsername_TextChanged);
            // 
            // lblUsername
            // 
            this.lblUsername.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(3, 1);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(60, 15);
            this.lblUsername.TabIndex = 1;
            this.lblUsername.Text = "Username";
            // 
            // txtBoxPassword
            // 
            this.txtBoxPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtBoxPassword.BackColor = System.Drawing.SystemColors.Window;
            this.txtBoxPassword.Location = new System.Drawing.Point(213, 24);
            this.txtBoxPassword.Name = "txtBoxPassword";
            this.txtBoxPassword.PasswordChar = '*';
            this.txtBoxPassword.Size = new System.Drawing.Size(198, 23);
            this.txtBoxPassword.TabIndex = 4;
            this.txtBoxPassword.TextChanged += new System.EventHandler(this.txtBoxPassword_TextChanged);
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(213, 1);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(57, 15);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            // 
            // checkBoxShowPswd
            // 
            this.checkBoxShowPswd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxShowPswd.AutoSize = true;
            this.checkBoxShowPswd.Location = new System.Drawing.Point(213, 57);
            this.checkBoxShowPswd.Name = "checkBoxShowPswd";
            this.checkBoxShowPswd.Size = new System.Drawing.Size(108, 18);
            this.checkBoxShowPswd.TabIndex = 5;
            this.checkBoxShowPswd.Text = "Show password";
            this.checkBoxShowPswd.UseVisualStyleBackColor = true;
            this.checkBoxShowPswd.CheckedChanged += new System.EventHandler(this.checkBoxShowPswd_CheckedChanged);
            // 
            // labelWarningProxy
            // 
            this.labelWarningProxy.AutoSize = true;
            this.labelWarningProxy.Location = new System.Drawing.Point(2, 200);
            this.labelWarningProxy.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelWarningProxy.Name = "labelWarningProxy";
            this.labelWarningProxy.Size = new System.Drawing.Size(0, 15);
            this.labelWarningProxy.TabIndex = 9;
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.Controls.Add(this.panelApplicationCatalog);
            this.tabPageFilter.Controls.Add(this.panelDownloadStatus);
            this.tabPageFilter.Location = new System.Drawing.Point(4, 24);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Size = new System.Drawing.Size(605, 481);
            this.tabPageFilter.TabIndex = 1;
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // panelApplicationCatalog
            // 
            this.panelApplicationCatalog.Controls.Add(this.tableLayoutPanelCatalogFilters);
            this.panelApplicationCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelApplicationCatalog.Location = new System.Drawing.Point(0, 0);
            this.panelApplicationCatalog.Name = "panelApplicationCatalog";
            this.panelApplicationCatalog.Size = new System.Drawing.Size(605, 481);
            this.panelApplicationCatalog.TabIndex = 1;
            this.panelApplicationCatalog.Visible = false;
            // 
            // tableLayoutPanelCatalogFilters
            // 
            this.tableLayoutPanelCatalogFilters.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanelCatalogFilters.ColumnCount = 1;
            this.tableLayoutPanelCatalogFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCatalogFilters.Controls.Add(this.panelFilterControls, 0, 0);
            this.tableLayoutPanelCatalogFilters.Controls.Add(this.labelWarningFilterSelection, 0, 2);
            this.tableLayoutPanelCatalogFilters.Controls.Add(this.dataGridViewApplications, 0, 1);
            this.tableLayoutPanelCatalogFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelCatalogFilters.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelCatalogFilters.Name = "tableLayoutPanelCatalogFilters";
            this.tableLayoutPanelCatalogFilters.RowCount = 3;
            this.tableLayoutPanelCatalogFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 36.76991F));
            this.tableLayoutPanelCatalogFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 63.23009F));
            this.tableLayoutPanelCatalogFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelCatalogFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelCatalogFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelCatalogFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanelCatalogFilters.Size = new System.Drawing.Size(605, 481);
            this.tableLayoutPanelCatalogFilters.TabIndex = 3;
            // 
            // panelFilterControls
            // 
            this.panelFilterControls.Controls.Add(this.tableLayoutPanelFilterControls);
            this.panelFilterControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFilterControls.Location = new System.Drawing.Point(5, 5);
            this.panelFilterControls.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.panelFilterControls.Name = "panelFilterControls";
            this.panelFilterControls.Size = new System.Drawing.Size(600, 163);
            this.panelFilterControls.TabIndex = 8;
            // 
            // tableLayoutPanelFilterControls
            // 
            this.tableLayoutPanelFilterControls.ColumnCount = 5;
            this.tableLayoutPanelFilterControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.0543F));
            this.tableLayoutPanelFilterControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.02793F));
            this.tableLayoutPanelFilterControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.65969F));
            this.tableLayoutPanelFilterControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.72077F));
            this.tableLayoutPanelFilterControls.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.21736F));
            this.tableLayoutPanelFilterControls.Controls.Add(this.labelFilterOs, 0, 0);
            this.tableLayoutPanelFilterControls.Controls.Add(this.checkedDropDownFilterOs, 1, 0);
            this.tableLayoutPanelFilterControls.Controls.Add(this.labelFilterArchitecture, 2, 0);
            this.tableLayoutPanelFilterControls.Controls.Add(this.checkedDropDownFilterArchitecture, 3, 0);
            this.tableLayoutPanelFilterControls.Controls.Add(this.labelFilterTitle, 0, 1);
            this.tableLayoutPanelFilterControls.Controls.Add(this.textBoxFilterTitle, 1, 1);
            this.tableLayoutPanelFilterControls.Controls.Add(this.buttonFilter, 4, 1);
            this.tableLayoutPanelFilterControls.Location = new System.Drawing.Point(7, 7);
            this.tableLayoutPanelFilterControls.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelFilterControls.Name = "tableLayoutPanelFilterControls";
            this.tableLayoutPanelFilterControls.RowCount = 2;
            this.tableLayoutPanelFilterControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelFilterControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelFilterControls.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanelFilterControls.Size = new System.Drawing.Size(573, 66);
            this.tableLayoutPanelFilterControls.TabIndex = 1;
            // 
            // labelFilterOs
            // 
            this.labelFilterOs.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelFilterOs.AutoSize = true;
            this.labelFilterOs.Location = new System.Drawing.Point(3, 9);
            this.labelFilterOs.Name = "labelFilterOs";
            this.labelFilterOs.Size = new System.Drawing.Size(107, 15);
            this.labelFilterOs.TabIndex = 20;
            this.labelFilterOs.Text = "Operating System :";
            this.labelFilterOs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkedDropDownFilterOs
            // 
            this.checkedDropDownFilterOs.CheckOnClick = true;
            this.checkedDropDownFilterOs.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.checkedDropDownFilterOs.DropDownHeight = 1;
            this.checkedDropDownFilterOs.FormattingEnabled = true;
            this.checkedDropDownFilterOs.IntegralHeight = false;
            this.checkedDropDownFilterOs.Location = new System.Drawing.Point(118, 3);
            this.checkedDropDownFilterOs.Name = "checkedDropDownFilterOs";
            this.checkedDropDownFilterOs.Size = new System.Drawing.Size(166, 24);
            this.checkedDropDownFilterOs.Sorted = true;
            this.checkedDropDownFilterOs.TabIndex = 12;
            this.checkedDropDownFilterOs.ValueSeparator = null;
            this.checkedDropDownFilterOs.DropDownClosed += new System.EventHandler(this.checkedDropDownFilterOs_DropDownClosed);
            // 
            // labelFilterArchitecture
            // 
            this.labelFilterArchitecture.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelFilterArchitecture.AutoSize = true;
            this.labelFilterArchitecture.Location = new System.Drawing.Point(290, 9);
            this.labelFilterArchitecture.Name = "labelFilterArchitecture";
            this.labelFilterArchitecture.Size = new System.Drawing.Size(78, 15);
            this.labelFilterArchitecture.TabIndex = 21;
            this.labelFilterArchitecture.Text = "Architecture :";
            this.labelFilterArchitecture.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkedDropDownFilterArchitecture
            // 
            this.checkedDropDownFilterArchitecture.CheckOnClick = true;
            this.checkedDropDownFilterArchitecture.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.checkedDropDownFilterArchitecture.DropDownHeight = 1;
            this.checkedDropDownFilterArchitecture.FormattingEnabled = true;
            this.checkedDropDownFilterArchitecture.IntegralHeight = false;
            this.checkedDropDownFilterArchitecture.Location = new System.Drawing.Point(374, 3);
            this.checkedDropDownFilterArchitecture.Name = "checkedDropDownFilterArchitecture";
            this.checkedDropDownFilterArchitecture.Size = new System.Drawing.Size(59, 24);
            this.checkedDropDownFilterArchitecture.TabIndex = 16;
            this.checkedDropDownFilterArchitecture.ValueSeparator = null;
            this.checkedDropDownFilterArchitecture.DropDownClosed += new System.EventHandler(this.checkedDropDownFilterArchitecture_DropDownClosed);
            // 
            // labelFilterTitle
            // 
            this.labelFilterTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelFilterTitle.AutoSize = true;
            this.labelFilterTitle.Location = new System.Drawing.Point(3, 42);
            this.labelFilterTitle.Name = "labelFilterTitle";
            this.labelFilterTitle.Size = new System.Drawing.Size(33, 15);
            this.labelFilterTitle.TabIndex = 18;
            this.labelFilterTitle.Text = "Title:";
            this.labelFilterTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxFilterTitle
            // 
            this.tableLayoutPanelFilterControls.SetColumnSpan(this.textBoxFilterTitle, 3);
            this.textBoxFilterTitle.Location = new System.Drawing.Point(117, 35);
            this.textBoxFilterTitle.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.textBoxFilterTitle.Name = "textBoxFilterTitle";
            this.textBoxFilterTitle.Size = new System.Drawing.Size(356, 23);
            this.textBoxFilterTitle.TabIndex = 0;
            // 
            // buttonFilter
            // 
            this.buttonFilter.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonFilter.Location = new System.Drawing.Point(486, 34);
            this.buttonFilter.Margin = new System.Windows.Forms.Padding(0);
            this.buttonFilter.Name = "buttonFilter";
            this.buttonFilter.Size = new System.Drawing.Size(87, 31);
            this.buttonFilter.TabIndex = DropDownMaxItems;
            this.buttonFilter.Text = "Filter";
            this.buttonFilter.UseVisualStyleBackColor = true;
            this.buttonFilter.Click += new System.EventHandler(this.buttonFilter_Click);
            // 
            // labelWarningFilterSelection
            // 
            this.labelWarningFilterSelection.BackColor = System.Drawing.SystemColors.Control;
            this.labelWarningFilterSelection.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labelWarningFilterSelection.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelWarningFilterSelection.ForeColor = System.Drawing.Color.Red;
            this.labelWarningFilterSelection.Location = new System.Drawing.Point(15, 458);
            this.labelWarningFilterSelection.Margin = new System.Windows.Forms.Padding(15, 0, 25, 0);
            this.labelWarningFilterSelection.Multiline = true;
            this.labelWarningFilterSelection.Name = "labelWarningFilterSelection";
            this.labelWarningFilterSelection.ReadOnly = true;
            this.labelWarningFilterSelection.Size = new System.Drawing.Size(565, 35);
            this.labelWarningFilterSelection.TabIndex = 6;
            this.labelWarningFilterSelection.Visible = false;
            this.labelWarningFilterSelection.Click += new System.EventHandler(this.labelWarningFilterSelection_DisableFeatures);
            this.labelWarningFilterSelection.DoubleClick += new System.EventHandler(this.labelWarningFilterSelection_DisableFeatures);
            // 
            // dataGridViewApplications
            // 
            this.dataGridViewApplications.AllowUserToAddRows = false;
            this.dataGridViewApplications.AllowUserToDeleteRows = false;
            this.dataGridViewApplications.AllowUserToResizeRows = false;
            this.dataGridViewApplications.AutoGenerateColumns = false;
            this.dataGridViewApplications.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewApplications.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewApplications.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewApplications.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewApplications.ColumnHeadersHeight = 40;
            this.dataGridViewApplications.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewApplications.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnSelectApplication,
            this.columnTitle,
            this.columnArchitecture,
            this.columnSize,
            this.columnDriverId,
            this.columnDescription,
            this.columnIsRetired,
            this.columnDoesSupersede,
            this.columnIsInstallable,
            this.columnCreatedDate,
            this.columnId});
            this.dataGridViewApplications.DataSource = this.softwareGalleryApplicationBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewApplications.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewApplications.Location = new System.Drawing.Point(15, 173);
            this.dataGridViewApplications.Margin = new System.Windows.Forms.Padding(15, 5, 15, 0);
            this.dataGridViewApplications.Name = "dataGridViewApplications";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewApplications.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewApplications.RowHeadersVisible = false;
            this.dataGridViewApplications.Size = new System.Drawing.Size(569, 273);
            this.dataGridViewApplications.TabIndex = 9;
            this.dataGridViewApplications.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewApplications_CellMouseUp);
            this.dataGridViewApplications.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewApplications_CellValueChanged);
            this.dataGridViewApplications.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewApplications_ColumnHeaderMouseClick);
            this.dataGridViewApplications.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewApplications_DataBindingComplete);
            // 
            // columnSelectApplication
            // 
            this.columnSelectApplication.HeaderText = "";
            this.columnSelectApplication.MinimumWidth = 20;
            this.columnSelectApplication.Name = IsSelectedColumn;
            this.columnSelectApplication.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.columnSelectApplication.Width = 30;
            // 
            // columnTitle
            // 
            this.columnTitle.DataPropertyName = "Title";
            this.columnTitle.HeaderText = "Title";
            this.columnTitle.Name = "columnTitle";
            this.columnTitle.ReadOnly = true;
            this.columnTitle.Width = 150;
            // 
            // columnArchitecture
            // 
            this.columnArchitecture.DataPropertyName = "Architecture";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.columnArchitecture.DefaultCellStyle = dataGridViewCellStyle4;
            this.columnArchitecture.HeaderText = "Arch.";
            this.columnArchitecture.Name = "columnArchitecture";
            this.columnArchitecture.ReadOnly = true;
            this.columnArchitecture.Width = 60;
            // 
            // columnSize
            // 
            this.columnSize.DataPropertyName = "Size";
            this.columnSize.HeaderText = "Size";
            this.columnSize.Name = "columnSize";
            this.columnSize.ReadOnly = true;
            this.columnSize.Width = 60;
            // 
            // columnDriverId
            // 
            this.columnDriverId.DataPropertyName = "DriverId";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.columnDriverId.DefaultCellStyle = dataGridViewCellStyle5;
            this.columnDriverId.FillWeight = 120F;
            this.columnDriverId.HeaderText = "Driver ID";
            this.columnDriverId.Name = "columnDriverId";
            this.columnDriverId.ReadOnly = true;
            this.columnDriverId.Width = 80;
            // 
            // columnDescription
            // 
            this.columnDescription.DataPropertyName = "Description";
            this.columnDescription.HeaderText = "Description";
            this.columnDescription.Name = "columnDescription";
            this.columnDescription.ReadOnly = true;
            // 
            // columnIsRetired
            // 
            this.columnIsRetired.DataPropertyName = "IsRetired";
            this.columnIsRetired.FalseValue = "IsRetired == false";
            this.columnIsRetired.HeaderText = "Retired";
            this.columnIsRetired.Name = "columnIsRetired";
            this.columnIsRetired.ReadOnly = true;
            this.columnIsRetired.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnIsRetired.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.columnIsRetired.TrueValue = "IsRetired == true";
            this.columnIsRetired.Width = 50;
            // 
            // columnDoesSupersede
            // 
            this.columnDoesSupersede.DataPropertyName = "DoesSupersede";
            this.columnDoesSupersede.FalseValue = "DoesSupersede = false";
            this.columnDoesSupersede.HeaderText = "DoesSupersede";
            this.columnDoesSupersede.Name = DoesSupersedeColumn;
            this.columnDoesSupersede.ReadOnly = true;
            this.columnDoesSupersede.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnDoesSupersede.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.columnDoesSupersede.TrueValue = "DoesSupersed = true";
            // 
            // columnIsInstallable
            // 
            this.columnIsInstallable.DataPropertyName = "IsInstallable";
            this.columnIsInstallable.FalseValue = "IsInstallable = false";
            this.columnIsInstallable.HeaderText = "IsInstallable";
            this.columnIsInstallable.Name = IsInstallableColumn;
            this.columnIsInstallable.ReadOnly = true;
            this.columnIsInstallable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.columnIsInstallable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.columnIsInstallable.TrueValue = "IsInstallable = true";
            this.columnIsInstallable.Visible = false;
            this.columnIsInstallable.Width = 70;
            // 
            // columnCreatedDate
            // 
            this.columnCreatedDate.DataPropertyName = "CreateDate";
            this.columnCreatedDate.HeaderText = "Created Date";
            this.columnCreatedDate.Name = "columnCreatedDate";
            this.columnCreatedDate.ReadOnly = true;
            this.columnCreatedDate.Visible = false;
            // 
            // columnId
            // 
            this.columnId.DataPropertyName = "Id";
            this.columnId.HeaderText = "Id";
            this.columnId.Name = IdColumn;
            this.columnId.ReadOnly = true;
            this.columnId.Visible = false;
            // 
            // softwareGalleryApplicationBindingSource
            // 
            this.softwareGalleryApplicationBindingSource.DataSource = typeof(Torritix.ConfigMgr.SoftwareGalleryApi.SoftwareGalleryApplication);
            // 
            // panelDownloadStatus
            // 
            this.panelDownloadStatus.BackColor = System.Drawing.SystemColors.Control;
            this.panelDownloadStatus.Controls.Add(this.tableLayoutPanelDownload);
            this.panelDownloadStatus.Location = new System.Drawing.Point(0, 0);
            this.panelDownloadStatus.Margin = new System.Windows.Forms.Padding(0);
            this.panelDownloadStatus.Name = "panelDownloadStatus";
            this.panelDownloadStatus.Size = new System.Drawing.Size(606, 463);
            this.panelDownloadStatus.TabIndex = 0;
            // 
            // tableLayoutPanelDownload
            // 
            this.tableLayoutPanelDownload.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanelDownload.ColumnCount = 1;
            this.tableLayoutPanelDownload.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDownload.Controls.Add(this.textBoxDownloadStatus, 0, 0);
            this.tableLayoutPanelDownload.Controls.Add(this.progressBarDownload, 0, 1);
            this.tableLayoutPanelDownload.Controls.Add(this.textBoxWarningDownload, 0, 2);
            this.tableLayoutPanelDownload.Location = new System.Drawing.Point(30, 30);
            this.tableLayoutPanelDownload.Margin = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.tableLayoutPanelDownload.Name = "tableLayoutPanelDownload";
            this.tableLayoutPanelDownload.RowCount = 3;
            this.tableLayoutPanelDownload.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelDownload.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelDownload.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelDownload.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelDownload.Size = new System.Drawing.Size(554, 131);
            this.tableLayoutPanelDownload.TabIndex = 1;
            // 
            // textBoxDownloadStatus
            // 
            this.textBoxDownloadStatus.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxDownloadStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxDownloadStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxDownloadStatus.Location = new System.Drawing.Point(0, 0);
            this.textBoxDownloadStatus.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxDownloadStatus.Multiline = true;
            this.textBoxDownloadStatus.Name = "textBoxDownloadStatus";
            this.textBoxDownloadStatus.ReadOnly = true;
            this.textBoxDownloadStatus.Size = new System.Drawing.Size(554, 48);
            this.textBoxDownloadStatus.TabIndex = 3;
            this.textBoxDownloadStatus.Click += new System.EventHandler(this.textBoxDownloadStatus_DisableFeatures);
            this.textBoxDownloadStatus.DoubleClick += new System.EventHandler(this.textBoxDownloadStatus_DisableFeatures);
            // 
            // progressBarDownload
            // 
            this.progressBarDownload.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.progressBarDownload.ForeColor = System.Drawing.SystemColors.Control;
            this.progressBarDownload.Location = new System.Drawing.Point(77, 48);
            this.progressBarDownload.Margin = new System.Windows.Forms.Padding(0);
            this.progressBarDownload.Name = "progressBarDownload";
            this.progressBarDownload.Size = new System.Drawing.Size(400, 23);
            this.progressBarDownload.TabIndex = 1;
            // 
            // textBoxWarningDownload
            // 
            this.textBoxWarningDownload.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxWarningDownload.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxWarningDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxWarningDownload.ForeColor = System.Drawing.Color.Red;
            this.textBoxWarningDownload.Location = new System.Drawing.Point(0, 96);
            this.textBoxWarningDownload.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxWarningDownload.Multiline = true;
            this.textBoxWarningDownload.Name = "textBoxWarningDownload";
            this.textBoxWarningDownload.ReadOnly = true;
            this.textBoxWarningDownload.Size = new System.Drawing.Size(554, 35);
            this.textBoxWarningDownload.TabIndex = 2;
            this.textBoxWarningDownload.Visible = false;
            // 
            // tabPageConfiguration
            // 
            this.tabPageConfiguration.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageConfiguration.Controls.Add(this.panelApplicationConfig);
            this.tabPageConfiguration.Location = new System.Drawing.Point(4, 24);
            this.tabPageConfiguration.Name = "tabPageConfiguration";
            this.tabPageConfiguration.Size = new System.Drawing.Size(605, 481);
            this.tabPageConfiguration.TabIndex = 4;
            // 
            // panelApplicationConfig
            // 
            this.panelApplicationConfig.Controls.Add(this.tableLayoutPanelApplicationSettings);
            this.panelApplicationConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelApplicationConfig.Location = new System.Drawing.Point(0, 0);
            this.panelApplicationConfig.Name = "panelApplicationConfig";
            this.panelApplicationConfig.Size = new System.Drawing.Size(605, 481);
            this.panelApplicationConfig.TabIndex = 1;
            // 
            // tableLayoutPanelApplicationSettings
            // 
            this.tableLayoutPanelApplicationSettings.ColumnCount = 2;
            this.tableLayoutPanelApplicationSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelApplicationSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.checkedListBoxDistributionPoints, 0, 1);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.labelDistributionPoints, 0, 0);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.labelWarningDistributionPoints, 0, 2);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.labelDistributionPointsPath, 0, 3);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.textBoxDistributionPointsPath, 0, 4);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.buttonBrowseDistributionPointsPath, 1, 4);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.labelWarningDistributionPointsPath, 0, 5);
            this.tableLayoutPanelApplicationSettings.Controls.Add(this.linkLabelRestoreDefaultPath, 1, 5);
            this.tableLayoutPanelApplicationSettings.Location = new System.Drawing.Point(18, 17);
            this.tableLayoutPanelApplicationSettings.Name = "tableLayoutPanelApplicationSettings";
            this.tableLayoutPanelApplicationSettings.RowCount = 8;
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelApplicationSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelApplicationSettings.Size = new System.Drawing.Size(566, 491);
            this.tableLayoutPanelApplicationSettings.TabIndex = 1;
            // 
            // checkedListBoxDistributionPoints
            // 
            this.checkedListBoxDistributionPoints.BackColor = System.Drawing.SystemColors.Window;
            this.checkedListBoxDistributionPoints.CheckOnClick = true;
            this.tableLayoutPanelApplicationSettings.SetColumnSpan(this.checkedListBoxDistributionPoints, 2);
            this.checkedListBoxDistributionPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxDistributionPoints.FormattingEnabled = true;
            this.checkedListBoxDistributionPoints.Location = new System.Drawing.Point(0, 33);
            this.checkedListBoxDistributionPoints.Margin = new System.Windows.Forms.Padding(0);
            this.checkedListBoxDistributionPoints.Name = "checkedListBoxDistributionPoints";
            this.checkedListBoxDistributionPoints.Size = new System.Drawing.Size(566, 150);
            this.checkedListBoxDistributionPoints.TabIndex = 22;
            this.checkedListBoxDistributionPoints.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxDistributionPoints_SelectedIndexChanged);
            // 
            // labelDistributionPoints
            // 
            this.labelDistributionPoints.AutoSize = true;
            this.tableLayoutPanelApplicationSettings.SetColumnSpan(this.labelDistributionPoints, 2);
            this.labelDistributionPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDistributionPoints.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDistributionPoints.Location = new System.Drawing.Point(0, 12);
            this.labelDistributionPoints.Margin = new System.Windows.Forms.Padding(0, 12, 0, 6);
            this.labelDistributionPoints.Name = "labelDistributionPoints";
            this.labelDistributionPoints.Size = new System.Drawing.Size(566, 15);
            this.labelDistributionPoints.TabIndex = 21;
            this.labelDistributionPoints.Text = "Select the target distribution points";
            // 
            // labelWarningDistributionPoints
            // 
            this.labelWarningDistributionPoints.AutoSize = true;
            this.tableLayoutPanelApplicationSettings.SetColumnSpan(this.labelWarningDistributionPoints, 2);
            this.labelWarningDistributionPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelWarningDistributionPoints.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWarningDistributionPoints.ForeColor = System.Drawing.Color.Red;
            this.labelWarningDistributionPoints.Location = new System.Drawing.Point(0, 183);
            this.labelWarningDistributionPoints.Margin = new System.Windows.Forms.Padding(0);
            this.labelWarningDistributionPoints.Name = "labelWarningDistributionPoints";
            this.labelWarningDistributionPoints.Size = new System.Drawing.Size(566, 15);
            this.labelWarningDistributionPoints.TabIndex = 23;
            this.labelWarningDistributionPoints.Visible = false;
            // 
            // labelDistributionPointsPath
            // 
            this.labelDistributionPointsPath.AutoSize = true;
            this.tableLayoutPanelApplicationSettings.SetColumnSpan(this.labelDistributionPointsPath, 2);
            this.labelDistributionPointsPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDistributionPointsPath.Location = new System.Drawing.Point(0, 210);
            this.labelDistributionPointsPath.Margin = new System.Windows.Forms.Padding(0, 12, 0, 6);
            this.labelDistributionPointsPath.Name = "labelDistributionPointsPath";
            this.labelDistributionPointsPath.Size = new System.Drawing.Size(174, 15);
            this.labelDistributionPointsPath.TabIndex = 24;
            this.labelDistributionPointsPath.Text = "Specify a UNC destination path:";
            // 
            // textBoxDistributionPointsPath
            // 
            this.textBoxDistributionPointsPath.AcceptsTab = true;
            this.textBoxDistributionPointsPath.AllowDrop = true;
            this.textBoxDistributionPointsPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxDistributionPointsPath.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxDistributionPointsPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDistributionPointsPath.Location = new System.Drawing.Point(0, 239);
            this.textBoxDistributionPointsPath.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxDistributionPointsPath.Name = "textBoxDistributionPointsPath";
            this.textBoxDistributionPointsPath.Size = new System.Drawing.Size(426, 23);
            this.textBoxDistributionPointsPath.TabIndex = 25;
            this.textBoxDistributionPointsPath.WordWrap = false;
            this.textBoxDistributionPointsPath.TextChanged += new System.EventHandler(this.sysDvrLibDestPathTxtBx_TextChanged);
            // 
            // buttonBrowseDistributionPointsPath
            // 
            this.buttonBrowseDistributionPointsPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonBrowseDistributionPointsPath.BackColor = System.Drawing.SystemColors.Control;
            this.buttonBrowseDistributionPointsPath.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonBrowseDistributionPointsPath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonBrowseDistributionPointsPath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonBrowseDistributionPointsPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonBrowseDistributionPointsPath.ForeColor = System.Drawing.Color.Black;
            this.buttonBrowseDistributionPointsPath.Location = new System.Drawing.Point(436, 231);
            this.buttonBrowseDistributionPointsPath.Margin = new System.Windows.Forms.Padding(DropDownMaxItems, 0, 0, 0);
            this.buttonBrowseDistributionPointsPath.Name = "buttonBrowseDistributionPointsPath";
            this.buttonBrowseDistributionPointsPath.Size = new System.Drawing.Size(75, 39);
            this.buttonBrowseDistributionPointsPath.TabIndex = 26;
            this.buttonBrowseDistributionPointsPath.Text = "Browse...";
            this.buttonBrowseDistributionPointsPath.UseVisualStyleBackColor = true;
            this.buttonBrowseDistributionPointsPath.Click += new System.EventHandler(this.buttonBrowseDistributionPointsPath_Click);
            // 
            // labelWarningDistributionPointsPath
            // 
            this.labelWarningDistributionPointsPath.AutoSize = true;
            this.labelWarningDistributionPointsPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelWarningDistributionPointsPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWarningDistributionPointsPath.ForeColor = System.Drawing.Color.Red;
            this.labelWarningDistributionPointsPath.Location = new System.Drawing.Point(0, 270);
            this.labelWarningDistributionPointsPath.Margin = new System.Windows.Forms.Padding(0);
            this.labelWarningDistributionPointsPath.Name = "labelWarningDistributionPointsPath";
            this.labelWarningDistributionPointsPath.Size = new System.Drawing.Size(426, 34);
            this.labelWarningDistributionPointsPath.TabIndex = 27;
            this.labelWarningDistributionPointsPath.Visible = false;
            // 
            // linkLabelRestoreDefaultPath
            // 
            this.linkLabelRestoreDefaultPath.ActiveLinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelRestoreDefaultPath.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.linkLabelRestoreDefaultPath.AutoSize = true;
            this.linkLabelRestoreDefaultPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelRestoreDefaultPath.LinkColor = System.Drawing.Color.DodgerBlue;
            this.linkLabelRestoreDefaultPath.Location = new System.Drawing.Point(436, 289);
            this.linkLabelRestoreDefaultPath.Margin = new System.Windows.Forms.Padding(DropDownMaxItems, 0, 3, 0);
            this.linkLabelRestoreDefaultPath.Name = "linkLabelRestoreDefaultPath";
            this.linkLabelRestoreDefaultPath.Size = new System.Drawing.Size(127, 15);
            this.linkLabelRestoreDefaultPath.TabIndex = 28;
            this.linkLabelRestoreDefaultPath.TabStop = true;
            this.linkLabelRestoreDefaultPath.Text = "Restore to default path";
            this.linkLabelRestoreDefaultPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelRestoreDefaultPath_LinkClicked);
            // 
            // tabPageSummary
            // 
            this.tabPageSummary.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSummary.Controls.Add(this.panelSummary);
            this.tabPageSummary.Location = new System.Drawing.Point(4, 24);
            this.tabPageSummary.Name = "tabPageSummary";
            this.tabPageSummary.Size = new System.Drawing.Size(605, 481);
            this.tabPageSummary.TabIndex = 3;
            // 
            // panelSummary
            // 
            this.panelSummary.Controls.Add(this.tableLayoutPanelSummary);
            this.panelSummary.Location = new System.Drawing.Point(23, 27);
            this.panelSummary.Margin = new System.Windows.Forms.Padding(15, 15, 15, 15);
            this.panelSummary.Name = "panelSummary";
            this.panelSummary.Size = new System.Drawing.Size(558, 410);
            this.panelSummary.TabIndex = 2;
            this.panelSummary.Visible = false;
            // 
            // tableLayoutPanelSummary
            // 
            this.tableLayoutPanelSummary.ColumnCount = 1;
            this.tableLayoutPanelSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelSummary.Controls.Add(this.labelSummary, 0, 0);
            this.tableLayoutPanelSummary.Controls.Add(this.tableLayoutPanelDistribution, 0, 1);
            this.tableLayoutPanelSummary.Controls.Add(this.labelSummaryDetail, 0, 2);
            this.tableLayoutPanelSummary.Controls.Add(this.panelSummaryDetail, 0, 3);
            this.tableLayoutPanelSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSummary.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSummary.Name = "tableLayoutPanelSummary";
            this.tableLayoutPanelSummary.RowCount = 4;
            this.tableLayoutPanelSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.7935F));
            this.tableLayoutPanelSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanelSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 81.2065F));
            this.tableLayoutPanelSummary.Size = new System.Drawing.Size(558, 410);
            this.tableLayoutPanelSummary.TabIndex = 3;
            // 
            // labelSummary
            // 
            this.labelSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSummary.AutoSize = true;
            this.labelSummary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSummary.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelSummary.Location = new System.Drawing.Point(0, 2);
            this.labelSummary.Margin = new System.Windows.Forms.Padding(0);
            this.labelSummary.Name = "labelSummary";
            this.labelSummary.Size = new System.Drawing.Size(558, 15);
            this.labelSummary.TabIndex = 24;
            this.labelSummary.Text = "Summary:";
            // 
            // tableLayoutPanelDistribution
            // 
            this.tableLayoutPanelDistribution.ColumnCount = 2;
            this.tableLayoutPanelDistribution.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23.06238F));
            this.tableLayoutPanelDistribution.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 76.93762F));
            this.tableLayoutPanelDistribution.Controls.Add(this.labelSummaryDistributionPoints, 0, 0);
            this.tableLayoutPanelDistribution.Controls.Add(this.listBoxDistributionPoints, 1, 0);
            this.tableLayoutPanelDistribution.Controls.Add(this.labelSummaryDistributionPath, 0, 1);
            this.tableLayoutPanelDistribution.Controls.Add(this.labelSummaryDistributionPathValue, 1, 1);
            this.tableLayoutPanelDistribution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelDistribution.Location = new System.Drawing.Point(DropDownMaxItems, 20);
            this.tableLayoutPanelDistribution.Margin = new System.Windows.Forms.Padding(DropDownMaxItems, 0, 0, 0);
            this.tableLayoutPanelDistribution.Name = "tableLayoutPanelDistribution";
            this.tableLayoutPanelDistribution.RowCount = 2;
            this.tableLayoutPanelDistribution.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelDistribution.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanelDistribution.Size = new System.Drawing.Size(548, 67);
            this.tableLayoutPanelDistribution.TabIndex = 28;
            // 
            // labelSummaryDistributionPoints
            // 
            this.labelSummaryDistributionPoints.AutoSize = true;
            this.labelSummaryDistributionPoints.Location = new System.Drawing.Point(3, 0);
            this.labelSummaryDistributionPoints.Name = "labelSummaryDistributionPoints";
            this.labelSummaryDistributionPoints.Size = new System.Drawing.Size(111, 15);
            this.labelSummaryDistributionPoints.TabIndex = 0;
            this.labelSummaryDistributionPoints.Text = "Distribution Points :";
            // 
            // listBoxDistributionPoints
            // 
            this.listBoxDistributionPoints.BackColor = System.Drawing.SystemColors.Control;
            this.listBoxDistributionPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBoxDistributionPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxDistributionPoints.FormattingEnabled = true;
            this.listBoxDistributionPoints.IntegralHeight = false;
            this.listBoxDistributionPoints.ItemHeight = 15;
            this.listBoxDistributionPoints.Location = new System.Drawing.Point(129, 3);
            this.listBoxDistributionPoints.Name = "listBoxDistributionPoints";
            this.listBoxDistributionPoints.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.listBoxDistributionPoints.Size = new System.Drawing.Size(416, 39);
            this.listBoxDistributionPoints.TabIndex = 8;
            // 
            // labelSummaryDistributionPath
            // 
            this.labelSummaryDistributionPath.AutoSize = true;
            this.labelSummaryDistributionPath.Location = new System.Drawing.Point(3, 45);
            this.labelSummaryDistributionPath.Name = "labelSummaryDistributionPath";
            this.labelSummaryDistributionPath.Size = new System.Drawing.Size(FullProgressSpeed, 15);
            this.labelSummaryDistributionPath.TabIndex = 1;
            this.labelSummaryDistributionPath.Text = "Destination path :";
            // 
            // labelSummaryDistributionPathValue
            // 
            this.labelSummaryDistributionPathValue.AutoEllipsis = true;
            this.labelSummaryDistributionPathValue.AutoSize = true;
            this.labelSummaryDistributionPathValue.Location = new System.Drawing.Point(129, 45);
            this.labelSummaryDistributionPathValue.Name = "labelSummaryDistributionPathValue";
            this.labelSummaryDistributionPathValue.Size = new System.Drawing.Size(0, 15);
            this.labelSummaryDistributionPathValue.TabIndex = 6;
            // 
            // labelSummaryDetail
            // 
            this.labelSummaryDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSummaryDetail.AutoSize = true;
            this.labelSummaryDetail.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.labelSummaryDetail.Location = new System.Drawing.Point(DropDownMaxItems, 95);
            this.labelSummaryDetail.Margin = new System.Windows.Forms.Padding(DropDownMaxItems, 0, 0, 0);
            this.labelSummaryDetail.Name = "labelSummaryDetail";
            this.labelSummaryDetail.Size = new System.Drawing.Size(548, 15);
            this.labelSummaryDetail.TabIndex = 27;
            this.labelSummaryDetail.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panelSummaryDetail
            // 
            this.panelSummaryDetail.Controls.Add(this.dataGridViewSelectedApplications);
            this.panelSummaryDetail.Controls.Add(this.selectedPackSummaryDataGridView);
            this.panelSummaryDetail.Location = new System.Drawing.Point(DropDownMaxItems, 118);
            this.panelSummaryDetail.Margin = new System.Windows.Forms.Padding(DropDownMaxItems, 0, 0, 0);
            this.panelSummaryDetail.Name = "panelSummaryDetail";
            this.panelSummaryDetail.Size = new System.Drawing.Size(544, 291);
            this.panelSummaryDetail.TabIndex = 0;
            // 
            // dataGridViewSelectedApplications
            // 
            this.dataGridViewSelectedApplications.AllowUserToAddRows = false;
            this.dataGridViewSelectedApplications.AllowUserToDeleteRows = false;
            this.dataGridViewSelectedApplications.AllowUserToResizeColumns = false;
            this.dataGridViewSelectedApplications.AllowUserToResizeRows = false;
            this.dataGridViewSelectedApplications.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewSelectedApplications.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewSelectedApplications.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewSelectedApplications.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewSelectedApplications.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewSelectedApplications.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewSelectedApplications.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewSelectedApplications.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewSelectedApplications.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewSelectedApplications.EnableHeadersVisualStyles = false;
            this.dataGridViewSelectedApplications.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewSelectedApplications.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.dataGridViewSelectedApplications.MultiSelect = false;
            this.dataGridViewSelectedApplications.Name = "dataGridViewSelectedApplications";
            this.dataGridViewSelectedApplications.ReadOnly = true;
            this.dataGridViewSelectedApplications.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewSelectedApplications.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewSelectedApplications.RowHeadersVisible = false;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewSelectedApplications.RowsDefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewSelectedApplications.Size = new System.Drawing.Size(544, 288);
            this.dataGridViewSelectedApplications.TabIndex = 28;
            this.dataGridViewSelectedApplications.Visible = false;
            this.dataGridViewSelectedApplications.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewSelectedApplications_DataBindingComplete);
            // 
            // selectedPackSummaryDataGridView
            // 
            this.selectedPackSummaryDataGridView.AllowUserToAddRows = false;
            this.selectedPackSummaryDataGridView.AllowUserToDeleteRows = false;
            this.selectedPackSummaryDataGridView.AllowUserToResizeColumns = false;
            this.selectedPackSummaryDataGridView.AllowUserToResizeRows = false;
            this.selectedPackSummaryDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.selectedPackSummaryDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.selectedPackSummaryDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.selectedPackSummaryDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.selectedPackSummaryDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.selectedPackSummaryDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.selectedPackSummaryDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.selectedPackSummaryDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Lib_SummaryOS,
            this.Lib_SummaryArch,
            this.Lib_SummaryModel,
            this.Lib_SummaryVersion,
            this.Lib_SummaryReleaseDate,
            this.Lib_SummaryReleaseID});
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.selectedPackSummaryDataGridView.DefaultCellStyle = dataGridViewCellStyle11;
            this.selectedPackSummaryDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectedPackSummaryDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.selectedPackSummaryDataGridView.EnableHeadersVisualStyles = false;
            this.selectedPackSummaryDataGridView.Location = new System.Drawing.Point(0, 0);
            this.selectedPackSummaryDataGridView.Margin = new System.Windows.Forms.Padding(0, 15, 0, 0);
            this.selectedPackSummaryDataGridView.MultiSelect = false;
            this.selectedPackSummaryDataGridView.Name = "selectedPackSummaryDataGridView";
            this.selectedPackSummaryDataGridView.ReadOnly = true;
            this.selectedPackSummaryDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.selectedPackSummaryDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.selectedPackSummaryDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle12;
            this.selectedPackSummaryDataGridView.Size = new System.Drawing.Size(544, 291);
            this.selectedPackSummaryDataGridView.TabIndex = 30;
            this.selectedPackSummaryDataGridView.Visible = false;
            // 
            // Lib_SummaryOS
            // 
            this.Lib_SummaryOS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.Lib_SummaryOS.DataPropertyName = IsInstallableColumn;
            this.Lib_SummaryOS.HeaderText = "Operating System";
            this.Lib_SummaryOS.MinimumWidth = 135;
            this.Lib_SummaryOS.Name = "Lib_SummaryOS";
            this.Lib_SummaryOS.ReadOnly = true;
            this.Lib_SummaryOS.Width = 135;
            // 
            // Lib_SummaryArch
            // 
            this.Lib_SummaryArch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.Lib_SummaryArch.DataPropertyName = "columnTitle";
            this.Lib_SummaryArch.HeaderText = "columnTitle";
            this.Lib_SummaryArch.MinimumWidth = 90;
            this.Lib_SummaryArch.Name = "Lib_SummaryArch";
            this.Lib_SummaryArch.ReadOnly = true;
            this.Lib_SummaryArch.Width = 90;
            // 
            // Lib_SummaryModel
            // 
            this.Lib_SummaryModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.Lib_SummaryModel.DataPropertyName = "columnCreateDate";
            this.Lib_SummaryModel.HeaderText = "columnCreateDate";
            this.Lib_SummaryModel.MinimumWidth = 95;
            this.Lib_SummaryModel.Name = "Lib_SummaryModel";
            this.Lib_SummaryModel.ReadOnly = true;
            this.Lib_SummaryModel.Width = 95;
            // 
            // Lib_SummaryVersion
            // 
            this.Lib_SummaryVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.Lib_SummaryVersion.DataPropertyName = "columnIsRetired";
            this.Lib_SummaryVersion.HeaderText = "columnIsRetired";
            this.Lib_SummaryVersion.MinimumWidth = 85;
            this.Lib_SummaryVersion.Name = "Lib_SummaryVersion";
            this.Lib_SummaryVersion.ReadOnly = true;
            this.Lib_SummaryVersion.Width = 85;
            // 
            // Lib_SummaryReleaseDate
            // 
            this.Lib_SummaryReleaseDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.Lib_SummaryReleaseDate.DataPropertyName = "columnSize";
            this.Lib_SummaryReleaseDate.HeaderText = "Release Date";
            this.Lib_SummaryReleaseDate.MinimumWidth = FullProgressSpeed;
            this.Lib_SummaryReleaseDate.Name = "Lib_SummaryReleaseDate";
            this.Lib_SummaryReleaseDate.ReadOnly = true;
            // 
            // Lib_SummaryReleaseID
            // 
            this.Lib_SummaryReleaseID.DataPropertyName = "ReleaseID";
            this.Lib_SummaryReleaseID.HeaderText = "";
            this.Lib_SummaryReleaseID.Name = "Lib_SummaryReleaseID";
            this.Lib_SummaryReleaseID.ReadOnly = true;
            this.Lib_SummaryReleaseID.Visible = false;
            this.Lib_SummaryReleaseID.Width = 18;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageStatus.Controls.Add(this.tableLayoutPanelStatus);
            this.tabPageStatus.Location = new System.Drawing.Point(4, 24);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Size = new System.Drawing.Size(605, 481);
            this.tabPageStatus.TabIndex = 2;
            // 
            // tableLayoutPanelStatus
            // 
            this.tableLayoutPanelStatus.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanelStatus.ColumnCount = 1;
            this.tableLayoutPanelStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelStatus.Controls.Add(this.labelStatusInfo, 0, 0);
            this.tableLayoutPanelStatus.Controls.Add(this.progressBarStatus, 0, 2);
            this.tableLayoutPanelStatus.Controls.Add(this.panelStatus, 0, 4);
            this.tableLayoutPanelStatus.Location = new System.Drawing.Point(30, 30);
            this.tableLayoutPanelStatus.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelStatus.Name = "tableLayoutPanelStatus";
            this.tableLayoutPanelStatus.RowCount = 6;
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 356F));
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelStatus.Size = new System.Drawing.Size(554, 433);
            this.tableLayoutPanelStatus.TabIndex = 0;
            // 
            // labelStatusInfo
            // 
            this.labelStatusInfo.Location = new System.Drawing.Point(3, 0);
            this.labelStatusInfo.Name = "labelStatusInfo";
            this.labelStatusInfo.Size = new System.Drawing.Size(530, 30);
            this.labelStatusInfo.TabIndex = 8;
            // 
            // progressBarStatus
            // 
            this.progressBarStatus.Location = new System.Drawing.Point(30, 52);
            this.progressBarStatus.Margin = new System.Windows.Forms.Padding(30, 3, 30, 3);
            this.progressBarStatus.Name = "progressBarStatus";
            this.progressBarStatus.Size = new System.Drawing.Size(475, 19);
            this.progressBarStatus.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarStatus.TabIndex = 3;
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.labelStatusDetails);
            this.panelStatus.Controls.Add(this.dataGridViewStatusDetails);
            this.panelStatus.Location = new System.Drawing.Point(3, 95);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(547, 335);
            this.panelStatus.TabIndex = 6;
            // 
            // labelStatusDetails
            // 
            this.labelStatusDetails.AutoSize = true;
            this.labelStatusDetails.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatusDetails.Location = new System.Drawing.Point(0, 0);
            this.labelStatusDetails.Name = "labelStatusDetails";
            this.labelStatusDetails.Size = new System.Drawing.Size(93, 15);
            this.labelStatusDetails.TabIndex = 1;
            this.labelStatusDetails.Text = "Process Details:";
            // 
            // dataGridViewStatusDetails
            // 
            this.dataGridViewStatusDetails.AllowUserToAddRows = false;
            this.dataGridViewStatusDetails.AllowUserToDeleteRows = false;
            this.dataGridViewStatusDetails.AllowUserToResizeColumns = false;
            this.dataGridViewStatusDetails.AllowUserToResizeRows = false;
            this.dataGridViewStatusDetails.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            this.dataGridViewStatusDetails.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewStatusDetails.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewStatusDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewStatusDetails.ColumnHeadersHeight = 25;
            this.dataGridViewStatusDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TimeStamp,
            this.Message});
            this.dataGridViewStatusDetails.Location = new System.Drawing.Point(0, 19);
            this.dataGridViewStatusDetails.Name = "dataGridViewStatusDetails";
            this.dataGridViewStatusDetails.ReadOnly = true;
            this.dataGridViewStatusDetails.RowHeadersVisible = false;
            this.dataGridViewStatusDetails.Size = new System.Drawing.Size(545, 262);
            this.dataGridViewStatusDetails.TabIndex = 0;
            // 
            // TimeStamp
            // 
            this.TimeStamp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.TimeStamp.DataPropertyName = "DateTime";
            dataGridViewCellStyle14.Format = "G";
            dataGridViewCellStyle14.NullValue = null;
            this.TimeStamp.DefaultCellStyle = dataGridViewCellStyle14;
            this.TimeStamp.HeaderText = "Timestamp";
            this.TimeStamp.MinimumWidth = FullProgressSpeed;
            this.TimeStamp.Name = "TimeStamp";
            this.TimeStamp.ReadOnly = true;
            // 
            // Message
            // 
            this.Message.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.Message.DataPropertyName = "Message";
            this.Message.HeaderText = "Message";
            this.Message.MinimumWidth = 440;
            this.Message.Name = "Message";
            this.Message.ReadOnly = true;
            this.Message.Width = 440;
            // 
            // panelFooter
            // 
            this.panelFooter.BackColor = System.Drawing.SystemColors.Control;
            this.panelFooter.Controls.Add(this.buttonNext);
            this.panelFooter.Controls.Add(this.buttonPrevious);
            this.panelFooter.Controls.Add(this.buttonClose);
            this.panelFooter.Controls.Add(this.buttonFinish);
            this.panelFooter.Location = new System.Drawing.Point(0, 512);
            this.panelFooter.Margin = new System.Windows.Forms.Padding(0);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(613, 50);
            this.panelFooter.TabIndex = 14;
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.BackColor = System.Drawing.SystemColors.Control;
            this.buttonNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonNext.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonNext.ForeColor = System.Drawing.Color.Black;
            this.buttonNext.Location = new System.Drawing.Point(513, 8);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 25);
            this.buttonNext.TabIndex = 15;
            this.buttonNext.Text = "Next >";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPrevious.BackColor = System.Drawing.SystemColors.Control;
            this.buttonPrevious.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonPrevious.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonPrevious.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonPrevious.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonPrevious.ForeColor = System.Drawing.Color.Black;
            this.buttonPrevious.Location = new System.Drawing.Point(423, 8);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Size = new System.Drawing.Size(75, 25);
            this.buttonPrevious.TabIndex = 14;
            this.buttonPrevious.Text = "< Previous";
            this.buttonPrevious.UseVisualStyleBackColor = true;
            this.buttonPrevious.Visible = false;
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonClose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonClose.ForeColor = System.Drawing.Color.Black;
            this.buttonClose.Location = new System.Drawing.Point(513, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 25);
            this.buttonClose.TabIndex = 18;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Visible = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonFinish
            // 
            this.buttonFinish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFinish.BackColor = System.Drawing.SystemColors.Control;
            this.buttonFinish.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonFinish.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonFinish.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonFinish.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonFinish.ForeColor = System.Drawing.Color.Black;
            this.buttonFinish.Location = new System.Drawing.Point(513, 8);
            this.buttonFinish.Name = "buttonFinish";
            this.buttonFinish.Size = new System.Drawing.Size(75, 25);
            this.buttonFinish.TabIndex = 17;
            this.buttonFinish.Text = "Finish";
            this.buttonFinish.UseVisualStyleBackColor = true;
            this.buttonFinish.Visible = false;
            this.buttonFinish.Click += new System.EventHandler(this.buttonFinish_Click);
            // 
            // panelWindowTitle
            // 
            this.panelWindowTitle.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanelMain.SetColumnSpan(this.panelWindowTitle, 3);
            this.panelWindowTitle.Controls.Add(this.subTitleLbl);
            this.panelWindowTitle.Controls.Add(this.subTitleImage);
            this.panelWindowTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWindowTitle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelWindowTitle.Location = new System.Drawing.Point(3, 3);
            this.panelWindowTitle.Name = "panelWindowTitle";
            this.panelWindowTitle.Size = new System.Drawing.Size(743, 79);
            this.panelWindowTitle.TabIndex = 0;
            // 
            // subTitleLbl
            // 
            this.subTitleLbl.AutoSize = true;
            this.subTitleLbl.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.subTitleLbl.ForeColor = System.Drawing.Color.Black;
            this.subTitleLbl.Location = new System.Drawing.Point(82, 22);
            this.subTitleLbl.Name = "subTitleLbl";
            this.subTitleLbl.Size = new System.Drawing.Size(125, 21);
            this.subTitleLbl.TabIndex = 1;
            this.subTitleLbl.Text = "Software Gallery";
            // 
            // subTitleImage
            // 
            this.subTitleImage.Location = new System.Drawing.Point(19, 12);
            this.subTitleImage.Name = "subTitleImage";
            this.subTitleImage.Size = new System.Drawing.Size(50, 50);
            this.subTitleImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.subTitleImage.TabIndex = 0;
            this.subTitleImage.TabStop = false;
            // 
            // treeViewSideNavigation
            // 
            this.treeViewSideNavigation.BackColor = System.Drawing.SystemColors.Control;
            this.treeViewSideNavigation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewSideNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewSideNavigation.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeViewSideNavigation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeViewSideNavigation.FullRowSelect = true;
            this.treeViewSideNavigation.HideSelection = false;
            this.treeViewSideNavigation.Indent = 20;
            this.treeViewSideNavigation.ItemHeight = 25;
            this.treeViewSideNavigation.Location = new System.Drawing.Point(3, 88);
            this.treeViewSideNavigation.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.treeViewSideNavigation.Name = "treeViewSideNavigation";
            treeNode1.BackColor = System.Drawing.SystemColors.Highlight;
            treeNode1.ForeColor = System.Drawing.SystemColors.HighlightText;
            treeNode1.Name = "SelectAction";
            treeNode1.Text = "Select Action";
            treeNode2.ForeColor = System.Drawing.Color.Gray;
            treeNode2.Name = "SelectSoftware";
            treeNode2.Text = "Select Software";
            treeNode3.ForeColor = System.Drawing.Color.Gray;
            treeNode3.Name = "Configuration";
            treeNode3.Text = "Select Options";
            treeNode4.ForeColor = System.Drawing.Color.Gray;
            treeNode4.Name = "Summary";
            treeNode4.Text = "Summary";
            treeNode5.ForeColor = System.Drawing.Color.Gray;
            treeNode5.Name = "Progress";
            treeNode5.Text = "Progress";
            this.treeViewSideNavigation.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5});
            this.treeViewSideNavigation.Scrollable = false;
            this.treeViewSideNavigation.ShowLines = false;
            this.treeViewSideNavigation.ShowPlusMinus = false;
            this.treeViewSideNavigation.ShowRootLines = false;
            this.treeViewSideNavigation.Size = new System.Drawing.Size(129, 559);
            this.treeViewSideNavigation.TabIndex = 1;
            this.treeViewSideNavigation.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.treeViewSideNavigation_DrawNode);
            // 
            // labelVerticalSeparator
            // 
            this.labelVerticalSeparator.BackColor = System.Drawing.SystemColors.Window;
            this.labelVerticalSeparator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelVerticalSeparator.ForeColor = System.Drawing.SystemColors.Window;
            this.labelVerticalSeparator.Location = new System.Drawing.Point(135, 85);
            this.labelVerticalSeparator.Margin = new System.Windows.Forms.Padding(3, 0, 2, 0);
            this.labelVerticalSeparator.Name = "labelVerticalSeparator";
            this.labelVerticalSeparator.Size = new System.Drawing.Size(1, 562);
            this.labelVerticalSeparator.TabIndex = 3;
            // 
            // driverLibWarningLbl
            // 
            this.driverLibWarningLbl.AutoSize = true;
            this.driverLibWarningLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.driverLibWarningLbl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.driverLibWarningLbl.ForeColor = System.Drawing.Color.Red;
            this.driverLibWarningLbl.Location = new System.Drawing.Point(6, 58);
            this.driverLibWarningLbl.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.driverLibWarningLbl.Name = "driverLibWarningLbl";
            this.driverLibWarningLbl.Size = new System.Drawing.Size(856, 62);
            this.driverLibWarningLbl.TabIndex = 9;
            this.driverLibWarningLbl.Visible = false;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Location = new System.Drawing.Point(38, 30);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(30, 30, 30, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(513, 133);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // downloadStatuTextBoxR
            // 
            this.downloadStatuTextBoxR.BackColor = System.Drawing.SystemColors.Control;
            this.downloadStatuTextBoxR.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.downloadStatuTextBoxR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.downloadStatuTextBoxR.Location = new System.Drawing.Point(0, 0);
            this.downloadStatuTextBoxR.Margin = new System.Windows.Forms.Padding(0);
            this.downloadStatuTextBoxR.Multiline = true;
            this.downloadStatuTextBoxR.Name = "downloadStatuTextBoxR";
            this.downloadStatuTextBoxR.ReadOnly = true;
            this.downloadStatuTextBoxR.Size = new System.Drawing.Size(513, 49);
            this.downloadStatuTextBoxR.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Margin = new System.Windows.Forms.Padding(0);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(513, 49);
            this.textBox1.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.ForeColor = System.Drawing.SystemColors.Control;
            this.progressBar1.Location = new System.Drawing.Point(DropDownMaxItems, 54);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(DropDownMaxItems, 5, DropDownMaxItems, 5);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(493, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Control;
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox2.ForeColor = System.Drawing.Color.Red;
            this.textBox2.Location = new System.Drawing.Point(0, 98);
            this.textBox2.Margin = new System.Windows.Forms.Padding(0);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(513, 35);
            this.textBox2.TabIndex = 2;
            this.textBox2.Text = "test";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 1;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.textBox1, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.progressBar1, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this.textBox2, 0, 2);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(30, 30);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(30, 30, 30, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 3;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(513, 133);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // textBox9
            // 
            this.textBox9.Location = new System.Drawing.Point(0, 0);
            this.textBox9.Name = "textBox9";
            this.textBox9.Size = new System.Drawing.Size(FullProgressSpeed, 20);
            this.textBox9.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle15;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataGridView1.Location = new System.Drawing.Point(3, 178);
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle17;
            this.dataGridView1.Size = new System.Drawing.Size(240, 150);
            this.dataGridView1.TabIndex = 9;
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(451, 48);
            this.panel2.TabIndex = 0;
            // 
            // SoftwareGalleryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(749, 647);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.KeyPreview = true;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.MinimumSize = new System.Drawing.Size(758, 641);
            this.Name = "SoftwareGalleryForm";
            this.ShowInTaskbar = true;
            this.Text = "Software Gallery Wizard";
            this.Title = "Software Gallery Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SoftwareGalleryForm_FormClosing);
            this.Load += new System.EventHandler(this.SoftwareGalleryForm_Load);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelBody.ResumeLayout(false);
            this.panelWizard.ResumeLayout(false);
            this.tabControlWizardPages.ResumeLayout(false);
            this.tabPageAction.ResumeLayout(false);
            this.panelActionPage.ResumeLayout(false);
            this.panelActionPage.PerformLayout();
            this.panelProxySettingsBorder.ResumeLayout(false);
            this.tableLayoutPanelProxyControls.ResumeLayout(false);
            this.tableLayoutPanelProxyControls.PerformLayout();
            this.panelProxySelect.ResumeLayout(false);
            this.panelProxySelect.PerformLayout();
            this.panelProxySettings.ResumeLayout(false);
            this.tableLayoutPanelProxyServerInfo.ResumeLayout(false);
            this.tableLayoutPanelProxyServerInfo.PerformLayout();
            this.tableLayoutPanelProxyCredentials.ResumeLayout(false);
            this.tableLayoutPanelProxyCredentials.PerformLayout();
            this.tabPageFilter.ResumeLayout(false);
            this.panelApplicationCatalog.ResumeLayout(false);
            this.tableLayoutPanelCatalogFilters.ResumeLayout(false);
            this.tableLayoutPanelCatalogFilters.PerformLayout();
            this.panelFilterControls.ResumeLayout(false);
            this.tableLayoutPanelFilterControls.ResumeLayout(false);
            this.tableLayoutPanelFilterControls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewApplications)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.softwareGalleryApplicationBindingSource)).EndInit();
            this.panelDownloadStatus.ResumeLayout(false);
            this.tableLayoutPanelDownload.ResumeLayout(false);
            this.tableLayoutPanelDownload.PerformLayout();
            this.tabPageConfiguration.ResumeLayout(false);
            this.panelApplicationConfig.ResumeLayout(false);
            this.tableLayoutPanelApplicationSettings.ResumeLayout(false);
            this.tableLayoutPanelApplicationSettings.PerformLayout();
            this.tabPageSummary.ResumeLayout(false);
            this.panelSummary.ResumeLayout(false);
            this.tableLayoutPanelSummary.ResumeLayout(false);
            this.tableLayoutPanelSummary.PerformLayout();
            this.tableLayoutPanelDistribution.ResumeLayout(false);
            this.tableLayoutPanelDistribution.PerformLayout();
            this.panelSummaryDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelectedApplications)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selectedPackSummaryDataGridView)).EndInit();
            this.tabPageStatus.ResumeLayout(false);
            this.tableLayoutPanelStatus.ResumeLayout(false);
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStatusDetails)).EndInit();
            this.panelFooter.ResumeLayout(false);
            this.panelWindowTitle.ResumeLayout(false);
            this.panelWindowTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subTitleImage)).EndInit();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
