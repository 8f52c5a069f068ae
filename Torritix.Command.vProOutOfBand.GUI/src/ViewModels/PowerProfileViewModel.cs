/*
 * Drives a wizard page that builds an Intel manageability task carrying a desktop and a mobile
 * power policy, and saves it through the task facade. Both policies start unset, and each setter
 * re-runs EvalSelections. That check opens client selection only when both policies are chosen and
 * at least one differs from NoChange. Loading a task casts its stored integer packages to the enum
 * types, and finishing casts them back to integers.
 */
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using Torritix.Command.vProOutOfBand.GUI.Data;
using System;
using System.Collections.Generic;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Extends the shared task wizard base and overrides its gating, finish and summary-export
    /// hooks for the power profile task type.
    /// </summary>
    public class PowerProfileViewModel : TaskWizardViewModel
    {
        private List<DesktopPowerPolicyType> _desktopPowerPolicyOptions;
        /// <summary>
        /// Null means no choice has been made yet, and the gating treats it as incomplete.
        /// </summary>
        private DesktopPowerPolicyType? _desktopPowerPolicy;

        private List<MobilePowerPolicyType> _mobilePowerPolicyOptions;
        private MobilePowerPolicyType? _mobilePowerPolicy;

        public PowerProfileViewModel()
        {
            Initialize();
        }

        /// <summary>
        /// Resets the page. Clearing both policies closes client selection until new choices are
        /// made.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            TaskWizardTaskType = TaskWizardType.ClientConfigPowerProfile;
            DesktopPowerPolicy = null;
            MobilePowerPolicy = null;
            EvalSelections();
        }

        /// <summary>
        /// Loads a saved task: the page is reset first, then the base data and the two stored
        /// packages are copied over. The int-to-enum casts do not check that the stored value is a
        /// defined member.
        /// </summary>
        public void Initialize(ConfigureIntelManageability task)
        {
            Initialize();
            SetupViewModelFromTask(task);
            MobilePowerPolicy = (MobilePowerPolicyType)task.MobilePowerPackage;
            DesktopPowerPolicy = (DesktopPowerPolicyType)task.DesktopPowerPackage;
            EvalSelections();
        }

        /// <summary>
        /// Built on first read and reused afterwards: NoChange first, then the two desktop
        /// policies.
        /// </summary>
        public List<DesktopPowerPolicyType> DesktopPowerPolicyOptions
        {
            get
            {
                if (_desktopPowerPolicyOptions == null)
                {
                    _desktopPowerPolicyOptions = new List<DesktopPowerPolicyType>();
                    _desktopPowerPolicyOptions.Add(DesktopPowerPolicyType.NoChange);
                    _desktopPowerPolicyOptions.Add(DesktopPowerPolicyType.OnInS0);
                    _desktopPowerPolicyOptions.Add(DesktopPowerPolicyType.OnInS0_MeWakeInS3_S4_S5);
                }
                return _desktopPowerPolicyOptions;
            }
        }

        public DesktopPowerPolicyType? DesktopPowerPolicy
        {
            get => _desktopPowerPolicy;
            set
            {
                _desktopPowerPolicy = value;
                RaisePropertyChanged(() => DesktopPowerPolicy);
                EvalSelections();
            }
        }

        /// <summary>
        /// Built on first read and reused afterwards: NoChange first, then the two mobile policies.
        /// </summary>
        public List<MobilePowerPolicyType> MobilePowerPolicyOptions
        {
            get
            {
                if (_mobilePowerPolicyOptions == null)
                {
                    _mobilePowerPolicyOptions = new List<MobilePowerPolicyType>();
                    _mobilePowerPolicyOptions.Add(MobilePowerPolicyType.NoChange);
                    _mobilePowerPolicyOptions.Add(MobilePowerPolicyType.OnInS0);
                    _mobilePowerPolicyOptions.Add(MobilePowerPolicyType.OnInS0_MeWakeInS3_AC_S4_S5_AC);
                }
                return _mobilePowerPolicyOptions;
            }
        }

        public MobilePowerPolicyType? MobilePowerPolicy
        {
            get => _mobilePowerPolicy;
            set
            {
                _mobilePowerPolicy = value;
                RaisePropertyChanged(() => MobilePowerPolicy);
                EvalSelections();
            }
        }

        protected override void EvalSelections()
        {
            // Examples: desktop OnInS0 with mobile NoChange enables client selection. Both set to
            // NoChange keeps it disabled, and so does either policy still being null.
            IsSelectClientsEnabled = DesktopPowerPolicy.HasValue && MobilePowerPolicy.HasValue &&
                !((DesktopPowerPolicyType.NoChange == DesktopPowerPolicy.Value) && (MobilePowerPolicyType.NoChange == MobilePowerPolicy.Value));
            // Scheduling opens only once at least one client is selected.
            IsScheduleTaskEnabled = Clients.SelectedList.Count > 0;
            // The summary needs a non-empty description and either run-now or a run-at time later
            // than the current moment.
            IsSummaryEnabled = (!String.IsNullOrEmpty(Schedule.TaskDescription) &&
                                                   (Schedule.RunNow || (Schedule.RunAt && Schedule.RunAtDateTime.HasValue && Schedule.RunAtDateTime.Value > DateTime.Now)));
        }

        /// <summary>
        /// Saves the page as a ConfigureIntelManageability task, then reports the event, navigates
        /// to the task queue and resets the page.
        /// </summary>
        protected override void DoFinish()
        {
            try
            {
                ConfigureIntelManageability task = new ConfigureIntelManageability();
                SetupTaskFromViewModel(task);
                // Casting a null nullable enum to int throws InvalidOperationException, which the
                // catch below reports through ApplicationError.
                task.DesktopPowerPackage = (int)DesktopPowerPolicy;
                task.MobilePowerPackage = (int)MobilePowerPolicy;

                // Capture event type before saving task repository object
                TaskEventType eventType = (ID != 0) ? TaskEventType.EditedTask : TaskEventType.CreatedTask;

                // Save task repository object
                ID = TaskFacade.CreateTask(task);
                // A zero ID means the save produced no task. Throwing sends that case to the same
                // error handler as any other failure.
                if (ID != 0)
                {
                    // Send task event
                    MainViewModel.TaskEvent(this, ID, eventType);

                    // Return to TaskQueue
                    MainViewModel.NavigationRequest(this, NavigationItemType.TaskQueue);

                    // Reset task
                    Initialize();
                }
                else
                {
                    throw new ApplicationException("Task creation for Power Profile failed.");
                }
            }
            catch (Exception ex)
            {
                // Handle application error
                MainViewModel.ApplicationError(ex, "GUI-CC-PPVM1",
                    ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Builds the summary export in two parts. The task details cover type, both policies
        /// through their string converters, description and schedule. The selected clients follow,
        /// with resource-based headers and auto-fitted columns.
        /// </summary>
        protected override List<ExportSection> GetSummaryExportData()
        {
            var exportData = new List<ExportSection>();

            ExportSection taskDetails = new ExportSection();
            taskDetails.Name = App.LoadResource<string>("localTaskDetails");
            var taskDetailItems = new List<TaskDetailItem>();
            TaskDetailItem item;
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localCategoryHeader");
            item.Value = App.GetConverterValue<TaskWizardTypeToTaskCategoryStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            taskDetailItems.Add(item);
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localTaskHeader");
            item.Value = App.GetConverterValue<TaskWizardTypeToTaskTypeStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            taskDetailItems.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localDesktopPowerPolicy");
            // The converters receive the nullable values, so an unset policy is passed to them as
            // null.
            item.Value = App.GetConverterValue<DesktopPowerPolicyTypeToStringConverter, string, DesktopPowerPolicyType?>(DesktopPowerPolicy, null);
            taskDetailItems.Add(item);
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localMobilePowerPolicy");
            item.Value = App.GetConverterValue<MobilePowerPolicyTypeToStringConverter, string, MobilePowerPolicyType?>(MobilePowerPolicy, null);
            taskDetailItems.Add(item);
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localDescriptionHeader");
            item.Value = Schedule.TaskDescription;
            taskDetailItems.Add(item);
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localSchedule");
            item.Value = App.GetConverterValue<ScheduleToSummaryConverter, string, ScheduleViewModel>(Schedule, null);
            taskDetailItems.Add(item);

            taskDetails.Data = taskDetailItems.ToDataTable(TaskDetailItem.ExportColumnSpec, null, ToDataTableOptions.None);
            taskDetails.Options = ExportOptions.None;
            exportData.Add(taskDetails);


            ExportSection clientSystems = new ExportSection();
            clientSystems.Name = App.LoadResource<string>("localClientDetails");
            clientSystems.Data = Clients.SelectedList.ToDataTable(ClientSystem.ExportColumnSpec, ClientSystem.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
            clientSystems.Options = ExportOptions.AutoFitColumns;
            exportData.Add(clientSystems);

            return exportData;
        }
    }
}
