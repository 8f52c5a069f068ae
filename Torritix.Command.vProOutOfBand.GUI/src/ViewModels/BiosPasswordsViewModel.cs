/*
 * Drives a wizard page that builds a ConfigureBIOSPassword task in one of four modes held in Task:
 * clearing passwords, setting length limits, setting a new password, or configuring password
 * rules. Each bound property setter raises a change notification and then calls EvalSelections,
 * which recomputes which later wizard steps are enabled from the current mode's inputs. The Task
 * setter resets that mode's inputs and the shared continue and reboot options, so it must be
 * assigned before any mode-specific value, and Initialize(ConfigureBIOSPassword) follows that
 * order when loading a saved task. Length and minimum-character choices come from ranges in the
 * BIOS attribute configuration, and new passwords are checked against that configuration's regular
 * expression restrictions. DoFinish turns the selections into a submitted task, and
 * GetSummaryExportData renders the same selections as export tables.
 */
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.GUI.Data;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Core.Repository;
using Torritix.Command.vProOutOfBand.Data;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Converters;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using ServiceContracts.Security;
using System;
using System.Collections.Generic;
using System.Security;
using System.Text.RegularExpressions;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Keeps the chosen mode in Task and a separate group of fields for each mode; only the group
    /// of the newly chosen mode is reset when Task changes, and DoFinish and GetSummaryExportData
    /// read only the group of the current mode.
    /// </summary>
    public class BiosPasswordsViewModel : TaskWizardViewModel
    {
        #region Local Variables
        /// <summary>
        /// Null while no mode is chosen; EvalSelections then leaves IsSelectClientsEnabled as it
        /// was.
        /// </summary>
        private BiosPasswordTaskType? _task = null;
        /// <summary>
        /// Built on first read of TaskOptions and reused afterwards.
        /// </summary>
        private List<BiosPasswordTaskType> _taskOptions = null;

        /// <summary>
        /// An empty message is what EvalSelections treats as "no error" in the clear and
        /// set-password modes, so any non-empty text here keeps the clients step disabled.
        /// </summary>
        private string _pwdMessage = null;

        private bool _clearAdminPassword = false;
        private bool _clearAdminPasswordIsEditable = false;
        /// <summary>
        /// Holds the system checkbox value from just before the admin checkbox forced it on, so
        /// unchecking admin can put it back.
        /// </summary>
        private bool _clearSystemPasswordLast = false;
        private bool _clearSystemPassword = false;
        private bool _clearSystemPasswordIsEditable = false;

        /// <summary>
        /// The SetPassword value from the previous assignment; SetPassword compares against it so
        /// the entered passwords are discarded only when the type really changes.
        /// </summary>
        private PasswordType? _savePasswordType = null;
        private PasswordType? _setPassword = null;
        /// <summary>
        /// New password and its confirmation; ValidateNewPassword turns them into plain strings
        /// only for the restriction test and the equality check.
        /// </summary>
        private SecureString _secureNewPwd = null;
        private SecureString _secureNewPwdConfirm = null;

        /// <summary>
        /// Marker inside an attribute's Restrictions text after which the regular expression
        /// starts; GetRegularExpression splits on it.
        /// </summary>
        private const string DELIMITER = "RegEx:";

        /// <summary>
        /// Length-mode flags; they feed the summary export and carry the values of a task loaded
        /// for editing.
        /// </summary>
        private bool _setAdminLength = false;
        private bool _setSystemLength = false;
        private List<int> _sysMinLengthOptions = null;
        private List<int> _sysMaxLengthOptions = null;
        private List<int> _admMinLengthOptions = null;
        private List<int> _admMaxLengthOptions = null;
        /// <summary>
        /// Starting length values; they stay in place when the configuration has no matching range,
        /// because the options setters that would overwrite them are then never called.
        /// </summary>
        private int _minAdminLength = 4;
        private int _maxAdminLength = 32;
        private int _minSystemLength = 4;
        private int _maxSystemLength = 32;

        /// <summary>
        /// Rules-mode selections; null means nothing chosen yet, which
        /// AllIndividualRulesHaveASelection and the strong-password test both treat as incomplete.
        /// </summary>
        private ConfigureRulesOptionType? _configureRulesOption = null;
        private List<EnabledDisabledItemType> _enabledDisabledItemOptions = null;
        private EnabledDisabledItemType? _enableStrongPassword = null;
        private List<RequireItemType> _requireItemOptions = null;
        private RequireItemType? _requireLowerCaseLetter = null;
        private RequireItemType? _requireUpperCaseLetter = null;
        private RequireItemType? _requireDigit = null;
        private RequireItemType? _requireSpecialCharacter = null;
        /// <summary>
        /// Kept as strings so the list can start with the no-change entry; MinimumCharacters holds
        /// either that entry or a number in text form, which DoFinish parses.
        /// </summary>
        private List<string> _minimumCharactersOptions = null;
        private string _minimumCharacters = null;
        /// <summary>
        /// Serves both as the first MinimumCharactersOptions entry and as the sentinel that
        /// AtLeastOneIndividualRuleIsToBeChanged and DoFinish compare MinimumCharacters against.
        /// </summary>
        private string _noChangeString = App.LoadResource<string>("localNoChange");  // Just to make the code more legible;

        /// <summary>
        /// Shared options for every mode; InitializeOptionValues turns both on and editable each
        /// time a mode group is initialized.
        /// </summary>
        private bool _continueOnError = false;
        private bool _continueOnErrorIsEditable = false;
        private bool _rebootClientAfter = false;
        private bool _rebootClientAfterIsEditable = false;
        #endregion
        #region Constructor
        /// <summary>
        /// Runs the full reset so a new instance starts with no mode, empty inputs and both shared
        /// options on.
        /// </summary>
        public BiosPasswordsViewModel()
        {
            Initialize();
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Resets the whole page; each group initializer ends in InitializeOptionValues, so the
        /// shared options end up on and editable. DoFinish also calls this after a successful
        /// submit so the wizard starts over.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            TaskWizardTaskType = TaskWizardType.ClientConfigBiosPasswords;

            // With a null value the Task setter skips its mode switch and only re-evaluates; the
            // group initializers below then clear every mode's fields.
            Task = null;

            InitializeClearValues();
            InitializePasswordValues();
            InitializeLengthValues();
            InitializeConfigureRulesValues();

            // Recomputes the step flags once all groups hold their cleared values.
            EvalSelections();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Loads a saved task for editing: resets the page, copies the common wizard data through
        /// SetupViewModelFromTask, then infers the mode from the task's flags in a fixed priority
        /// of clear flags, length flags, any rule flag, a non-empty admin password, then a
        /// non-empty system password. A task matching none of these is logged and rejected with
        /// ApplicationException. Example: a task with SystemPasswordClear and StrongPasswordSet
        /// both true loads as ClearPassword and its rule flags are ignored.
        /// </summary>
        public void Initialize(ConfigureBIOSPassword task)
        {
            Initialize();
            SetupViewModelFromTask(task);

            if (task.AdminPasswordClear || task.SystemPasswordClear)
            {
                // The mode is assigned before its values because the Task setter reinitializes the
                // mode's fields; the other order would wipe what is loaded below.
                Task = BiosPasswordTaskType.ClearPassword;
                // ClearAdminPassword goes first: when true its setter forces and locks the system
                // checkbox, and the next line then writes the task's own system value over it.
                ClearAdminPassword = task.AdminPasswordClear;
                ClearSystemPassword = task.SystemPasswordClear;
            }
            else if (task.AdminPasswordLengthSet || task.SystemPasswordLengthSet)
            {
                Task = BiosPasswordTaskType.SetLength;
                SetAdminLength = task.AdminPasswordLengthSet;
                // The loaded values replace the defaults that InitializeLengthValues picked from
                // the option lists; they are not checked against those lists.
                AdminMaxLength = task.AdminPasswordMax;
                AdminMinLength = task.AdminPasswordMin;
                SetSystemLength = task.SystemPasswordLengthSet;
                SystemMaxLength = task.SystemPasswordMax;
                SystemMinLength = task.SystemPasswordMin;
            }
            else if (task.StrongPasswordSet || task.PasswordMinLengthSet || task.PasswordLowerCaseRequiredSet ||
                     task.PasswordUpperCaseRequiredSet || task.PasswordDigitRequiredSet || task.PasswordSpecialCharacterRequiredSet)
            {
                Task = BiosPasswordTaskType.ConfigureRules;
                // StrongPasswordSet takes precedence, so when it is true none of the individual
                // rule flags are loaded.
                if (task.StrongPasswordSet)
                {
                    ConfigureRulesOption = ConfigureRulesOptionType.StrongPassword;
                    EnableStrongPassword = task.StrongPassword ? EnabledDisabledItemType.Enabled : EnabledDisabledItemType.Disabled;
                }
                else
                {
                    ConfigureRulesOption = ConfigureRulesOptionType.Customize;
                    // A rule whose Set flag is false becomes NoChange, so DoFinish leaves it unset
                    // again; a set flag maps its stored boolean to Enabled or Disabled.
                    if (!task.PasswordLowerCaseRequiredSet)
                        RequireLowerCaseLetter = RequireItemType.NoChange;
                    else
                        RequireLowerCaseLetter = task.PasswordLowerCaseRequired ? RequireItemType.Enabled : RequireItemType.Disabled;
                    if (!task.PasswordUpperCaseRequiredSet)
                        RequireUpperCaseLetter = RequireItemType.NoChange;
                    else
                        RequireUpperCaseLetter = task.PasswordUpperCaseRequired ? RequireItemType.Enabled : RequireItemType.Disabled;
                    if (!task.PasswordDigitRequiredSet)
                        RequireDigit = RequireItemType.NoChange;
                    else
                        RequireDigit = task.PasswordDigitRequired ? RequireItemType.Enabled : RequireItemType.Disabled;
                    if (!task.PasswordSpecialCharacterRequiredSet)
                        RequireSpecialCharacter = RequireItemType.NoChange;
                    else
                        RequireSpecialCharacter = task.PasswordSpecialCharacterRequired ? RequireItemType.Enabled : RequireItemType.Disabled;
                    // The minimum length is shown as text to match the MinimumCharactersOptions
                    // entries. Example: PasswordMinLength 8 becomes "8", and an unset value
                    // becomes the no-change entry.
                    if (!task.PasswordMinLengthSet)
                        MinimumCharacters = _noChangeString;
                    else
                        MinimumCharacters = task.PasswordMinLength.ToString();
                }
            }
            else if (task.SecureAdminPassword != null && task.SecureAdminPassword.Length > 0)
            {
                // Only the password type is restored; the password is not copied into
                // SecureNewPassword, which the Task setter has just emptied, so it has to be typed
                // again before the clients step enables.
                Task = BiosPasswordTaskType.SetPassword;
                SetPassword = PasswordType.Administrator;
            }
            else if (task.SecureSystemPassword != null && task.SecureSystemPassword.Length > 0)
            {
                Task = BiosPasswordTaskType.SetPassword;
                SetPassword = PasswordType.System;
            }
            else
            {
                // The cast target is looked up only among types, so it names a type called Task
                // rather than the Task property of this class.
                var errString = "Initialization of a BIOS Password task failed. " +
                                String.Format("The password task type cannot be determined. Task ID: {0}", ((Task)task).TaskID);
                Log.Write(LogLevelEnum.Error, "GUI-BPVM-I01", errString);
                throw new ApplicationException(errString);
            }
            // Assigned after the mode because the Task setter's group initializer turns both
            // options back on; setting them earlier would lose the saved values.
            ContinueOnError = task.ContinueOnError;
            RebootClientAfter = task.Reboot;

            EvalSelections();
        }

        /// <summary>
        /// Unchecks both clear boxes and makes them editable for a fresh ClearPassword selection.
        /// </summary>
        private void InitializeClearValues()
        {
            PasswordMessage = string.Empty;
            // Setting admin to false runs its setter, which unlocks the system box and restores it
            // from _clearSystemPasswordLast.
            ClearAdminPassword = false;
            ClearAdminPasswordIsEditable = true;
            // Needed after the admin reset, because that setter may have restored the system box
            // to true from the remembered value.
            ClearSystemPassword = false;
            ClearSystemPasswordIsEditable = true;
            InitializeOptionValues();
        }

        /// <summary>
        /// Clears the password type and both password fields so a fresh SetPassword selection
        /// starts empty.
        /// </summary>
        private void InitializePasswordValues()
        {
            PasswordMessage = string.Empty;
            // Also resets the remembered previous type, so choosing any type afterwards counts as
            // a change and discards whatever passwords were typed.
            SetPassword = null;
            // Both fields start as empty SecureStrings rather than null; each setter runs
            // ValidateNewPassword, which finds nothing to check and clears PasswordMessage.
            SecureNewPassword = string.Empty.ToSecureString();
            SecureNewPasswordConfirmation = string.Empty.ToSecureString();
            InitializeOptionValues();
        }

        /// <summary>
        /// Returns the comma-separated items between the first '[' and the first ']'. Example:
        /// "[6,20]" gives {"6", "20"}; every caller reads item 0 as the lower and item 1 as the
        /// upper bound.
        /// </summary>
        private String[] getRangeValues(string value)
        {
            string[] values = value.Substring(value.IndexOf('[') + 1, value.IndexOf(']') - value.IndexOf('[') - 1).Split(',');
            return values;
        }

        /// <summary>
        /// Returns null when the attribute was not found or has no ReferenceIntegerRange text,
        /// which tells callers to keep their current option list.
        /// </summary>
        private String[] getReferenceRangeValues(BiosAttribute attribute)
        {
            var rangeOption = null != attribute ? attribute.ReferenceIntegerRange : null;
            if (!String.IsNullOrEmpty(rangeOption))
            {
                return getRangeValues(rangeOption);
            }
            return null;
        }

        /// <summary>
        /// Looks up the four length attributes by ID and turns each range found into an option
        /// list; each list setter then picks its default, the lowest entry for a minimum and the
        /// highest for a maximum. Without configuration or a range the lists and lengths keep their
        /// current values.
        /// </summary>
        private void InitializeLengthValues()
        {
            PasswordMessage = string.Empty;
            SetAdminLength = false;
            SetSystemLength = false;

            var attributes = ProgramConfigData.BiosAttributeConfig;
            if (null != attributes)
            {
                // Both IDs are converted to int so the match is numeric rather than by text or
                // type. Example: a range "[4,32]" gives options 4 to 32 and AdminMinLength becomes
                // 4.
                BiosAttribute attribute = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.MinAdminPasswordLength));
                var rangeValues = getReferenceRangeValues(attribute);
                if (null != rangeValues)
                {
                    AdminMinLengthOptions = BuildOptionsList(Convert.ToInt32(rangeValues[0]), Convert.ToInt32(rangeValues[1]));
                }

                attribute = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.MaxAdminPasswordLength));
                rangeValues = getReferenceRangeValues(attribute);
                if (null != rangeValues)
                {
                    AdminMaxLengthOptions = BuildOptionsList(Convert.ToInt32(rangeValues[0]), Convert.ToInt32(rangeValues[1]));
                }

                attribute = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.MinSystemPasswordLength));
                rangeValues = getReferenceRangeValues(attribute);
                if (null != rangeValues)
                {
                    SystemMinLengthOptions = BuildOptionsList(Convert.ToInt32(rangeValues[0]), Convert.ToInt32(rangeValues[1]));
                }

                attribute = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.MaxSystemPasswordLength));
                rangeValues = getReferenceRangeValues(attribute);
                if (null != rangeValues)
                {
                    SystemMaxLengthOptions = BuildOptionsList(Convert.ToInt32(rangeValues[0]), Convert.ToInt32(rangeValues[1]));
                }
            }
            InitializeOptionValues();
        }

        /// <summary>
        /// Sets every rule selection to null, not to NoChange, so the customize branch counts as
        /// incomplete until each rule is chosen.
        /// </summary>
        private void InitializeConfigureRulesValues()
        {
            PasswordMessage = string.Empty;
            ConfigureRulesOption = null;
            EnableStrongPassword = null;
            RequireLowerCaseLetter = null;
            RequireUpperCaseLetter = null;
            RequireDigit = null;
            RequireSpecialCharacter = null;
            MinimumCharacters = null;

            var attributes = ProgramConfigData.BiosAttributeConfig;
            if (null != attributes)
            {
                BiosAttribute attribute = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.MinimumPasswordLength));
                var rangeValues = getReferenceRangeValues(attribute);
                if (null != rangeValues)
                {
                    // Example: a range "[8,10]" gives the list [no-change entry, "8", "9", "10"].
                    // Setting the list does not pick a value, so MinimumCharacters stays null.
                    MinimumCharactersOptions = BuildMinimumCharactersOptionsList(Convert.ToInt32(rangeValues[0]), Convert.ToInt32(rangeValues[1]));
                }
            }
            InitializeOptionValues();
        }

        /// <summary>
        /// Both bounds are included, so (4, 6) gives [4, 5, 6]; a minimum above the maximum gives
        /// an empty list.
        /// </summary>
        private List<int> BuildOptionsList(int min, int max)
        {
            var lst = new List<int>();
            for (int ii = min; ii <= max; ii++)
            {
                lst.Add(ii);
            }
            return lst;
        }

        /// <summary>
        /// Same inclusive range as BuildOptionsList, but as text and led by the no-change entry, so
        /// (4, 5) gives [no-change entry, "4", "5"].
        /// </summary>
        private List<string> BuildMinimumCharactersOptionsList(int min, int max)
        {
            var lst = new List<string>();
            lst.Add(_noChangeString);
            for (int ii = min; ii <= max; ii++)
            {
                lst.Add(ii.ToString());
            }
            return lst;
        }

        /// <summary>
        /// Each group initializer ends here, so switching mode always turns both shared options
        /// back on and editable; the Task setter may then lock the reboot option.
        /// </summary>
        private void InitializeOptionValues()
        {
            ContinueOnError = true;
            ContinueOnErrorIsEditable = true;
            RebootClientAfter = true;
            RebootClientAfterIsEditable = true;
        }

        #endregion

        #region Properties

        //-----------
        // Task
        public BiosPasswordTaskType? Task
        {
            get { return _task; }
            set
            {
                // Stored and announced before resetting the mode's inputs. The setter does not
                // compare with the old value, so choosing the same mode again also clears its
                // inputs; groups of other modes keep their old values, which the rest of the class
                // ignores.
                _task = value;
                RaisePropertyChanged(() => Task);
                if (_task.HasValue)
                {
                    switch (_task.Value)
                    {
                        case BiosPasswordTaskType.ClearPassword:
                            // InitializeClearValues leaves RebootClientAfter on, and locking it
                            // keeps it on for the clear mode.
                            InitializeClearValues();
                            RebootClientAfterIsEditable = false;
                            break;
                        case BiosPasswordTaskType.SetLength:
                            InitializeLengthValues();
                            RebootClientAfterIsEditable = true;
                            break;
                        case BiosPasswordTaskType.SetPassword:
                            // Locked for the same reason as the clear mode: InitializeOptionValues
                            // has just turned RebootClientAfter on, and SetPassword locks it again
                            // whenever a type is chosen.
                            InitializePasswordValues();
                            RebootClientAfterIsEditable = false;
                            break;
                        case BiosPasswordTaskType.ConfigureRules:
                            InitializeConfigureRulesValues();
                            RebootClientAfterIsEditable = true;
                            break;
                    }
                }
                // Runs for every assignment, including null, so the step flags always match the
                // new mode.
                EvalSelections();
            }
        }
        public List<BiosPasswordTaskType> TaskOptions
        {
            get
            {
                // Offers three modes; SetLength is absent, so within this class that mode is set
                // only by Initialize(ConfigureBIOSPassword) for a saved task carrying length
                // flags.
                if (_taskOptions == null)
                {
                    _taskOptions = new List<BiosPasswordTaskType>();
                    _taskOptions.Add(BiosPasswordTaskType.ClearPassword);
                    _taskOptions.Add(BiosPasswordTaskType.SetPassword);
                    _taskOptions.Add(BiosPasswordTaskType.ConfigureRules);
                }
                return _taskOptions;
            }
        }
        //-----------
        // PasswordMessage
        public string PasswordMessage
        {
            get { return _pwdMessage; }
            // Private setter: written only by the group initializers, SetPassword and
            // ValidateNewPassword.
            private set
            {
                _pwdMessage = value;
                RaisePropertyChanged(() => PasswordMessage);
            }
        }


        //--------
        // ClearAdminPassword
        public bool ClearAdminPassword
        {
            get { return _clearAdminPassword; }
            set
            {
                _clearAdminPassword = value;
                RaisePropertyChanged(() => ClearAdminPassword);
                // Checking admin also clears the system password: the current system choice is
                // saved, then forced on and locked. Unchecking unlocks it and restores the saved
                // choice. Example: system unchecked, admin checked gives system on and locked;
                // admin unchecked again gives system unchecked.
                if (value)
                {
                    // Saved before forcing, so the user's own system choice survives an admin
                    // check and uncheck round trip.
                    _clearSystemPasswordLast = ClearSystemPassword;
                    ClearSystemPassword = true;
                    ClearSystemPasswordIsEditable = false;
                }
                else
                {
                    ClearSystemPasswordIsEditable = true;
                    ClearSystemPassword = _clearSystemPasswordLast;
                }
                EvalSelections();
            }
        }
        //--------
        // ClearAdminPasswordIsEditable
        public bool ClearAdminPasswordIsEditable
        {
            get { return _clearAdminPasswordIsEditable; }
            set
            {
                _clearAdminPasswordIsEditable = value;
                RaisePropertyChanged(() => ClearAdminPasswordIsEditable);
            }
        }
        //---------
        // ClearSystemPassword
        public bool ClearSystemPassword
        {
            get { return _clearSystemPassword; }
            set
            {
                // The setter does not consult ClearSystemPasswordIsEditable, so code can change
                // the value while it is locked, as Initialize(ConfigureBIOSPassword) does.
                _clearSystemPassword = value;
                RaisePropertyChanged(() => ClearSystemPassword);
                EvalSelections();
            }
        }
        //-------
        // ClearSystemPasswordIsEditable
        public bool ClearSystemPasswordIsEditable
        {
            get { return _clearSystemPasswordIsEditable; }
            set
            {
                _clearSystemPasswordIsEditable = value;
                RaisePropertyChanged(() => ClearSystemPasswordIsEditable);
            }
        }

        //---------
        // SetPassword
        public PasswordType? SetPassword
        {
            get { return _setPassword; }
            set
            {
                // Choosing a different type discards the typed passwords and any message, and
                // turns the reboot option on and locks it; clearing the type unlocks it again.
                // Example: Administrator to System empties both fields, while System to System
                // keeps them.
                _setPassword = value;
                if (_setPassword.HasValue &&
                    _savePasswordType != _setPassword)
                {
                    PasswordMessage = string.Empty;
                    SecureNewPassword = string.Empty.ToSecureString();
                    SecureNewPasswordConfirmation = string.Empty.ToSecureString();
                    RebootClientAfter = true;
                    RebootClientAfterIsEditable = false;
                }
                else if (!_setPassword.HasValue)
                {
                    RebootClientAfterIsEditable = true;
                }
                // Remembered only after the comparison above, so the next assignment compares
                // against this one.
                _savePasswordType = value;
                RaisePropertyChanged(() => SetPassword);
                EvalSelections();
            }
        }
        //--------
        // NewPassword
        public SecureString SecureNewPassword
        {
            get { return _secureNewPwd; }
            set
            {
                // Revalidated before EvalSelections so the enablement reads the message for the
                // new value.
                _secureNewPwd = value;
                RaisePropertyChanged(() => SecureNewPassword);
                ValidateNewPassword();
                EvalSelections();
            }
        }
        //------
        // NewPasswordConfirmation
        public SecureString SecureNewPasswordConfirmation
        {
            get { return _secureNewPwdConfirm; }
            set
            {
                // Same order as SecureNewPassword: validate first, then re-evaluate, since
                // EvalSelections depends on PasswordMessage.
                _secureNewPwdConfirm = value;
                RaisePropertyChanged(() => SecureNewPasswordConfirmation);
                ValidateNewPassword();
                EvalSelections();
            }
        }

        /// <summary>
        /// Sets at most one message, tested in order: the restriction pattern of the attribute for
        /// the selected type, then a mismatch with the confirmation; the first failure wins and
        /// returns. Example: password "abc" with an empty confirmation clears the message, and
        /// EvalSelections still keeps the clients step off because the confirmation is empty.
        /// Without a selected type no attribute is looked up and only the match is tested.
        /// </summary>
        private void ValidateNewPassword()
        {
            if (null != SecureNewPassword && SecureNewPassword.Length > 0)
            {
                var attributes = ProgramConfigData.BiosAttributeConfig;
                if (null != attributes)
                {
                    BiosAttribute restriction = null;
                    if (SetPassword == PasswordType.Administrator)
                    {
                        restriction = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.NewAdminPassword));
                    }
                    else if (SetPassword == PasswordType.System)
                    {
                        restriction = attributes.RegistryEntries.Attribute.Find(x => Convert.ToInt32(x.AttributeID) == Convert.ToInt32(AttributeIDMap.NewSystemPassword));
                    }
                    if (null != restriction)
                    {
                        // The restriction test runs only when the attribute has Restrictions text;
                        // the resulting message inserts the attribute's DisplayName into the
                        // localized format string.
                        if (!string.IsNullOrEmpty(restriction.Restrictions) && !isValidAttributeValue(SecureNewPassword.ToUnsecureString(), restriction.Restrictions))
                        {
                            PasswordMessage = string.Format(App.LoadResource<string>("localInvalidPassword"), restriction.DisplayName);
                            return;
                        }
                    }
                }
            }
            // Both fields must be non-empty, so no mismatch is reported while the confirmation is
            // still being typed from scratch.
            if (null != SecureNewPasswordConfirmation && SecureNewPasswordConfirmation.Length > 0 &&
                null != SecureNewPassword && SecureNewPassword.Length > 0)
            {
                // string.Equals compares ordinally and case-sensitively, so "Abc" and "abc" count
                // as a mismatch.
                if (!SecureNewPassword.ToUnsecureString().Equals(SecureNewPasswordConfirmation.ToUnsecureString()))
                {
                    PasswordMessage = App.LoadResource<string>("localPasswordConfirmationFailed");
                    return;
                }
            }

            // Reached only when no check failed, which clears a message left by an earlier
            // keystroke.
            PasswordMessage = string.Empty;
        }

        /// <summary>
        /// Takes everything after the RegEx: marker, collapses doubled backslashes, removes the
        /// closing ']' and unescapes the rest. Returns an empty string when the marker is absent.
        /// For example, "[RegEx:^.{4,8}$]" yields "^.{4,8}$".
        /// </summary>
        private string GetRegularExpression(string attribute)
        {
            var exp = string.Empty;
            if (attribute.Contains(DELIMITER))
            {
                var pattern = attribute.Replace("\\\\", "\\").Substring(attribute.IndexOf(DELIMITER) + DELIMITER.Length);
                if (pattern.EndsWith("]"))
                {
                    pattern = pattern.Substring(0, pattern.Length - 1);
                }
                exp = Regex.Unescape(pattern);
            }
            return exp;
        }

        private bool isValidAttributeValue(string value, string restriction)
        {
            string expression = GetRegularExpression(restriction);

            // Regex.IsMatch accepts a match anywhere in the value unless the pattern anchors it
            // with ^ and $; for example "[0-9]" accepts "a1b".
            if (Regex.IsMatch(value, expression))
            {
                return true;
            }
            return false;
        }

        //----------
        // SetAdminLength
        public bool SetAdminLength
        {
            get { return _setAdminLength; }
            set
            {
                // In this mode EvalSelections keeps the clients step off and DoFinish rejects the
                // mode, so these values reach only the summary export.
                _setAdminLength = value;
                RaisePropertyChanged(() => SetAdminLength);
                EvalSelections();
            }
        }
        //----------
        // SetSystemLength
        public bool SetSystemLength
        {
            get { return _setSystemLength; }
            set
            {
                _setSystemLength = value;
                RaisePropertyChanged(() => SetSystemLength);
                EvalSelections();
            }
        }
        //-------
        // SystemMinLengthOptions
        public List<int> SystemMinLengthOptions
        {
            get { return _sysMinLengthOptions; }
            private set
            {
                _sysMinLengthOptions = value;
                RaisePropertyChanged(() => SystemMinLengthOptions);
                // Assigning a list also picks its first, lowest entry as the minimum, so the list
                // must not be empty.
                SystemMinLength = _sysMinLengthOptions[0];
            }
        }
        //---------
        // SystemMaxLengthOptions
        public List<int> SystemMaxLengthOptions
        {
            get { return _sysMaxLengthOptions; }
            private set
            {
                _sysMaxLengthOptions = value;
                RaisePropertyChanged(() => SystemMaxLengthOptions);
                // Picks the last, highest entry as the maximum. Example: options 4 to 32 set
                // SystemMaxLength to 32.
                SystemMaxLength = _sysMaxLengthOptions[_sysMaxLengthOptions.Count - 1];
            }
        }
        //-------
        // AdminMinLengthOptions
        public List<int> AdminMinLengthOptions
        {
            get { return _admMinLengthOptions; }
            private set
            {
                _admMinLengthOptions = value;
                RaisePropertyChanged(() => AdminMinLengthOptions);
                // Same as the system list: the first entry becomes the admin minimum.
                AdminMinLength = _admMinLengthOptions[0];
            }
        }
        //---------
        // AdminMaxLengthOptions
        public List<int> AdminMaxLengthOptions
        {
            get { return _admMaxLengthOptions; }
            private set
            {
                _admMaxLengthOptions = value;
                RaisePropertyChanged(() => AdminMaxLengthOptions);
                // Same as the system list: the last entry becomes the admin maximum.
                AdminMaxLength = _admMaxLengthOptions[_admMaxLengthOptions.Count - 1];
            }
        }

        //---------
        // AdminMinLength
        public int AdminMinLength
        {
            get { return _minAdminLength; }
            set
            {
                // Length values are not limited to their option lists here, and minimum is not
                // checked against maximum.
                _minAdminLength = value;
                RaisePropertyChanged(() => AdminMinLength);
                EvalSelections();
            }
        }
        //----------
        // AdminMaxLength
        public int AdminMaxLength
        {
            get { return _maxAdminLength; }
            set
            {
                _maxAdminLength = value;
                RaisePropertyChanged(() => AdminMaxLength);
                EvalSelections();
            }
        }
        //--------
        // SystemMinLength
        public int SystemMinLength
        {
            get { return _minSystemLength; }
            set
            {
                _minSystemLength = value;
                RaisePropertyChanged(() => SystemMinLength);
                EvalSelections();
            }
        }
        //---------
        // SystemMaxLength
        public int SystemMaxLength
        {
            get { return _maxSystemLength; }
            set
            {
                _maxSystemLength = value;
                RaisePropertyChanged(() => SystemMaxLength);
                EvalSelections();
            }
        }

        //--------
        // ConfigureRulesOption
        public ConfigureRulesOptionType? ConfigureRulesOption
        {
            get { return _configureRulesOption; }
            set
            {
                // Switching between strong password and customize keeps the other branch's
                // selections; DoFinish and the export read only the selected branch.
                _configureRulesOption = value;
                RaisePropertyChanged(() => ConfigureRulesOption);
                EvalSelections();
            }
        }
        //-------
        // EnabledDisabledItemOptions
        public List<EnabledDisabledItemType> EnabledDisabledItemOptions
        {
            get
            {
                // Two entries with no no-change choice, so the strong-password branch always
                // writes an explicit on or off.
                if (_enabledDisabledItemOptions == null)
                {
                    _enabledDisabledItemOptions = new List<EnabledDisabledItemType>();
                    _enabledDisabledItemOptions.Add(EnabledDisabledItemType.Enabled);
                    _enabledDisabledItemOptions.Add(EnabledDisabledItemType.Disabled);
                }
                return _enabledDisabledItemOptions;
            }
        }
        //----------
        // EnableStrongPassword
        public EnabledDisabledItemType? EnableStrongPassword
        {
            get { return _enableStrongPassword; }
            set
            {
                _enableStrongPassword = value;
                RaisePropertyChanged(() => EnableStrongPassword);
                EvalSelections();
            }
        }
        //-------
        // RequireItemOptions
        public List<RequireItemType> RequireItemOptions
        {
            get
            {
                // NoChange comes first; choosing it for a rule leaves that rule's Set flag false
                // in DoFinish.
                if (_requireItemOptions == null)
                {
                    _requireItemOptions = new List<RequireItemType>();
                    _requireItemOptions.Add(RequireItemType.NoChange);
                    _requireItemOptions.Add(RequireItemType.Enabled);
                    _requireItemOptions.Add(RequireItemType.Disabled);
                }
                return _requireItemOptions;
            }
        }
        //-------
        // RequireLowerCaseLetter
        public RequireItemType? RequireLowerCaseLetter
        {
            get { return _requireLowerCaseLetter; }
            set
            {
                _requireLowerCaseLetter = value;
                RaisePropertyChanged(() => RequireLowerCaseLetter);
                EvalSelections();
            }
        }
        //--------
        // RequireUpperCaseLetter
        public RequireItemType? RequireUpperCaseLetter
        {
            get { return _requireUpperCaseLetter; }
            set
            {
                _requireUpperCaseLetter = value;
                RaisePropertyChanged(() => RequireUpperCaseLetter);
                EvalSelections();
            }
        }
        //---------
        // RequireDigit
        public RequireItemType? RequireDigit
        {
            get { return _requireDigit; }
            set
            {
                _requireDigit = value;
                RaisePropertyChanged(() => RequireDigit);
                EvalSelections();
            }
        }
        //--------
        // RequireSpecialCharacter
        public RequireItemType? RequireSpecialCharacter
        {
            get { return _requireSpecialCharacter; }
            set
            {
                _requireSpecialCharacter = value;
                RaisePropertyChanged(() => RequireSpecialCharacter);
                EvalSelections();
            }
        }

        //-------
        // MinimumCharactersOptions
        public List<string> MinimumCharactersOptions
        {
            get { return _minimumCharactersOptions; }
            private set
            {
                _minimumCharactersOptions = value;
                RaisePropertyChanged(() => MinimumCharactersOptions);
            }
        }
        //--------
        // MinimumCharacters
        public string MinimumCharacters
        {
            get { return _minimumCharacters; }
            set
            {
                // Holds an entry of MinimumCharactersOptions, either the no-change entry or a
                // number as text, or null before a choice is made.
                _minimumCharacters = value;
                RaisePropertyChanged(() => MinimumCharacters);
                EvalSelections();
            }
        }

        //   --------
        // ContinueOnError
        public bool ContinueOnError
        {
            get { return _continueOnError; }
            set
            {
                // Copied into the task by DoFinish and shown as yes or no in the summary export.
                _continueOnError = value;
                RaisePropertyChanged(() => ContinueOnError);
                EvalSelections();
            }
        }
        //--------
        // ContinueOnErrorIsEditable
        public bool ContinueOnErrorIsEditable
        {
            get { return _continueOnErrorIsEditable; }
            set
            {
                _continueOnErrorIsEditable = value;
                RaisePropertyChanged(() => ContinueOnErrorIsEditable);
            }
        }
        //------
        // RebootClientAfterChange
        public bool RebootClientAfter
        {
            get { return _rebootClientAfter; }
            set
            {
                // Locked on in the clear and set-password modes through
                // RebootClientAfterIsEditable; editable in the others.
                _rebootClientAfter = value;
                RaisePropertyChanged(() => RebootClientAfter);
                EvalSelections();
            }
        }
        //---------
        // RebootClientAfterIsEditable
        public bool RebootClientAfterIsEditable
        {
            get { return _rebootClientAfterIsEditable; }
            set
            {
                _rebootClientAfterIsEditable = value;
                RaisePropertyChanged(() => RebootClientAfterIsEditable);
            }
        }
        #endregion

        #region Validation methods - Override if needed
        /// <summary>
        /// Recomputes three step flags after nearly every property change: IsSelectClientsEnabled
        /// from the current mode's inputs, IsScheduleTaskEnabled from the selected clients and
        /// IsSummaryEnabled from the schedule. The mode-specific flag is left untouched while no
        /// mode is chosen.
        /// </summary>
        protected override void EvalSelections()
        {
            if (Task.HasValue)
            {
                switch (Task.Value)
                {
                    case BiosPasswordTaskType.ClearPassword:
                        // Example: admin checked with no message enables the step; both boxes
                        // unchecked disables it.
                        IsSelectClientsEnabled = (ClearAdminPassword || ClearSystemPassword) && string.IsNullOrEmpty(PasswordMessage);
                        break;
                    case BiosPasswordTaskType.SetLength:
                        // Disable Set Length since it isn't supported anymore
                        IsSelectClientsEnabled = false;
                        break;
                    case BiosPasswordTaskType.SetPassword:
                        if (null != SecureNewPassword && null != SecureNewPasswordConfirmation)
                        {
                            // An empty PasswordMessage here means the restriction matched and the
                            // confirmation equals the password, because ValidateNewPassword runs
                            // on each change of either field.
                            IsSelectClientsEnabled = SetPassword.HasValue && SecureNewPassword.Length > 0 && SecureNewPasswordConfirmation.Length > 0 && string.IsNullOrEmpty(PasswordMessage);
                        }
                        else
                        {
                            IsSelectClientsEnabled = false;
                        }
                        break;
                    case BiosPasswordTaskType.ConfigureRules:
                        // Strong password needs only an Enabled or Disabled choice; customize
                        // needs every rule chosen and at least one real change. Example: all rules
                        // NoChange with the no-change minimum gives false, and switching
                        // RequireDigit to Enabled gives true.
                        if ((ConfigureRulesOption == ConfigureRulesOptionType.StrongPassword && EnableStrongPassword.HasValue) ||
                            (ConfigureRulesOption == ConfigureRulesOptionType.Customize && AllIndividualRulesHaveASelection()))
                        {
                            IsSelectClientsEnabled = ((ConfigureRulesOption == ConfigureRulesOptionType.StrongPassword) ||
                                                      AtLeastOneIndividualRuleIsToBeChanged());
                        }
                        else
                        {
                            IsSelectClientsEnabled = false;
                        }
                        break;
                }
            }
            else
            {
                IsScheduleTaskEnabled = false;
            }
            // Depends only on how many clients are selected, whatever the mode.
            IsScheduleTaskEnabled = Clients.SelectedList.Count > 0 ? true : false;
            // Needs a description and either RunNow, or RunAt with a time later than now. Example:
            // RunAt with a time one hour ahead enables the summary, and a time already passed does
            // not.
            IsSummaryEnabled = (!string.IsNullOrEmpty(Schedule.TaskDescription) &&
                               ((!Schedule.RunNow && Schedule.RunAt &&
                                  Schedule.RunAtDateTime.HasValue && (Schedule.RunAtDateTime.Value > DateTime.Now)) ||
                                (Schedule.RunNow))) ? true : false;
        }

        /// <summary>
        /// NoChange and the no-change minimum entry count as selections here; only null means a
        /// rule is still unset.
        /// </summary>
        private bool AllIndividualRulesHaveASelection()
        {
            return RequireLowerCaseLetter.HasValue && RequireUpperCaseLetter.HasValue &&
                RequireDigit.HasValue && RequireSpecialCharacter.HasValue &&
                MinimumCharacters != null;
        }

        /// <summary>
        /// True when any rule is Enabled or Disabled, or when the minimum holds a number rather
        /// than the no-change entry.
        /// </summary>
        private bool AtLeastOneIndividualRuleIsToBeChanged()
        {
            return (RequireLowerCaseLetter.HasValue && RequireLowerCaseLetter.Value != RequireItemType.NoChange)||
                   (RequireUpperCaseLetter.HasValue && RequireUpperCaseLetter.Value != RequireItemType.NoChange) ||
                   (RequireDigit.HasValue && RequireDigit.Value != RequireItemType.NoChange) ||
                   (RequireSpecialCharacter.HasValue && RequireSpecialCharacter.Value != RequireItemType.NoChange) ||
                   (MinimumCharacters != null && MinimumCharacters != _noChangeString);
        }
        #endregion

        #region Data Handlers
        /// <summary>
        /// Builds a new ConfigureBIOSPassword from the common wizard data and the current mode,
        /// setting only that mode's fields. Any exception, including the explicit ones below and
        /// any from CreateTask, is passed to ApplicationError, and the page keeps its values
        /// because Initialize runs only after success.
        /// </summary>
        protected override void DoFinish()
        {
            try
            {
                ConfigureBIOSPassword task = new ConfigureBIOSPassword();
                SetupTaskFromViewModel(task);
                // Shared options are copied before the mode switch so every mode carries them.
                task.ContinueOnError = ContinueOnError;
                task.Reboot = RebootClientAfter;

                //--------- Task - specific values

                switch (Task.Value)
                {
                    case BiosPasswordTaskType.ClearPassword:
                        // Clearing admin always clears system too, matching the system checkbox
                        // that ClearAdminPassword forces on.
                        if (ClearAdminPassword)
                        {
                            task.AdminPasswordClear = true;
                            task.SystemPasswordClear = true;
                        }
                        else if (ClearSystemPassword)
                        {
                            task.SystemPasswordClear = true;
                        }
                        break;

                    case BiosPasswordTaskType.SetLength:
                        // Caught below and reported, so a task loaded in this mode can be viewed
                        // but not saved.
                        throw new ApplicationException("The \"Length\" password task type is no longer supported.");

                    case BiosPasswordTaskType.SetPassword:
                        if (SetPassword == PasswordType.Administrator)
                        {
                            task.SecureAdminPassword = SecureNewPassword;
                            // The Set flag marks which of the two passwords the task carries.
                            task.AdminPasswordSet = true;
                        }
                        else if (SetPassword == PasswordType.System)
                        {
                            task.SecureSystemPassword = SecureNewPassword;
                            task.SystemPasswordSet = true;
                        }
                        break;

                    case BiosPasswordTaskType.ConfigureRules:
                        if (ConfigureRulesOption == ConfigureRulesOptionType.StrongPassword)
                        {
                            task.StrongPasswordSet = true;
                            task.StrongPassword = EnableStrongPassword == EnabledDisabledItemType.Enabled;
                        }
                        else
                        {
                            // NoChange leaves the Set flag false so the rule is not written;
                            // Enabled gives Set true with Required true, and Disabled gives Set
                            // true with Required false.
                            if (RequireLowerCaseLetter != RequireItemType.NoChange)
                            {
                                task.PasswordLowerCaseRequiredSet = true;
                                task.PasswordLowerCaseRequired = RequireLowerCaseLetter == RequireItemType.Enabled;
                            }
                            if (RequireUpperCaseLetter != RequireItemType.NoChange)
                            {
                                task.PasswordUpperCaseRequiredSet = true;
                                task.PasswordUpperCaseRequired = RequireUpperCaseLetter == RequireItemType.Enabled;
                            }
                            if (RequireDigit != RequireItemType.NoChange)
                            {
                                task.PasswordDigitRequiredSet = true;
                                task.PasswordDigitRequired = RequireDigit == RequireItemType.Enabled;
                            }
                            if (RequireSpecialCharacter != RequireItemType.NoChange)
                            {
                                task.PasswordSpecialCharacterRequiredSet = true;
                                task.PasswordSpecialCharacterRequired = RequireSpecialCharacter == RequireItemType.Enabled;
                            }
                            // Example: "12" gives PasswordMinLengthSet true and PasswordMinLength
                            // 12; text that is not a number throws and is reported below.
                            if (MinimumCharacters != _noChangeString)
                            {
                                int sel;
                                if (int.TryParse(MinimumCharacters, out sel))
                                {
                                    task.PasswordMinLengthSet = true;
                                    task.PasswordMinLength = sel;
                                }
                                else
                                {
                                    throw new ApplicationException("Unable to parse the Minimum Characters selection string, which is " + MinimumCharacters + ".");
                                }
                            }
                        }
                        break;
                }

                // Chosen before CreateTask overwrites ID: a nonzero ID from before this call is
                // reported as Edit, zero as Create.
                var taskEvt = (ID != 0) ? TaskEventType.Edit : TaskEventType.Create;
                ID = TaskFacade.CreateTask(task);
                // A returned ID of zero means creation failed; on success the main view is
                // notified, the task queue is shown and Initialize clears the page, including
                // Task.
                if (ID != 0)
                {
                    MainViewModel.TaskEvent(this, ID, taskEvt);
                    MainViewModel.NavigationRequest(this, NavigationItemType.TaskQueue);
                    Initialize();
                }
                else
                {
                    throw new ApplicationException("Task creation for BIOS Password failed.");
                }
            }
            catch (Exception ex)
            {
                MainViewModel.ApplicationError(ex, "GUI-CC-BPVM1", ApplicationErrorType.Error, true);
            }
        }
        #endregion

        #region Data Exporting
        /// <summary>
        /// Builds two export sections. The first lists name and value rows for category, task type,
        /// mode, the mode's own settings, the shared options, description and schedule, with no
        /// column headings; the second lists the selected clients with headings loaded from
        /// resources. A mode must be chosen, since Task.Value is read.
        /// </summary>
        protected override List<Core.ExportSection> GetSummaryExportData()
        {
            List<Core.ExportSection> exportSections = null;

            // Item 0 - Task Details
            exportSections = new List<ExportSection>();
            // Turns booleans into the localized yes and no texts for the rows below.
            BooleanToResourceStringConverter boolConverter = new BooleanToResourceStringConverter() {
                ResourceIdTrueResult = "localYes",
                ResourceIdFalseResult = "localNo"
            };

            Core.ExportSection section = new Core.ExportSection();
            section.Name = App.LoadResource<string>("localTaskDetails");

            List<TaskDetailItem> taskDetailItems = new List<TaskDetailItem>();
            TaskDetailItem item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localCategoryHeader");
            item.Value = App.GetConverterValue<TaskWizardTypeToTaskCategoryStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            taskDetailItems.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localTaskHeader");
            item.Value = App.GetConverterValue<TaskWizardTypeToTaskTypeStringConverter, string, TaskWizardType>(TaskWizardTaskType, null);
            taskDetailItems.Add(item);

            item = new TaskDetailItem();
            item.Name = App.LoadResource<string>("localBiosPasswordsTask2");
            item.Value = App.GetConverterValue<BiosPasswordTaskTypeToStringConverter, string, BiosPasswordTaskType?>(Task, null);
            taskDetailItems.Add(item);

           switch(Task.Value)
           {
                // Shows both checkbox states; system may read yes only because checking admin
                // forced it on.
                case BiosPasswordTaskType.ClearPassword:
                    item = new TaskDetailItem();
                    item.Name = App.LoadResource<string>("localAdministration");
                    item.Value = App.GetConverterValue<string, bool>(boolConverter, ClearAdminPassword, null);
                    taskDetailItems.Add(item);

                    item = new TaskDetailItem();
                    item.Name = App.LoadResource<string>("localSystem");
                    item.Value = App.GetConverterValue<string, bool>(boolConverter, ClearSystemPassword, null);
                    taskDetailItems.Add(item);
                    break;

                case BiosPasswordTaskType.SetPassword:
                    item = new TaskDetailItem();
                    item.Name = App.LoadResource<string>("localSetPassword");
                    item.Value = App.GetConverterValue<PasswordTypeToStringConverter, string, PasswordType?>(SetPassword, null);
                    taskDetailItems.Add(item);
                    break;

                // One yes or no row each for admin and system, followed by that side's minimum and
                // maximum rows only when its flag is set. Example: admin only gives admin yes,
                // admin min, admin max, system no.
                case BiosPasswordTaskType.SetLength:
                    item = new TaskDetailItem();
                    item.Name = App.LoadResource<string>("localAdministration");
                    item.Value = App.GetConverterValue<string, bool>(boolConverter, SetAdminLength, null);
                    taskDetailItems.Add(item);
                    if (SetAdminLength)
                    {
                        item = new TaskDetailItem();
                        item.Name = App.LoadResource<string>("localAdminMinimumLength");
                        item.Value = AdminMinLength.ToString();
                        taskDetailItems.Add(item);

                        item = new TaskDetailItem();
                        item.Name = App.LoadResource<string>("localAdminMaximumLength");
                        item.Value = AdminMaxLength.ToString();
                        taskDetailItems.Add(item);
                    }
                    item = new TaskDetailItem();
                    item.Name = App.LoadResource<string>("localSystem");
                    item.Value = App.GetConverterValue<string, bool>(boolConverter, SetSystemLength, null);
                    taskDetailItems.Add(item);
                    if (SetSystemLength)
                    {
                        item = new TaskDetailItem();
                        item.Name = App.LoadResource<string>("localSystemMinimumLength");
                        item.Value = SystemMinLength.ToString();
                        taskDetailItems.Add(item);

                        item = new TaskDetailItem();
                        item.Name = App.LoadResource<string>("localSystemMaximumLength");
                        item.Value = SystemMaxLength.ToString();
                        taskDetailItems.Add(item);
                    }
                    break;

                case BiosPasswordTaskType.ConfigureRules:
                    {
                        item = new TaskDetailItem();
                        item.Name = App.LoadResource<string>("localStrongPassword");
                        // Both the strong-password and customize rows are always written as yes or
                        // no, so the reader sees which branch applies; detail rows follow only for
                        // the chosen branch.
                        item.Value = App.GetConverterValue<string, bool>(boolConverter, ConfigureRulesOption == ConfigureRulesOptionType.StrongPassword, null);
                        taskDetailItems.Add(item);
                        if (ConfigureRulesOption == ConfigureRulesOptionType.StrongPassword)
                        {
                            item = new TaskDetailItem();
                            item.Name = App.LoadResource<string>("localEnableStrongPassword");
                            // Enum values are written with ToString, so they appear as member
                            // names rather than resource text.
                            item.Value = EnableStrongPassword.ToString();
                            taskDetailItems.Add(item);
                        }
                        item = new TaskDetailItem();
                        item.Name = App.LoadResource<string>("localCustomize");
                        item.Value = App.GetConverterValue<string, bool>(boolConverter, ConfigureRulesOption == ConfigureRulesOptionType.Customize, null);
                        taskDetailItems.Add(item);
                        if (ConfigureRulesOption == ConfigureRulesOptionType.Customize)
                        {
                            item = new TaskDetailItem();
                            item.Name = App.LoadResource<string>("localRequireLowerCaseLetter");
                            // Each rule appears as its RequireItemType member name, with NoChange
                            // shown for rules left untouched.
                            item.Value = RequireLowerCaseLetter.ToString();
                            taskDetailItems.Add(item);

                            item = new TaskDetailItem();
                            item.Name = App.LoadResource<string>("localRequireUpperCaseLetter");
                            item.Value = RequireUpperCaseLetter.ToString();
                            taskDetailItems.Add(item);

                            item = new TaskDetailItem();
                            item.Name = App.LoadResource<string>("localRequireDigit");
                            item.Value = RequireDigit.ToString();
                            taskDetailItems.Add(item);

                            item = new TaskDetailItem();
                            item.Name = App.LoadResource<string>("localRequireSpecialCharacter");
                            item.Value = RequireSpecialCharacter.ToString();
                            taskDetailItems.Add(item);

                            item = new TaskDetailItem();
                            item.Name = App.LoadResource<string>("localMinimumCharacters");
                            item.Value = MinimumCharacters;  // Already localized
                            taskDetailItems.Add(item);
                        }
                    }
                    break;
            }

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

            // Converted using TaskDetailItem's column spec; ExportOptions.None leaves out column
            // headings for this name and value section.
            section.Data = taskDetailItems.ToDataTable(TaskDetailItem.ExportColumnSpec);
            section.Options = ExportOptions.None;

            exportSections.Add(section);

            // Item 1 - ClientDetails
            section = new Core.ExportSection();
            section.Name = App.LoadResource<string>("localClientDetails");
            // Client rows use ClientSystem's columns and converters, with column names loaded from
            // resources.
            section.Data = Clients.SelectedList.ToDataTable(
                ClientSystem.ExportColumnSpec,
                ClientSystem.ExportConverters,
                ToDataTableOptions.LoadColumnNameFromResource);
            section.Options = ExportOptions.IncludeColumnHeadings;
            exportSections.Add(section);

            return exportSections;
        }

        #endregion
    }
}
