using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Torritix.Clarity.MVVM;
using Torritix.Clarity.Controls;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Data;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.GUI.Commands;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using Microsoft.Win32;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// This is the report viewmodel that holds together the entire report.
    /// </summary>
    public class ReportsViewModel : TaskWizardViewModel
    {

        #region members

        /// <summary>
        /// message for when the user has a situation that they can correct and
        /// continue to run their report
        /// </summary>
        private string _retrieveMessage = string.Empty;

        /// <summary>
        /// image type linked to RetrieveMessage
        /// </summary>
        private MessageBoxImage _retrieveMessageType = MessageBoxImage.Asterisk;

        /// <summary>
        /// Contains the type of task selected for this report: schedule or retrieve
        /// </summary>
        private TaskType? _task;

        /// <summary>
        /// Contains the type of report selected for this report
        /// </summary>
        private ReportType? _type;

        /// <summary>
        /// true when view report can be selected
        /// </summary>
        private bool _isViewReportEnabled;

        /// <summary>
        /// Holds the data from the last report. Null is unknown
        /// </summary>
        private Report _reportData;

        /// <summary>
        /// Used to bind to the current task's corresponding command in NavigationView
        /// </summary>
        TaskWizardStep _selectedTaskStep;

        // A local reference to the GotoViewReport command
        DelegateCommand _gotoViewReportCmd;

        // A local reference to the ExportReport command
        DelegateCommand<Torritix_Window> _exportReportCmd;

        #endregion

        #region constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ReportsViewModel()
        {
            // setup the specific task initializations
            Initialize();

        }//ReportsViewModel() [constructor]

        #endregion

        #region methods

        /// <summary>
        /// This resets every wizard field to its starting state. The report-specific Initialize
        /// overloads call it first, and DoFinish and ScheduleReport call it to clear the wizard
        /// after use.
        /// </summary>
        public override void Initialize()
        {
            // start the base initialization first
            base.Initialize();

            // setup for initial values
            Task = null;
            Type = null;
            IsViewReportEnabled = false;
            ReportData = null;
            // This is set to Exclamation, not the Asterisk field default, so that a later change
            // to Asterisk still raises a property change the UI acts on.
            RetrieveMessageType = MessageBoxImage.Exclamation; // set it to something so that the UI will know to refresh (asterisk will hide itself if no message)
            RetrieveMessage = string.Empty;
            // The Task and Type setters each already call EvalSelections, but this last call runs
            // it again after ReportData and the message are reset.
            EvalSelections();
        }//Initialize()

        #region GUI linkages

        /// <summary>
        /// The four typed overloads let the view pick the report type from the task's static type.
        /// Each one maps a query task to its ReportType.
        /// </summary>
        public void Initialize(QueryBatteryHealth task)
        {
            // transfer the real report definition data to the viewmodel
            Initialize((Task)task, ReportType.BatteryHealth);

        }//Initialize(QueryBatteryHealth task)

        public void Initialize(QueryHardwareInventory task)
        {
            // transfer the real report definition data to the viewmodel
            Initialize((Task)task, ReportType.HardwareInventory);

        }//Initialize(QueryHardwareInventory task)

        public void Initialize(QueryIntelManageability task)
        {
            // transfer the real report definition data to the viewmodel
            Initialize((Task)task, ReportType.OobManageability);

        }//Initialize(QueryIntelManageability task)

        public void Initialize(QueryProvisioning task)
        {
            // transfer the real report definition data to the viewmodel
            Initialize((Task)task, ReportType.Provisioning);

        }//Initialize(QueryProvisioning task)

        /// <summary>
        /// The order matters. Initialize clears everything, SetupViewModelFromTask loads the saved
        /// definition, and only then are Type and Task set, so the loaded data is not wiped.
        /// </summary>
        private void Initialize(Task task, ReportType type)
        {
            // start w/ an initialized view model (all default)
            Initialize();

            // update the taskdata w/ the definition
            SetupViewModelFromTask(task);

            // update the report type
            Type = type;

            // default task to schedule
            Task = TaskType.Schedule;

            // The Type and Task setters have already re-evaluated. This extra call also covers any
            // state that SetupViewModelFromTask changed without a setter.
            EvalSelections();

        }//Initialize()

        #endregion GUI linkages

        #endregion

        #region Properties

        /// <summary>
        /// Returns what the type of task the user has selected (report schedule or report retrieve)
        /// Null is unknown.
        /// </summary>
        public TaskType? Task
        {
            get { return _task; }
            set
            {
                _task = value;
                // Setting Task re-evaluates the enabled steps right away. A change between
                // Schedule and Retrieve therefore switches which step 3 or 4 button is enabled.
                RaisePropertyChanged(() => Task);
                EvalSelections();
            }
        }

        /// <summary>
        /// Returns the type of report the user has selected for this report
        /// Null is unknown.
        /// </summary>
        public ReportType? Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged(() => Type);
                EvalSelections();
            }
        }

        /// <summary>
        /// true when viewing the report can happen (happens when all previous step parameters are
        /// determined.
        /// </summary>
        public bool IsViewReportEnabled
        {
            get { return _isViewReportEnabled; }
            protected set { _isViewReportEnabled = value; RaisePropertyChanged(() => IsViewReportEnabled); }
        }

        /// <summary>
        /// Holds the last report data retrieved.
        /// Null is unknown.
        /// </summary>
        public Report ReportData
        {
            get { return _reportData; }
            protected set { _reportData = value; RaisePropertyChanged(() => ReportData); }
        }

        /// <summary>
        /// Used to bind to the current task's corresponding command in TaskWizardView
        /// </summary>
        public override TaskWizardStep SelectedTaskStep
        {
            get { return _selectedTaskStep; }
            set
            {
                // The command wiring runs only on a real change, so re-selecting the current step
                // does not overwrite NextCommand or PreviousCommand.
                if (value != _selectedTaskStep)
                {
                    // update the MVVM internal holding variable first
                    _selectedTaskStep = value;

                    // need to update the UI w/ this change
                    RaisePropertyChanged(() => SelectedTaskStep);

                    // use the newly updated wizard step variable for what we need to do to manage the commands
                    switch (_selectedTaskStep)
                    {
                        case TaskWizardStep.Start:
                            NextCommand = GotoSelectClientsCommand;
                            break;
                        // Task.Value throws if Task is null. This step is reached only when
                        // IsSelectClientsEnabled is true, which requires Task.HasValue.
                        case TaskWizardStep.SelectClients:
                            PreviousCommand = GotoStartCommand;

                            // when the task has been re-selected back to our 2nd step, we want to keep our
                            // originally selected next step. Since this is the viewmodel for both schedule
                            // and view reports, we need to look at the Task (schedule or retrieve) to find
                            // out which next command we should pick.
                            if (Task.Value == TaskType.Retrieve)
                                NextCommand = GotoViewReportCommand;
                            else // default it to Scheduling task
                                NextCommand = GotoScheduleTaskCommand;
                            break;
                        case TaskWizardStep.ScheduleTask:
                            PreviousCommand = GotoSelectClientsCommand;
                            NextCommand = GotoSummaryCommand;
                            break;
                        // NextCommand is left as it was here; the finish command is supplied by
                        // the base view model.
                        case TaskWizardStep.Summary:
                            PreviousCommand = GotoScheduleTaskCommand;
                            // NextCommand references the view model's delegate property
                            break;
                        // The view report step has no next step of its own. Finishing from it goes
                        // through DoFinish, which for Retrieve only resets the wizard.
                        case TaskWizardStep.ViewReport:
                            PreviousCommand = GotoSelectClientsCommand;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The overall retrieve message
        /// </summary>
        public string RetrieveMessage
        {
            get { return _retrieveMessage; }
            set { _retrieveMessage = value; RaisePropertyChanged(() => RetrieveMessage); }
        }

        /// <summary>
        /// The type of image associated w/ the overall retrieve message
        /// </summary>
        public MessageBoxImage RetrieveMessageType
        {
            get { return _retrieveMessageType; }
            private set { _retrieveMessageType = value; RaisePropertyChanged(() => RetrieveMessageType); }
        }

        #endregion

        #region Evaluations

        /// <summary>
        /// Basic wizard step evaluation method.
        /// </summary>
        /// <returns>nothing</returns>
        protected override void EvalSelections()
        {
            // step 2 button
            IsSelectClientsEnabled = Task.HasValue && Type.HasValue;

            // step 3 button
            IsScheduleTaskEnabled = (Task.HasValue && Task.Value == TaskType.Schedule &&
                            Clients.SelectedList.Count > 0);

            // step 4 (view report) button
            IsViewReportEnabled = (Task.HasValue && Task.Value == TaskType.Retrieve &&
                            Clients.SelectedList.Count > 0);

            // step 4 button
            IsSummaryEnabled = !string.IsNullOrEmpty(Schedule.TaskDescription) &&
                        (Schedule.RunNow || (Schedule.RunAt && Schedule.RunAtDateTime.HasValue && Schedule.RunAtDateTime.Value > DateTime.Now));

            // This maps the report type onto the wizard's task type, which the summary export
            // shows as category and type. If Type is null, the previous TaskWizardTaskType is
            // kept.
            if (Type.HasValue)
            {
                switch (Type.Value)
                {
                    case ReportType.BatteryHealth: TaskWizardTaskType = TaskWizardType.ReportsBatteryHealth; break;
                    case ReportType.HardwareInventory: TaskWizardTaskType = TaskWizardType.ReportsHardwareInventory; break;
                    case ReportType.OobManageability: TaskWizardTaskType = TaskWizardType.ReportsOobManageability; break;
                    case ReportType.Provisioning: TaskWizardTaskType = TaskWizardType.ReportsProvisioning; break;
                }
            }
        }

        #endregion Evaluations

        #region Commands

        /// <summary>
        /// Gets the GotoViewReport command
        /// </summary>
        public ICommand GotoViewReportCommand
        {
            get
            {
                // The command is created lazily and cached, so bindings and NextCommand always see
                // the same instance.
                if (_gotoViewReportCmd == null)
                {
                    _gotoViewReportCmd = new DelegateCommand(DoViewReport, CanGotoViewReport);
                }
                return _gotoViewReportCmd;
            }
        }//ICommand GotoViewReportCommand

        /// <summary>
        /// Changes the selected wizard step to see the view report, and spins off a Task that manages the
        /// gathering of the report data.
        /// </summary>
        /// <returns>NA</returns>
        private void DoViewReport()
        {
            try
            {
                // The step changes before the worker starts, so the view report page is shown
                // while the data is still null.
                SelectedTaskStep = TaskWizardStep.ViewReport;

                // clear out any old data from a prior report
                RetrieveMessage = string.Empty;
                // ReportData is cleared so that CanFinish and CanExportReport report false until
                // the new data arrives.
                ReportData = null;

                // Task is gathering the report data and then marshalling the data back to our visual context
                ICollection<Client> clients = ClientSystemsToClients(Clients.SelectedList);
                // The client list is built on the UI thread and passed in as the state object. The
                // worker does not read Clients.SelectedList, so later selection changes do not
                // affect this run.
                System.Threading.Tasks.Task.Factory.StartNew(DoRetrieveReportWorker, Tuple.Create(clients, Type.Value));
            }
            catch (Exception e)
            {
                // manage any errors we get, we can return back to normal flows instead of crashing
                MainViewModel.ApplicationError(e, "GUI-RVM1", ApplicationErrorType.Error, true);
            }

        }//DoViewReport()

        /// <summary>
        /// Checks if the view report step can be reached
        /// </summary>
        /// <returns>true if the next button on the wizard should be enabled, false otherwise</returns>
        private bool CanGotoViewReport()
        {
            return IsViewReportEnabled;

        }//CanGotoViewReport()

        #region Retrieve Report methods

        /// <summary>
        /// Does all the processing work to go out to CM to gather the report data.
        /// </summary>
        /// <param name="obj">the clients selected to probe and the requested report type</param>
        /// <returns>nothing</returns>
        private void DoRetrieveReportWorker(object obj)
        {
            Tuple<ICollection<Client>, ReportType> state = (Tuple<ICollection<Client>, ReportType>)obj;
            ICollection<Client> endpoints = state.Item1;
            ReportType requestedType = state.Item2;
            ReportRetrievalStatusType status = ReportRetrievalStatusType.Success;
            IEnumerable<object> data = null;

            try
            {
                // The report type was captured on the UI thread when the retrieval started.
                switch (requestedType)
                {
                    case ReportType.BatteryHealth:
                        data = ReportRetrieval.GetBatteryHealthReport(endpoints, out status);
                        break;
                    case ReportType.HardwareInventory:
                        data = ReportRetrieval.GetHardwareInventoryReport(endpoints, out status);
                        break;
                    case ReportType.Provisioning:
                        data = ReportRetrieval.GetProvisioningReport(endpoints, out status);
                        break;
                    case ReportType.OobManageability:
                        data = ReportRetrieval.GetIntelManageabilityReport(endpoints, out status);
                        break;
                }// switch

            }
            catch (Exception e)
            {
                MainViewModel.ApplicationError(e, "GUI-RVM2", ApplicationErrorType.Error, true);
                // Any exception is turned into a Failure status, so the completion step still runs
                // and shows the error message instead of leaving the page empty.
                status = ReportRetrievalStatusType.Failure;
            }
            finally
            {
                // The completion is queued in finally so it always reaches the UI thread, whether
                // retrieval succeeded, warned or threw. On failure, data stays null.
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => { if (Type == requestedType) DoRetrieveReportComplete(data, status); }));
            }

        }//DoRetrieveReportWorker()

        /// <summary>
        /// After we've retrieved the report, do work here to format the data.
        /// This is called from the thread that created this GUI which allows us to do things like update the UI from here.
        /// </summary>
        /// <param name="data">the report data</param>
        /// <param name="status">the report retrieval status</param>
        /// <returns>nothing</returns>
        private void DoRetrieveReportComplete(IEnumerable<object> data, ReportRetrievalStatusType status)
        {
            // wrap the data in the report type that was requested
            switch (Type.Value)
            {
                // The report object is created even when data is null, so ReportData becomes
                // non-null and CanFinish allows Finish after a failed retrieval too.
                case ReportType.BatteryHealth:
                    ReportData = new BatteryHealthReport()
                    {
                        Data = data
                    };
                    break;
                case ReportType.HardwareInventory:
                    ReportData = new HardwareInventoryReport()
                    {
                        Data = data
                    };
                    break;
                case ReportType.OobManageability:
                    ReportData = new OutOfBandManageabilityReport()
                    {
                        Data = data
                    };
                    break;
                case ReportType.Provisioning:
                    ReportData = new ProvisioningReport()
                    {
                        Data = data
                    };
                    break;
            }// switch

            // clean and update the message UI like we need
            switch (status)
            {
                // Success has no case here, so RetrieveMessage stays the empty string set in
                // DoViewReport.
                case ReportRetrievalStatusType.Warning:
                    RetrieveMessageType = MessageBoxImage.Exclamation;
                    RetrieveMessage = App.LoadResource<string>("localRetrieveSuccessWithErrorsErrorMessage");
                    break;
                case ReportRetrievalStatusType.NoDataFound:
                    // do no data found work here
                    RetrieveMessageType = MessageBoxImage.Exclamation;
                    RetrieveMessage = App.LoadResource<string>("localRetrieveNoClientDataFoundErrorMessage");
                    break;
                case ReportRetrievalStatusType.Failure:
                    RetrieveMessageType = MessageBoxImage.Error;
                    RetrieveMessage = App.LoadResource<string>("localRetrieveErrorMessage");
                    break;
            }// switch

            // take the liberty of requerying the state of the commands
            CommandManager.InvalidateRequerySuggested();

        }//DoRetrieveReportComplete()

        #endregion

        /// <summary>
        /// For Schedule, the task is saved. For Retrieve, the report has only been viewed, so
        /// finishing just resets the wizard.
        /// </summary>
        protected override void DoFinish()
        {
            if (Task == TaskType.Schedule)
                ScheduleReport();
            else if (Task == TaskType.Retrieve)
                Initialize();
        }

        protected override bool CanFinish()
        {
            if (Task.HasValue)
            {
                switch (Task.Value)
                {
                    case TaskType.Schedule:
                        // The description must have text after trimming; a value of only spaces
                        // fails. This is stricter than IsSummaryEnabled, but it does not check
                        // that the run time is in the future.
                        return !string.IsNullOrEmpty(Schedule.TaskDescription) && Schedule.TaskDescription.Trim().Length > 0 &&
                                ((Schedule.RunNow) ||
                                 (Schedule.RunAt && (Schedule.RunAtDate != null) && (Schedule.RunAtTime != null)));
                    case TaskType.Retrieve:
                        // This is true once any report object arrived, including one wrapping null
                        // data after a failure.
                        return ReportData != null;
                }
            }

            // While no task type is chosen, Finish is never allowed.
            return false;
        }

        /// <summary>
        /// Retrieves the task and schedules it.
        /// </summary>
        private void ScheduleReport()
        {
            try
            {
                Task task = null;

                // Create the task based on the type of report (schedule it) that we want to do
                switch (Type.Value)
                {
                    case ReportType.BatteryHealth:
                        task = new QueryBatteryHealth();
                        break;
                    case ReportType.HardwareInventory:
                        task = new QueryHardwareInventory();
                        break;
                    case ReportType.OobManageability:
                        task = new QueryIntelManageability();
                        break;
                    case ReportType.Provisioning:
                        task = new QueryProvisioning();
                        break;
                }

                // If Type held a value not listed above, task would stay null here.
                SetupTaskFromViewModel(task);

                // The event type is chosen before CreateTask overwrites ID. A 0 ID means a new
                // task (Add), anything else means an edited one (Update).
                TaskEventType eventType = ID == 0 ? TaskEventType.Add : TaskEventType.Update;

                ID = TaskFacade.CreateTask(task);

                // A returned ID of 0 is treated as failure. The throw sends it to the catch below,
                // so no event, navigation or reset happens.
                if (ID == 0)
                    throw new ApplicationException("Task creation for Report Schedule failed.");
                else//send the event back to MainViewModel to reset the review step back to the beginning
                {
                    MainViewModel.TaskEvent(this, ID, eventType);
                    MainViewModel.NavigationRequest(this, NavigationItemType.TaskQueue);
                    // The wizard is reset only after a successful save, so a failed save keeps the
                    // user's input.
                    Initialize();
                }
            }
            catch (Exception e)
            {
                MainViewModel.ApplicationError(e, "GUI-RVM3", ApplicationErrorType.Error, true);
            }

        }//ScheduleReport()

        #region Export methods

        /// <summary>
        /// Loads the summary step of the wizard into an exportbase format
        /// </summary>
        /// <returns></returns>
        protected override List<ExportSection> GetSummaryExportData()
        {
            List<ExportSection> exportData = new List<ExportSection>();

            // task details to be included when exporting the Report wizard contents

            ExportSection section = new ExportSection();
            section.Name = App.LoadResource<string>("localTaskDetails");

            List<TaskDetailItem> detailItems = new List<TaskDetailItem>();

            TaskDetailItem detailItem = new TaskDetailItem();
            detailItem.Name = App.LoadResource<string>("localCategoryHeader");
            // Category and type both come from TaskWizardTaskType, set in EvalSelections, through
            // different converters.
            detailItem.Value = App.GetConverterValue<TaskWizardTypeToTaskCategoryStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            detailItems.Add(detailItem);

            detailItem = new TaskDetailItem();
            detailItem.Name = App.LoadResource<string>("localReportTask");
            detailItem.Value = App.GetConverterValue<TaskTypeToStringConverter, string, TaskType?>(Task, null);
            detailItems.Add(detailItem);

            detailItem = new TaskDetailItem();
            detailItem.Name = App.LoadResource<string>("localReportType");
            detailItem.Value = App.GetConverterValue<TaskWizardTypeToTaskTypeStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            detailItems.Add(detailItem);

            detailItem = new TaskDetailItem();
            detailItem.Name = App.LoadResource<string>("localDescriptionHeader");
            detailItem.Value = Schedule.TaskDescription;
            detailItems.Add(detailItem);

            detailItem = new TaskDetailItem();
            detailItem.Name = App.LoadResource<string>("localSchedule");
            detailItem.Value = App.GetConverterValue<ScheduleToSummaryConverter, string, ScheduleViewModel>(Schedule, null);
            detailItems.Add(detailItem);

            // The task details section is a single table of name and value rows with literal
            // column names. The client section below loads its headers from resources.
            section.Data = detailItems.ToDataTable(TaskDetailItem.ExportColumnSpec, null, ToDataTableOptions.None);
            section.Options = ExportOptions.None;
            exportData.Add(section);

            // client details to be included when exporting the Report wizard contents

            section = new ExportSection();
            section.Name = App.LoadResource<string>("localClientDetails");
            section.Data = Clients.SelectedList.ToDataTable(ClientSystem.ExportColumnSpec, ClientSystem.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
            // Only the client list is marked as spanning pages, because it can grow with the
            // selection. The details section is a fixed five rows.
            section.Options = ExportOptions.SpansPages;
            exportData.Add(section);

            return exportData;

        }// GetSummaryExportData()

        /// <summary>
        /// Loads the retrieved report data into an exportbase format
        /// </summary>
        /// <returns></returns>
        private List<ExportSection> GetReportExportData()
        {
            List<ExportSection> exportData = new List<ExportSection>();

            ExportSection section = new ExportSection();

            // data for the query; based on the query and GUI output type
            switch (Type.Value)
            {
                case ReportType.BatteryHealth:
                    // The cast matches the type DoRetrieveReportComplete created for the same Type
                    // value. Changing Type after retrieval would make this cast throw, and
                    // DoExportReport catches that as GUI-RVM5.
                    BatteryHealthReport batteryReport = (BatteryHealthReport)ReportData;
                    section.Name = App.LoadResource<string>("localBatteryHealth");
                    section.Data = batteryReport.Data.ToDataTable(BatteryHealthReport.ExportColumnSpec, BatteryHealthReport.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
                    section.Options = ExportOptions.SpansPages;
                    exportData.Add(section);
                    break;
                case ReportType.HardwareInventory:
                    HardwareInventoryReport inventoryReport = (HardwareInventoryReport)ReportData;
                    section.Name = App.LoadResource<string>("localHardwareInventory");
                    section.Data = inventoryReport.Data.ToDataTable(HardwareInventoryReport.ExportColumnSpec, HardwareInventoryReport.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
                    section.Options = ExportOptions.SpansPages;
                    exportData.Add(section);
                    break;
                case ReportType.OobManageability:
                    OutOfBandManageabilityReport oobReport = (OutOfBandManageabilityReport)ReportData;
                    section.Name = App.LoadResource<string>("localOobManageability");
                    section.Data = oobReport.Data.ToDataTable(OutOfBandManageabilityReport.ExportColumnSpec, OutOfBandManageabilityReport.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
                    section.Options = ExportOptions.SpansPages;
                    exportData.Add(section);
                    break;
                case ReportType.Provisioning:
                    ProvisioningReport provReport = (ProvisioningReport)ReportData;
                    section.Name = App.LoadResource<string>("localProvisioning");
                    section.Data = provReport.Data.ToDataTable(ProvisioningReport.ExportColumnSpec, ProvisioningReport.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
                    section.Options = ExportOptions.SpansPages;
                    exportData.Add(section);
                    break;
            }

            return exportData;

        }// GetReportExportData()

        /// <summary>
        /// Gets the ExportReport command
        /// </summary>
        public ICommand ExportReportCommand
        {
            get
            {
                if (_exportReportCmd == null)
                {
                    // The window parameter comes from the command binding and is used both for the
                    // dialog owner and for shading.
                    _exportReportCmd = new DelegateCommand<Torritix_Window>(DoExportReport, CanExportReport);
                }
                return _exportReportCmd;
            }
        }//ICommand ExportReportCommand

        /// <summary>
        /// Determines if the ExportReport button can be available.
        /// A ReportData of null will fail.
        /// </summary>
        /// <param name="owner">the window used for shading</param>
        /// <returns>true if the data is available else false</returns>
        protected bool CanExportReport(Torritix_Window owner)
        {
            // Count() enumerates the data, so an empty result keeps export disabled. It can run
            // the enumeration each time WPF requeries the command.
            return (ReportData != null && ReportData.Data != null && ReportData.Data.Count() > 0);
        }//CanExportReport()

        /// <summary>
        /// Export Report handler looks at the data and creates an Excel file to save the data off
        /// </summary>
        protected virtual void DoExportReport(Torritix_Window owner)
        {
            // Without an owner window, the shading and dialog ownership below are not possible, so
            // the export is skipped.
            if (owner == null)
                return;

            // ShadeDown is paired with ShadeUp at the end. Both error paths are caught inside, so
            // the shade is restored unless the dialog code itself throws.
            owner.ShadeDown();

            // remember the current directory, we need to put it back the way we found it
            string currentDir = Environment.CurrentDirectory;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = App.LoadResource<string>("localReportExportDialogTitle");
            saveFileDialog.DefaultExt = App.LoadResource<string>("localExportDefaultExt");
            saveFileDialog.Filter = App.LoadResource<string>("localExportDefaultFileFilter");
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.OverwritePrompt = true;

            // filename: if not specified add default report name based on report type, remove invalid filename characters
            string filename = Schedule.TaskDescription.Trim();
            if (string.IsNullOrEmpty(filename))
            {
                switch (Type.Value)
                {
                    case ReportType.BatteryHealth:
                        filename = App.LoadResource<string>("localBatteryHealthReport");
                        break;
                    case ReportType.HardwareInventory:
                        filename = App.LoadResource<string>("localHardwareInventoryReport");
                        break;
                    case ReportType.OobManageability:
                        filename = App.LoadResource<string>("localOobManageabilityReport");
                        break;
                    case ReportType.Provisioning:
                        filename = App.LoadResource<string>("localProvisioningReport");
                        break;
                }
            }
            // remove any invalid filename characters from the task description (which is defaulted to report query name)
            Path.GetInvalidFileNameChars().ToList().ForEach(ch => filename = filename.Replace(ch.ToString(), string.Empty));

            saveFileDialog.FileName = filename;

            if (saveFileDialog.ShowDialog(owner) == true)
            {
                Export export = new Export();
                List<ExportSection> exportData = null;

                try
                {
                    exportData = GetReportExportData();

                    // There are two catch levels, so an error building the export data (GUI-RVM5)
                    // is reported apart from an error writing the file (GUI-RVM4).
                    try
                    {
                        export.SaveSpreadsheetFile(saveFileDialog.FileName, exportData);
                    }
                    catch (Exception re)
                    {
                        MainViewModel.ApplicationError(re, "GUI-RVM4", ApplicationErrorType.Error, true);
                    }
                }
                catch (Exception e)
                {
                    MainViewModel.ApplicationError(e, "GUI-RVM5", ApplicationErrorType.Error, true);
                }
            }// if save file dialog ShowDialog

            // put the current directory back the way we found it, it got screwed up when calling SaveFileDialog.ShowDialog
            Environment.CurrentDirectory = currentDir;

            owner.ShadeUp();

        }//DoExportReport()

        #endregion Export methods

        #endregion Commands

    }//class ReportsViewModel

}//namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
