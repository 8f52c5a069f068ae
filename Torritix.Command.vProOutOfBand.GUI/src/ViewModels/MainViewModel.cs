/*
 * Drives application start-up and the main window: static methods read the per-user first-launch
 * flag from the registry, cache the database connection string, and then validate or clear it. The
 * constructor uses those results to queue the welcome flow or the account setup screen, or to run
 * ConfigMgr client discovery setup directly. Lazily created static sub view models and static
 * events let the rest of the GUI share state and signal navigation, data and task changes through
 * this class. The constructor reads IsFirstLaunch and DatabaseConnectionStatusOnLaunch, which only
 * CacheFirstLaunchFlag and CacheAndValidateDatabaseConnection set, so those must run first. The
 * Restore methods put the registry flag and connection string back when the app exits early.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Torritix.Clarity.Controls;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand;
using Torritix.Command.vProOutOfBand.ClientDiscovery;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Data;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Storage.DAO.Helpers;
using Torritix.Command.vProOutOfBand.Data.Storage.Helpers;
using Torritix.Command.vProOutOfBand.Defs;
using Torritix.Command.vProOutOfBand.GUI.Views;
using Torritix.Command.vProOutOfBand.Indications.API;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using Torritix.Common.ConfigMgrEnvironment;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// The <see cref="MainViewModel"/> contains the application wide business logic, programmatic resources and window UI properties.
    /// </summary>
    public class MainViewModel : ViewModel
    {
        /// <summary>
        ///     Saves the result of <see cref="ClientDiscovery.ClientDiscovery.SetUpClientDiscovery(string)"/>.
        /// </summary>
        private ClientDiscoveryReturnCodes _setUpClientDiscoveryResult;

        // True if this is the first launch of the app by the current user.
        public static bool IsFirstLaunch { get; private set; }

        /// <summary>
        /// Reads the per-user FirstLaunch registry value into IsFirstLaunch, and a missing value
        /// counts as true through the default passed to ReadValue. This must run before
        /// CacheAndValidateDatabaseConnection and the constructor, which both branch on the flag.
        /// On an exception the flag keeps its previous value, which is false unless set earlier, so
        /// a read failure makes the launch behave like a repeat launch.
        /// </summary>
        public static void CacheFirstLaunchFlag()
        {
            try
            {
                IsFirstLaunch = RegistryPath.ReadValue(RegistryPath.UserInterface.FirstLaunch, defval: true);
                if (IsFirstLaunch)
                {
                    Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CFLF01", "This is the first launch of the app by the current user.");
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CFLF02", "Exception encountered while trying to read the FirstLaunch flag.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-CFLF02");
            }
        }

        /// <summary>
        /// Writes FirstLaunch back as true so that the next CacheFirstLaunchFlag call again reads a
        /// first launch. It only ever writes true and never clears the flag. It is called before
        /// the forced exit in IsRemoteConsole, and any failure is logged and swallowed.
        /// </summary>
        public static void RestoreFirstLaunchFlag()
        {
            try
            {
                // Both conditions must hold. A repeat launch, or a first launch in which account
                // setup data was set, leaves the registry value untouched.
                if (IsFirstLaunch && (HasAccountSetupDataBeenSet == false))
                {
                    RegistryPath.SaveValue(RegistryPath.UserInterface.FirstLaunch, value: true);
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-RFLF01", "Exception encountered while trying to restore the FirstLaunch flag.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-RFLF01");
            }
        }

        /// <summary>
        /// Gets or sets a flag that indicates whether account setup data has been set.
        /// </summary>
        /// <value><c>true</c>, if account setup data has been set; otherwise, <c>false</c>.</value>
        public static bool HasAccountSetupDataBeenSet { get; set; }

        /// <summary>
        /// Gets the database connection status value that was reported on app launch. We 
        /// set this value when <see cref="ValidateDatabaseConnection"/> is run.
        /// </summary>
        /// <value>The database connection status value reported on app launch.</value>
        public static DatabaseConnectionStatus DatabaseConnectionStatusOnLaunch { get; private set; }

        /// <summary>
        /// For storing a cached copy of the database connection string on first launch.
        /// </summary>
        private static string _cachedDbConnString;

        /// <summary>
        /// Caches the database connection string on first launch.
        /// </summary>
        public static void CacheDatabaseConnectionString()
        {
            try
            {
                // A null connection string is stored as empty, so after a successful call
                // _cachedDbConnString is never null. It stays null only if this method never ran
                // or threw, and RestoreDatabaseConnectionString uses that null to skip restoring.
                if (String.IsNullOrEmpty(ProgramConfigData.DBConnString) )
                {
                    _cachedDbConnString = String.Empty;
                }
                else
                {
                    _cachedDbConnString = ProgramConfigData.DBConnString;
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CDCS01", "Exception encountered while trying to cache the database connection string.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-CDCS01");
            }
        }

        /// <summary>
        /// Restore the database connection string to the cached value (if the string can be read).
        /// </summary>
        public static void RestoreDatabaseConnectionString()
        {
            try
            {
                // Null means nothing was cached, so the current string is left as it is rather
                // than being overwritten.
                if (_cachedDbConnString != null)
                {
                    // The string is written only when it differs, so an unchanged value is neither
                    // rewritten nor logged. For example, if X was cached and the current string
                    // was cleared to empty on a first launch, X is written back.
                    if (ProgramConfigData.DBConnString == null || ProgramConfigData.DBConnString != _cachedDbConnString)
                    {
                        ProgramConfigData.DBConnString = _cachedDbConnString;
                        // Only the masked form of the connection string reaches the log.
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-RDCS01", $"Restored the database connection string to: {ProgramConfigData.MaskDatabaseConnectionString(_cachedDbConnString)}");
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-RDCS02", "Exception encountered while trying to restore the database connection string.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-RDCS02");
            }
        }

        /// <summary>
        /// Caches and verifies the database connection string.
        /// </summary>
        public static void CacheAndValidateDatabaseConnection()
        {
            try
            {
                // Caching comes first so the string read at start-up is kept before either branch
                // below can clear it, giving RestoreDatabaseConnectionString a value to put back.
                CacheDatabaseConnectionString();

                // ValidateDatabaseConnection is not run on this branch, so
                // DatabaseConnectionStatusOnLaunch is not updated on a first launch; the
                // constructor reads that status only when IsFirstLaunch is false.
                if (IsFirstLaunch == true)
                {
                    // On a first launch, we blindly set the database connection string to empty, because we are
                    // guaranteed that the data has just been set by some other user. And we don't want to complain
                    // about the current database connection state cached on first launch - after the first launch,
                    // the current setup is the responsibility of the current user (whom we are trusting here).
                    if (!String.IsNullOrEmpty(ProgramConfigData.DBConnString))
                    {
                        // The second log line prints the cached copy, which is the same value that
                        // was just cleared.
                        ProgramConfigData.DBConnString = String.Empty;
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CAVDC01", "Cleared the current database connection string because this is the first launch of the app for the current user, and the string was previously set by another user.");
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CAVDC02", $"The current database connection string was: {ProgramConfigData.MaskDatabaseConnectionString(_cachedDbConnString)}");
                    }
                }
                else
                {
                    // On other launches, we check the database connection string and return it to EMPTY if invalid/inaccessible.
                    if ((ValidateDatabaseConnection() == false) && (!String.IsNullOrEmpty(ProgramConfigData.DBConnString)))
                    {
                        // Because of short-circuit order, validation always runs first, so the
                        // launch status is recorded even when the string is already empty.
                        // Clearing happens only for a non-empty string that failed validation; an
                        // empty string fails with DatabaseConnectionStringIsNullOrEmpty and is
                        // left as it is.
                        ProgramConfigData.DBConnString = String.Empty;
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CAVDC03", "Cleared the current database connection string because it was invalid (or some other issue is preventing database connections using the given database connection string).");
                    }
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-CAVDC04", "Exception encountered while trying to cache and verify the the database connection string.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-CAVDC04");
            }
        }

        /// <summary>
        /// Validate the database connection string, and update locale state/status information appropriately.
        /// </summary>
        /// <returns><c>true</c> if the database connection string is valid; otherwise <c>false</c> if the database connection string is invalid (or there is some other issue preventing database access using the given connection string).</returns>
        static bool ValidateDatabaseConnection()
        {
            // Starts false, so every path other than NoIssues returns false, including the
            // exception path.
            bool isDatabaseConnectionStringValid = false;
            try
            {
                Log.Write(LogLevelEnum.Verbose, "GUI-MVM-VDC01", "Validating the database connection string.");

                Storage storage = new Storage(enableWaitAndRetryLogic: true, showUserInterface: true);
                // The status is stored in the static property before the switch, so the
                // constructor and DisplayInvalidDatabaseConnectionPopupAlert can see the detailed
                // reason even though this method returns only a bool.
                DatabaseConnectionStatusOnLaunch = storage.CheckDatabaseConnectionStatus();

                string errorMessage;
                switch (DatabaseConnectionStatusOnLaunch)
                {
                    // NoIssues is the only status that counts as a valid connection string.
                    case DatabaseConnectionStatus.NoIssues:
                        isDatabaseConnectionStringValid = true;
                        break;

                    case DatabaseConnectionStatus.DatabaseConnectionStringIsNullOrEmpty:
                        errorMessage = "The database connection string is null or empty.";
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC02", errorMessage);
                        break;

                    case DatabaseConnectionStatus.DatabaseConnectionStringBuilderInvalidFormatException:
                        errorMessage = "The database connection string appears to be invalid or corrupt.";
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC03", errorMessage);
                        break;

                    case DatabaseConnectionStatus.SqlConnectionCannotConnectToDbError:
                        errorMessage = "Unable to connect to the specified database. One or more of the account settings may be invalid, or the SQL Server service may not be running.";
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC04", errorMessage);
                        break;

                    case DatabaseConnectionStatus.SqlConnectionAccessDeniedDueToPermissionsIssueError:
                        errorMessage = "Unable to connect to the specified database because of a database permission issue.";
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC05", errorMessage);
                        break;

                    case DatabaseConnectionStatus.UnknownError:
                    // Any value not named above is logged with its raw value and then rewritten to
                    // UnknownError, so callers reading DatabaseConnectionStatusOnLaunch after this
                    // method see only named statuses.
                    default:
                        errorMessage = String.Concat
                        (
                            "While validating the database connection string, an 'UnknownError' or ",
                            $"truly unknown status value was returned. Status value = {DatabaseConnectionStatusOnLaunch}"
                        );
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC06", errorMessage);
                        DatabaseConnectionStatusOnLaunch = DatabaseConnectionStatus.UnknownError;
                        break;
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC07",  "Exception encountered while trying to validate the database connection string. Treating the database connection string as invalid.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-VDC07");
                // The exception path also records UnknownError, so the popup alert shows its
                // general-error message for it.
                DatabaseConnectionStatusOnLaunch = DatabaseConnectionStatus.UnknownError;
                isDatabaseConnectionStringValid = false;
            }

            // The outcome is logged after the try block, so it covers both the normal path and the
            // exception path.
            if (isDatabaseConnectionStringValid)
            {
                Log.Write(LogLevelEnum.Verbose, "GUI-MVM-VDC08", "The database connection string is valid.");
            }
            else
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDC09", "The database connection string is invalid, or the SQL Server service may not be running, or there may be some network issue.");
            }

            return isDatabaseConnectionStringValid;
        }

        /// <summary>
        /// Display a popup alert if the database connection string is invalid or inaccessible (this method assumes this is the first launch,
        /// and it will exit the application if the user chooses to cancel - no point to continue running the app if the database connection
        /// string is unusable, and they didn't intend to run the app).
        /// </summary>
        private void DisplayInvalidDatabaseConnectionPopupAlert()
        {
            try
            {
                // NoIssues returns without any popup. The constructor already skips this call in
                // that case, so this is a second guard.
                if (DatabaseConnectionStatusOnLaunch == DatabaseConnectionStatus.NoIssues)
                {
                    return;
                }

                string msg;
                // Each status maps to a localized resource string. The two SQL connection cases
                // also parse the connection string to fill in the server and database, and, for
                // SQL accounts, the user name.
                switch (DatabaseConnectionStatusOnLaunch)
                {
                    case DatabaseConnectionStatus.DatabaseConnectionStringIsNullOrEmpty:
                        msg = String.Format(App.LoadResource<string>("localDbConnStatusStringIsNullOrEmpty"));
                        break;

                    case DatabaseConnectionStatus.DatabaseConnectionStringBuilderInvalidFormatException:
                        msg = String.Format(App.LoadResource<string>("localDbConnStatusInvalidDbConnectionString"));
                        break;

                    case DatabaseConnectionStatus.SqlConnectionCannotConnectToDbError:
                        // This parses _cachedDbConnString rather than the current string, because
                        // the current one may already have been cleared to empty by
                        // CacheAndValidateDatabaseConnection. A malformed string makes the builder
                        // throw, and the catch below turns that into a log entry with no popup.
                        SqlConnectionStringBuilder builder1 = new SqlConnectionStringBuilder(_cachedDbConnString);
                        string sqlServer1  = builder1.DataSource;
                        string sqlDatabase1 = builder1.InitialCatalog;
                        // Integrated security chooses the message variant without a user name;
                        // otherwise UserID from the string is included.
                        if (builder1.IntegratedSecurity == true)
                        {
                            msg = String.Format(App.LoadResource<string>("localDbConnUsingIntegratedSecurityStatusSqlConnectionFailed"), sqlServer1, sqlDatabase1);
                        }
                        else
                        {
                            string sqlAccount = builder1.UserID;
                            msg = String.Format(App.LoadResource<string>("localDbConnUsingSqlAccountStatusSqlConnectionFailed"), sqlServer1, sqlAccount, sqlDatabase1);
                        }
                        break;

                    case DatabaseConnectionStatus.SqlConnectionAccessDeniedDueToPermissionsIssueError:
                        SqlConnectionStringBuilder builder2 = new SqlConnectionStringBuilder(_cachedDbConnString);
                        string sqlServer2   = builder2.DataSource;
                        string sqlDatabase2 = builder2.InitialCatalog;
                        if (builder2.IntegratedSecurity == true)
                        {
                            msg = String.Format(App.LoadResource<string>("localDbConnUsingIntegratedSecurityStatusPermissionsFailed"), sqlServer2, sqlDatabase2);
                        }
                        else
                        {
                            string sqlAccount = builder2.UserID;
                            // Arguments here go in account, server, database order, while the
                            // connect-failure message above takes server, account, database. The
                            // placeholders in each resource string must follow its own order.
                            msg = String.Format(App.LoadResource<string>("localDbConnUsingSqlAccountStatusPermissionsFailed"), sqlAccount, sqlServer2, sqlDatabase2);
                        }
                        break;

                    default:
                        // This includes UnknownError, and status values that are truly unknown:
                        msg = String.Format(App.LoadResource<string>("localDbConnStatusGeneralError"));
                        break;
                }

                double popupWidth  = 600;
                double popupHeight = 270;
                MessageBoxResult result = App.ShowPopupAlertText(msg, MessageBoxImage.Error, MessageBoxButton.OKCancel, MessageBoxResult.Cancel, false, popupWidth, popupHeight, true);
                // OK falls through and start-up continues, and the constructor then queues the
                // account setup screen. Cancel first restores the cached connection string, so the
                // value from before this launch is not left cleared, and then asks WPF to shut
                // down with the DatabaseAccessIssue code.
                if (result == MessageBoxResult.Cancel)
                {
                    string logMsg = "The user has chosen to exit the application after encountering a database access issue.";
                    Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDCWPA01", logMsg);

                    RestoreDatabaseConnectionString();
                    ExitApp(App.ReturnCodes.DatabaseAccessIssue);
                }
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM-VDCWPA02", "Exception encountered while processing the database connection string validation status. Skipping display of a popup alert and simply continuing.");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-VDCWPA02");
            }
        }

        /// <summary>
        /// Used to determine (or test for) 'Is remote console?'. Note that KACE Plug-in can force an override of the check.
        /// </summary>
        private enum OverrideIsRemoteConsoleCheckOption
        {
            /// <summary>
            /// This is the default when the registry holds no override, and it falls through to the
            /// real site-server test.
            /// </summary>
            None,

            /// <summary>
            /// Forces the 'Is remote console?' check result to True, regardless of the installation APIs used to test for remote console vs. site server.
            /// </summary>
            ForceRemoteConsole,

            /// <summary>
            /// Force the 'Is remote console?' check result to False, regardless of the installation APIs used to test for remote console vs. site server.
            /// </summary>
            ForceSiteServer
        }

        /// <summary>
        /// Shared by both override branches, so only the first forced result in the process is
        /// logged, whichever option it is.
        /// </summary>
        static bool _alreadyLoggedOverrideRemoteConsoleCheckMessage;

        /// <summary>
        /// Check to see if the current code is running on a system other than a Configuration Manager ("CM") primary site server (i.e. "is remote console?").
        /// </summary>
        /// <returns><c>true</c> if not running on CM primary site (i.e. running on a remote console system); otherwise, <c>false</c>.</returns>
        public static bool IsRemoteConsole()
        {
            try
            {
                // ReadValue is called on every check, with None as the default, and the override
                // returns early before any ConfigMgr query is made.
                OverrideIsRemoteConsoleCheckOption overrideOption = RegistryPath.ReadValue(RegistryPath.OverrideIsRemoteConsoleCheck, OverrideIsRemoteConsoleCheckOption.None);
                if (overrideOption == OverrideIsRemoteConsoleCheckOption.ForceRemoteConsole)
                {
                    if (_alreadyLoggedOverrideRemoteConsoleCheckMessage == false)
                    {
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-IRC01", "Forcing/overriding the 'Is remote console?' determination to true.");
                        _alreadyLoggedOverrideRemoteConsoleCheckMessage = true;
                    }
                    return true;
                }
                else if (overrideOption == OverrideIsRemoteConsoleCheckOption.ForceSiteServer)
                {
                    if (_alreadyLoggedOverrideRemoteConsoleCheckMessage == false)
                    {
                        Log.Write(LogLevelEnum.Detailed, "GUI-MVM-IRC02", "Forcing/overriding the 'Is remote console?' determination to false.");
                        _alreadyLoggedOverrideRemoteConsoleCheckMessage = true;
                    }
                    return false;
                }

                // First check to make sure we can talk to the CM on whatever system we are running on.
                //
                if (EnvironmentConfig.IsLocalPrimarySite(out bool isSiteServer) == IsLocalPrimarySiteReturnCodes.UnknownError)
                {
                    // UnknownError from the site check is treated as fatal. After the alert, the
                    // first-launch flag and the connection string are restored so the next launch
                    // starts from the same state, and then the process ends at once with
                    // FatalError.
                    string errorMessage = App.LoadResource<string>("localRpSiteServerCheckError");
                    double popupWidth  = 500;
                    double popupHeight = 260;
                    App.ShowPopupAlertText(errorMessage, MessageBoxImage.Error, MessageBoxButton.OK, width: popupWidth, height: popupHeight);
                    Log.Write(LogLevelEnum.Detailed, "GUI-MVM-IRC03", "Error encountered while trying to get the primary site server for remote console. The application encountered an error while trying to get the primary site server for Configuration Manager. It is likely due to a permissions issue. Check that you have the Full Administrator role assigned in Configuration Manager for the current user.");

                    RestoreFirstLaunchFlag();
                    RestoreDatabaseConnectionString();
                    // ForceExitApp calls Environment.Exit and does not return, so the line below
                    // runs only when the check did not fail this way.
                    ForceExitApp(App.ReturnCodes.FatalError);
                }

                // A site server gives false and any other machine gives true. Return codes other
                // than UnknownError reach this line with whatever value IsLocalPrimarySite put in
                // isSiteServer.
                return (isSiteServer == false);
            }
            catch (Exception err )
            {
                // An exception is logged only the first time but always answers true. That also
                // makes IsConfigMgrClientDiscoverySetUpRequired return false, so discovery setup
                // is skipped whenever this check throws.
                if (_alreadyLoggedRemoteConsoleCheckingException == false)
                {
                    Log.Write(LogLevelEnum.Detailed, "GUI-MVM-IRC04", "Warning: Exception encountered while trying to determine if the application is running on a remote console system. Treating exception case as if it is running on a remote console system.");
                    Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-IRC04");
                    _alreadyLoggedRemoteConsoleCheckingException = true;
                }
                
                return true;
            }
        }

        /// <summary>
        /// Kept separate from the override flag, so the first exception is still logged even after
        /// an override message has been logged.
        /// </summary>
        private static bool _alreadyLoggedRemoteConsoleCheckingException = false;

        /// <summary>
        ///     Exit the application with the given return code.
        /// </summary>
        private void ExitApp(App.ReturnCodes returnCode)
        {
            // Shutdown goes through WPF's normal shutdown and returns to the caller, unlike
            // ForceExitApp. The enum is cast to int to become the process exit code.
            Log.Write(LogLevelEnum.Detailed, "GUI-MVM-EA01", "Exiting application with a return code of: {0}", returnCode);
            try
            {
                Application.Current.Shutdown((int)returnCode);
            }
            catch(Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM-EA02");
            }
        }

        /// <summary>
        ///     Exit the application immediately with the given return code.
        /// </summary>
        static private void ForceExitApp(App.ReturnCodes returnCode)
        {
            Log.Write(LogLevelEnum.Detailed, "GUI-MVM-FEXA01", "Exiting application with a return code of: {0}", returnCode);
            // Environment.Exit ends the process straight away with the given code, skipping the
            // WPF shutdown sequence, and this call does not return.
            Environment.Exit((int)returnCode);
        }

        /// <summary>
        ///     Launch the Welcome window.
        /// </summary>
        private void LaunchWelcome()
        {
            Application.Current.MainWindow.Focus();

            // ShowDialog blocks until the welcome window closes. Only then is
            // HasAccountSetupDataBeenSet checked, so discovery setup runs only if the welcome flow
            // set that flag.
            var welcomeView = new WelcomeView();
            welcomeView.ShowDialog();

            if (HasAccountSetupDataBeenSet)
            {
                SetUpConfigMgrClientDiscoveryWithDialogWindow();
            }
        }

        /// <summary>
        ///     Launch the Settings window.
        /// </summary>
        private void LaunchAccountSetupScreen()
        {
            Application.Current.MainWindow.Focus();

            Settings.SelectedTab = SettingsTab.AccountSetup;
            // The settings dialog is modal, so the flag checked below reflects whatever was saved
            // while it was open.
            LaunchSettings();

            if (HasAccountSetupDataBeenSet)
            {
                SetUpConfigMgrClientDiscoveryWithDialogWindow();
            }
        }

        /// <summary>
        ///     Set up client discovery in Configuration Manager.
        /// </summary>
        private void SetUpConfigMgrClientDiscovery()
        {
            // Runs on the calling thread with no progress window. The constructor uses it when
            // neither the welcome screen nor the account setup screen is queued.
            if (IsConfigMgrClientDiscoverySetUpRequired())
            {
                ClientDiscoveryReturnCodes result = DoSetUpConfigMgrClientDiscovery();
                ProcessSetUpConfigMgrClientDiscoveryResult(result);
            }
        }

        /// <summary>
        ///     Set up client discovery in Configuration Manager and launch a dialog window display the progress.
        /// </summary>
        private void SetUpConfigMgrClientDiscoveryWithDialogWindow()
        {
            if (IsConfigMgrClientDiscoverySetUpRequired())
            {
                // The busy flag is set before the task starts, and
                // SetUpConfigMgrClientDiscovery_Start clears it on the worker thread once setup
                // returns.
                SaveSettingsProgress.IsStoringAndConfiguring = true;

                // Setup runs on a thread-pool task so the progress window can be shown modally on
                // this thread in the meantime. The task hands its result back through
                // _setUpClientDiscoveryResult rather than through a return value.
                Task.Factory.StartNew(SetUpConfigMgrClientDiscovery_Start);
                LaunchSaveSettingsProgressWindow();

                // This is processed after the progress window's ShowDialog returns, and it reads
                // the shared field that the task fills in when it finishes.
                ProcessSetUpConfigMgrClientDiscoveryResult(_setUpClientDiscoveryResult);
            }
        }

        /// <summary>
        ///     True if client discovery is not set to true in program config data and the app is running on a site
        ///     server (not a remote console).  Returns false otherwise.
        /// </summary>
        private bool IsConfigMgrClientDiscoverySetUpRequired()
        {
            // Because of short-circuit order, IsRemoteConsole is never called once discovery is
            // already marked as set up. That matters because IsRemoteConsole can show a popup or
            // end the process.
            if (ProgramConfigData.IsClientDiscoverySetUp || IsRemoteConsole())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///     True if EMA client discovery is not set to true in program config data.  Returns false otherwise.
        /// </summary>
        private bool IsConfigMgrEMAClientDiscoverySetUpRequired()
        {
            // Unlike the non-EMA check, this does not consult IsRemoteConsole; only the stored
            // flag decides.
            if (ProgramConfigData.IsEMAClientDiscoverySetUp)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        ///     The method passed to the controller thread to set up client discovery in CM.
        /// </summary>
        private void SetUpConfigMgrClientDiscovery_Start()
        {
            // Runs on the background task. It stores the result first and then clears the busy
            // flag, so the result is already in place when the flag reports that the work is done.
            _setUpClientDiscoveryResult = DoSetUpConfigMgrClientDiscovery();
            SaveSettingsProgress.IsStoringAndConfiguring = false;
        }

        /// <summary>
        ///     Set up client discovery in Configuration Manager.
        /// </summary>
        private ClientDiscoveryReturnCodes DoSetUpConfigMgrClientDiscovery()
        {
            Log.Write(LogLevelEnum.Detailed, "GUI-MVM14", "Setting up client discovery items in ConfigMgr");
            try
            {
                // An empty string is passed to SetUpClientDiscovery here, while the EMA variant
                // passes EMA.
                IClientDiscovery clientDiscovery = new ClientDiscovery.ClientDiscovery();
                ClientDiscoveryReturnCodes result = clientDiscovery.SetUpClientDiscovery("");
                // The task sequence data fields on the shared RpConfiguration view model are
                // refreshed after setup. This happens even when the result is an error code, but
                // not when setup throws.
                RpConfiguration.RefreshTaskSequenceDataFields();
                return result;
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM15", "Exception encountered while trying to set up client discovery items in ConfigMgr");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM15");
                // Exceptions become UnknownError, which the result handler reports with its
                // general message.
                return ClientDiscoveryReturnCodes.UnknownError;
            }
        }

        /// <summary>
        ///     Process the result of calling <see cref="ClientDiscovery.ClientDiscovery.SetUpClientDiscovery(string)"/>.
        /// </summary>
        private void ProcessSetUpConfigMgrClientDiscoveryResult(ClientDiscoveryReturnCodes result)
        {
            // Only NoErrors marks discovery as set up in program config data. Any failure leaves
            // the flag unset, so IsConfigMgrClientDiscoverySetUpRequired asks for setup again on a
            // later call.
            if (result == ClientDiscoveryReturnCodes.NoErrors)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM16", "Successfully set up client discovery items in ConfigMgr");
                ProgramConfigData.IsClientDiscoverySetUp = true;
            }
            else
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM17", "The set up of client discovery items in ConfigMgr failed with a result code of \"{0}\"",  result);
                string errorMsg = String.Empty;
                switch (result)
                {
                    case ClientDiscoveryReturnCodes.ConfigMgrExtendHardwareInventoryFailed:
                        errorMsg = String.Format(App.LoadResource<string>("localExtendConfigMgrHardwareInventoryFailed"));
                        break;
                    // All three collection failures share one message.
                    case ClientDiscoveryReturnCodes.CreateConfigMgrCollection2KvmFailed:
                    case ClientDiscoveryReturnCodes.CreateConfigMgrCollection3KvmFailed:
                    case ClientDiscoveryReturnCodes.CreateConfigMgrCollection23EdgeFailed:
                        errorMsg = String.Format(App.LoadResource<string>("localCreateConfigMgrCollectionFailed"));
                        break;
                    case ClientDiscoveryReturnCodes.CreateConfigMgrPackageFailed:
                        errorMsg = String.Format(App.LoadResource<string>("localCreateConfigMgrPackageFailed"));
                        break;
                    case ClientDiscoveryReturnCodes.CreateConfigMgrTaskSequenceFailed:
                        errorMsg = String.Format(App.LoadResource<string>("localCreateConfigMgrTaskSequenceFailed"));
                        break;
                    case ClientDiscoveryReturnCodes.MultipleErrors:
                        errorMsg = String.Format(App.LoadResource<string>("localCreateConfigMgrMultipleErrors"));
                        break;
                    default: // includes ClientDiscoveryReturnCodes.UnknownError:
                        errorMsg = String.Format(App.LoadResource<string>("localSetUpConfigMgrClientDiscoveryItemsError"));
                        break;
                }

                // Every failure message ends with a pointer to the log file, added after a blank
                // line.
                errorMsg += "\n\n" + String.Format(App.LoadResource<string>("localSeeAppLogFile"));
                double popupWidth  = 450;
                double popupHeight = 200;
                App.ShowPopupAlertText(errorMsg, MessageBoxImage.Error, MessageBoxButton.OK, width: popupWidth, height: popupHeight);
            }
        }

        /// <summary>
        ///     Process the result of setting up EMA client discovery with <see cref="ClientDiscovery.ClientDiscovery.SetUpClientDiscovery(string)"/>.
        /// </summary>
        private void ProcessSetUpConfigMgrEMAClientDiscoveryResult(ClientDiscoveryReturnCodes result)
        {
            // Follows the same pattern as the non-EMA handler but sets IsEMAClientDiscoverySetUp
            // and maps fewer codes. Collection, package and task sequence failures fall through to
            // the general message here.
            if (result == ClientDiscoveryReturnCodes.NoErrors)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM18", "Successfully set up EMA client discovery items in ConfigMgr");
                ProgramConfigData.IsEMAClientDiscoverySetUp = true;
            }
            else
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM19", "The set up of EMA client discovery items in ConfigMgr failed with a result code of \"{0}\"", result);
                string errorMsg = String.Empty;
                switch (result)
                {
                    case ClientDiscoveryReturnCodes.ConfigMgrExtendHardwareInventoryFailed:
                        errorMsg = String.Format(App.LoadResource<string>("localEMAExtendConfigMgrHardwareInventoryFailed"));
                        break;
                    case ClientDiscoveryReturnCodes.MultipleErrors:
                        errorMsg = String.Format(App.LoadResource<string>("localCreateConfigMgrMultipleErrors"));
                        break;
                    default: // includes ClientDiscoveryReturnCodes.UnknownError:
                        errorMsg = String.Format(App.LoadResource<string>("localSetUpConfigMgrClientDiscoveryItemsError"));
                        break;
                }

                errorMsg += "\n\n" + String.Format(App.LoadResource<string>("localSeeAppLogFile"));
                double popupWidth  = 450;
                double popupHeight = 200;
                App.ShowPopupAlertText(errorMsg, MessageBoxImage.Error, MessageBoxButton.OK, width: popupWidth, height: popupHeight);
            }
        }

        /// <summary>
        ///     Set up EMA client discovery in Configuration Manager.
        /// </summary>
        private ClientDiscoveryReturnCodes DoSetUpConfigMgrEMAClientDiscovery()
        {
            Log.Write(LogLevelEnum.Detailed, "GUI-MVM20", "Setting up EMA client discovery items in ConfigMgr");
            try
            {
                IClientDiscovery clientDiscovery = new ClientDiscovery.ClientDiscovery();
                // Unlike DoSetUpConfigMgrClientDiscovery, this does not refresh the task sequence
                // data fields afterward.
                return clientDiscovery.SetUpClientDiscovery("EMA");
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Detailed, "GUI-MVM21", "Exception encountered while trying to set up EMA client discovery items in ConfigMgr");
                Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM22");
                return ClientDiscoveryReturnCodes.UnknownError;
            }
        }

        /// <summary>
        ///     Launch the Save Settings Progress window.
        /// </summary>
        private void LaunchSaveSettingsProgressWindow()
        {
            // When the main window is not a Torritix_Window, no progress window is shown and this
            // method returns at once.
            if (!(Application.Current.MainWindow is Torritix_Window appWindow))
            {
                return;
            }

            // The view is bound to the shared SaveSettingsProgress instance, the same one whose
            // busy flag the background task clears.
            SaveSettingsProgressView view = new SaveSettingsProgressView(SaveSettingsProgress);

            // The main window stays shaded while the modal dialog is open and is unshaded once
            // ShowDialog returns.
            appWindow.ShadeDown();
            view.ShowDialog(owner: appWindow);
            appWindow.ShadeUp();
        }

#region MainViewModel
        /// <summary>
        /// Starts as idle and changes only through MainViewModel_OnApplicationActivityChanged.
        /// </summary>
        private bool _isApplicationIdle = true;

        public bool IsApplicationIdle
        {
            get { return _isApplicationIdle; }
            private set
            {
                // PropertyChanged is raised only on an actual change, so repeated events with the
                // same state do not notify bindings.
                if (value != _isApplicationIdle)
                {
                    _isApplicationIdle = value;
                    RaisePropertyChanged(() => IsApplicationIdle);
                }
            }
        }
#endregion

#region WindowDataBindings
        public double MinWidth { get { return MIN_WIDTH; } }

        private double _width = DEFAULT_WIDTH;

        /// <summary>
        /// Every assignment updates the binding, but the registry is written only in Normal state
        /// and at or above MIN_WIDTH (975). A maximized width or a width below the minimum
        /// therefore never becomes the stored restore width.
        /// </summary>
        public double WindowWidth
        {
            get { return _width; }
            set
            {
                _width = value;
                RaisePropertyChanged(() => WindowWidth);
                if ((WindowState == WindowState.Normal) && (value >= MinWidth))
                {
                    RegistryPath.SaveValue(RegistryPath.UserInterface.WindowWidth, value);
                }
            }
        }

        public double MinHeight { get { return MIN_HEIGHT; } }

        private double _height = DEFAULT_HEIGHT;
        /// <summary>
        /// Follows the same rule as WindowWidth: the value is stored only in Normal state and when
        /// it is at least MIN_HEIGHT (725).
        /// </summary>
        public double WindowHeight
        {
            get { return _height; }
            set
            {
                _height = value;
                RaisePropertyChanged(() => WindowHeight);
                if ((WindowState == WindowState.Normal) && (value >= MinHeight))
                {
                    RegistryPath.SaveValue(RegistryPath.UserInterface.WindowHeight, value);
                }
            }
        }

        private WindowState _winState;
        public WindowState WindowState
        {
            get { return _winState; }
            set
            {
                // Unlike the size setters, this writes every state to the registry, including
                // Minimized; SetupWindowState turns a stored Minimized back into Normal on the
                // next start.
                _winState = value;
                RaisePropertyChanged(() => WindowState);
                RegistryPath.SaveValue(RegistryPath.UserInterface.WindowState, value);
            }
        }

        private void SetupWindowState()
        {
            // Called from the constructor. A missing registry value yields DEFAULT_STATE, which is
            // Normal.
            WindowState state = RegistryPath.ReadValue(RegistryPath.UserInterface.WindowState, defval: DEFAULT_STATE);
            if (state == WindowState.Normal || state == WindowState.Maximized)
            {
                // The state is assigned before the size, so the width and height setters already
                // see Normal and store the loaded values back.
                WindowState = state;
                // For Maximized the stored size is not read, and the defaults of 1240 by 750 stay
                // in place as the size to restore to.
                if (state != WindowState.Maximized)
                {
                    WindowWidth = RegistryPath.ReadValue(RegistryPath.UserInterface.WindowWidth, DEFAULT_WIDTH);
                    WindowHeight = RegistryPath.ReadValue(RegistryPath.UserInterface.WindowHeight, DEFAULT_HEIGHT);
                }
            }
            else
            {
                // Any other stored state, such as Minimized, is replaced with Normal, and the size
                // keeps its defaults.
                WindowState = WindowState.Normal;
            }

            // A final clamp covers every path. For example, a stored width of 800 becomes 975, and
            // because the state is Normal by then, 975 is also written back to the registry.
            if (WindowWidth < MIN_WIDTH)
            {
                WindowWidth = MIN_WIDTH;
            }

            if (WindowHeight < MIN_HEIGHT)
            {
                WindowHeight = MIN_HEIGHT;
            }
        }
#endregion

#region NavigationDataBindings
        private NavigationViewModel _navigation;
        public NavigationViewModel Navigation
        {
            get { return _navigation; }
            private set
            {
                _navigation = value;
                RaisePropertyChanged(() => Navigation);
            }
        }

        private void SetupNavigation()
        {
            // The top-level list is built once per instance. The integration suite shows
            // RemoteProvisioning and no SystemDiscovery, while the other build shows
            // SystemDiscovery instead.
            if (Navigation == null)
            {
                if (App.IsIntegrationSuite)
                {
                    Navigation = new NavigationViewModel(new List<NavigationItemType>()
                        {
                            NavigationItemType.RemoteProvisioning,
                            NavigationItemType.UsbProvisioning,
                            NavigationItemType.OobIndications,
                            NavigationItemType.ClientConfiguration,
                            NavigationItemType.Operations,
                            NavigationItemType.Reports,
                            NavigationItemType.TaskQueue,
                        });
                }
                else
                {
                    Navigation = new NavigationViewModel(new List<NavigationItemType>()
                    {
                            NavigationItemType.UsbProvisioning,
                            NavigationItemType.SystemDiscovery,
                            NavigationItemType.OobIndications,
                            NavigationItemType.ClientConfiguration,
                            NavigationItemType.Operations,
                            NavigationItemType.Reports,
                            NavigationItemType.TaskQueue,
                        });
                }
            }

            // The sub view models are static and outlive any one MainViewModel, so their
            // navigation lists are created only while still null and are never replaced by a later
            // instance.
            if (ClientConfiguration.Navigation == null)
            {
                ClientConfiguration.Navigation = new NavigationViewModel(new List<NavigationItemType>()
                {
                    NavigationItemType.PowerProfile,
                    NavigationItemType.BootOrder,
                    NavigationItemType.BiosSettings,
                    NavigationItemType.BiosPasswords
                });
            }

            if (OobIndications.Navigation == null)
            {
                OobIndications.Navigation = new NavigationViewModel(new List<NavigationItemType>()
                {
                    NavigationItemType.OobiPolicies,
                    NavigationItemType.OobiConfigureSubscriptions,
                    NavigationItemType.OobiSubscriptionsStatus,
                    NavigationItemType.OobiEvents,
                });
            }

            if (Operations.Navigation == null)
            {
                Operations.Navigation = new NavigationViewModel(new List<NavigationItemType>()
                {
                    NavigationItemType.KvmConnect,
                    NavigationItemType.PowerManagement,
                    NavigationItemType.RemoteDiskWipe
                });
            }

            // RemoteProvisioning gets a single-item list holding only RpCertificateSetup.
            if (RemoteProvisioning.Navigation == null)
            {
                RemoteProvisioning.Navigation = new NavigationViewModel(new List<NavigationItemType>()
                {
                    NavigationItemType.RpCertificateSetup
                });
            }
        }

        private void MainViewModel_OnNavigationRequest(object sender, NavigationEventArgs e)
        {
            // Searches the top-level list first and then each sub list in a fixed order.
            // AvailableItems is tested with HasFlag, so the first list containing the
            // destination's bit wins, and an item present in several lists is handled by the
            // earliest one.
            NavigationItemType destination = e.NavigationItem;

            if (Navigation.AvailableItems.HasFlag(destination))
            {
                Navigation.SelectedItem = destination;
            }
            else if (ClientConfiguration.Navigation.AvailableItems.HasFlag(destination))
            {
                // The child item is selected first and then the parent section that holds it, so
                // both levels point at the destination.
                ClientConfiguration.Navigation.SelectedItem = destination;
                Navigation.SelectedItem = NavigationItemType.ClientConfiguration;
            }
            else if (OobIndications.Navigation.AvailableItems.HasFlag(destination))
            {
                OobIndications.Navigation.SelectedItem = destination;
                Navigation.SelectedItem = NavigationItemType.OobIndications;
            }
            else if (Operations.Navigation.AvailableItems.HasFlag(destination))
            {
                Operations.Navigation.SelectedItem = destination;
                Navigation.SelectedItem = NavigationItemType.Operations;
            }
            else if (RemoteProvisioning.Navigation.AvailableItems.HasFlag(destination))
            {
                RemoteProvisioning.Navigation.SelectedItem = destination;
                Navigation.SelectedItem = NavigationItemType.RemoteProvisioning;
            }
            else
            {
                // A destination found in none of the lists is reported through ApplicationError
                // with the default alert, so an error box is shown.
                ApplicationError(new SystemException($"Unable to locate destination navigation item {destination}"), "GUI-MVM04", ApplicationErrorType.Error);
            }
        }
#endregion

#region OtherAppDataBindings
        private string _version = String.Empty;

        public string Version
        {
            get { return _version; }
            private set
            {
                _version = value;
                RaisePropertyChanged(() => Version);
            }
        }

        private void SetupVersion()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            Version = string.Format("v {0}.{1}.{2}", version.Major, version.Minor, version.Build);

            // Allow the version string to be overridden in the registry (via KACE Plug-in I/O Template string variable):
            //
            string versionOverrideString = RegistryPath.ReadValue(RegistryPath.CustomVersionString, String.Empty);
            // A registry override that is not blank replaces the computed version entirely; an
            // empty or whitespace value keeps the computed version.
            if (!String.IsNullOrWhiteSpace(versionOverrideString))
            {
                Version = versionOverrideString;
            }
        }

        public bool IsIntegrationSuite { get { return App.IsIntegrationSuite; } }
#endregion

#region SubViewModels
        /// <summary>
        /// Each sub view model below is a static singleton created on first access and shared by
        /// every MainViewModel instance and the rest of the GUI. No shown code resets these fields.
        /// </summary>
        public static ClientConfigurationViewModel ClientConfiguration
        {
            get
            {
                if (_clientConfiguration == null)
                {
                    _clientConfiguration = new ClientConfigurationViewModel();
                }
                return _clientConfiguration;
            }
        }
        static ClientConfigurationViewModel _clientConfiguration = null;

        public static OobIndicationsViewModel OobIndications
        {
            get
            {
                if (_oobIndications == null)
                {
                    _oobIndications = new OobIndicationsViewModel();
                }
                return _oobIndications;
            }
        }
        static OobIndicationsViewModel _oobIndications = null;

        public static OperationsViewModel Operations
        {
            get
            {
                if (_operations == null)
                {
                    _operations = new OperationsViewModel();
                }
                return _operations;
            }
        }
        static OperationsViewModel _operations = null;

        public static RemoteProvisioningViewModel RemoteProvisioning
        {
            get
            {
                if (_remoteProvisioning == null)
                {
                    _remoteProvisioning = new RemoteProvisioningViewModel();
                }
                return _remoteProvisioning;
            }
        }
        static RemoteProvisioningViewModel _remoteProvisioning = null;

        public static ReportsViewModel Reports
        {
            get
            {
                if (_reports == null)
                {
                    _reports = new ReportsViewModel();
                }
                return _reports;
            }
        }
        static ReportsViewModel _reports = null;

        public static TaskQueueViewModel TaskQueue
        {
            get
            {
                if (_taskQueue == null)
                {
                    _taskQueue = new TaskQueueViewModel();
                }
                return _taskQueue;
            }
        }
        static TaskQueueViewModel _taskQueue = null;

        public static ProvisioningViewModel Provisioning
        {
            get
            {
                if (_provisioning == null)
                {
                    _provisioning = new ProvisioningViewModel();
                }
                return _provisioning;
            }
        }
        static ProvisioningViewModel _provisioning = null;

        public static WipeClientDataViewModel WipeClientData
        {
            get
            {
                if (_wipeClientData == null)
                {
                    _wipeClientData = new WipeClientDataViewModel();
                }
                return _wipeClientData;
            }
        }
        static WipeClientDataViewModel _wipeClientData = null;

        public static PowerManagementViewModel PowerManagement
        {
            get
            {
                if (_powerManagement == null)
                {
                    _powerManagement = new PowerManagementViewModel();
                }
                return _powerManagement;
            }
        }
        static PowerManagementViewModel _powerManagement = null;

        public static KvmConnectViewModel KvmConnect
        {
            get
            {
                if (_kvmConnect == null)
                {
                    _kvmConnect = new KvmConnectViewModel();
                }
                return _kvmConnect;
            }
        }
        static KvmConnectViewModel _kvmConnect = null;

        public static PowerProfileViewModel PowerProfile
        {
            get
            {
                if (_powerProfile == null)
                {
                    _powerProfile = new PowerProfileViewModel();
                }
                return _powerProfile;
            }
        }
        static PowerProfileViewModel _powerProfile = null;

        public static BiosSettingsViewModel BiosSettings
        {
            get
            {
                if (_biosSettings == null)
                {
                    _biosSettings = new BiosSettingsViewModel();
                }
                return _biosSettings;
            }
        }
        static BiosSettingsViewModel _biosSettings = null;

        public static BiosPasswordsViewModel BiosPasswords
        {
            get
            {
                if (_biosPasswords == null)
                {
                    _biosPasswords = new BiosPasswordsViewModel();
                }
                return _biosPasswords;
            }
        }
        static BiosPasswordsViewModel _biosPasswords = null;

        public static BootOrderViewModel BootOrder
        {
            get
            {
                if (_bootOrder == null)
                {
                    _bootOrder = new BootOrderViewModel();
                }
                return _bootOrder;
            }
        }
        static BootOrderViewModel _bootOrder = null;

        public static SettingsViewModel Settings
        {
            // No initialization for SettingsViewModel, just need an emtpy one each time
            get
            {
                // Unlike the others, this builds a new SettingsViewModel on every access, so two
                // reads never return the same object.
                return new SettingsViewModel();
            }
        }

        public static SystemDiscoveryViewModel SystemDiscovery
        {
            get
            {
                if (_systemDiscovery == null)
                {
                    _systemDiscovery = new SystemDiscoveryViewModel();
                }
                return _systemDiscovery;
            }
        }
        static SystemDiscoveryViewModel _systemDiscovery = null;

        public static OobiConfigureSubscriptionsViewModel OobiConfigureSubscriptions
        {
            get
            {
                if (_oobiConfigureSubscriptions == null)
                {
                    _oobiConfigureSubscriptions = new OobiConfigureSubscriptionsViewModel();
                }
                return _oobiConfigureSubscriptions;
            }
        }
        static OobiConfigureSubscriptionsViewModel _oobiConfigureSubscriptions = null;

        public static OobiEventsViewModel OobiEvents
        {
            get
            {
                if (_oobiEvents == null)
                {
                    _oobiEvents = new OobiEventsViewModel();
                }
                return _oobiEvents;
            }
        }
        static OobiEventsViewModel _oobiEvents = null;

        public static OobiManageBlocklistViewModel OobiManageBlocklist
        {
            get
            {
                if (_OobiManageBlocklist == null)
                {
                    _OobiManageBlocklist = new OobiManageBlocklistViewModel();
                }
                return _OobiManageBlocklist;
            }
        }
        static OobiManageBlocklistViewModel _OobiManageBlocklist = null;

        public static OobiPoliciesViewModel OobiPolicies
        {
            get
            {
                if (_oobiPolicies == null)
                {
                    _oobiPolicies = new OobiPoliciesViewModel();
                }
                return _oobiPolicies;
            }
        }
        static OobiPoliciesViewModel _oobiPolicies = null;

        public static OobiSubscriptionsStatusViewModel OobiSubscriptionsStatus
        {
            get
            {
                if (_oobiSubscriptionsStatus == null)
                {
                    _oobiSubscriptionsStatus = new OobiSubscriptionsStatusViewModel();
                }
                return _oobiSubscriptionsStatus;
            }
        }
        static OobiSubscriptionsStatusViewModel _oobiSubscriptionsStatus = null;

        public static RemoteProvisioningLicensingViewModel RpLicensing
        {
            get
            {
                if (_rpLicensing == null)
                {
                    _rpLicensing = new RemoteProvisioningLicensingViewModel();
                }
                return _rpLicensing;
            }
        }
        static RemoteProvisioningLicensingViewModel _rpLicensing = null;

        public static RemoteProvisioningCertificateSetupViewModel RpCertificateSetup
        {
            get
            {
                if (_rpCertificateSetup == null)
                {
                    _rpCertificateSetup = new RemoteProvisioningCertificateSetupViewModel();
                }
                return _rpCertificateSetup;
            }
        }
        static RemoteProvisioningCertificateSetupViewModel _rpCertificateSetup = null;

        public static RemoteProvisioningConfigurationViewModel RpConfiguration
        {
            get
            {
                if (_rpConfiguration == null)
                {
                    _rpConfiguration = new RemoteProvisioningConfigurationViewModel();
                }
                return _rpConfiguration;
            }
        }
        static RemoteProvisioningConfigurationViewModel _rpConfiguration = null;

        public static RemoteProvisioningEMAConfigurationViewModel RpEMAConfiguration
        {
            get
            {
                if (_rpEMAConfiguration == null)
                {
                    _rpEMAConfiguration = new RemoteProvisioningEMAConfigurationViewModel();
                }
                return _rpEMAConfiguration;
            }
        }
        static RemoteProvisioningEMAConfigurationViewModel _rpEMAConfiguration = null;

        public static SaveSettingsProgressViewModel SaveSettingsProgress
        {
            get
            {
                if (_saveSettingsProgress == null)
                {
                    _saveSettingsProgress = new SaveSettingsProgressViewModel();
                }
                return _saveSettingsProgress;
            }
        }
        static SaveSettingsProgressViewModel _saveSettingsProgress = null;

        static IndicationsAPI _indicationsApi = null;
        public static IndicationsAPI IndicationsApi
        {
            get
            {
                if (_indicationsApi == null)
                {
                    // The API object is taken from a new IndicationsAPIConnection on first access
                    // and cached; the connection object itself is not kept.
                    _indicationsApi = new IndicationsAPIConnection().IndicationsApi;
                }
                return _indicationsApi;
            }
        }

        static RemoteProvisioningAPI _remoteProvisioningAPI = null;
        public static RemoteProvisioningAPI RemoteProvisioningAPI
        {
            get
            {
                if(_remoteProvisioningAPI == null)
                {
                    _remoteProvisioningAPI = new RemoteProvisioningAPI();
                }
                return _remoteProvisioningAPI;
            }
        }

        internal static void SetBiosSettingsErrorMessage(string errorMessage)
        {
            // Writes only when BiosSettings has already been created, so setting an error message
            // never creates that view model as a side effect.
            if (_biosSettings != null)
            {
                _biosSettings.ErrorMessage = errorMessage;
            }
        }
#endregion

#region Commands
        private DelegateCommand _settingsCmd;
        public ICommand SettingsCommand
        {
            get
            {
                if (_settingsCmd == null)
                {
                    // The command is created once on first access. Its CanExecute follows
                    // IsApplicationIdle, so settings can be opened only while the application
                    // reports idle.
                    _settingsCmd = new DelegateCommand(DoLaunchSettings, CanLaunchSettings);
                }
                return _settingsCmd;
            }
        }

        /// <summary>
        /// This is the public static entry point used by LaunchAccountSetupScreen. The dialog is
        /// modal, so this returns only after the settings window closes.
        /// </summary>
        public static void LaunchSettings()
        {
            DoLaunchSettings();
        }

        private static void DoLaunchSettings()
        {
            var settingsView = new SettingsView();
            settingsView.ShowDialog();
        }

        private bool CanLaunchSettings() => IsApplicationIdle;
#endregion

#region Events
        /// <summary>
        /// Each raise method below checks for subscribers and invokes them synchronously on the
        /// caller's thread. A handler exception is passed to ApplicationError with alert set to
        /// false, so it is logged but shows no box.
        /// </summary>
        public static event EventHandler<NavigationEventArgs> OnNavigationRequest;
        public static void NavigationRequest(object sender, NavigationItemType destination)
        {
            try
            {
                if (OnNavigationRequest != null)
                {
                    OnNavigationRequest.Invoke(sender, new NavigationEventArgs(destination));
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM05", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler OnUnsubscribeAllSettingChanged;
        public static void UnsubscribeAllSettingChanged(object sender)
        {
            try
            {
                if (OnUnsubscribeAllSettingChanged != null)
                {
                    OnUnsubscribeAllSettingChanged.Invoke(sender, new EventArgs());
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM06", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler OnOobiIndicationsSettingsChanged;
        public static void OobiIndicationsSettingsChanged(object sender)
        {
            try
            {
                if (OnOobiIndicationsSettingsChanged != null)
                {
                    OnOobiIndicationsSettingsChanged.Invoke(sender, new EventArgs());
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM07", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler OnKACESettingsChanged;
        public static void KACESettingsChanged(object sender)
        {
            try
            {
                if (OnKACESettingsChanged != null)
                {
                    OnKACESettingsChanged.Invoke(sender, new EventArgs());
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM08", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler OnTaskQueueSettingsChanged;
        public static void TaskQueueSettingsChanged(object sender)
        {
            try
            {
                if (OnTaskQueueSettingsChanged != null)
                {
                    OnTaskQueueSettingsChanged.Invoke(sender, new EventArgs());
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM09", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler OnClientsChanged;
        public static void ClientsChanged(object sender)
        {
            try
            {
                if (OnClientsChanged != null)
                {
                    OnClientsChanged.Invoke(sender, new EventArgs());
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM10", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler<TaskEventArgs> OnTaskEvent;
        public static void TaskEvent(object sender, int taskId, TaskEventType taskEvent)
        {
            try
            {
                if (OnTaskEvent != null)
                {
                    OnTaskEvent.Invoke(sender, new TaskEventArgs(taskId, taskEvent));
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM11", ApplicationErrorType.Error, false);
            }
        }

        public static event EventHandler OnDatabaseChanged;
        public static void DatabaseChanged(object sender)
        {
            try
            {
                if (OnDatabaseChanged != null)
                {
                    OnDatabaseChanged.Invoke(sender, new EventArgs());
                }
            }
            catch (Exception error)
            {
                ApplicationError(error, "GUI-MVM12", ApplicationErrorType.Error, false);
            }
        }

        /// <summary>
        /// Unlike the other raise methods, this one has no try/catch, so an exception from a
        /// handler reaches the caller.
        /// </summary>
        public static event EventHandler<ActivityStateEventArgs> OnApplicationActivityChanged;
        public static void ApplicationActivityChanged(object sender, ActivityStateEventArgs e)
        {
            if (OnApplicationActivityChanged != null)
            {
                OnApplicationActivityChanged.Invoke(sender, e);
            }
        }
        private void MainViewModel_OnApplicationActivityChanged(object sender, ActivityStateEventArgs e)
        {
            // Any state other than Idle counts as busy, which also turns off SettingsCommand's
            // CanExecute.
            IsApplicationIdle = e.State == ActivityState.Idle;
        }
#endregion

#region UserErrorHandling
        /// <summary>
        /// Logs the exception when one is given, then logs a localized summary chosen by severity.
        /// A box is shown when alert is true or the error is fatal, but only if a main window
        /// exists. A fatal error always ends with a shutdown request in the finally block, even if
        /// logging or the box threw.
        /// </summary>
        public static void ApplicationError(Exception error, string location, ApplicationErrorType type = ApplicationErrorType.Error, bool alert = true)
        {
            try
            {
                if (error != null)
                {
                    Log.Write(LogLevelEnum.Detailed, error, location);
                }

                string resource = type == ApplicationErrorType.FatalError ? "localLogApplicationFatalError" : "localLogApplicationError";
                string logMessage = App.LoadResource<string>(resource);
                Log.Write(LogLevelEnum.Detailed, location, logMessage);

                if (alert || type == ApplicationErrorType.FatalError)
                {
                    // With no main window, no box is shown, but a fatal error still shuts the
                    // application down in the finally block.
                    if (Application.Current.MainWindow != null)
                    {
                        string appMessage = logMessage;
                        string caption = type == ApplicationErrorType.FatalError ? App.LoadResource<string>("localFatalApplicationError") : App.LoadResource<string>("localApplicationActionError");
                        Torritix_MessageBox.Show(appMessage, caption, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception)
            {
                // Nothing to do here.
            }
            finally
            {
                if (type == ApplicationErrorType.FatalError)
                {
                    try
                    {
                        // Every fatal error requests shutdown with exit code 2, separate from the
                        // App.ReturnCodes values used by ExitApp.
                        Application.Current.Shutdown(2);
                    }
                    catch (Exception err)
                    {
                        Log.Write(LogLevelEnum.Detailed, err, "GUI-MVM13");
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The minimums feed MinWidth, MinHeight and the clamp in SetupWindowState, and the
        /// defaults set the initial field values and the registry fallbacks.
        /// </summary>
        private const double MIN_WIDTH = 975;
        private const double MIN_HEIGHT = 725;
        private const double DEFAULT_WIDTH = 1240;
        private const double DEFAULT_HEIGHT = 750;
        private const WindowState DEFAULT_STATE = WindowState.Normal;

        public MainViewModel()
        {
            // Navigation and version come first and window state is loaded next, so the window
            // bindings hold their registry values before any start-up dialog is queued.
            SetupNavigation();
            SetupVersion();
            SetupWindowState();

            // The handlers are added to static events, so each MainViewModel instance subscribes
            // again, and every subscribed instance receives later events.
            OnNavigationRequest += MainViewModel_OnNavigationRequest;
            OnApplicationActivityChanged += MainViewModel_OnApplicationActivityChanged;

            bool displayPopupAndExit = false;
            // On a repeat launch, a bad database status from CacheAndValidateDatabaseConnection
            // shows the alert and forces the account setup screen. Otherwise FirstLaunch decides
            // whether database or client credential setup is still needed. A first launch skips
            // these checks entirely.
            if (!IsFirstLaunch)
            {
                if (DatabaseConnectionStatusOnLaunch != DatabaseConnectionStatus.NoIssues)
                {
                    DisplayInvalidDatabaseConnectionPopupAlert();
                    displayPopupAndExit = true;
                }

                if (displayPopupAndExit == false)
                {
                    var firstLaunch = new FirstLaunch();
                    // The credential check runs only when database setup is not needed, so at most
                    // one of the two causes the account setup screen.
                    displayPopupAndExit = firstLaunch.IsDatabaseSetupRequired();
                    if (!displayPopupAndExit)
                    {
                        displayPopupAndExit = firstLaunch.IsClientCredentialSetupRequired();
                    }
                }
            }

            // Check this again - just in case XAML designer, unit testing, or some other weird case happens to invoke this view model.
            //
            if (Dispatcher.CurrentDispatcher != null && IsFirstLaunch)
            {
                // BeginInvoke at Input priority queues the welcome window to run after the
                // constructor returns, instead of opening a modal dialog from inside the
                // constructor.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                {
                    LaunchWelcome();
                }));
            }
            else if (Dispatcher.CurrentDispatcher != null && displayPopupAndExit)
            {
                // The account setup screen is queued the same way; after it closes, discovery
                // setup runs with the progress window if account data was set.
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, (Action)(() =>
                {
                    LaunchAccountSetupScreen();
                }));
            }
            else
            {
                // Discovery setup runs directly, with no progress window, only when neither screen
                // is queued. It still does nothing on a remote console or when setup is already
                // recorded.
                SetUpConfigMgrClientDiscovery();
            }

            // Reads the property and discards the value, so only the work done by its getter
            // matters here.
            _ = ProgramConfigData.BiosAttributeConfig;

            // Ensure the task queue is initialized.
            TaskQueue.Initialize();
        }
    }
}
