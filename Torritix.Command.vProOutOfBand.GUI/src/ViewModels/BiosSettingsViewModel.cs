/*
 * Drives the wizard that creates or edits a BIOS configuration task. Initialize builds one item
 * view model per displayable attribute from the BIOS attribute configuration and listens to each
 * item's selection events. Initialize(task) then loads a stored task's flags and attribute values
 * into those items. EvalSelections runs after every relevant change; it enables later wizard steps
 * and rebuilds the sorted list of applied items. DoFinish turns that list into a ConfigureBIOS
 * task, and GetSummaryExportData turns it into export sections. The item list is built once and
 * reused by later initializations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Torritix.Clarity.MVVM.Validation;
using Torritix.CommonFramework.Logging;
using Torritix.Utils;
using Torritix.Utils.Extensions;

using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using Torritix.Command.vProOutOfBand.Utils.Settings;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    public class BiosSettingsViewModel : TaskWizardViewModel
    {
        #region Constructor

        public BiosSettingsViewModel()
        {
            Initialize();
        }

        public override void Initialize()
        {
            base.Initialize();

            TaskWizardTaskType = TaskWizardType.ClientConfigBiosSettings;

            // Only loads the BIOS attribute configuration the first time the Viewmodel is initialized.
            if (BiosSettings == null)
            {
                // When no configuration is loaded, BiosSettings and SelectedBiosSettings stay
                // null. EnableSelections then returns false and EvalSelections skips rebuilding
                // the list.
                var iniData = ProgramConfigData.BiosAttributeConfig;
                if (iniData != null)
                {
                    BiosSettings = new List<BiosSettingItemViewModel>();
                    SelectedBiosSettings = new ObservableCollection<BiosSettingItemViewModel>();

                    foreach (BiosAttribute setting in iniData.RegistryEntries.Attribute)
                    {
                        bool doNotDisplay = false;
                        foreach (BIOSSettingsToNotDisplay item in Enum.GetValues(typeof(BIOSSettingsToNotDisplay)))
                        {
                            // Names are lowercased, trimmed and stripped of spaces and hyphens
                            // before they are compared with each hidden enum member's lowercased
                            // name, so "Asset Tag" would match a member named AssetTag.
                            if (setting.AttributeName.ToLower().Trim().Replace(" ", "").Trim().Replace("-", "").Equals(item.ToString().ToLower()))
                            {
                                doNotDisplay = true;
                                break;
                            }
                        }
                        if (!doNotDisplay)
                        {
                            BiosSettingItemViewModel newItem = null;
                            // Each known CIM attribute type maps to its own item view model. Any
                            // other type is logged and skipped, and the continue moves on to the
                            // next attribute.
                            switch (setting.AttributeType)
                            {
                                case "CIM_BIOSEnumeration":
                                    newItem = new BiosSingleSelectionItemViewModel(setting);
                                    break;
                                case "CIM_BIOSInteger":
                                    newItem = new BiosIntegerItemViewModel(setting);
                                    break;
                                case "CIM_BIOSString":
                                    newItem = new BiosStringItemViewModel(setting);
                                    break;
                                default:
                                {
                                    Log.Write(LogLevelEnum.ERROR, "BSVM-INI001", string.Format("Unsupported AttributeType for attribute: {0}", setting.DisplayName));
                                    continue;
                                }
                            }

                            // Through this subscription, every SelectedValue or ApplySetting
                            // change on the item reaches this wizard's OnSelectionChanged handler.
                            newItem.OnSelectionChanged += OnSelectionChanged;

                            BiosSettings.Add(newItem);
                        }
                    }

                    RaisePropertyChanged(() => BiosSettings);
                }
            }

            // Runs on every initialization, including the re-initialization after a finished task,
            // so step enabling and the applied list reflect the items' current state.
            EvalSelections();
        }

        /// <summary>
        /// Loads an existing task into the wizard for editing.
        /// </summary>
        public void Initialize(ConfigureBIOS task)
        {
            // The parameterless Initialize runs first so the item list exists before
            // SetupViewModelFromTask runs and the stored values are applied to it.
            Initialize();

            SetupViewModelFromTask(task);

            // Init the BIOS settings from the task
            this.ContinueOnError = task.ContinueOnError;
            // Each of these flag setters calls EvalSelections, and one more call follows the loop
            // once all item values are set.
            this.RebootClientAfter = task.Reboot;
            this.ContinueOnSettingUnavailable = task.ContinueOnUnavailableBiosAttribute;

            var setBiosAttributes = task.SelectedBIOSAttributes;
            foreach (var setting in this.BiosSettings)
            {
                // Stored values are keyed by attribute name. Items absent from the task keep their
                // current state.
                if (setBiosAttributes.ContainsKey(setting.Setting.AttributeName))
                {
                    setting.ApplySetting = true;

                    if (setting is BiosIntegerItemViewModel)
                    {
                        int value = 0;

                        // An empty stored value keeps the IntegerValue chosen at construction,
                        // such as the reference default. Otherwise the stored text must parse as
                        // an integer.
                        if (string.IsNullOrEmpty(setBiosAttributes[setting.Setting.AttributeName]))
                        {
                            value = ((BiosIntegerItemViewModel)setting).IntegerValue;
                        }
                        else
                        {
                            value = Convert.ToInt32(setBiosAttributes[setting.Setting.AttributeName]);
                        }

                        ((BiosIntegerItemViewModel)setting).IntegerValue = value;
                        setting.SelectedValue = value.ToString();
                    }
                    else if (setting is BiosSingleSelectionItemViewModel)
                    {
                        // Lookup the display name for this value
                        AttributeValue val = setting.Setting.AttributeValues.FirstOrDefault(v => v.ValueName == setBiosAttributes[setting.Setting.AttributeName]);
                        if (val == null)
                        {
                            // Did not find a match, do not apply this setting.
                            setting.ApplySetting = false;
                        }
                        else
                        {
                            // Items show display names, so the stored raw value is translated to
                            // its display name here and translated back in DoFinish.
                            setting.SelectedValue = val.ValueDisplayName;
                        }
                    }
                    else if (setting is BiosStringItemViewModel)
                    {
                        var strValue = string.Empty;
                        // The text first goes through ActualValue, which applies the
                        // regular-expression check and may post an error. SelectedValue is then
                        // set to the same text.
                        if (string.IsNullOrEmpty(setBiosAttributes[setting.Setting.AttributeName]))
                        {
                            strValue = string.Empty;
                        }
                        else
                        {
                            strValue = setBiosAttributes[setting.Setting.AttributeName];
                        }

                        ((BiosStringItemViewModel)setting).ActualValue = strValue;
                        setting.SelectedValue = strValue;
                    }
                }
            }
            EvalSelections();
        }

        #endregion

        #region ViewModel Properties

        /// <summary>
        /// Holds all displayable items in configuration order. SelectedBiosSettings is the applied
        /// subset, rebuilt in place by EvalSelections.
        /// </summary>
        public List<BiosSettingItemViewModel> BiosSettings { get; private set; }
        public ObservableCollection<BiosSettingItemViewModel> SelectedBiosSettings { get; private set; }

        private string _errorMessage = string.Empty;
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        private bool _continueOnError;
        public bool ContinueOnError
        {
            get
            {
                return _continueOnError;
            }
            set
            {
                _continueOnError = value;
                RaisePropertyChanged(() => ContinueOnError);
                // Changing any of the three task flags re-runs EvalSelections.
                EvalSelections();
            }
        }

        private bool _continueOnSettingUnavailable;
        public bool ContinueOnSettingUnavailable
        {
            get
            {
                return _continueOnSettingUnavailable;
            }
            set
            {
                _continueOnSettingUnavailable = value;
                RaisePropertyChanged(() => ContinueOnSettingUnavailable);
                EvalSelections();
            }
        }

        private bool _rebootClientAfter;
        public bool RebootClientAfter
        {
            get
            {
                return _rebootClientAfter;
            }
            set
            {
                _rebootClientAfter = value;
                RaisePropertyChanged(() => RebootClientAfter);
                EvalSelections();
            }
        }

        #endregion

        #region TaskWizardViewModel impl

        /// <summary>
        /// Decides whether client selection is reachable. At least one item must be applied. An
        /// applied non-integer item with an empty SelectedValue returns false.
        /// </summary>
        private bool EnableSelections()
        {
            if (this.BiosSettings == null)
            {
                return false;
            }

            var atLeastOneApplyItem = 0;
            foreach (var setting in this.BiosSettings)
            {
                if (setting.ApplySetting)
                {
                    atLeastOneApplyItem++;
                    if (setting is BiosIntegerItemViewModel)
                    {
                        // Integer items always hold a number, so only non-integer items need a
                        // non-empty SelectedValue.
                        continue;
                    }
                    else if (String.IsNullOrEmpty(setting.SelectedValue))
                    {
                        return false;
                    }
                }
            }

            if (atLeastOneApplyItem == 0)
            {
                return false;
            }

            return true;
        }
        protected override void EvalSelections()
        {
            this.IsSelectClientsEnabled = EnableSelections();
            // Scheduling needs at least one selected client. The summary needs a description and
            // either Run now or a Run at time later than the current clock.
            this.IsScheduleTaskEnabled = this.Clients.SelectedList.Count > 0;

            this.IsSummaryEnabled = string.IsNullOrEmpty(this.Schedule.TaskDescription) == false
                && ((this.Schedule.RunNow == true) || (this.Schedule.RunAt == true && this.Schedule.RunAtDateTime.HasValue == true && this.Schedule.RunAtDateTime.Value > DateTime.Now));

            if (this.SelectedBiosSettings != null)
            {
                // The collection is cleared and refilled rather than replaced, so views bound to
                // that same instance see the change. Items are ordered by Name using culture-aware
                // string.Compare.
                this.SelectedBiosSettings.Clear();
                var items = this.BiosSettings.FindAll(setting => setting.ApplySetting);
                items.Sort((lower, higher) => string.Compare(lower.Name, higher.Name));
                items.ForEach(setting => this.SelectedBiosSettings.Add(setting));
            }
        }

        /// <summary>
        /// Builds a ConfigureBIOS task from the wizard state and the applied items. Each item is
        /// mapped from its attribute name to the raw BIOS value it should be set to.
        /// </summary>
        protected override void DoFinish()
        {
            try
            {
                ConfigureBIOS task = new ConfigureBIOS();

                SetupTaskFromViewModel(task);

                task.ContinueOnError = this.ContinueOnError;
                task.ContinueOnUnavailableBiosAttribute = this.ContinueOnSettingUnavailable;
                task.Reboot = this.RebootClientAfter;

                // An ID of zero marks a task not yet stored, so saving it is reported as an
                // addition; an existing ID is reported as an update.
                TaskEventType eventType = ID == 0 ? TaskEventType.ADDED : TaskEventType.UPDATED;

                foreach (var setting in this.SelectedBiosSettings)
                {
                    if (setting is BiosSingleSelectionItemViewModel)
                    {
                        // Lookup the actual BIOS value by the display value
                        var val = setting.Setting.AttributeValues.First(v => v.ValueDisplayName == setting.SelectedValue);
                        // First throws when no option has the selected display name. That
                        // exception, like any other in this method, is reported through
                        // ApplicationError and no task is created.
                        task.SelectedBIOSAttributes.Add(setting.Setting.AttributeName, val.ValueName);
                    }
                    else if (setting is BiosIntegerItemViewModel)
                    {
                        // Integer items contribute IntegerValue as text, which does not depend on
                        // SelectedValue having been set.
                        task.SelectedBIOSAttributes.Add(setting.Setting.AttributeName, ((BiosIntegerItemViewModel)setting).IntegerValue.ToString());
                    }
                    else if (setting is BiosStringItemViewModel)
                    {
                        task.SelectedBIOSAttributes.Add(setting.Setting.AttributeName, setting.SelectedValue);
                    }
                    else if (setting != null)
                    {
                        var val = setting.Setting.AttributeValues[0];
                        task.SelectedBIOSAttributes.Add(setting.Setting.AttributeName, val.ValueName);
                    }
                    else
                    {
                        task.SelectedBIOSAttributes.Add(setting.Setting.AttributeName, setting.SelectedValue ?? string.Empty);
                    }
                }

                // CreateTask returns the stored task's ID, and zero is treated as failure. On
                // success the main view model is told about the task, the view moves to the task
                // queue and the wizard re-initializes, keeping the items already built.
                ID = TaskFacade.CreateTask(task);
                if (ID != 0)
                {
                    MainViewModel.TaskEvent(this, ID, eventType);
                    MainViewModel.NavigationRequest(this, NavigationItemType.TaskQueue);
                    Initialize();
                }
                else
                {
                    throw new ApplicationException("Task creation for BIOS Settings failed.");
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-CC-BSVM1", ApplicationErrorType.Error, true);
            }
        }

        /// <summary>
        /// Produces three sections for export. The first holds task details: the localized
        /// category, task type, yes/no flags, description and schedule summary. The second holds
        /// the applied BIOS items with their Name and SelectedValue columns. The third holds the
        /// selected clients, whose column names come from resources and whose spreadsheet
        /// auto-width is turned off.
        /// </summary>
        protected override List<ExportSection> GetSummaryExportData()
        {
            var sections = new List<ExportSection>();

            // Maps each boolean flag to the localized yes or no string.
            var boolConverter = new BooleanToResourceStringConverter() { ResourceIdTrueResult = "localYes", ResourceIdFalseResult = "localNo" };

            ExportSection taskSection = new ExportSection();
            taskSection.Name = App.LoadResource<String>("localTaskDetails");
            List<TaskDetailItem> taskDetail = new List<TaskDetailItem>();
            TaskDetailItem item;

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localCategoryHeader");
            item.Value = App.GetConverterValue<TaskWizardTypeToTaskCategoryStringConverter, string, TaskWizardType>(this.TaskWizardTaskType);
            taskDetail.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localTaskHeader");
            item.Value = App.GetConverterValue<TaskWizardTypeToTaskTypeStringConverter, string, TaskWizardType>(this.TaskWizardTaskType);
            taskDetail.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localContinueUnavailableSetting");
            item.Value = App.GetConverterValue<string, bool>(boolConverter, this.ContinueOnSettingUnavailable);
            taskDetail.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localContinueOnError");
            item.Value = App.GetConverterValue<string, bool>(boolConverter, this.ContinueOnError);
            taskDetail.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localRebootClientAfterApply");
            item.Value = App.GetConverterValue<string, bool>(boolConverter, this.RebootClientAfter);
            taskDetail.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localDescriptionHeader");
            item.Value = this.Schedule.TaskDescription;
            taskDetail.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<String>("localSchedule");
            item.Value = App.GetConverterValue<ScheduleToSummaryConverter, String, ScheduleViewModel>(this.Schedule);
            taskDetail.Add(item);

            taskSection.Data = taskDetail.ToDataTable<TaskDetailItem>(TaskDetailItem.ExportColumnSpec);
            taskSection.Options = ExportOptions.None;

            sections.Add(taskSection);

            ExportSection userExclusionsSection = new ExportSection();
            userExclusionsSection.Name = App.LoadResource<String>("localBiosSettings");
            userExclusionsSection.Data = this.SelectedBiosSettings.ToDataTable<BiosSettingItemViewModel>(BiosSettingItemViewModel.ExportColumnSpec);
            sections.Add(userExclusionsSection);

            ExportSection clientSection = new ExportSection();
            clientSection.Name = App.LoadResource<String>("localClientDetails");
            clientSection.Data = this.Clients.SelectedList.ToDataTable<ClientSystem>(ClientSystem.ExportColumnSpec, ClientSystem.ExportConverters, ToDataTableOptions.LoadColumnNameFromResource);
            clientSection.Options = ExportOptions.XLSAutoWidthDisabled;
            sections.Add(clientSection);

            return sections;
        }

        #endregion
    }
}
