/*
 * Drives a wizard page that builds a boot-device order task for client systems and saves it
 * through the task facade. A list of five device view models holds each device's position
 * (Sequence) and whether it is enabled. The move commands swap neighbours in both the list and
 * their Sequence values, so list order and Sequence stay in step. Loading an existing task copies
 * its stored sequences onto the list and sorts it. Finishing converts the list back into a
 * device-to-sequence map, where enabled devices are numbered from 1 and disabled ones get 0. Every
 * option setter re-runs the wizard step gating.
 */
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.GUI.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Extends the shared task wizard base and overrides its gating, finish and summary-export
    /// hooks for the boot order task type.
    /// </summary>
    public class BootOrderViewModel : TaskWizardViewModel
    {
        /// <summary>
        /// Display order of the boot devices. It is created once in Initialize and afterwards only
        /// reordered in place, never replaced.
        /// </summary>
        private ObservableCollection<BootOrderDeviceViewModel> _deviceList;
        /// <summary>
        /// Device highlighted in the list; both move commands act on this item.
        /// </summary>
        private BootOrderDeviceViewModel _deviceListSelection;
        /// <summary>
        /// Both commands are created lazily on first access by their property getters.
        /// </summary>
        private DelegateCommand _moveDeviceUpCmd;
        private DelegateCommand _moveDeviceDownCmd;

        /// <summary>
        /// Task options. Each setter raises its change notification and then re-runs
        /// EvalSelections.
        /// </summary>
        private bool _isOneTimeConfiguration;
        private bool _continueOnError;
        private bool _rebootClientAfter;

        public BootOrderViewModel()
        {
            // Builds the default device list and options so the page is usable before any task is
            // loaded.
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();
            // Identifies this page's task type; the summary export turns it into the category and
            // task name.
            TaskWizardTaskType = TaskWizardType.ClientConfigBootOrder;

            // The list is built only on the first call. A later reset through Initialize keeps the
            // current devices and their order, and only restores the option defaults below.
            if (DeviceList == null)
            {
                DeviceList = new ObservableCollection<BootOrderDeviceViewModel>();
                DeviceList.Add(new BootOrderDeviceViewModel(BootOrderDeviceType.InternalHdd, true));
                DeviceList.Add(new BootOrderDeviceViewModel(BootOrderDeviceType.CdDvdDrive, true));
                DeviceList.Add(new BootOrderDeviceViewModel(BootOrderDeviceType.OnboardNic, true));
                DeviceList.Add(new BootOrderDeviceViewModel(BootOrderDeviceType.UsbStorageDevice, true));
                DeviceList.Add(new BootOrderDeviceViewModel(BootOrderDeviceType.FloppyDiskDrive, true));

                // Numbers the defaults in insertion order: internal HDD 1, CD/DVD 2, NIC 3, USB 4,
                // floppy 5. Each device is hooked to OnSelectionChanged here, once per device,
                // matching its single creation.
                int itr = 1;
                foreach (BootOrderDeviceViewModel device in DeviceList)
                {
                    device.Sequence = itr++;
                    device.OnSelectionChanged += OnSelectionChanged;
                }
            }
            // Defaults for a new task: permanent configuration, continue on error, and reboot
            // after applying.
            IsOneTimeConfiguration = false;
            ContinueOnError = true;
            RebootClientAfter = true;

            EvalSelections();
        }

        /// <summary>
        /// Loads a saved task: Initialize resets the page, the stored options and boot map are
        /// copied over, and the list is resorted. task.BootOrder must hold an entry for each of the
        /// five devices, because the indexer is read for every one. It must also not be empty,
        /// because Max throws on an empty sequence.
        /// </summary>
        public void Initialize(ConfigureBoot task)
        {
            Initialize();
            SetupViewModelFromTask(task);
            ContinueOnError = task.ContinueOnError;
            RebootClientAfter = task.Reboot;
            IsOneTimeConfiguration = Torritix.Command.vProOutOfBand.Data.Tasks.Persistence.OneTime == task.Persistence;
            // Disabled devices are stored as 0, so they get numbers after the highest stored one.
            // Example: HDD 2, CD 1 and the rest 0 give maxSequence 3, so walking the list, NIC
            // gets 3, USB 4 and floppy 5.
            int maxSequence = task.BootOrder.Max(x => x.Value) + 1;

            foreach (BootOrderDeviceViewModel device in DeviceList)
            {
                // A device is enabled exactly when its stored sequence is nonzero. A nonzero
                // stored value is kept as is; otherwise the next free number past the maximum is
                // used.
                device.IsSelected = false;

                switch (device.Device)
                {
                    case BootOrderDeviceType.InternalHdd:
                        device.Sequence = task.BootOrder[BootDevice.InternalHdd] != 0 ? task.BootOrder[BootDevice.InternalHdd] : maxSequence++;
                        device.IsSelected = task.BootOrder[BootDevice.InternalHdd] != 0 ? true : false;
                        break;

                    case BootOrderDeviceType.CdDvdDrive:
                        device.Sequence = task.BootOrder[BootDevice.CdDvdDrive] != 0 ? task.BootOrder[BootDevice.CdDvdDrive] : maxSequence++;
                        device.IsSelected = task.BootOrder[BootDevice.CdDvdDrive] != 0 ? true : false;
                        break;

                    case BootOrderDeviceType.OnboardNic:
                        device.Sequence = task.BootOrder[BootDevice.OnboardNic] != 0 ? task.BootOrder[BootDevice.OnboardNic] : maxSequence++;
                        device.IsSelected = task.BootOrder[BootDevice.OnboardNic] != 0 ? true : false;
                        break;

                    case BootOrderDeviceType.UsbStorageDevice:
                        device.Sequence = task.BootOrder[BootDevice.UsbStorageDevice] != 0 ? task.BootOrder[BootDevice.UsbStorageDevice] : maxSequence++;
                        device.IsSelected = task.BootOrder[BootDevice.UsbStorageDevice] != 0 ? true : false;
                        break;

                    case BootOrderDeviceType.FloppyDiskDrive:
                        device.Sequence = task.BootOrder[BootDevice.FloppyDiskDrive] != 0 ? task.BootOrder[BootDevice.FloppyDiskDrive] : maxSequence++;
                        device.IsSelected = task.BootOrder[BootDevice.FloppyDiskDrive] != 0 ? true : false;
                        break;
                }
            }
            // Sorting by the new sequences puts the list into stored boot order, giving CD 1, HDD
            // 2, NIC 3, USB 4, floppy 5 for the example above.
            ReorderBySequence();
            EvalSelections();
        }

        /// <summary>
        /// Sorts a copy by ascending Sequence and then refills the same collection. Views bound to
        /// DeviceList keep the same instance and see a clear followed by adds. Devices with equal
        /// Sequence have no guaranteed relative order, because List.Sort is not stable.
        /// </summary>
        private void ReorderBySequence()
        {
            List<BootOrderDeviceViewModel> tempList = DeviceList.ToList<BootOrderDeviceViewModel>();
            tempList.Sort(delegate (BootOrderDeviceViewModel lower, BootOrderDeviceViewModel higher)
            {
                // The subtraction yields negative, zero or positive, which is the comparer
                // contract that Sort expects.
                return lower.Sequence - higher.Sequence;
            });

            DeviceList.Clear();
            tempList.ForEach(delegate (BootOrderDeviceViewModel device)
            {
                DeviceList.Add(device);
            });
        }

        public ObservableCollection<BootOrderDeviceViewModel> DeviceList
        {
            get => _deviceList;
            // Only Initialize assigns the collection.
            private set
            {
                _deviceList = value;
                RaisePropertyChanged(() => DeviceList);
            }
        }

        public BootOrderDeviceViewModel DeviceListSelection
        {
            get => _deviceListSelection;
            set
            {
                // The move commands reassign this after reordering, and the change notification
                // lets the bound selection return to the moved item.
                _deviceListSelection = value;
                RaisePropertyChanged(() => DeviceListSelection);
            }
        }

        public ICommand MoveDeviceUpCommand
        {
            get
            {
                // Created on first read and reused afterwards, so the view binds a single command
                // instance.
                if (_moveDeviceUpCmd == null)
                {
                    _moveDeviceUpCmd = new DelegateCommand(DoMoveDeviceUp, CanMoveDeviceUp, false);
                }
                return _moveDeviceUpCmd;
            }
        }

        /// <summary>
        /// Moves the selected device one place earlier and swaps Sequence values with the device it
        /// passes. Example: with [A(1), B(2)] and B selected, B becomes 1 and is reinserted at
        /// index 0, and A, now at index 1, becomes 2.
        /// </summary>
        private void DoMoveDeviceUp()
        {
            try
            {
                if (DeviceListSelection != null)
                {
                    BootOrderDeviceViewModel item = DeviceListSelection;
                    int index = DeviceList.IndexOf(item);
                    // Decrements before the move because, after the reinsert, index refers to the
                    // neighbour that was pushed down, and that neighbour is the one incremented
                    // next.
                    DeviceList[index].Sequence--;
                    DeviceList.RemoveAt(index);
                    DeviceList.Insert(index - 1, item);
                    DeviceList[index].Sequence++;
                    DeviceListSelection = item;
                }
            }
            catch (Exception e)
            {
                // Handle application error
                MainViewModel.ApplicationError(e, "GUI-CC-BOVM2",
                    ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Moving up is allowed only for a selected device that is not first. A device absent from
        /// the list gives index -1 and is also refused.
        /// </summary>
        private bool CanMoveDeviceUp()
        {
            bool result = false;
            if (DeviceListSelection != null)
            {
                result = DeviceList.IndexOf(DeviceListSelection) > 0;
            }
            return result;
        }

        public ICommand MoveDeviceDownCommand
        {
            get
            {
                if (_moveDeviceDownCmd == null)
                {
                    _moveDeviceDownCmd = new DelegateCommand(DoMoveDeviceDown, CanMoveDeviceDown, false);
                }
                return _moveDeviceDownCmd;
            }
        }

        /// <summary>
        /// Mirror of DoMoveDeviceUp. Example: with [A(1), B(2)] and A selected, A becomes 2 and
        /// goes to index 1, and B, now at index 0, becomes 1.
        /// </summary>
        private void DoMoveDeviceDown()
        {
            try
            {
                if (DeviceListSelection != null)
                {
                    BootOrderDeviceViewModel item = DeviceListSelection;
                    int index = DeviceList.IndexOf(item);
                    // Increments before the move because, after the reinsert, index refers to the
                    // neighbour that was pulled up, and that neighbour is the one decremented
                    // next.
                    DeviceList[index].Sequence++;
                    DeviceList.RemoveAt(index);
                    DeviceList.Insert(index + 1, item);
                    DeviceList[index].Sequence--;
                    DeviceListSelection = item;
                }
            }
            catch (Exception e)
            {
                // Handle application error
                MainViewModel.ApplicationError(e, "GUI-CC-BOVM3",
                    ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Moving down is allowed only when the selected device is not the last entry in the list.
        /// </summary>
        private bool CanMoveDeviceDown()
        {
            bool result = false;
            if (DeviceListSelection != null)
            {
                result = DeviceList.IndexOf(DeviceListSelection) < DeviceList.Count - 1;
            }
            return result;
        }

        /// <summary>
        /// Decides between one-time and permanent persistence when the task is saved in DoFinish.
        /// </summary>
        public bool IsOneTimeConfiguration
        {
            get => _isOneTimeConfiguration;
            set
            {
                _isOneTimeConfiguration = value;
                RaisePropertyChanged(() => IsOneTimeConfiguration);
                EvalSelections();
            }
        }

        public bool ContinueOnError
        {
            get => _continueOnError;
            set
            {
                _continueOnError = value;
                RaisePropertyChanged(() => ContinueOnError);
                EvalSelections();
            }
        }

        /// <summary>
        /// Saved as the task's Reboot flag.
        /// </summary>
        public bool RebootClientAfter
        {
            get => _rebootClientAfter;
            set
            {
                _rebootClientAfter = value;
                RaisePropertyChanged(() => RebootClientAfter);
                EvalSelections();
            }
        }

        /// <summary>
        /// Gates the wizard steps. Client selection is always open, and scheduling needs at least
        /// one selected client. The summary needs a non-empty description plus either run-now or a
        /// run-at time later than the current moment. The boot options play no part in this gating.
        /// </summary>
        protected override void EvalSelections()
        {
            IsSelectClientsEnabled = true;
            IsScheduleTaskEnabled = Clients.SelectedList.Count > 0;

            IsSummaryEnabled = (!String.IsNullOrEmpty(Schedule.TaskDescription) &&
                                                   (Schedule.RunNow || (Schedule.RunAt && Schedule.RunAtDateTime.HasValue && Schedule.RunAtDateTime.Value > DateTime.Now)));
        }

        /// <summary>
        /// Builds a ConfigureBoot from the page and saves it, then reports the event, navigates to
        /// the task queue and resets the page.
        /// </summary>
        protected override void DoFinish()
        {
            try
            {
                // Populate repository object from ViewModel data
                ConfigureBoot task = new ConfigureBoot();
                SetupTaskFromViewModel(task);
                task.ContinueOnError = ContinueOnError;
                // Converts the current display order into the stored device map; see
                // GetBootDevicesWithSequence.
                task.BootOrder = GetBootDevicesWithSequence(DeviceList, task);
                task.Reboot = RebootClientAfter;
                task.Persistence = IsOneTimeConfiguration ? Torritix.Command.vProOutOfBand.Data.Tasks.Persistence.OneTime : Torritix.Command.vProOutOfBand.Data.Tasks.Persistence.Permanent;

                // Capture event type before saving task repository object
                TaskEventType eventType = (ID != 0) ? TaskEventType.EditedTask : TaskEventType.CreatedTask;

                // Save task repository object
                ID = TaskFacade.CreateTask(task);
                // A zero ID means the save produced no task. Throwing routes that case to the same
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
                    throw new ApplicationException("Task creation for Boot Order failed.");
                }
            }
            catch (Exception e)
            {
                // Handle application error
                MainViewModel.ApplicationError(e, "GUI-CC-BOVM1",
                    ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Turns the device list into a device-to-sequence map. The first pass records each
        /// device's Sequence, or 0 when it is disabled. The second pass renumbers enabled devices
        /// consecutively from 1, in the order the first map enumerates them, which closes gaps left
        /// by disabled devices. Example: CD 1 disabled, HDD 2 and NIC 3 give HDD 1, NIC 2, CD 0.
        /// </summary>
        private IDictionary<BootDevice, int> GetBootDevicesWithSequence(ObservableCollection<BootOrderDeviceViewModel> bootDeviceCollection, ConfigureBoot task)
        {
            IDictionary<BootDevice, int> devices = new Dictionary<BootDevice, int>();
            foreach (BootOrderDeviceViewModel deviceViewModel in bootDeviceCollection)
            {
                // Dictionary.Add throws ArgumentException if two list entries map to the same
                // device, including two unrecognised types that both map to None.
                switch (deviceViewModel.Device)
                {
                    case BootOrderDeviceType.InternalHdd:
                        devices.Add(BootDevice.InternalHdd, deviceViewModel.IsSelected ? deviceViewModel.Sequence : 0);
                        break;
                    case BootOrderDeviceType.CdDvdDrive:
                        devices.Add(BootDevice.CdDvdDrive, deviceViewModel.IsSelected ? deviceViewModel.Sequence : 0);
                        break;
                    case BootOrderDeviceType.OnboardNic:
                        devices.Add(BootDevice.OnboardNic, deviceViewModel.IsSelected ? deviceViewModel.Sequence : 0);
                        break;
                    case BootOrderDeviceType.UsbStorageDevice:
                        devices.Add(BootDevice.UsbStorageDevice, deviceViewModel.IsSelected ? deviceViewModel.Sequence : 0);
                        break;
                    case BootOrderDeviceType.FloppyDiskDrive:
                        devices.Add(BootDevice.FloppyDiskDrive, deviceViewModel.IsSelected ? deviceViewModel.Sequence : 0);
                        break;
                    default:
                        devices.Add(BootDevice.None, deviceViewModel.IsSelected ? deviceViewModel.Sequence : 0);
                        break;
                }
            }
            //To handle 'Disable All Devices permanent' case
            int nonZeroBootDeviceSequenceNum = 1;
            IDictionary<BootDevice, int> bootDeviceList = new Dictionary<BootDevice, int>();
            foreach (KeyValuePair<BootDevice, int> deviceItem in devices)
            {
                if (deviceItem.Value > 0)
                {
                    bootDeviceList.Add(deviceItem.Key, nonZeroBootDeviceSequenceNum++);
                }
                else
                {
                    // If no device is enabled, every entry ends up 0.
                    bootDeviceList.Add(deviceItem.Key, 0);
                }
            }

            return bootDeviceList;
        }

        /// <summary>
        /// Builds the summary export from three sections. The first holds task details: type, the
        /// three options, description and schedule. Next comes a boot order section from
        /// DeviceList, and last the selected clients.
        /// </summary>
        protected override List<ExportSection> GetSummaryExportData()
        {
            var exportData = new List<ExportSection>();
            // Renders the three option flags as the localized yes and no resource strings.
            var boolConverter = new BooleanToResourceStringConverter()
            {
                ResourceIdTrueResult = "localYes",
                ResourceIdFalseResult = "localNo"
            };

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
            item.Name = App.LoadResource<string>("localOneTimeBootConfiguration");
            item.Value = App.GetConverterValue<string, bool>(boolConverter, IsOneTimeConfiguration, null);
            taskDetailItems.Add(item);
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localContinueOnError");
            item.Value = App.GetConverterValue<string, bool>(boolConverter, ContinueOnError, null);
            taskDetailItems.Add(item);
            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localRebootClientAfterApply");
            item.Value = App.GetConverterValue<string, bool>(boolConverter, RebootClientAfter, null);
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

            ExportSection powerProfile = new ExportSection();
            powerProfile.Name = App.LoadResource<string>("localBootOrder");
            // Rows follow the displayed list order and its Sequence values, not the renumbered map
            // that DoFinish saves.
            powerProfile.Data = DeviceList.ToDataTable(BootOrderDeviceViewModel.ExportColumnSpec, BootOrderDeviceViewModel.ExportConverters, ToDataTableOptions.None);
            exportData.Add(powerProfile);

            ExportSection clientSystems = new ExportSection();
            clientSystems.Name = App.LoadResource<string>("localClientDetails");
            // Client column headers are read from resources, and this section auto-fits its
            // columns.
            clientSystems.Data = Clients.SelectedList.ToDataTable(ClientSystem.ExportColumnSpec, ClientSystem.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
            clientSystems.Options = ExportOptions.AutoFitColumns;
            exportData.Add(clientSystems);

            return exportData;
        }

    }
}
