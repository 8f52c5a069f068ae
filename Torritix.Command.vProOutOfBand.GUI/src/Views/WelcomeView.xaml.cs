/*
 * Window code-behind that constructs a new WelcomeViewModel for each window instance and binds its
 * markup to it.
 */
namespace Torritix.Command.vProOutOfBand.GUI.Views {

    /// <summary>
    /// WelcomeView
    /// </summary>
    public partial class WelcomeView : Torritix.Clarity.Controls.Torritix_Window {

        public WelcomeView() {
            InitializeComponent();
            base.DataContext = new Torritix.Command.vProOutOfBand.GUI.ViewModels.WelcomeViewModel();
        }
    }
}
