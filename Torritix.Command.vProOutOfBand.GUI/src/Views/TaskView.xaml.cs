/*
 * Window code-behind that loads its markup and binds it to the task wizard view model passed in by
 * the caller.
 */
namespace Torritix.Command.vProOutOfBand.GUI.Views {

    /// <summary>
    /// TaskView
    /// </summary>
    public partial class TaskView : Torritix.Clarity.Controls.Torritix_Window {

        public TaskView(Torritix.Command.vProOutOfBand.GUI.ViewModels.TaskWizardViewModel vm) {
            InitializeComponent();
            base.DataContext = vm;
        }
    }
}
