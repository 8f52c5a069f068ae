/*
 * Window for managing the blocklist, bound to the blocklist view model on MainViewModel, which is
 * reached by its namespace because that namespace is not imported here.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptions;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiManageBlocklistView.xaml
    /// </summary>
    public partial class OobiManageBlocklistView : Clarity.Controls.Torritix_Window
    {
        public OobiManageBlocklistView()
        {
            this.InitializeComponent();
            this.DataContext = ViewModels.MainViewModel.OobiManageBlocklist;
        }
    }
}
