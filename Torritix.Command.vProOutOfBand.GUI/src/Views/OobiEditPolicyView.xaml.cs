/*
 * Window that edits policies through the view model held on MainViewModel instead of creating one
 * of its own.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptions;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiEditPolicyView.xaml
    /// </summary>
    public partial class OobiEditPolicyView : Clarity.Controls.Torritix_Window
    {
        public OobiEditPolicyView()
        {
            this.InitializeComponent();
            // Once this is set, the bindings in the loaded XAML resolve against this object.
            this.DataContext = MainViewModel.OobiPolicies;
        }
    }
}
