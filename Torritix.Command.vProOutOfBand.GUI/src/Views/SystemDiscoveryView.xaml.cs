/*
 * User control code-behind that binds to MainViewModel's static system discovery view model; the
 * control itself holds no state.
 */
namespace Torritix.Command.vProOutOfBand.GUI.Views {

    /// <summary>
    /// SystemDiscoveryView
    /// </summary>
    public partial class SystemDiscoveryView : System.Windows.Controls.UserControl {

        public SystemDiscoveryView() {
            InitializeComponent();
            this.DataContext = Torritix.Command.vProOutOfBand.GUI.ViewModels.MainViewModel.SystemDiscovery;
        }
    }
}
