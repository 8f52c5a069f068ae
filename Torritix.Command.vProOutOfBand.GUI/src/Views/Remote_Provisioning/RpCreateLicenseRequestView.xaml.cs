/*
 * Window code-behind that builds its XAML-defined content, then makes the view model passed in by
 * whoever opens it the default binding source.
 */
namespace Torritix.Command.vProOutOfBand.GUI.Views.Remote_Provisioning {

    /// <summary>
    /// RpCreateLicenseRequestView
    /// </summary>
    public partial class RpCreateLicenseRequestView : Torritix.Clarity.Controls.Torritix_Window {

        public RpCreateLicenseRequestView(Torritix.Command.vProOutOfBand.GUI.ViewModels.Remote_Provisioning.RpCreateLicenseRequestViewModel context) {
            InitializeComponent();
            base.DataContext = context;
        }
    }
}
