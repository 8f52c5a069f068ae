/*
 * Code-behind for the CSR file view, which binds to the view model passed in by the caller rather
 * than to a shared MainViewModel instance.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpCreateCsrFileView.xaml
    /// </summary>
    public partial class RpCreateCsrFileView
    {
        public RpCreateCsrFileView(RemoteProvisioningCreateCsrFileViewModel createCsrFile)
        {
            InitializeComponent();

            DataContext = createCsrFile;
        }
    }
}
