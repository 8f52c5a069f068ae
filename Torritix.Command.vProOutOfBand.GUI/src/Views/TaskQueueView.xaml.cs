/*
 * User control code-behind binding its markup to the task queue view model read from a static
 * MainViewModel member.
 */
namespace Torritix.Command.vProOutOfBand.GUI.Views {

    /// <summary>
    /// TaskQueueView
    /// </summary>
    public partial class TaskQueueView : System.Windows.Controls.UserControl {

        public TaskQueueView() {
            InitializeComponent();
            this.DataContext = Torritix.Command.vProOutOfBand.GUI.ViewModels.MainViewModel.TaskQueue;
        }
    }
}
