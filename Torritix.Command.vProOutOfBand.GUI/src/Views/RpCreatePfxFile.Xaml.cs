/*
 * Code-behind for the PFX file view, which binds to the view model passed in by the caller rather
 * than to a shared MainViewModel instance.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpCreatePfxFileView.xaml
    /// </summary>
    public partial class RpCreatePfxFileView
    {
        public RpCreatePfxFileView(RemoteProvisioningCreatePfxFileViewModel createPfxFile)
        {
            InitializeComponent();

            DataContext = createPfxFile;
        }
    }
}
