using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiEventsView.xaml
    /// </summary>
    public partial class OobiEventsView
    {
        /// <summary>
        /// Takes the shared events view model from MainViewModel, so every instance of this view
        /// binds to the same state.
        /// </summary>
        public OobiEventsView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.OobiEvents;
        }
    }
}
