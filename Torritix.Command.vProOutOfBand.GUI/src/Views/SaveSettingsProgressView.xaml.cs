/*
 * Progress window bound to the view model handed to its constructor, so the caller decides which
 * instance the window displays.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for SaveSettingsProgressView.xaml
    /// </summary>
    public partial class SaveSettingsProgressView : Clarity.Controls.Torritix_Window
    {
        public SaveSettingsProgressView(SaveSettingsProgressViewModel saveSettingsProgress)
        {
            this.InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against the
            // supplied object.
            this.DataContext = saveSettingsProgress;
        }
    }
}
