using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for PowerManagementView.xaml
    /// </summary>
    public partial class PowerManagementView
    {
        /// <summary>
        /// Takes the shared power management view model from MainViewModel, so every instance of
        /// this view binds the same state.
        /// </summary>
        public PowerManagementView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.PowerManagement;
        }
    }
}
