/*
 * Shows the task queue as a list of wizard view models rebuilt from storage. LoadTasks reads up to
 * the configured number of tasks and turns each into the wizard of its kind through CreateWizard.
 * It keeps each raw task by ID for rerunning and replaces TaskList. Choosing an item fills Results
 * from the stored per-client results. Reloads come from the refresh command, a DispatcherTimer,
 * MainViewModel events, and after each edit, cancel or rerun. Initialize must run before the
 * screen is used; it subscribes to the events only once, and calling it again reapplies the timer
 * settings and reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;
using TaskQueueSettings = Torritix.Command.vProOutOfBand.Core.Settings.TaskQueue;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The "Task Queue" screen: the latest tasks with their state, each client's result of the chosen
    /// task, and editing, cancelling and rerunning a task. Each task is shown through the wizard that
    /// builds its kind of task, set up from the stored task; editing opens that wizard in a window.
    /// </summary>
    public class TaskQueueViewModel : ViewModel
    {
        /// <summary>
        /// Raw tasks keyed by TaskID, rebuilt alongside TaskList. Only tasks that got a wizard are
        /// kept. Rerun needs the stored Task itself, not its wizard.
        /// </summary>
        private readonly Dictionary<int, Task> _tasks = new Dictionary<int, Task>();
        private ObservableCollection<TaskQueueListItem> _taskList = new ObservableCollection<TaskQueueListItem>();
        private TaskQueueListItem _selectedItem;
        private ObservableCollection<ClientSystem> _results = new ObservableCollection<ClientSystem>();
        /// <summary>
        /// Created on the first SetupAutoRefresh and reused afterwards. A DispatcherTimer ticks on
        /// the dispatcher thread, where LoadTasks can replace the bound collections.
        /// </summary>
        private DispatcherTimer _refreshTimer;
        /// <summary>
        /// Guards the event subscriptions, so repeated Initialize calls do not add handlers that
        /// would reload several times per event.
        /// </summary>
        private bool _isInitialized;
        private DelegateCommand _refreshCmd;
        private DelegateCommand<object> _editCmd;
        private DelegateCommand<object> _cancelCmd;
        private DelegateCommand<object> _rerunCmd;

        /// <summary>
        /// Loads the queue, and from then on follows the tasks the wizards store, database changes and
        /// the queue settings (number of tasks shown, automatic refresh).
        /// </summary>
        public void Initialize()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;
                MainViewModel.OnTaskEvent += (sender, e) => LoadTasks();
                MainViewModel.OnDatabaseChanged += (sender, e) => LoadTasks();
                MainViewModel.OnTaskQueueSettingsChanged += (sender, e) => SetupAutoRefresh();
            }
            // These run on every call, so a repeated Initialize also picks up changed queue
            // settings.
            SetupAutoRefresh();
            LoadTasks();
        }

        public ObservableCollection<TaskQueueListItem> TaskList
        {
            get { return _taskList; }
            private set
            {
                _taskList = value;
                RaisePropertyChanged(() => TaskList);
            }
        }

        public TaskQueueListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(() => SelectedItem);
                // Every selection change re-reads the results, including the one LoadTasks makes
                // after a reload. A null selection clears them.
                LoadResults();
            }
        }

        /// <summary>The clients of the chosen task with their results.</summary>
        public ObservableCollection<ClientSystem> Results
        {
            get { return _results; }
            private set
            {
                _results = value;
                RaisePropertyChanged(() => Results);
            }
        }

        public ICommand RefreshCommand
        {
            get { return _refreshCmd ?? (_refreshCmd = new DelegateCommand(LoadTasks)); }
        }

        /// <summary>Opens the chosen task in its wizard; a task that has not started yet can be changed.</summary>
        public ICommand EditCommand
        {
            // Edit and cancel are enabled only for a list item whose task is Pending or OnHold.
            // Any other parameter, including null, disables them.
            get { return _editCmd ?? (_editCmd = new DelegateCommand<object>(DoEdit, item => IsInStatus(item, TaskStatusType.Pending, TaskStatusType.OnHold))); }
        }

        public ICommand CancelTaskCommand
        {
            get { return _cancelCmd ?? (_cancelCmd = new DelegateCommand<object>(DoCancel, item => IsInStatus(item, TaskStatusType.Pending, TaskStatusType.OnHold))); }
        }

        /// <summary>Runs a finished task again, now.</summary>
        public ICommand RerunTaskCommand
        {
            // The type check is needed because IsInStatus returns false for anything that is not a
            // list item, so the negation alone would enable rerun for null.
            get { return _rerunCmd ?? (_rerunCmd = new DelegateCommand<object>(DoRerun, item => !IsInStatus(item, TaskStatusType.Pending, TaskStatusType.Running, TaskStatusType.OnHold) && item is TaskQueueListItem)); }
        }

        private static bool IsInStatus(object item, params TaskStatusType[] states)
        {
            var listItem = item as TaskQueueListItem;
            // The status tested here is the wizard's copy, taken from the stored task when the
            // wizard was set up in the last load.
            return listItem != null && states.Contains(listItem.Task.Status);
        }

        /// <summary>Reads the latest tasks (as many as the queue settings say).</summary>
        private void LoadTasks()
        {
            // The selection is remembered by task ID because the reload builds new item objects.
            // The value is 0 when nothing is selected.
            int selectedId = SelectedItem?.Task.ID ?? 0;
            var list = new ObservableCollection<TaskQueueListItem>();
            // Cleared before the read, so after a failed read it holds only the tasks read before
            // the exception, matching the partial list.
            _tasks.Clear();
            try
            {
                int limit = new TaskQueueSettings().TaskQueueLimit;
                foreach (Task task in TaskFacade.GetTasks(limit, false))
                {
                    TaskWizardViewModel wizard = CreateWizard(task);
                    // Task kinds that CreateWizard does not map are left out of both the list and
                    // _tasks.
                    if (wizard == null)
                        continue;

                    _tasks[task.TaskID] = task;
                    // Sort keys are the category from CategoryOf, then the wizard type's enum
                    // value. The Client column joins the selected client names, so clients A and B
                    // give "A, B".
                    list.Add(new TaskQueueListItem
                    {
                        Task = wizard,
                        CategorySort = CategoryOf(wizard.TaskWizardTaskType),
                        TypeSort = (int)wizard.TaskWizardTaskType,
                        Client = string.Join(", ", wizard.Clients.SelectedList.Select(c => c.Name)),
                    });
                }
            }
            catch (Exception ex)
            {
                // A failed read is reported, and the items built before the failure are still
                // shown.
                MainViewModel.ApplicationError(ex, "GUI-TQVM01", ApplicationErrorType.Error, false);
            }
            TaskList = list;
            // Restores the selection if that task is still listed, otherwise sets null. Either way
            // the setter reloads Results.
            SelectedItem = list.FirstOrDefault(item => item.Task.ID == selectedId);
            // Asks WPF to query CanExecute again, since task states may have changed without a
            // property change that the commands would notice.
            CommandManager.InvalidateRequerySuggested();
        }

        private void LoadResults()
        {
            var results = new ObservableCollection<ClientSystem>();
            if (SelectedItem != null)
            {
                try
                {
                    // A null result collection is treated as having no results.
                    foreach (TaskResults result in TaskFacade.GetTaskResults(SelectedItem.Task.ID) ?? new List<TaskResults>())
                    {
                        // A result's network address is matched to the task's selected clients by
                        // name, ignoring case. A matched client is the wizard's own object, so the
                        // result fields below are written onto it. An address that is not among
                        // them gets a new ClientSystem marked NotCurrent.
                        ClientSystem client = SelectedItem.Task.Clients.SelectedList.FirstOrDefault(c => string.Equals(c.Name, result.NetworkAddress, StringComparison.OrdinalIgnoreCase))
                            ?? new ClientSystem(result.NetworkAddress, ClientSystemStatus.NotCurrent);
                        client.Result = result.ResultCode;
                        client.ResultDescription = result.ResultDescription;
                        client.UnavailableBiosSettings = result.ResultUnavailableAttributes;
                        results.Add(client);
                    }
                }
                catch (Exception ex)
                {
                    MainViewModel.ApplicationError(ex, "GUI-TQVM02", ApplicationErrorType.Error, false);
                }
            }
            // Assigned even after a failure, showing whatever was read before the exception.
            Results = results;
        }

        /// <summary>The wizard of the task's kind, set up from the task.</summary>
        private static TaskWizardViewModel CreateWizard(Task task)
        {
            // Type patterns are tried in order. Each case builds a new wizard and lets its
            // Initialize overload fill it from the task. WipeHdd and RetrieveHdd share one wizard
            // type, as do the four query kinds, and anything else yields null.
            switch (task)
            {
                case ConfigureIntelManageability t: { var vm = new PowerProfileViewModel(); vm.Initialize(t); return vm; }
                case ConfigureBoot t: { var vm = new BootOrderViewModel(); vm.Initialize(t); return vm; }
                case ConfigureBIOS t: { var vm = new BiosSettingsViewModel(); vm.Initialize(t); return vm; }
                case ConfigureBIOSPassword t: { var vm = new BiosPasswordsViewModel(); vm.Initialize(t); return vm; }
                case ManagePower t: { var vm = new PowerManagementViewModel(); vm.Initialize(t); return vm; }
                case WipeHdd t: { var vm = new WipeClientDataViewModel(); vm.Initialize(t); return vm; }
                case RetrieveHdd t: { var vm = new WipeClientDataViewModel(); vm.Initialize(t); return vm; }
                case QueryBatteryHealth t: { var vm = new ReportsViewModel(); vm.Initialize(t); return vm; }
                case QueryHardwareInventory t: { var vm = new ReportsViewModel(); vm.Initialize(t); return vm; }
                case QueryIntelManageability t: { var vm = new ReportsViewModel(); vm.Initialize(t); return vm; }
                case QueryProvisioning t: { var vm = new ReportsViewModel(); vm.Initialize(t); return vm; }
                default: return null;
            }
        }

        /// <summary>
        /// Groups wizard types for sorting. For example, ClientConfigBootOrder gives 0,
        /// OperationsRemoteDiskWipe gives 1, and any other type, such as a report, gives 2.
        /// </summary>
        private static int CategoryOf(TaskWizardType type)
        {
            switch (type)
            {
                case TaskWizardType.ClientConfigPowerProfile:
                case TaskWizardType.ClientConfigBootOrder:
                case TaskWizardType.ClientConfigBiosSettings:
                case TaskWizardType.ClientConfigBiosPasswords:
                    return 0;
                case TaskWizardType.OperationsPowerManagement:
                case TaskWizardType.OperationsRemoteDiskWipe:
                    return 1;
                default:
                    return 2;
            }
        }

        private void DoEdit(object item)
        {
            var listItem = item as TaskQueueListItem;
            if (listItem == null)
                return;

            // The ID is read before the try so that the finally block can end the edit even if
            // showing the view throws.
            int taskId = listItem.Task.ID;
            try
            {
                // The task is held back from running while it is being edited.
                TaskFacade.BeginOrEndUpdateTask(taskId, true);

                // The view gets the list item's own wizard instance, so edits change that object.
                // The reload afterwards replaces it with one built from storage.
                Dialogs.ShowOverMainWindow(new TaskView(listItem.Task));
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-TQVM03", ApplicationErrorType.Error, true);
            }
            finally
            {
                // A finished wizard already ended the edit when it stored the task; a closed one
                // ends it here.
                TaskFacade.BeginOrEndUpdateTask(taskId, false);
            }
            // The reload shows the stored state whether or not the wizard stored anything.
            LoadTasks();
        }

        private void DoCancel(object item)
        {
            var listItem = item as TaskQueueListItem;
            if (listItem == null)
                return;
            try
            {
                // The returned task is not used; the reload below reads the new state from
                // storage.
                TaskFacade.CancelTask(listItem.Task.ID, out Task updatedTask);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-TQVM04", ApplicationErrorType.Error, true);
            }
            LoadTasks();
        }

        private void DoRerun(object item)
        {
            var listItem = item as TaskQueueListItem;
            // Rerun uses the raw task from the last load. An item whose ID is no longer in _tasks
            // does nothing.
            if (listItem == null || !_tasks.TryGetValue(listItem.Task.ID, out Task task))
                return;
            try
            {
                TaskFacade.ReRunTask(task, out Task updatedTask);
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-TQVM05", ApplicationErrorType.Error, true);
            }
            LoadTasks();
        }

        private void SetupAutoRefresh()
        {
            try
            {
                var settings = new TaskQueueSettings();
                if (_refreshTimer == null)
                {
                    _refreshTimer = new DispatcherTimer();
                    _refreshTimer.Tick += (sender, e) => LoadTasks();
                }
                // The timer is stopped before the settings are reapplied, so a new period takes
                // effect and turning refresh off leaves it stopped.
                _refreshTimer.Stop();
                // A zero or negative period counts as off even when auto refresh is enabled. A
                // period of 30 gives a reload every 30 seconds.
                if (settings.IsAutoRefreshEnabled && settings.AutoRefreshPeriod > 0)
                {
                    _refreshTimer.Interval = TimeSpan.FromSeconds(settings.AutoRefreshPeriod);
                    _refreshTimer.Start();
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-TQVM06", ApplicationErrorType.Error, false);
            }
        }
    }
}
