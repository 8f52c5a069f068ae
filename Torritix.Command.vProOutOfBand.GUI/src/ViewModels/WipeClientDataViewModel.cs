/*
 * Drives a wizard that builds a disk task, either a WipeHdd (TaskType.Schedule) or a RetrieveHdd
 * (TaskType.Retrieve). It follows the same step gating, submit and export pattern as the other
 * task wizards. Both public Initialize overloads route through one private overload that resets
 * the wizard, loads the shared fields from the task and records the matching type. DoFinish
 * creates a new task of the chosen class, submits it through the task facade, reports an add or
 * update event, then navigates to the task queue and resets.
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
    public class WipeClientDataViewModel : TaskWizardViewModel
    {
        private TaskType? _task;

        public WipeClientDataViewModel()
        {
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();
            TaskWizardTaskType = TaskWizardType.OperationsRemoteDiskWipe;
            // Clearing the type means a reset wizard starts with client selection disabled.
            Task = null;
            EvalSelections();
        }

        public void Initialize(WipeHdd task)
        {
            // A WipeHdd pairs with TaskType.Schedule, and DoFinish turns Schedule back into a
            // WipeHdd. RetrieveHdd and Retrieve pair the same way.
            Initialize(task, TaskType.Schedule);
        }

        public void Initialize(RetrieveHdd task)
        {
            Initialize(task, TaskType.Retrieve);
        }

        private void Initialize(Task task, TaskType type)
        {
            // The reset runs before the task's fields are loaded, so values from an earlier edit
            // do not mix in.
            Initialize();
            SetupViewModelFromTask(task);
            Task = type;
            EvalSelections();
        }

        public TaskType? Task
        {
            get { return _task; }
            set
            {
                _task = value;
                RaisePropertyChanged(() => Task);
                EvalSelections();
            }
        }

        protected override void EvalSelections()
        {
            // Clients need a chosen type, and scheduling needs at least one selected client. The
            // summary needs a description plus run-now, or a run-at time later than the current
            // local time.
            IsSelectClientsEnabled = (Task.HasValue);
            IsScheduleTaskEnabled = (Clients.SelectedList.Count > 0);
            IsSummaryEnabled = ((!String.IsNullOrEmpty(Schedule.TaskDescription)) && ((Schedule.RunNow) || (Schedule.RunAt && Schedule.RunAtDateTime.HasValue && Schedule.RunAtDateTime.Value > DateTime.Now)));
        }

        protected override void DoFinish()
        {
            try
            {
                Task task = null;
                // The chosen type decides the concrete task class. Value throws when no type is
                // chosen, and the catch reports it.
                switch (Task.Value)
                {
                    case TaskType.Schedule:
                        task = new WipeHdd();
                        break;
                    case TaskType.Retrieve:
                        task = new RetrieveHdd();
                        break;
                }

                SetupTaskFromViewModel(task);

                // Read before CreateTask replaces ID. Zero means Add, and any other value means
                // Update.
                TaskEventType taskEventType = ((ID == 0) ? TaskEventType.Add : TaskEventType.Update);

                ID = TaskFacade.CreateTask(task);
                // A zero ID from the facade is treated as failure and raised so it reaches the
                // error report below.
                if (ID != 0)
                {
                    MainViewModel.TaskEvent(this, ID, taskEventType);
                    MainViewModel.NavigationRequest(this, NavigationItemType.TaskQueue);
                    // Resets only after a successful submit, so failed input stays in place.
                    Initialize();
                }
                else
                {
                    throw new ApplicationException("Task creation for Wipe Client Data failed.");
                }
            }
            catch (Exception e)
            {
                MainViewModel.ApplicationError(e, "GUI-OPS-PMVM1", ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Builds the summary export from two sections: five localized task rows, and a table of
        /// the selected clients including child data.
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
            currentItem.Name = App.LoadResource<string>("localWipeTask");
            // This row names the chosen disk task through its converter, which receives the
            // nullable type.
            currentItem.Value = App.GetConverterValue<TaskTypeToStringConverter, string, TaskType?>(Task, null);
            taskItems.Add(currentItem);

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localDescriptionHeader");
            currentItem.Value = Schedule.TaskDescription;
            taskItems.Add(currentItem);

            currentItem = new TaskDetailItem();
            currentItem.Name = App.LoadResource<string>("localSchedule");
            currentItem.Value = App.GetConverterValue<ScheduleToSummaryConverter, string, ScheduleViewModel>(Schedule, null);
            taskItems.Add(currentItem);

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
