using System.Windows;
using System.Windows.Controls;
using Torritix.Clarity.Controls;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI
{
    public partial class MainWindow : Torritix_Window
    {
        // Static fields
        public static readonly string StackId = "MainWindow";

        // Class constructor
        public MainWindow()
        {
            // Both cached checks run before InitializeComponent so the view model and bindings
            // created next see their results.
            MainViewModel.CacheFirstLaunchFlag();
            MainViewModel.CacheAndValidateDatabaseConnection();

            InitializeComponent();
            this.WindowStackId = MainWindow.StackId;

            this.DataContext = new MainViewModel();

            this.Closed += new System.EventHandler(MainWindow_Closed);
        }

        void MainWindow_Closed(object sender, System.EventArgs e)
        {
            // Closing the main window closes every other open Torritix window as well, ending the
            // session.
            Torritix_Window.CloseAll();
        }

    }

}
