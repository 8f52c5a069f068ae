/*
 * Window for configuring subscriptions, bound to the subscription view model held on
 * MainViewModel, so its edits go to that object rather than to a new one.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptions;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiEditSubscriptionView.xaml
    /// </summary>
    public partial class OobiEditSubscriptionView : Clarity.Controls.Torritix_Window
    {
        public OobiEditSubscriptionView()
        {
            this.InitializeComponent();
            this.DataContext = MainViewModel.OobiConfigureSubscriptions;
        }
    }
}
