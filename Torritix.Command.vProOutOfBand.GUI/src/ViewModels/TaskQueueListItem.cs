/*
 * Plain data holder pairing a task wizard and client name with two integer sort keys.
 */
namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class TaskQueueListItem
    {
        public TaskWizardViewModel Task { get; set; }

        public int CategorySort { get; set; }

        public int TypeSort { get; set; }

        public string Client { get; set; }
    }
}
