/*
 * Shows a modal warning when a permissions check fails. It picks a resource message from the error
 * flags and reports back the dialog result and the state of the "do not display again" checkbox.
 * The static Show builds the form, sets the label text and title, hides Continue, and blocks in
 * ShowDialog. The checkbox is read only after the dialog closes. Focus handlers recolor the flat
 * button borders so keyboard focus stays visible.
 */
using Torritix.CommandIntegrationSuite.SccmUtils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UICommon.Properties;

namespace Torritix.CommandIntegrationSuite.UiCommon.Dialogs
{
    public class RuntimePermissionsForm : Form
    {
        private IContainer components;
        private Panel panel1;
        private Label permissionsTextLabel;
        private PictureBox warningIcon;
        private Panel panel2;
        private CheckBox doNotDisplayAgainCheckbox;
        private Button cancelButton;
        private Button continueButton;

        public RuntimePermissionsForm()
        {
            this.InitializeComponent();
            this.SetupButtonFocusEventHandlers();
        }

        private void SetupButtonFocusEventHandlers()
        {
            // The buttons use FlatStyle.Flat, so these handlers swap the border color on focus
            // changes to make focus visible.
            this.continueButton.GotFocus += button_GotFocus;
            this.continueButton.LostFocus += button_LostFocus;
            this.cancelButton.GotFocus += button_GotFocus;
            this.cancelButton.LostFocus += button_LostFocus;
        }

        private void button_LostFocus(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null) //Bad input
            {
                return;
            }

            button.FlatAppearance.BorderColor = SystemColors.ControlDarkDark;
        }
        private void button_GotFocus(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null) //Bad input
            {
                return;
            }

            button.FlatAppearance.BorderColor = SystemColors.ActiveCaption;
        }

        public static RuntimePermissionsDialogData Show(string dialogTitle, PermissionsError permissionsError)
        {
            RuntimePermissionsForm runtimePermissionsForm = new RuntimePermissionsForm();
            runtimePermissionsForm.permissionsTextLabel.Text = RuntimePermissionsForm.GetPermissionsText(permissionsError);
            runtimePermissionsForm.Text = dialogTitle;
            // With Continue hidden and no AcceptButton set, the dialog ends through Cancel or the
            // close box, both giving DialogResult.Cancel.
            runtimePermissionsForm.continueButton.Visible = false;
            DialogResult dialogResult = runtimePermissionsForm.ShowDialog();
            return new RuntimePermissionsDialogData
            {
                DialogResult = dialogResult,
                DontDisplayMessageAgainChecked = runtimePermissionsForm.doNotDisplayAgainCheckbox.Checked
            };
        }

        private static string GetPermissionsText(PermissionsError permissionsError)
        {   
            string permissionsText = string.Empty;
            // Equals matches only a lone flag, so a value with both flags set skips the first two
            // branches and reaches the HasFlag test. Any other value returns the empty string and
            // leaves the label blank.
            if (permissionsError.Equals(PermissionsError.OsAdministratorCheckFailed))
            {
                permissionsText = permissionsText + Resources.osAdminCheckFailed;
            }
            else if (permissionsError.Equals(PermissionsError.SccmAdministratorCheckFailed))
            {
                permissionsText = permissionsText + Resources.sccmAdminCheckFailed;
            }
            else if (permissionsError.HasFlag(PermissionsError.OsAdministratorCheckFailed) && permissionsError.HasFlag(PermissionsError.SccmAdministratorCheckFailed))
            {
                permissionsText = permissionsText + Resources.bothAdminChecksFailed;
            }

            return permissionsText;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can be null here.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label's 380 px maximum width makes long messages wrap in the top panel, and the
        /// bottom panel holds the checkbox and buttons.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RuntimePermissionsForm));
            this.panel1 = new Panel();
            this.warningIcon = new PictureBox();
            this.permissionsTextLabel = new Label();
            this.panel2 = new Panel();
            this.doNotDisplayAgainCheckbox = new CheckBox();
            this.cancelButton = new Button();
            this.continueButton = new Button();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.warningIcon).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.warningIcon);
            this.panel1.Controls.Add(this.permissionsTextLabel);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(484, 90);
            this.panel1.TabIndex = 0;
            // 
            // warningIcon
            // 
            this.warningIcon.Image = (Image)resources.GetObject("warningIcon.Image");
            this.warningIcon.InitialImage = null;
            this.warningIcon.Location = new Point(12, 18);
            this.warningIcon.Name = "warningIcon";
            this.warningIcon.Size = new Size(50, 50);
            this.warningIcon.TabIndex = 1;
            this.warningIcon.TabStop = false;
            // 
            // permissionsTextLabel
            // 
            this.permissionsTextLabel.AutoSize = true;
            this.permissionsTextLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.permissionsTextLabel.Location = new Point(76, 15);
            this.permissionsTextLabel.MaximumSize = new Size(380, 0);
            this.permissionsTextLabel.Name = "permissionsTextLabel";
            this.permissionsTextLabel.Size = new Size(38, 15);
            this.permissionsTextLabel.TabIndex = 0;
            this.permissionsTextLabel.Text = "label1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.doNotDisplayAgainCheckbox);
            this.panel2.Controls.Add(this.cancelButton);
            this.panel2.Controls.Add(this.continueButton);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 89);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(484, 44);
            this.panel2.TabIndex = 1;
            // 
            // doNotDisplayAgainCheckbox
            // 
            this.doNotDisplayAgainCheckbox.AutoSize = true;
            this.doNotDisplayAgainCheckbox.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.doNotDisplayAgainCheckbox.Location = new Point(15, 16);
            this.doNotDisplayAgainCheckbox.Name = "doNotDisplayAgainCheckbox";
            this.doNotDisplayAgainCheckbox.Size = new Size(205, 17);
            this.doNotDisplayAgainCheckbox.TabIndex = 6;
            this.doNotDisplayAgainCheckbox.Text = "Do not display this message again.";
            this.doNotDisplayAgainCheckbox.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.BackColor = Color.Gainsboro;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatAppearance.BorderColor = SystemColors.ControlDarkDark;
            this.cancelButton.FlatStyle = FlatStyle.Flat;
            this.cancelButton.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new Point(402, 11);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(70, 25);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = false;
            // 
            // continueButton
            // 
            this.continueButton.BackColor = Color.Gainsboro;
            this.continueButton.DialogResult = DialogResult.OK;
            this.continueButton.FlatAppearance.BorderColor = SystemColors.ControlDarkDark;
            this.continueButton.FlatStyle = FlatStyle.Flat;
            this.continueButton.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.continueButton.Location = new Point(326, 11);
            this.continueButton.Name = "continueButton";
            this.continueButton.Size = new Size(70, 25);
            this.continueButton.TabIndex = 4;
            this.continueButton.Text = "Continue";
            this.continueButton.UseVisualStyleBackColor = false;
            // 
            // RuntimePermissionsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(484, 133);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuntimePermissionsForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "RuntimePermissionsForm";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)this.warningIcon).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
