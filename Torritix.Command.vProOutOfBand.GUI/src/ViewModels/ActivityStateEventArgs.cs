/*
 * Event arguments that carry one ActivityState value, set once in the constructor because the
 * setter is private.
 */
using System;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class ActivityStateEventArgs : EventArgs
    {
        public ActivityStateEventArgs(ActivityState state)
        {
            State = state;
        }

        public ActivityState State  { get; private set; }
    }
}
