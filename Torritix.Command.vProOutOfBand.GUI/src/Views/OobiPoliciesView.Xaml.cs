using System.Windows.Controls;
using Torritix.Command.vProOutOfBand.GUI.ViewModels;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for OobiPoliciesView.xaml
    /// </summary>
    public partial class OobiPoliciesView
    {
        /// <summary>
        /// Binds to the shared policies view model on MainViewModel; all instances of this view see
        /// and edit the same policies.
        /// </summary>
        public OobiPoliciesView()
        {
            //  Initialize the view
            InitializeComponent();

            //  Hook up the view model
            DataContext = MainViewModel.OobiPolicies;
        }
    }
}
