using System.Windows;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for KvmConnectView.xaml
    /// </summary>
    public partial class KvmConnectView
    {
        /// <summary>
        /// Binds to the shared KVM connect view model on MainViewModel; each instance of this view
        /// shows the same connection state.
        /// </summary>
        public KvmConnectView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.KvmConnect;
        }
    }
}
