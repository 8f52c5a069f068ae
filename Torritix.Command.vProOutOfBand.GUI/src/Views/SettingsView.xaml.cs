/*
 * Window code-behind that binds its markup to the settings view model exposed as a static member
 * of MainViewModel.
 */
namespace Torritix.Command.vProOutOfBand.GUI.Views {

    /// <summary>
    /// SettingsView
    /// </summary>
    public partial class SettingsView : Torritix.Clarity.Controls.Torritix_Window {

        public SettingsView() {
            InitializeComponent();
            base.DataContext = Torritix.Command.vProOutOfBand.GUI.ViewModels.MainViewModel.Settings;
        }
    }
}
