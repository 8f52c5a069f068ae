namespace Torritix.CommandIntegrationSuite.FenveDex.Dialogs
{
    partial class ImportPackageForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPackageForm));
            this.tableLayoutPanelPrimary = new System.Windows.Forms.TableLayoutPanel();
            this.checkedListDistributionPoints = new System.Windows.Forms.CheckedListBox();
            this.buttonBrowseCab = new System.Windows.Forms.Button();
            this.textBoxCCTKFile = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.configurePackageDestPathTxtBx = new System.Windows.Forms.TextBox();
            this.configurePackageDestPathBrowseBtn = new System.Windows.Forms.Button();
            this.configurePackageRestoreDefaultPathLinkLbl = new System.Windows.Forms.LinkLabel();
            this.configurePackageDestPathWarningLbl = new System.Windows.Forms.Label();
            this.configurePackageDestPathLbl = new System.Windows.Forms.Label();
            this.tableLayoutPanelPrimary.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelPrimary
            // 
            this.tableLayoutPanelPrimary.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelPrimary.ColumnCount = 4;
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPrimary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanelPrimary.Controls.Add(this.checkedListDistributionPoints, 1, 4);
            this.tableLayoutPanelPrimary.Controls.Add(this.buttonBrowseCab, 2, 2);
            this.tableLayoutPanelPrimary.Controls.Add(this.textBoxCCTKFile, 1, 2);
            this.tableLayoutPanelPrimary.Controls.Add(this.labelDescription, 1, 1);
            this.tableLayoutPanelPrimary.Controls.Add(this.flowLayoutPanel1, 1, 8);
            this.tableLayoutPanelPrimary.Controls.Add(this.label1, 1, 3);
            this.tableLayoutPanelPrimary.Controls.Add(this.configurePackageDestPathTxtBx, 1, 6);
            this.tableLayoutPanelPrimary.Controls.Add(this.configurePackageDestPathBrowseBtn, 2, 6);
            this.tableLayoutPanelPrimary.Controls.Add(this.configurePackageRestoreDefaultPathLinkLbl, 2, 7);
            this.tableLayoutPanelPrimary.Controls.Add(this.configurePackageDestPathWarningLbl, 1, 7);
            this.tableLayoutPanelPrimary.Controls.Add(this.configurePackageDestPathLbl, 1, 5);
            this.tableLayoutPanelPrimary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelPrimary.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelPrimary.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelPrimary.Name = "tableLayoutPanelPrimary";
            this.tableLayoutPanelPrimary.RowCount = 10;
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPrimary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tableLayoutPanelPrimary.Size = new System.Drawing.Size(549, 348);
            this.tableLayoutPanelPrimary.TabIndex = 14;
            // 
            // checkedListDistributionPoints
            // 
            this.checkedListDistributionPoints.CheckOnClick = true;
            this.checkedListDistributionPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkedListDistributionPoints.Enabled = false;
            this.checkedListDistributionPoints.FormattingEnabled = true;
            this.checkedListDistributionPoints.Location = new System.Drawing.Point(15, 88);
            this.checkedListDistributionPoints.Margin = new System.Windows.Forms.Padding(0);
            this.checkedListDistributionPoints.Name = "checkedListDistributionPoints";
            this.checkedListDistributionPoints.Size = new System.Drawing.Size(386, 126);
            this.checkedListDistributionPoints.TabIndex = 22;
            // 
            // buttonBrowseCab
            // 
            this.buttonBrowseCab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrowseCab.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonBrowseCab.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.buttonBrowseCab.ForeColor = System.Drawing.Color.Black;
            this.buttonBrowseCab.Location = new System.Drawing.Point(411, 35);
            this.buttonBrowseCab.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.buttonBrowseCab.Name = "buttonBrowseCab";
            this.buttonBrowseCab.Size = new System.Drawing.Size(123, 23);
            this.buttonBrowseCab.TabIndex = 21;
            this.buttonBrowseCab.Text = "Browse...";
            this.buttonBrowseCab.UseVisualStyleBackColor = true;
            this.buttonBrowseCab.Click += new System.EventHandler(this.buttonBrowseCCTK_Click);
            // 
            // textBoxCCTKFile
            // 
            this.textBoxCCTKFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCCTKFile.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxCCTKFile.Location = new System.Drawing.Point(15, 35);
            this.textBoxCCTKFile.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxCCTKFile.Name = "textBoxCCTKFile";
            this.textBoxCCTKFile.ReadOnly = true;
            this.textBoxCCTKFile.Size = new System.Drawing.Size(386, 23);
            this.textBoxCCTKFile.TabIndex = 20;
            this.textBoxCCTKFile.WordWrap = false;
            // 
            // labelDescription
            // 
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(15, 15);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(370, 15);
            this.labelDescription.TabIndex = 4;
            this.labelDescription.Text = "Specify the self contained executable (SCE) file to create the package:";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelPrimary.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Controls.Add(this.buttonOK);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(15, 309);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(519, 24);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(446, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(73, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(363, 0);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(73, 23);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 68);
            this.label1.Margin = new System.Windows.Forms.Padding(0, 10, 0, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(386, 15);
            this.label1.TabIndex = 19;
            this.label1.Text = "Select the distribution points to manage and update:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // configurePackageDestPathTxtBx
            // 
            this.configurePackageDestPathTxtBx.Location = new System.Drawing.Point(18, 244);
            this.configurePackageDestPathTxtBx.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.configurePackageDestPathTxtBx.Name = "configurePackageDestPathTxtBx";
            this.configurePackageDestPathTxtBx.Size = new System.Drawing.Size(380, 23);
            this.configurePackageDestPathTxtBx.TabIndex = 24;
            this.configurePackageDestPathTxtBx.TextChanged += new System.EventHandler(this.configurePackageDestPathTxtBx_TextChanged);
            // 
            // configurePackageDestPathBrowseBtn
            // 
            this.configurePackageDestPathBrowseBtn.Location = new System.Drawing.Point(404, 242);
            this.configurePackageDestPathBrowseBtn.Name = "configurePackageDestPathBrowseBtn";
            this.configurePackageDestPathBrowseBtn.Size = new System.Drawing.Size(75, 29);
            this.configurePackageDestPathBrowseBtn.TabIndex = 25;
            this.configurePackageDestPathBrowseBtn.Text = "Browse...";
            this.configurePackageDestPathBrowseBtn.UseVisualStyleBackColor = true;
            this.configurePackageDestPathBrowseBtn.Click += new System.EventHandler(this.configurePackageDestPathBrowseBtn_Click);
            // 
            // configurePackageRestoreDefaultPathLinkLbl
            // 
            this.configurePackageRestoreDefaultPathLinkLbl.AutoSize = true;
            this.configurePackageRestoreDefaultPathLinkLbl.Location = new System.Drawing.Point(404, 274);
            this.configurePackageRestoreDefaultPathLinkLbl.Name = "configurePackageRestoreDefaultPathLinkLbl";
            this.configurePackageRestoreDefaultPathLinkLbl.Size = new System.Drawing.Size(127, 15);
            this.configurePackageRestoreDefaultPathLinkLbl.TabIndex = 26;
            this.configurePackageRestoreDefaultPathLinkLbl.TabStop = true;
            this.configurePackageRestoreDefaultPathLinkLbl.Text = "Restore to default path";
            this.configurePackageRestoreDefaultPathLinkLbl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.configurePackageRestoreDefaultPathLinkLbl_LinkClicked);
            // 
            // configurePackageDestPathWarningLbl
            // 
            this.configurePackageDestPathWarningLbl.AutoSize = true;
            this.configurePackageDestPathWarningLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configurePackageDestPathWarningLbl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configurePackageDestPathWarningLbl.ForeColor = System.Drawing.Color.Red;
            this.configurePackageDestPathWarningLbl.Location = new System.Drawing.Point(15, 274);
            this.configurePackageDestPathWarningLbl.Margin = new System.Windows.Forms.Padding(0);
            this.configurePackageDestPathWarningLbl.Name = "configurePackageDestPathWarningLbl";
            this.configurePackageDestPathWarningLbl.Size = new System.Drawing.Size(386, 25);
            this.configurePackageDestPathWarningLbl.TabIndex = 27;
            this.configurePackageDestPathWarningLbl.Visible = false;
            // 
            // configurePackageDestPathLbl
            // 
            this.configurePackageDestPathLbl.AutoSize = true;
            this.configurePackageDestPathLbl.Location = new System.Drawing.Point(18, 219);
            this.configurePackageDestPathLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.configurePackageDestPathLbl.Name = "configurePackageDestPathLbl";
            this.configurePackageDestPathLbl.Size = new System.Drawing.Size(174, 15);
            this.configurePackageDestPathLbl.TabIndex = 23;
            this.configurePackageDestPathLbl.Text = "Specify a UNC destination path:";
            // 
            // ImportPackageForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(549, 348);
            this.Controls.Add(this.tableLayoutPanelPrimary);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(509, 282);
            this.Name = "ImportPackageForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Auto;
            this.Text = "Torritix Command | Configure Package Import Wizard";
            this.Title = "Torritix Command | Configure Package Import Wizard";
            this.Load += new System.EventHandler(this.CreateCCTKPackageForm_Load);
            this.tableLayoutPanelPrimary.ResumeLayout(false);
            this.tableLayoutPanelPrimary.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPrimary;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.CheckedListBox checkedListDistributionPoints;
        private System.Windows.Forms.Button buttonBrowseCab;
        private System.Windows.Forms.TextBox textBoxCCTKFile;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label configurePackageDestPathLbl;
        private System.Windows.Forms.TextBox configurePackageDestPathTxtBx;
        private System.Windows.Forms.Button configurePackageDestPathBrowseBtn;
        private System.Windows.Forms.LinkLabel configurePackageRestoreDefaultPathLinkLbl;
        private System.Windows.Forms.Label configurePackageDestPathWarningLbl;
    }
}
