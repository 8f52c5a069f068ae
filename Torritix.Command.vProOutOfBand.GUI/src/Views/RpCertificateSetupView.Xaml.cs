using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpCertificateSetupView.xaml
    /// </summary>
    public partial class RemoteProvisioningCertificateSetupView
    {
        //  CTOR
        public RemoteProvisioningCertificateSetupView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.RpCertificateSetup;
        }
    }
}
