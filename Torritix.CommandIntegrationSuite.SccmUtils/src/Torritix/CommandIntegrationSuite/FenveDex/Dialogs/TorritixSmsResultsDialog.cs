/*
 * An empty results dialog on the admin console's SmsCustomDialog, whose parameterless constructor
 * adds nothing.
 */
using Microsoft.ConfigurationManagement.AdminConsole;

namespace Torritix.CommandIntegrationSuite.FenveDex.Dialogs
{
    public partial class TorritixSmsResultsDialog : SmsCustomDialog
    {
        public TorritixSmsResultsDialog()
        {
        }
    }
}
