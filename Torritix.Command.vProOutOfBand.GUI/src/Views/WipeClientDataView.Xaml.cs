using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for WipeClientDataView.xaml
    /// </summary>
    public partial class WipeClientDataView
    {
        /// <summary>
        /// Binds to the shared wipe view model on MainViewModel; all instances of this view see the
        /// same selection and state.
        /// </summary>
        public WipeClientDataView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.WipeClientData;
        }
    }
}
