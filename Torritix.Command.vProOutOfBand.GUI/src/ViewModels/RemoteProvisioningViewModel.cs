using System.Linq;
using System.Linq.Expressions;
using Torritix.Clarity.MVVM;
using Torritix.CommonFramework.Logging;
using Torritix.Command.vProOutOfBand.Core;
using Torritix.Command.vProOutOfBand.Data;
using Torritix.Command.vProOutOfBand.Data.Tasks;
using Torritix.Command.vProOutOfBand.GUI.Commands;
using Torritix.Command.vProOutOfBand.GUI.Data;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// This is the view model for the RemoteProvisioning view
    /// </summary>
    public class RemoteProvisioningViewModel : ViewModel
    {
        #region members

        /// <summary>
        /// This holds the navigation view model exposed through Navigation. The setter raises the
        /// change notice on every assignment, even when the value is the same.
        /// </summary>
        NavigationViewModel _navigation;

        /// <summary>
        /// If true, log a message about this being a remote console only once
        /// to not clutter the logs up any more than necessary.
        /// </summary>
        private static bool _alreadyLoggedRemoteConsoleMessage = false;

        /// <summary>
        /// If true, log a message about this RemoteProvisioning Wizard not being licensed only once
        /// to not clutter the logs up any more than necessary.
        /// </summary>
        private static bool _alreadyLoggedBelreLiaFeatureNotLicensedMessage = false;

        /// <summary>
        /// If true, log a message about this RemoteProvisioning Wizard having been previously applied only once
        /// to not clutter the logs up any more than necessary.
        /// </summary>
        private static bool _alreadyLoggedBelreLiaPreviouslyAppliedMessage = false;

        #endregion

        #region Properties


        public NavigationViewModel Navigation
        {
            get { return _navigation; }
            set { _navigation = value; RaisePropertyChanged(() => Navigation); }
        }

        #endregion

        #region top level methods

        /// <summary>
        /// Logs a Remote Provisioning message indicating that this system is a remote console.
        /// </summary>
        /// <returns>NA</returns>
        public static void LogRemoteConsoleMessage()
        {
            // The flag is static, so the message is written once per process, shared by every
            // instance of this view model.
            if (_alreadyLoggedRemoteConsoleMessage)
            {
                return;
            }

            // The message is logged at Info level because a remote console is an expected setup,
            // not a fault in this code.
            Log.Write(LogLevelEnum.Info, "GUI-RPVM-LRCM01", "System is a remote console and not a primary site server. The Remote Provisioning feature is not supported on remote consoles. It is likely due to a permissions issue. Check that you have the Full Administrator role assigned in Configuration Manager for the current user.");

            // The flag is set only after the write, so an exception from Log.Write leaves it false
            // and the next call tries again.
            _alreadyLoggedRemoteConsoleMessage = true;
        }

        /// <summary>
        /// Logs a Remote Provisioning message indicating that this Remote Provisioning Wizard is not licensed.
        /// </summary>
        /// <returns>NA</returns>
        public static void LogBelreLiaFeatureNotLicensedMessage()
        {
            // This has the same once-per-process rule as the remote console message, kept by a
            // separate flag so each reason is logged once on its own.
            if (_alreadyLoggedBelreLiaFeatureNotLicensedMessage)
            {
                return;
            }

            Log.Write(LogLevelEnum.Info, "GUI-RPVM-LRPFNLM01", "The Remote Provisioning feature of this application is currently disabled. A license specific to your domain must be obtained from Torritix and imported in order to enable the feature. To obtain a license and enable the feature, follow the steps on the Remote Provisioning \"Licensing\" screen.");

            _alreadyLoggedBelreLiaFeatureNotLicensedMessage = true;
        }

        /// <summary>
        /// Logs a Remote Provisioning message indicating that this Remote Provisioning Wizard has been previously applied.
        /// </summary>
        /// <returns>NA</returns>
        public static void LogBelreLiaPreviouslyAppliedMessage()
        {
            // A static flag without a lock means two threads calling at once could both pass this
            // check and log twice.
            if (_alreadyLoggedBelreLiaPreviouslyAppliedMessage)
            {
                return;
            }

            Log.Write(LogLevelEnum.Info, "GUI-RPVM-LRPPAM01", "A Remote Provisioning configuration has been previously applied. The Remote Provisioning feature will be disabled due to the BelreLia admin user being found in Active Directory. It is likely due to not cleaning up the BelreLia admin user from AD if this is a re-installation. Check that the BelreLia admin user has been removed from Active Directory Domain Admin, Machine Admin, and Certificate Authority Admin. Also check that the user has not been added to the ConfigMgr Role as an admin, and that the user does not have dbo privileges to the ConfigMgr database.");

            // Nothing in the shown code resets this flag, so a later condition that sets it off
            // again is not logged.
            _alreadyLoggedBelreLiaPreviouslyAppliedMessage = true;
        }

        #endregion
    }
}
