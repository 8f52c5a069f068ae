/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.Command.vProOutOfBand.GUI;
using Torritix.Command.vProOutOfBand.RemoteProvisioning;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.SCS;
using Torritix.Command.vProOutOfBand.Utils;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using Torritix.Command.vProOutOfBand.ClientDiscovery;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RPUpgradeScsPage1View.xaml
    /// </summary>
    public partial class RpUpgradeScsPage1View : UserControl
    {
        public RpUpgradeScsPage1View()
        {
            // Builds the elements declared in the XAML, so it must run before any named element is
            // used.
            InitializeComponent();
        }
    }
}
