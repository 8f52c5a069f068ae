using System.Windows.Forms;

namespace Torritix.CommandIntegrationSuite.UiCommon
{
    /// <summary>
    /// What the user answered in the runtime permissions dialog.
    /// </summary>
    public class RuntimePermissionsDialogData
    {
        public DialogResult DialogResult { get; set; }

        public bool DontDisplayMessageAgainChecked { get; set; }
    }
}
