/*
 * Code-behind for the licensing view: it binds to MainViewModel.RpLicensing and asks that view
 * model to refresh license status each time the visibility handler sees this view become visible.
 */
using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpLicensingView.xaml
    /// </summary>
    public partial class RemoteProvisioningLicensingView
    {
        public RemoteProvisioningLicensingView()
        {
            InitializeComponent();

            DataContext = MainViewModel.RpLicensing;
        }

        private void THIS_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Events from other senders and changes to hidden are ignored, so a refresh happens
            // only when this view becomes visible.
            if (sender != this || !(bool) e.NewValue)
            {
                return;
            }

            UpdateLicenseStatus(e);
        }

        private void UpdateLicenseStatus(DependencyPropertyChangedEventArgs e)
        {
            // If the DataContext is null or not an RpLicensedViewModel, there is nothing to
            // refresh, so the method returns without action.
            var viewModel = DataContext as RpLicensedViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.RefreshLicenseStatus();
        }
    }
}
