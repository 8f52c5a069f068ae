using System.Windows.Controls;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for ReportsView.xaml
    /// </summary>
    public partial class ReportsView
    {
        /// <summary>
        /// Takes the shared reports view model from MainViewModel, so every instance of this view
        /// binds to the same state.
        /// </summary>
        public ReportsView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.Reports;
        }
    }
}
