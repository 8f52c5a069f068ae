/*
 * Immutable event data pairing a numeric task id with the TaskEventType that occurred; the
 * constructor sets both.
 */
using Torritix.CommonFramework.Logging;
using System;

namespace Torritix.Command.vProOutOfBand.GUI
{
    public class TaskEventArgs : EventArgs
    {
        public TaskEventArgs(int taskId, TaskEventType taskEvent)
        {
            this.TaskID = taskId;
            this.Event = taskEvent;
        }

        public int TaskID { get; private set; }

        public TaskEventType Event { get; private set; }
    }


}
