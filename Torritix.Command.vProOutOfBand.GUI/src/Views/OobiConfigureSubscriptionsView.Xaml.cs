using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiConfigureSubscriptionsView.xaml
    /// </summary>
    public partial class OobiConfigureSubscriptionsView
    {
        /// <summary>
        /// Uses the shared subscriptions view model from MainViewModel, so changes made here
        /// persist across every instance of this view.
        /// </summary>
        public OobiConfigureSubscriptionsView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.OobiConfigureSubscriptions;
        }
    }
}
