using System;
using Torritix.Clarity.MVVM;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "Schedule Task" step of a task wizard: the task's description and when it runs (now, or at
    /// a date and time).
    /// </summary>
    public class ScheduleViewModel : ViewModel
    {
        private string _taskDescription = string.Empty;
        private bool _runNow = true;
        private DateTime? _runAtDate;
        private DateTime? _runAtTime;

        public string TaskDescription
        {
            get { return _taskDescription; }
            set
            {
                _taskDescription = value;
                RaisePropertyChanged(() => TaskDescription);
            }
        }

        /// <summary>True when the task runs as soon as it is queued.</summary>
        public bool RunNow
        {
            get { return _runNow; }
            set
            {
                _runNow = value;
                RaisePropertyChanged(() => RunNow);
                RaisePropertyChanged(() => RunAt);
            }
        }

        /// <summary>True when the task runs at <see cref="RunAtDateTime"/>.</summary>
        public bool RunAt
        {
            get { return !_runNow; }
            set { RunNow = !value; }
        }

        /// <summary>The day the task runs (its time of day is not used).</summary>
        public DateTime? RunAtDate
        {
            get { return _runAtDate; }
            set
            {
                _runAtDate = value;
                RaisePropertyChanged(() => RunAtDate);
                RaisePropertyChanged(() => RunAtDateTime);
            }
        }

        /// <summary>The time of day the task runs (its date is not used).</summary>
        public DateTime? RunAtTime
        {
            get { return _runAtTime; }
            set
            {
                _runAtTime = value;
                RaisePropertyChanged(() => RunAtTime);
                RaisePropertyChanged(() => RunAtDateTime);
            }
        }

        /// <summary>The date and the time of day together; null while either is missing.</summary>
        public DateTime? RunAtDateTime
        {
            get
            {
                if (_runAtDate.HasValue && _runAtTime.HasValue)
                {
                    return _runAtDate.Value.Date + _runAtTime.Value.TimeOfDay;
                }
                return null;
            }
            set
            {
                _runAtDate = value?.Date;
                _runAtTime = value;
                RaisePropertyChanged(() => RunAtDate);
                RaisePropertyChanged(() => RunAtTime);
                RaisePropertyChanged(() => RunAtDateTime);
            }
        }
    }
}
