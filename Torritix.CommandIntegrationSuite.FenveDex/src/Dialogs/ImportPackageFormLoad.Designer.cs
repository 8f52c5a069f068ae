namespace Torritix.CommandIntegrationSuite.FenveDex.Dialogs
{
    partial class ImportPackageFormLoad
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPackageFormLoad));
            this.BrowseRadioButton = new System.Windows.Forms.RadioButton();
            this.SelfCreateRadioButton = new System.Windows.Forms.RadioButton();
            this.ImportPackageFormLoad_NextButton = new System.Windows.Forms.Button();
            this.ImportPackageFormLoad_CancelButton = new System.Windows.Forms.Button();
            this.ListRadioButton = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.sceListDropDown = new System.Windows.Forms.ComboBox();
            this.ButtonToolTips = new System.Windows.Forms.ToolTip(this.components);
            this.ErrorMessageLog = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BrowseRadioButton
            // 
            this.BrowseRadioButton.AutoSize = true;
            this.BrowseRadioButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BrowseRadioButton.Location = new System.Drawing.Point(3, 3);
            this.BrowseRadioButton.Name = "BrowseRadioButton";
            this.BrowseRadioButton.Size = new System.Drawing.Size(488, 24);
            this.BrowseRadioButton.TabIndex = 0;
            this.BrowseRadioButton.TabStop = true;
            this.BrowseRadioButton.Text = "Specify the self contained executable (SCE) file to create the package";
            this.BrowseRadioButton.UseVisualStyleBackColor = true;
            this.BrowseRadioButton.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // SelfCreateRadioButton
            // 
            this.SelfCreateRadioButton.AutoSize = true;
            this.SelfCreateRadioButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SelfCreateRadioButton.Location = new System.Drawing.Point(3, 43);
            this.SelfCreateRadioButton.Name = "SelfCreateRadioButton";
            this.SelfCreateRadioButton.Size = new System.Drawing.Size(346, 24);
            this.SelfCreateRadioButton.TabIndex = 3;
            this.SelfCreateRadioButton.TabStop = true;
            this.SelfCreateRadioButton.Text = "Generate a new SCE file and create the package";
            this.ButtonToolTips.SetToolTip(this.SelfCreateRadioButton, "Generate SCE and close the DCC application to continue package creation");
            this.SelfCreateRadioButton.UseVisualStyleBackColor = true;
            this.SelfCreateRadioButton.CheckedChanged += new System.EventHandler(this.SelfCreateRadioButton_CheckedChanged);
            // 
            // ImportPackageFormLoad_NextButton
            // 
            this.ImportPackageFormLoad_NextButton.Enabled = false;
            this.ImportPackageFormLoad_NextButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ImportPackageFormLoad_NextButton.Location = new System.Drawing.Point(380, 192);
            this.ImportPackageFormLoad_NextButton.Name = "ImportPackageFormLoad_NextButton";
            this.ImportPackageFormLoad_NextButton.Size = new System.Drawing.Size(70, 34);
            this.ImportPackageFormLoad_NextButton.TabIndex = 6;
            this.ImportPackageFormLoad_NextButton.Text = "Next";
            this.ImportPackageFormLoad_NextButton.UseVisualStyleBackColor = true;
            this.ImportPackageFormLoad_NextButton.Click += new System.EventHandler(this.ImportPackageFormLoad_NextButton_Click);
            // 
            // ImportPackageFormLoad_CancelButton
            // 
            this.ImportPackageFormLoad_CancelButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ImportPackageFormLoad_CancelButton.Location = new System.Drawing.Point(458, 191);
            this.ImportPackageFormLoad_CancelButton.Name = "ImportPackageFormLoad_CancelButton";
            this.ImportPackageFormLoad_CancelButton.Size = new System.Drawing.Size(70, 34);
            this.ImportPackageFormLoad_CancelButton.TabIndex = 7;
            this.ImportPackageFormLoad_CancelButton.Text = "Cancel";
            this.ImportPackageFormLoad_CancelButton.UseVisualStyleBackColor = true;
            this.ImportPackageFormLoad_CancelButton.Click += new System.EventHandler(this.ImportPackageFormLoad_Cancel_Click);
            // 
            // ListRadioButton
            // 
            this.ListRadioButton.AutoSize = true;
            this.ListRadioButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ListRadioButton.Location = new System.Drawing.Point(3, 82);
            this.ListRadioButton.Name = "ListRadioButton";
            this.ListRadioButton.Size = new System.Drawing.Size(376, 24);
            this.ListRadioButton.TabIndex = 8;
            this.ListRadioButton.TabStop = true;
            this.ListRadioButton.Text = "Specify a SCE file from history to create the package";
            this.ListRadioButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ListRadioButton.UseVisualStyleBackColor = true;
            this.ListRadioButton.CheckedChanged += new System.EventHandler(this.ListRadioButton_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.ListRadioButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.SelfCreateRadioButton, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.BrowseRadioButton, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(21, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.58823F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.41177F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(525, 120);
            this.tableLayoutPanel1.TabIndex = 10;
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // sceListDropDown
            // 
            this.sceListDropDown.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sceListDropDown.FormattingEnabled = true;
            this.sceListDropDown.Location = new System.Drawing.Point(24, 138);
            this.sceListDropDown.MaxLength = 3;
            this.sceListDropDown.Name = "sceListDropDown";
            this.sceListDropDown.Size = new System.Drawing.Size(256, 28);
            this.sceListDropDown.TabIndex = 11;
            this.sceListDropDown.Text = "--------------SELECT---------------";
            this.sceListDropDown.Visible = false;
            this.sceListDropDown.SelectedIndexChanged += new System.EventHandler(this.sceListDropDown_SelectedIndexChanged);
            // 
            // ErrorMessageLog
            // 
            this.ErrorMessageLog.AutoSize = true;
            this.ErrorMessageLog.Enabled = false;
            this.ErrorMessageLog.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ErrorMessageLog.ForeColor = System.Drawing.Color.Red;
            this.ErrorMessageLog.Location = new System.Drawing.Point(20, 171);
            this.ErrorMessageLog.Name = "ErrorMessageLog";
            this.ErrorMessageLog.Size = new System.Drawing.Size(0, 20);
            this.ErrorMessageLog.TabIndex = 12;
            this.ErrorMessageLog.Visible = false;
            // 
            // ImportPackageFormLoad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 238);
            this.Controls.Add(this.ErrorMessageLog);
            this.Controls.Add(this.sceListDropDown);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.ImportPackageFormLoad_CancelButton);
            this.Controls.Add(this.ImportPackageFormLoad_NextButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportPackageFormLoad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Torritix Command | Configure Package Import Wizard";
            this.Load += new System.EventHandler(this.ImportPackageFormLoad_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion

        public System.Windows.Forms.RadioButton BrowseRadioButton;
        public System.Windows.Forms.RadioButton SelfCreateRadioButton;
        private System.Windows.Forms.Button ImportPackageFormLoad_NextButton;
        private System.Windows.Forms.Button ImportPackageFormLoad_CancelButton;
        public System.Windows.Forms.RadioButton ListRadioButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox sceListDropDown;
        private System.Windows.Forms.ToolTip ButtonToolTips;
        private System.Windows.Forms.Label ErrorMessageLog;
    }
}
