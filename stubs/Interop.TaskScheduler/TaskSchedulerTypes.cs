// Stands in for the Task Scheduler 2.0 interop types (taskschd.dll): the task definition the caller
// fills in, and the enumerations it passes.
using System.Collections.Generic;

namespace TaskScheduler
{
    /// <summary>
    /// Only the time trigger is defined here, with the same value it has in Task Scheduler, whose
    /// enumeration also lists event, daily, weekly, boot, logon and other trigger types.
    /// </summary>
    public enum _TASK_TRIGGER_TYPE2
    {
        TASK_TRIGGER_TIME = 1
    }

    public enum _TASK_ACTION_TYPE
    {
        TASK_ACTION_EXEC = 0
    }

    public enum _TASK_LOGON_TYPE
    {
        TASK_LOGON_INTERACTIVE_TOKEN = 3
    }

    public interface IRegistrationInfo
    {
        string Author { get; set; }
        string Description { get; set; }
    }

    public interface ITaskSettings
    {
        bool RunOnlyIfNetworkAvailable { get; set; }
        string DeleteExpiredTaskAfter { get; set; }
        bool DisallowStartIfOnBatteries { get; set; }
        bool WakeToRun { get; set; }
    }

    public interface ITrigger
    {
        string Id { get; set; }
        string StartBoundary { get; set; }
        string EndBoundary { get; set; }
    }

    public interface ITimeTrigger : ITrigger
    {
    }

    public interface ITriggerCollection : IEnumerable<ITrigger>
    {
        ITrigger Create(_TASK_TRIGGER_TYPE2 type);
    }

    public interface IAction
    {
        string Id { get; set; }
    }

    public interface IExecAction : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }

    public interface IActionCollection : IEnumerable<IAction>
    {
        IAction Create(_TASK_ACTION_TYPE type);
    }

    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; }
        ITaskSettings Settings { get; }
        ITriggerCollection Triggers { get; }
        IActionCollection Actions { get; }
    }

    public interface IRegisteredTask
    {
    }

    public interface ITaskFolder
    {
        ITaskFolder CreateFolder(string subFolderName, object sddl);
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition pDefinition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
    }

    internal sealed class RegistrationInfo : IRegistrationInfo
    {
        public string Author { get; set; }
        public string Description { get; set; }
    }

    internal sealed class TaskSettings : ITaskSettings
    {
        public bool RunOnlyIfNetworkAvailable { get; set; }
        public string DeleteExpiredTaskAfter { get; set; }
        public bool DisallowStartIfOnBatteries { get; set; } = true;
        public bool WakeToRun { get; set; }
    }

    internal sealed class TimeTrigger : ITimeTrigger
    {
        public string Id { get; set; }
        public string StartBoundary { get; set; }
        public string EndBoundary { get; set; }
    }

    internal sealed class ExecAction : IExecAction
    {
        public string Id { get; set; }
        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
    }

    internal sealed class TriggerCollection : List<ITrigger>, ITriggerCollection
    {
        /// <summary>
        /// The type argument is ignored and a time trigger is always added, unlike Task Scheduler,
        /// whose Create builds a trigger of whatever type is asked for.
        /// </summary>
        public ITrigger Create(_TASK_TRIGGER_TYPE2 type)
        {
            ITrigger trigger = new TimeTrigger();
            Add(trigger);
            return trigger;
        }
    }

    internal sealed class ActionCollection : List<IAction>, IActionCollection
    {
        /// <summary>
        /// The type argument is ignored and an exec action is always added, whereas Task Scheduler
        /// creates an action of the type passed.
        /// </summary>
        public IAction Create(_TASK_ACTION_TYPE type)
        {
            IAction action = new ExecAction();
            Add(action);
            return action;
        }
    }

    internal sealed class TaskDefinition : ITaskDefinition
    {
        public IRegistrationInfo RegistrationInfo { get; } = new RegistrationInfo();
        public ITaskSettings Settings { get; } = new TaskSettings();
        public ITriggerCollection Triggers { get; } = new TriggerCollection();
        public IActionCollection Actions { get; } = new ActionCollection();
    }
}
