/*
 * A dialog that lets the user choose how the SCE file for a package is obtained: browse for one,
 * generate a new one, or pick one from history. On load it checks for local administrator rights
 * and looks up the Configure application's install location in the registry. It also checks that
 * the executable exists and is signed, and it disables the generate and history options if any of
 * these checks fail. Choosing the history option reads an XML log from the local application data
 * folder into the drop-down. The outcome is exposed through nextButtonClickStatus,
 * selectedListItem and the public radio buttons.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Torritix.CommonFramework.Files;
using Torritix.CommonFramework.Logging;
using Torritix.CommonFramework.Security;
using AdminToolkit;
using Torritix.CommandIntegrationSuite.FenveDex.Properties;
using System.IO;
using Microsoft.Win32;
using System.Xml;

namespace Torritix.CommandIntegrationSuite.FenveDex.Dialogs
{
    public partial class ImportPackageFormLoad : Form
    {
        /// <summary>
        /// Set true only when Next closes the form, and set false when Next is refused for an empty
        /// history selection; otherwise it keeps its default of false.
        /// </summary>
        public bool nextButtonClickStatus;
        /// <summary>
        /// Holds the drop-down text, which is the trailing path segment and not the full path; it
        /// stays empty until an item is selected.
        /// </summary>
        public string selectedListItem = string.Empty;
        public ImportPackageFormLoad()
        {
            
            InitializeComponent();
        }

        /// <summary>
        /// Handler for the browse option. CheckedChanged fires both when the option is set and when
        /// it is cleared, so the drop-down is hidden only when the history option is not the
        /// checked one.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if(ListRadioButton.Checked != true)
            {
                sceListDropDown.Visible = false;
            }
            // Any change to this option is enough to allow Next, and it also hides an earlier
            // error.
            ImportPackageFormLoad_NextButton.Enabled = true;
            ErrorMessageLog.Visible = false;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Clears all three options so their public Checked state reads as no choice, then closes
        /// with DialogResult.Cancel.
        /// </summary>
        private void ImportPackageFormLoad_Cancel_Click(object sender, EventArgs e)
        {
            ListRadioButton.Checked = false;
            SelfCreateRadioButton.Checked = false;
            BrowseRadioButton.Checked = false;
            DialogResult = DialogResult.Cancel;
            Close();
            
        }

        /// <summary>
        /// Clears all three options and closes without setting DialogResult.
        /// </summary>
        private void closeBtn_Click(object sender, EventArgs e)
        {
            ListRadioButton.Checked = false;
            SelfCreateRadioButton.Checked = false;
            BrowseRadioButton.Checked = false; 
            Close();
        }

        /// <summary>
        /// After the form has closed, clears all three options and sets DialogResult to Abort.
        /// </summary>
        private void closeBtn_Click2(object sender, FormClosedEventArgs e)
        {
            try
            {
                ListRadioButton.Checked = false;
                SelfCreateRadioButton.Checked = false;
                BrowseRadioButton.Checked = false;
                DialogResult = DialogResult.Abort;
                
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// Only the history option needs extra input. Without a drop-down selection the form stays
        /// open, and Next stays disabled until sceListDropDown_SelectedIndexChanged enables it
        /// again.
        /// </summary>
        private void ImportPackageFormLoad_NextButton_Click(object sender, EventArgs e)
        {
            if (ListRadioButton.Checked)
            {
                if(sceListDropDown.SelectedItem == null)
                {
                    nextButtonClickStatus = false;
                    ErrorMessageLog.Enabled = true;
                    ErrorMessageLog.Visible = true;
                    ErrorMessageLog.Text = "Select valid data";
                    ImportPackageFormLoad_NextButton.Enabled = false;
                }
                else
                {
                    nextButtonClickStatus = true;
                    Close();
                }
            }
            else
            {
                nextButtonClickStatus = true;
                Close();
            }
        }

        /// <summary>
        /// Runs whenever the history option is checked or cleared, and reloads the history file
        /// each time. Items are cleared first so that repeated toggling does not duplicate entries.
        /// </summary>
        private void ListRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if(ListRadioButton.Checked)
                {
                    sceListDropDown.Visible = true;
                }

                ImportPackageFormLoad_NextButton.Enabled = true;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Resources.CCTK_Log_File_Name));
                XmlNodeList nodelist = xmldoc.GetElementsByTagName(Resources.CCTK_Log_XML_Child_Node);
                sceListDropDown.Items.Clear();
                foreach(var sce_history_path in nodelist)
                {
                    // Trailing backslashes are trimmed first so that a directory path does not end
                    // in an empty segment. For example, "C:\Work\Pkg\" becomes "C:\Work\Pkg" and
                    // the last segment is "Pkg". Split always returns at least one element, so
                    // index count-1 is valid.
                    string[] path_split_split = ((XmlNode)sce_history_path).InnerText.TrimEnd(new char[] { '\\'}).Split(new char[] { '\\' });
                    int count_of_split = path_split_split.Length;
                    sceListDropDown.Items.Add(path_split_split[count_of_split - 1]);
                }
                // An empty history hides the drop-down, blocks Next and explains why.
                if (sceListDropDown.Items.Count < 1)
                {
                    sceListDropDown.Visible = false;
                    ImportPackageFormLoad_NextButton.Enabled = false;
                    ErrorMessageLog.Enabled = true;
                    ErrorMessageLog.Visible = true;
                    ErrorMessageLog.Text = Resources.CCTK_History_Log_Empty;
                }
            }
            catch (Exception ex)
            {
                // Any load or parse failure, such as a missing file or malformed XML, blocks Next,
                // shows a message, and logs the exception text at verbose level.
                ImportPackageFormLoad_NextButton.Enabled = false;
                ErrorMessageLog.Enabled = true;
                ErrorMessageLog.Visible = true;
                ErrorMessageLog.Text = Resources.CCTK_History_File_Error;
                Log.Write(LogLevelEnum.Verbose, "IPFL-LRBCC", "Failed to load history.log file");
                Log.Write(LogLevelEnum.Verbose, "IPFL-LRBCC", ex.Message);
            }
        }

        /// <summary>
        /// Mirrors the browse handler but also disables the error label.
        /// </summary>
        private void SelfCreateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (ListRadioButton.Checked != true)
            {
                sceListDropDown.Visible = false;
            }
            ImportPackageFormLoad_NextButton.Enabled = true;
            ErrorMessageLog.Enabled = false;
            ErrorMessageLog.Visible = false;
        }

        private void ImportPackageFormLoad_Load(object sender, EventArgs e)
        {
            // Non-administrators keep only the browse option, and no message is shown; the install
            // and signature checks are skipped.
            if (!UserPrivileges.IsLocalAdministrator())
            {
                SelfCreateRadioButton.Enabled = false;
                ListRadioButton.Enabled = false;

                return;
            }
            // Application install or Not
            string app_executable_path = AcquirePathInfo(Resources.CCTK_Local_App_Name);

            // A null or empty result from AcquirePathInfo means no matching uninstall entry was
            // found.
            if (!String.IsNullOrEmpty(app_executable_path))
            {
                Log.Write(LogLevelEnum.Information, "IPFL-IPFLL", "Torritix Command | Configure is installed ");
                // The executable path is a plain string concatenation, so the resource value must
                // supply any needed separator.
                if(DirectoryUtilities.FileExists(app_executable_path + Resources.CCTK_Gui_Location))
                {
                    Log.Write(LogLevelEnum.Information, "IPFL-IPFLL3", "Torritix Command | Configure executable exists ");
                    SignedBinaryChecker sbc = new SignedBinaryChecker();
                    // An unsigned executable disables generation and history, the same way a
                    // missing executable does.
                    if (sbc.IsTorritixSigned(app_executable_path + Resources.CCTK_Gui_Location))
                    {
                    Log.Write(LogLevelEnum.Information, "IPFL-IPFLL5", "Torritix Command | Configure executable is torritix signed ");
                    }
                    else
                    {
                        Log.Write(LogLevelEnum.Verbose, "IPFL-IPFLL4", "Torritix Command | Configure executable is not torritix signed ");
                        SelfCreateRadioButton.Enabled = false;
                        ListRadioButton.Enabled = false;
                        ErrorMessageLog.Enabled = true;
                        ErrorMessageLog.Visible = true;
                        ErrorMessageLog.Text = Resources.CCTK_Exe_Sign_Error_msg;
                    }
                }
                else
                {
                    Log.Write(LogLevelEnum.Verbose, "IPFL-IPFLL2", "Torritix Command | Configure executable not found ");
                    SelfCreateRadioButton.Enabled = false;
                    ListRadioButton.Enabled = false;
                    ErrorMessageLog.Enabled = true;
                    ErrorMessageLog.Visible = true;
                    ErrorMessageLog.Text = Resources.CCTK_Executable_Not_Found_Error_msg;
                }
            }
            else
            {
                Log.Write(LogLevelEnum.Verbose, "IPFL-IPFLL6", "Torritix Command | Configure is not installed ");
                SelfCreateRadioButton.Enabled = false;
                ListRadioButton.Enabled = false;
                ErrorMessageLog.Enabled = true;
                ErrorMessageLog.Visible = true;
                ErrorMessageLog.Text = Resources.CCTK_App_Install_Error_msg;
            }
        }

        /// <summary>
        /// Scans every subkey under the two HKLM views named in resources and compares a string
        /// value with appDisplayName case-insensitively under the invariant culture. A later match
        /// overwrites an earlier one, so the install value of the last match is returned; the
        /// result is null when nothing matches. Values that are not strings read as null because of
        /// the as cast.
        /// </summary>
        public string AcquirePathInfo(string appDisplayName)
        {
            Log.Write(LogLevelEnum.Information, "IPFL-API", "Inside AcquirePathInfo for " + appDisplayName);
            string[] architecture_views = new string[] { Resources.Reg_Current_Architecture_View, Resources.Reg_Wow_Architecture_View };

            string str = null;
            foreach (string architecture_view in architecture_views)
            {
                //Check 32-bit, 64-bit or WOW64-bit true when reading registry
                RegistryKey localKey = Registry.LocalMachine.OpenSubKey(architecture_view);
                // A view that does not exist is skipped, and the other view is still searched.
                if (localKey != null)
                {
                    try
                    {
                        foreach (RegistryKey sk in from subKeyName in localKey.GetSubKeyNames()
                                                   select localKey.OpenSubKey(subKeyName))
                        {
                            // Subkeys that fail to open are skipped. Each opened subkey is closed
                            // in finally, even if reading its values throws.
                            if (sk != null)
                            {
                                try
                                {
                                    string s = sk.GetValue(Resources.Registry_Install_Subkey_Attribute) as string;
                                    if (!string.IsNullOrWhiteSpace(s) && string.Compare(s, appDisplayName, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0)
                                    {
                                        str = sk.GetValue(Resources.Registry_Install_Attribute) as string;
                                    }
                                }
                                finally
                                {
                                    sk.Close();
                                }
                            }
                        }
                    }
                    finally
                    {
                        localKey.Close();
                    }
                }
                
            }
            Log.Write(LogLevelEnum.Verbose, "IPFL-API2", "AcquirePathInfo returns " + str);
            return str;
        }

        /// <summary>
        /// Stores the visible text, clears any error, and re-enables a Next button that an empty
        /// selection had disabled.
        /// </summary>
        private void sceListDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedListItem = sceListDropDown.Text;
            ErrorMessageLog.Enabled = false;
            ErrorMessageLog.Visible = false;
            ImportPackageFormLoad_NextButton.Enabled = true;
        }
    }
}
