/*
 * User control rather than a window, so it is shown inside a hosting window; it displays
 * subscription status from the view model held on MainViewModel.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptions;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiSubscriptionsStatusView.xaml
    /// </summary>
    public partial class OobiSubscriptionsStatusView : UserControl
    {
        public OobiSubscriptionsStatusView()
        {
            this.InitializeComponent();
            this.DataContext = MainViewModel.OobiSubscriptionsStatus;
        }
    }
}
