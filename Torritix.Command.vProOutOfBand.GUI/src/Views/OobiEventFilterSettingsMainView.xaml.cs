/*
 * Window for event filter settings, bound to the events view model on MainViewModel, which is
 * named through the ViewModels namespace because this file does not import it.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptions;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiEventFilterSettingsMainView.xaml
    /// </summary>
    public partial class OobiEventFilterSettingsMainView : Clarity.Controls.Torritix_Window
    {
        public OobiEventFilterSettingsMainView()
        {
            this.InitializeComponent();
            this.DataContext = ViewModels.MainViewModel.OobiEvents;
        }
    }
}
