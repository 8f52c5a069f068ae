namespace Torritix.CommandIntegrationSuite.BelneVo.Dialogs
{
    partial class ImportPackageForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPackageForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelDescriptionClick = new System.Windows.Forms.Label();
            this.tableLayoutPanelPrimary = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxOMCIFile = new System.Windows.Forms.TextBox();
            this.checkedListBoxDPNames = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.MOFImport = new System.Windows.Forms.CheckBox();
            this.commandMonitorDestPathTxtBx = new System.Windows.Forms.TextBox();
            this.commandMonitorDestPathBrowseBtn = new System.Windows.Forms.Button();
            this.commandMonitorRestoreDefaultPathLinkLbl = new System.Windows.Forms.LinkLabel();
            this.commandMonitorDestPathWarningLbl = new System.Windows.Forms.Label();
            this.commandMonitorDestPathLbl = new System.Windows.Forms.Label();
            this.buttonBrowseCab = new System.Windows.Forms.Button();
            this.toolTipCheckBox = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanelPrimary.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(417, 0);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(9, 0, 0, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(73, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(499, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(9, 0, 0, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(73, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelDescriptionClick
            // 
            this.labelDescriptionClick.AutoSize = true;
            this.tableLayoutPanelPrimary.SetColumnSpan(this.labelDescriptionClick, 2);
            this.labelDescriptionClick.Location = new System.Drawing.Point(9, 15);
            this.labelDescriptionClick.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.labelDescriptionClick.Name = "labelDescriptionClick";
            this.labelDescriptionClick.Size = new System.Drawing.Size(348, 15);
            this.labelDescriptionClick.TabIndex = 4;
            this.labelDescriptionClick.Text = "Specify the Torritix Update Package (DUP) file to create the package:";
            // 
            // tableLayoutPanelPrimary
            // 
            this.tableLayoutPanelPrimary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelPrimary.ColumnCount = 4;
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 9F));
            this.tableLayoutPanelPrimary.Controls.Add(this.textBoxOMCIFile, 1, 2);
            this.tableLayoutPanelPrimary.Controls.Add(this.checkedListBoxDPNames, 1, 5);
            this.tableLayoutPanelPrimary.Controls.Add(this.label1, 1, 4);
            this.tableLayoutPanelPrimary.Controls.Add(this.labelDescriptionClick, 1, 1);
            this.tableLayoutPanelPrimary.Controls.Add(this.flowLayoutPanel2, 1, 9);
            this.tableLayoutPanelPrimary.Controls.Add(this.MOFImport, 1, 3);
            this.tableLayoutPanelPrimary.Controls.Add(this.commandMonitorDestPathTxtBx, 1, 7);
            this.tableLayoutPanelPrimary.Controls.Add(this.commandMonitorDestPathBrowseBtn, 2, 7);
            this.tableLayoutPanelPrimary.Controls.Add(this.commandMonitorRestoreDefaultPathLinkLbl, 2, 8);
            this.tableLayoutPanelPrimary.Controls.Add(this.commandMonitorDestPathWarningLbl, 1, 8);
            this.tableLayoutPanelPrimary.Controls.Add(this.commandMonitorDestPathLbl, 1, 6);
            this.tableLayoutPanelPrimary.Controls.Add(this.buttonBrowseCab, 2, 2);
            this.tableLayoutPanelPrimary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelPrimary.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelPrimary.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelPrimary.Name = "tableLayoutPanelPrimary";
            this.tableLayoutPanelPrimary.RowCount = 11;
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.76596F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.76596F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 53.19149F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 21.2766F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanelPrimary.Size = new System.Drawing.Size(590, 435);
            this.tableLayoutPanelPrimary.TabIndex = 13;
            // 
            // textBoxOMCIFile
            // 
            this.textBoxOMCIFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxOMCIFile.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxOMCIFile.Location = new System.Drawing.Point(12, 40);
            this.textBoxOMCIFile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.textBoxOMCIFile.Name = "textBoxOMCIFile";
            this.textBoxOMCIFile.ReadOnly = true;
            this.textBoxOMCIFile.Size = new System.Drawing.Size(433, 23);
            this.textBoxOMCIFile.TabIndex = 22;
            this.textBoxOMCIFile.WordWrap = false;
            // 
            // checkedListBoxDPNames
            // 
            this.checkedListBoxDPNames.CheckOnClick = true;
            this.checkedListBoxDPNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListBoxDPNames.FormattingEnabled = true;
            this.checkedListBoxDPNames.Location = new System.Drawing.Point(9, 128);
            this.checkedListBoxDPNames.Margin = new System.Windows.Forms.Padding(0);
            this.checkedListBoxDPNames.Name = "checkedListBoxDPNames";
            this.checkedListBoxDPNames.Size = new System.Drawing.Size(439, 143);
            this.checkedListBoxDPNames.TabIndex = 18;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 103);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 9, 0, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(439, 20);
            this.label1.TabIndex = 19;
            this.label1.Text = "Select the distribution points to manage and update:";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelPrimary.SetColumnSpan(this.flowLayoutPanel2, 2);
            this.flowLayoutPanel2.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel2.Controls.Add(this.buttonOK);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(9, 370);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 9, 0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(572, 48);
            this.flowLayoutPanel2.TabIndex = 16;
            // 
            // MOFImport
            // 
            this.MOFImport.AutoSize = true;
            this.MOFImport.Checked = true;
            this.MOFImport.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MOFImport.Location = new System.Drawing.Point(12, 72);
            this.MOFImport.Name = "MOFImport";
            this.MOFImport.Size = new System.Drawing.Size(430, 19);
            this.MOFImport.TabIndex = 23;
            this.MOFImport.Text = "Import all Hardware Inventory Classes and Hardware Inventory Class Settings";
            this.toolTipCheckBox.SetToolTip(this.MOFImport, "Select the Import all Hardware Inventory Classes and Hardware Inventory Class Settings \r\nto add the supported classes of Torritix Command Monitor into Hardware Inventory Classes.");
            this.MOFImport.UseVisualStyleBackColor = true;
            this.MOFImport.CheckedChanged += new System.EventHandler(this.MOFImport_CheckedChanged);
            // 
            // commandMonitorDestPathTxtBx
            // 
            this.commandMonitorDestPathTxtBx.Location = new System.Drawing.Point(12, 301);
            this.commandMonitorDestPathTxtBx.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.commandMonitorDestPathTxtBx.Name = "commandMonitorDestPathTxtBx";
            this.commandMonitorDestPathTxtBx.Size = new System.Drawing.Size(414, 23);
            this.commandMonitorDestPathTxtBx.TabIndex = 25;
            this.commandMonitorDestPathTxtBx.TextChanged += new System.EventHandler(this.commandMonitorDestPathTxtBx_TextChanged);
            // 
            // commandMonitorDestPathBrowseBtn
            // 
            this.commandMonitorDestPathBrowseBtn.Location = new System.Drawing.Point(451, 301);
            this.commandMonitorDestPathBrowseBtn.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.commandMonitorDestPathBrowseBtn.Name = "commandMonitorDestPathBrowseBtn";
            this.commandMonitorDestPathBrowseBtn.Size = new System.Drawing.Size(91, 23);
            this.commandMonitorDestPathBrowseBtn.TabIndex = 26;
            this.commandMonitorDestPathBrowseBtn.Text = "Browse...";
            this.commandMonitorDestPathBrowseBtn.UseVisualStyleBackColor = true;
            this.commandMonitorDestPathBrowseBtn.Click += new System.EventHandler(this.commandMonitorDestPathBrowseBtn_Click);
            // 
            // commandMonitorRestoreDefaultPathLinkLbl
            // 
            this.commandMonitorRestoreDefaultPathLinkLbl.AutoSize = true;
            this.commandMonitorRestoreDefaultPathLinkLbl.Location = new System.Drawing.Point(451, 331);
            this.commandMonitorRestoreDefaultPathLinkLbl.Name = "commandMonitorRestoreDefaultPathLinkLbl";
            this.commandMonitorRestoreDefaultPathLinkLbl.Size = new System.Drawing.Size(127, 15);
            this.commandMonitorRestoreDefaultPathLinkLbl.TabIndex = 27;
            this.commandMonitorRestoreDefaultPathLinkLbl.TabStop = true;
            this.commandMonitorRestoreDefaultPathLinkLbl.Text = "Restore to default path";
            this.commandMonitorRestoreDefaultPathLinkLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.commandMonitorRestoreDefaultPathLinkLbl_LinkClicked);
            // 
            // commandMonitorDestPathWarningLbl
            // 
            this.commandMonitorDestPathWarningLbl.AutoSize = true;
            this.commandMonitorDestPathWarningLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commandMonitorDestPathWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.commandMonitorDestPathWarningLbl.ForeColor = System.Drawing.Color.Red;
            this.commandMonitorDestPathWarningLbl.Location = new System.Drawing.Point(9, 331);
            this.commandMonitorDestPathWarningLbl.Margin = new System.Windows.Forms.Padding(0);
            this.commandMonitorDestPathWarningLbl.Name = "commandMonitorDestPathWarningLbl";
            this.commandMonitorDestPathWarningLbl.Size = new System.Drawing.Size(439, 30);
            this.commandMonitorDestPathWarningLbl.TabIndex = 28;
            this.commandMonitorDestPathWarningLbl.Visible = false;
            // 
            // commandMonitorDestPathLbl
            // 
            this.commandMonitorDestPathLbl.AutoSize = true;
            this.commandMonitorDestPathLbl.Location = new System.Drawing.Point(12, 276);
            this.commandMonitorDestPathLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.commandMonitorDestPathLbl.Name = "commandMonitorDestPathLbl";
            this.commandMonitorDestPathLbl.Size = new System.Drawing.Size(174, 15);
            this.commandMonitorDestPathLbl.TabIndex = 24;
            this.commandMonitorDestPathLbl.Text = "Specify a UNC destination path:";
            // 
            // buttonBrowseCab
            // 
            this.buttonBrowseCab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowseCab.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonBrowseCab.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonBrowseCab.ForeColor = System.Drawing.Color.Black;
            this.buttonBrowseCab.Location = new System.Drawing.Point(457, 40);
            this.buttonBrowseCab.Margin = new System.Windows.Forms.Padding(9, 5, 3, 0);
            this.buttonBrowseCab.Name = "buttonBrowseCab";
            this.buttonBrowseCab.Size = new System.Drawing.Size(121, 23);
            this.buttonBrowseCab.TabIndex = 21;
            this.buttonBrowseCab.Text = "Browse...";
            this.buttonBrowseCab.UseVisualStyleBackColor = true;
            this.buttonBrowseCab.Click += new System.EventHandler(this.buttonBrowseOMCI_Click);
            // 
            // ImportPackageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(590, 435);
            this.Controls.Add(this.tableLayoutPanelPrimary);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(508, 278);
            this.Name = "ImportPackageForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
            this.Text = "Torritix Command | Monitor Package Import Wizard";
            this.Title = "Torritix Command | Monitor Package Import Wizard";
            this.Load += new System.EventHandler(this.CreateOMCIPackageForm_Load);
            this.tableLayoutPanelPrimary.ResumeLayout(false);
            this.tableLayoutPanelPrimary.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelDescriptionClick;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPrimary;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.CheckedListBox checkedListBoxDPNames;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxOMCIFile;
        private System.Windows.Forms.Button buttonBrowseCab;
        private System.Windows.Forms.ToolTip toolTipCheckBox;
        private System.Windows.Forms.CheckBox MOFImport;
        private System.Windows.Forms.Label commandMonitorDestPathLbl;
        private System.Windows.Forms.TextBox commandMonitorDestPathTxtBx;
        private System.Windows.Forms.Button commandMonitorDestPathBrowseBtn;
        private System.Windows.Forms.LinkLabel commandMonitorRestoreDefaultPathLinkLbl;
        private System.Windows.Forms.Label commandMonitorDestPathWarningLbl;
    }
}
