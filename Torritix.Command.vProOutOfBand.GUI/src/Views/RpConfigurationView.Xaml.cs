using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpConfigurationView.xaml
    /// </summary>
    public partial class RemoteProvisioningConfigurationView
    {
        /// <summary>
        /// Binds to the shared remote provisioning configuration view model held on MainViewModel.
        /// </summary>
        public RemoteProvisioningConfigurationView()
        {
            //  Initialize the view
            InitializeComponent();

            DataContext = MainViewModel.RpConfiguration;
        }
    }
}
