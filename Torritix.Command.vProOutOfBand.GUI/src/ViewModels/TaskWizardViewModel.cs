/*
 * Holds the state that every task wizard shares: the stored task's ID and status, a schedule, a
 * client selection, and which of the four steps is shown and reachable. Subclasses decide
 * reachability in EvalSelections, which runs whenever the schedule raises PropertyChanged or the
 * selected client list changes, and they build and store their task in DoFinish. Initialize must
 * run before the wizard is used, because Schedule and Clients stay null until then.
 * SetupViewModelFromTask and SetupTaskFromViewModel copy the shared fields between wizard and task
 * in each direction. The export command writes the subclass's summary sections to a spreadsheet
 * file the user chooses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Task = Torritix.Command.vProOutOfBand.Data.Tasks.Task;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Base of the task wizards (client configuration, operations, reports). A wizard walks the steps
    /// Start (what the task does), Select Clients, Schedule Task and Summary, and its Finish stores
    /// the task in the queue. A wizard can also be set up from a stored task, to edit it.
    /// </summary>
    public abstract class TaskWizardViewModel : ViewModel
    {
        private TaskWizardType _taskWizardTaskType;
        private int _id;
        private TaskStatusType _status;
        private ScheduleViewModel _schedule;
        private ClientsViewModel _clients;
        private bool _isSelectClientsEnabled;
        private bool _isScheduleTaskEnabled;
        private bool _isSummaryEnabled;
        private TaskWizardStep _selectedTaskStep;
        /// <summary>
        /// Next and Previous are not commands of their own. They hold one of the Goto commands and
        /// are swapped on each step change.
        /// </summary>
        private ICommand _nextCommand;
        private ICommand _previousCommand;
        private DelegateCommand _gotoStartCmd;
        private DelegateCommand _gotoSelectClientsCmd;
        private DelegateCommand _gotoScheduleTaskCmd;
        private DelegateCommand _gotoSummaryCmd;
        private DelegateCommand _finishCmd;
        private DelegateCommand<Torritix_Window> _exportSummaryCmd;

        /// <summary>
        /// Resets the wizard: a new task (ID 0), a new schedule and client selection, first step.
        /// </summary>
        public virtual void Initialize()
        {
            ID = 0;
            Status = TaskStatusType.Unknown;

            Schedule = new ScheduleViewModel();
            // The handlers attach to the newly created Schedule and Clients objects, so
            // re-evaluation follows the objects the wizard currently holds.
            Schedule.PropertyChanged += (sender, e) => EvalSelections();

            Clients = new ClientsViewModel();
            Clients.Initialize();
            // Adding or removing a selected client re-evaluates which steps can be reached.
            Clients.SelectedList.CollectionChanged += (sender, e) => EvalSelections();

            // Setting Start also points Next at Select Clients and clears Previous.
            SelectedTaskStep = TaskWizardStep.Start;
        }

        #region Properties

        public TaskWizardType TaskWizardTaskType
        {
            get { return _taskWizardTaskType; }
            protected set
            {
                _taskWizardTaskType = value;
                RaisePropertyChanged(() => TaskWizardTaskType);
            }
        }

        /// <summary>The ID of the stored task this wizard edits; 0 for a new task.</summary>
        public int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        /// <summary>The state of the stored task (shown in the task queue).</summary>
        public TaskStatusType Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        public ScheduleViewModel Schedule
        {
            get { return _schedule; }
            private set
            {
                _schedule = value;
                RaisePropertyChanged(() => Schedule);
            }
        }

        public ClientsViewModel Clients
        {
            get { return _clients; }
            private set
            {
                _clients = value;
                RaisePropertyChanged(() => Clients);
            }
        }

        public bool IsSelectClientsEnabled
        {
            get { return _isSelectClientsEnabled; }
            protected set
            {
                _isSelectClientsEnabled = value;
                RaisePropertyChanged(() => IsSelectClientsEnabled);
            }
        }

        public bool IsScheduleTaskEnabled
        {
            get { return _isScheduleTaskEnabled; }
            protected set
            {
                _isScheduleTaskEnabled = value;
                RaisePropertyChanged(() => IsScheduleTaskEnabled);
            }
        }

        public bool IsSummaryEnabled
        {
            get { return _isSummaryEnabled; }
            protected set
            {
                _isSummaryEnabled = value;
                RaisePropertyChanged(() => IsSummaryEnabled);
            }
        }

        /// <summary>
        /// The step shown. Changing it points <see cref="NextCommand"/> and <see cref="PreviousCommand"/>
        /// at the neighbouring steps.
        /// </summary>
        public virtual TaskWizardStep SelectedTaskStep
        {
            get { return _selectedTaskStep; }
            set
            {
                // The setter is virtual so subclasses can extend it. A value outside the four
                // handled steps leaves Next and Previous as they were.
                _selectedTaskStep = value;
                RaisePropertyChanged(() => SelectedTaskStep);

                switch (value)
                {
                    case TaskWizardStep.Start:
                        // The ends of the wizard get a null command: Start has no Previous and
                        // Summary has no Next.
                        PreviousCommand = null;
                        NextCommand = GotoSelectClientsCommand;
                        break;
                    case TaskWizardStep.SelectClients:
                        PreviousCommand = GotoStartCommand;
                        NextCommand = GotoScheduleTaskCommand;
                        break;
                    case TaskWizardStep.ScheduleTask:
                        PreviousCommand = GotoSelectClientsCommand;
                        NextCommand = GotoSummaryCommand;
                        break;
                    case TaskWizardStep.Summary:
                        PreviousCommand = GotoScheduleTaskCommand;
                        NextCommand = null;
                        break;
                }
            }
        }

        /// <summary>
        /// Because this holds a Goto command, a bound Next button takes that command's CanExecute,
        /// so it is disabled while the following step's flag is false.
        /// </summary>
        public ICommand NextCommand
        {
            get { return _nextCommand; }
            protected set
            {
                _nextCommand = value;
                RaisePropertyChanged(() => NextCommand);
            }
        }

        public ICommand PreviousCommand
        {
            get { return _previousCommand; }
            protected set
            {
                _previousCommand = value;
                RaisePropertyChanged(() => PreviousCommand);
            }
        }

        #endregion

        #region Commands

        public ICommand GotoStartCommand
        {
            // Start can always be reached; the other Goto commands check their step's flag.
            get { return _gotoStartCmd ?? (_gotoStartCmd = new DelegateCommand(() => SelectedTaskStep = TaskWizardStep.Start)); }
        }

        public ICommand GotoSelectClientsCommand
        {
            get { return _gotoSelectClientsCmd ?? (_gotoSelectClientsCmd = new DelegateCommand(() => SelectedTaskStep = TaskWizardStep.SelectClients, () => IsSelectClientsEnabled)); }
        }

        public ICommand GotoScheduleTaskCommand
        {
            get { return _gotoScheduleTaskCmd ?? (_gotoScheduleTaskCmd = new DelegateCommand(() => SelectedTaskStep = TaskWizardStep.ScheduleTask, () => IsScheduleTaskEnabled)); }
        }

        public ICommand GotoSummaryCommand
        {
            get { return _gotoSummaryCmd ?? (_gotoSummaryCmd = new DelegateCommand(() => SelectedTaskStep = TaskWizardStep.Summary, () => IsSummaryEnabled)); }
        }

        /// <summary>Stores the task (or, for a report retrieval, closes it).</summary>
        public ICommand FinishCommand
        {
            // By default Finish is possible exactly when Summary can be reached. Subclasses can
            // override CanFinish.
            get { return _finishCmd ?? (_finishCmd = new DelegateCommand(DoFinish, CanFinish)); }
        }

        /// <summary>Writes the summary (task details and clients) to a spreadsheet file.</summary>
        public ICommand ExportSummaryCommand
        {
            get { return _exportSummaryCmd ?? (_exportSummaryCmd = new DelegateCommand<Torritix_Window>(DoExportSummary)); }
        }

        #endregion

        #region Wizard rules

        /// <summary>Works out which steps can be reached from the choices made.</summary>
        protected abstract void EvalSelections();

        /// <summary>Builds the task from the wizard and stores it.</summary>
        protected abstract void DoFinish();

        /// <summary>Handler of the items' selection changes (BIOS settings, boot devices).</summary>
        protected void OnSelectionChanged(object sender, EventArgs e)
        {
            // Lets subclasses route item selection events into the same re-evaluation as schedule
            // and client changes.
            EvalSelections();
        }

        protected virtual bool CanFinish()
        {
            return IsSummaryEnabled;
        }

        /// <summary>The sections of the summary export.</summary>
        protected abstract List<ExportSection> GetSummaryExportData();

        #endregion

        #region Task transfer

        /// <summary>
        /// Copies what all tasks have (ID, state, description, schedule, clients) from a stored task.
        /// </summary>
        public void SetupViewModelFromTask(Task task)
        {
            ID = task.TaskID;
            // The stored status value is cast straight to TaskStatusType.
            Status = (TaskStatusType)task.Status;
            Schedule.TaskDescription = task.Description;
            Schedule.RunNow = task.RunNow;
            // The scheduled time is copied even for a run-now task.
            Schedule.RunAtDateTime = task.ScheduledTime;
            // This needs Clients to exist, so Initialize must have run first.
            Clients.SelectClients(task.Clients);
        }

        /// <summary>
        /// Copies what all tasks have (ID, description, schedule, clients) into the task to store.
        /// </summary>
        public void SetupTaskFromViewModel(Task task)
        {
            // A new task carries ID 0.
            task.TaskID = ID;
            task.Description = Schedule.TaskDescription;
            task.RunNow = Schedule.RunNow;
            // A run-now task gets no scheduled time, so a date picked before switching to run now
            // is dropped.
            task.ScheduledTime = Schedule.RunNow ? null : Schedule.RunAtDateTime;
            // Only the names carry over: each Client is built from a ClientSystem's Name.
            task.Clients = ClientSystemsToClients(Clients.SelectedList);
        }

        /// <summary>The clients of a task, by the client systems' names.</summary>
        public ICollection<Client> ClientSystemsToClients(IEnumerable<ClientSystem> clientSystems)
        {
            // ToList builds the collection immediately, so later changes to the selection do not
            // reach the task.
            return clientSystems.Select(clientSystem => new Client(clientSystem.Name)).ToList();
        }

        #endregion

        private void DoExportSummary(Torritix_Window owner)
        {
            // Without an owner window, nothing is shown or exported.
            if (owner == null)
                return;

            // ShadeDown and ShadeUp bracket the dialog on the owner. ShadeUp still runs after a
            // failed export, because that exception is caught.
            owner.ShadeDown();
            // The process's current directory is saved here and put back after the dialog.
            string currentDir = Environment.CurrentDirectory;

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = App.LoadResource<string>("localSummaryExportDialogTitle");
            saveFileDialog.DefaultExt = App.LoadResource<string>("localExportDefaultExt");
            saveFileDialog.Filter = App.LoadResource<string>("localExportDefaultFileFilter");
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.OverwritePrompt = true;

            // The default file name is the trimmed task description with invalid file name
            // characters removed. For example, "Boot: lab/2" becomes "Boot lab2", and a null
            // description gives an empty name.
            string filename = (Schedule.TaskDescription ?? string.Empty).Trim();
            Path.GetInvalidFileNameChars().ToList().ForEach(ch => filename = filename.Replace(ch.ToString(), string.Empty));
            saveFileDialog.FileName = filename;

            // ShowDialog returns a nullable bool. Only true exports; false or null skip the
            // export.
            if (saveFileDialog.ShowDialog(owner) == true)
            {
                try
                {
                    // The summary data is requested from the subclass only after the user confirms
                    // a file name.
                    new Export().SaveSpreadsheetFile(saveFileDialog.FileName, GetSummaryExportData());
                }
                catch (Exception e)
                {
                    MainViewModel.ApplicationError(e, "GUI-TWVM01", ApplicationErrorType.Error, true);
                }
            }

            // Restored whether or not the user saved a file.
            Environment.CurrentDirectory = currentDir;
            owner.ShadeUp();
        }
    }
}
