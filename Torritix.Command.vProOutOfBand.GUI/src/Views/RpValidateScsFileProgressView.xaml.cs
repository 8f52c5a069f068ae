/*
 * Progress window whose view model is passed in by the caller, so each window shows whichever
 * instance it is given instead of one held on MainViewModel.
 */
using Torritix.Command.vProOutOfBand.GUI.ViewModels;
using System.Windows;

namespace Torritix.Command.vProOutOfBand.GUI.Views
{
    /// <summary>
    /// Interaction logic for RpValidateScsFileProgressView.xaml
    /// </summary>
    public partial class RpValidateScsFileProgressView : Clarity.Controls.Torritix_Window
    {
        public RpValidateScsFileProgressView(RpValidateScsFileProgressViewModel rpValidateScsFileProgress)
        {
            this.InitializeComponent();
            this.DataContext = rpValidateScsFileProgress;
        }
    }
}
