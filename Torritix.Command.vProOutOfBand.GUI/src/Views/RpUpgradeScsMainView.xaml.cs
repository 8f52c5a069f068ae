/*
 * Code-behind for a window that sets its data context to the shared remote provisioning
 * configuration view model held by MainViewModel. It has no event handlers of its own, so all of
 * its behavior comes through bindings declared in markup.
 */
using System.Windows;
using Torritix.Clarity.Controls;
using Torritix.Command.vProOutOfBand.GUI.Tasks.Remote_Provisioning;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.CommonFramework.Files;
using Torritix.CommonFramework.Interaction;
using Torritix.CommonFramework.Logging;
using Microsoft.Win32;
using System.CodeDom.Compiler;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpUpgradeScsMainView.xaml
    /// </summary>
    public partial class RpUpgradeScsMainView : Torritix_Window
    {
        public RpUpgradeScsMainView()
        {
            this.InitializeComponent();
            DataContext = MainViewModel.RpConfiguration;
        }
    }
}
