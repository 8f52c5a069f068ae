/*
 * Drives a wizard that builds a power-management task. The user picks one of five actions, selects
 * clients, fills in a schedule, and then finishes. EvalSelections recomputes which wizard steps
 * are enabled whenever the action changes or the wizard is reset or loaded. Finishing maps the
 * chosen action to a PowerCommand on a new ManagePower task and submits it through the task
 * facade. Loading an existing task maps its PowerCommand back to an action. After a successful
 * submit, the view model reports an add or update event, navigates to the task queue and resets
 * itself.
 */
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using Torritix.Command.vProOutOfBand.GUI.Data;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class PowerManagementViewModel : TaskWizardViewModel
    {
        private List<PowerManagementActionType> _powerMgmtActionOptions;
        private PowerManagementActionType? _powerMgmtAction;

        public PowerManagementViewModel()
        {
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();
            TaskWizardTaskType = TaskWizardType.OperationsPowerManagement;
            // Clearing the action means a reset wizard starts with client selection disabled.
            PowerManagementAction = null;
            EvalSelections();
        }

        public void Initialize(ManagePower task)
        {
            // Resets the wizard first, then loads the shared wizard fields from the task, then
            // selects the matching action. A command not listed in the switch leaves the action
            // null.
            Initialize();
            SetupViewModelFromTask(task);

            // This is the reverse of the mapping in DoFinish. For example, a stored
            // PowerCommand.Shutdown selects OsShutdown, which DoFinish turns back into Shutdown.
            switch (task.PowerCommand)
            {
                case PowerCommand.GetPwrState:
                    PowerManagementAction = PowerManagementActionType.GetPowerState;
                    break;
                case PowerCommand.PowerOn:
                    PowerManagementAction = PowerManagementActionType.AmtOn;
                    break;
                case PowerCommand.PowerOff:
                    PowerManagementAction = PowerManagementActionType.AmtOff;
                    break;
                case PowerCommand.Shutdown:
                    PowerManagementAction = PowerManagementActionType.OsShutdown;
                    break;
                case PowerCommand.Restart:
                    PowerManagementAction = PowerManagementActionType.OsRestart;
                    break;
            }
            EvalSelections();
        }

        public List<PowerManagementActionType> PowerManagementActionOptions
        {
            get
            {
                // Built once on first read, in the order the choices are offered. Later reads
                // return the same list instance.
                if (_powerMgmtActionOptions == null)
                {
                    _powerMgmtActionOptions = new List<PowerManagementActionType>();
                    _powerMgmtActionOptions.Add(PowerManagementActionType.GetPowerState);
                    _powerMgmtActionOptions.Add(PowerManagementActionType.AmtOn);
                    _powerMgmtActionOptions.Add(PowerManagementActionType.AmtOff);
                    _powerMgmtActionOptions.Add(PowerManagementActionType.OsShutdown);
                    _powerMgmtActionOptions.Add(PowerManagementActionType.OsRestart);
                }
                return _powerMgmtActionOptions;
            }
        }

        public PowerManagementActionType? PowerManagementAction
        {
            get { return _powerMgmtAction; }
            set
            {
                _powerMgmtAction = value;
                RaisePropertyChanged(() => PowerManagementAction);
                // Every change re-gates the wizard steps, so picking an action enables client
                // selection at once.
                EvalSelections();
            }
        }

        /// <summary>
        /// Each flag is computed on its own from the current state. Clients need an action, and
        /// scheduling needs at least one selected client. The summary needs a non-empty description
        /// plus either run-now or a run-at time strictly later than the current local time. For
        /// example, a run-at time one minute in the past keeps the summary disabled even when a
        /// description is present.
        /// </summary>
        protected override void EvalSelections()
        {
            IsSelectClientsEnabled = (PowerManagementAction.HasValue);
            IsScheduleTaskEnabled = (Clients.SelectedList.Count > 0);
            IsSummaryEnabled = ((!String.IsNullOrEmpty(Schedule.TaskDescription)) && ((Schedule.RunNow) || (Schedule.RunAt && Schedule.RunAtDateTime.HasValue && Schedule.RunAtDateTime.Value > DateTime.Now)));
        }

        protected override void DoFinish()
        {
            try
            {
                // A fresh task object is built on every finish, including edits. Whether this is
                // an edit is decided only by ID.
                ManagePower mgmtTask = new ManagePower();
                SetupTaskFromViewModel(mgmtTask);

                // Value throws when no action is chosen, and the catch below reports that
                // exception.
                switch (PowerManagementAction.Value)
                {
                    case PowerManagementActionType.GetPowerState:
                        mgmtTask.PowerCommand = PowerCommand.GetPwrState;
                        break;
                    case PowerManagementActionType.AmtOn:
                        mgmtTask.PowerCommand = PowerCommand.PowerOn;
                        break;
                    case PowerManagementActionType.AmtOff:
                        mgmtTask.PowerCommand = PowerCommand.PowerOff;
                        break;
                    case PowerManagementActionType.OsShutdown:
                        mgmtTask.PowerCommand = PowerCommand.Shutdown;
                        break;
                    case PowerManagementActionType.OsRestart:
                        mgmtTask.PowerCommand = PowerCommand.Restart;
                        break;
                }

                // A zero ID means a new task (Add), and any other ID means an edit (Update). ID
                // must be read here, before CreateTask replaces it.
                TaskEventType taskEventType = ((ID == 0) ? TaskEventType.Add : TaskEventType.Update);

                ID = Torritix.Command.vProOutOfBand.Core.TaskFacade.CreateTask(mgmtTask);
                // A zero result from CreateTask counts as failure. It is raised as an exception so
                // it reaches the same error report as other failures.
                if (ID != 0)
                {
                    MainViewModel.TaskEvent(this, ID, taskEventType);
                    MainViewModel.NavigationRequest(this, NavigationItemType.TaskQueue);
                    // Resets only after the event and navigation succeed. On failure, the entered
                    // state stays in place.
                    Initialize();
                }
                else
                {
                    throw new ApplicationException("Task creation for Power Management failed.");
                }
            }
            catch (Exception e)
            {
                MainViewModel.ApplicationError(e, "GUI-OPS-PMVM1", ApplicationErrorType.Error, true);
            }
        }


        /// <summary>
        /// Builds two export sections. The first holds five localized name/value rows: category,
        /// task type, action, description and schedule. The second is a table of the selected
        /// clients that includes their child data.
        /// </summary>
        protected override List<ExportSection> GetSummaryExportData()
        {
            var exportSections = new List<ExportSection>();

            ExportSection taskSection = new ExportSection();
            taskSection.Name = App.LoadResource<string>("localTaskDetails");

            List<TaskDetailItem> taskItems = new List<TaskDetailItem>();
            TaskDetailItem currentItem;

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localCategoryHeader");
            currentItem.Value = App.GetConverterValue<TaskWizardTypeToTaskCategoryStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            taskItems.Add(currentItem);

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localTaskHeader");
            currentItem.Value = App.GetConverterValue<TaskWizardTypeToTaskTypeStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            taskItems.Add(currentItem);

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localPowerManagementTask");
            currentItem.Value = App.GetConverterValue<PowerManagementActionTypeToStringConverter, string, PowerManagementActionType?>(PowerManagementAction, null);
            taskItems.Add(currentItem);

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localDescriptionHeader");
            currentItem.Value = Schedule.TaskDescription;
            taskItems.Add(currentItem);

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localSchedule");
            currentItem.Value = App.GetConverterValue<ScheduleToSummaryConverter, string, ScheduleViewModel>(Schedule, null);
            taskItems.Add(currentItem);

            // Task rows use the TaskDetailItem column spec, while the client table loads its
            // column names from resources.
            taskSection.Data = taskItems.ToDataTable(TaskDetailItem.ExportColumnSpec);
            taskSection.Options = ExportOptions.None;
            exportSections.Add(taskSection);

            ExportSection clientSection = new ExportSection();
            clientSection.Name = App.LoadResource<string>("localClientDetails");
            clientSection.Data = Clients.SelectedList.ToDataTable(ClientSystem.ExportColumnSpec, ClientSystem.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
            clientSection.Options = ExportOptions.IncludeChildData;
            exportSections.Add(clientSection);

            return exportSections;
        }
    }
}
