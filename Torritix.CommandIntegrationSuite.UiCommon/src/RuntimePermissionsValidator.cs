using System;
using System.Windows.Forms;
using Torritix.CommandIntegrationSuite.SccmUtils;
using Torritix.CommandIntegrationSuite.UiCommon.Dialogs;
using Torritix.CommonFramework.Logging;

namespace Torritix.CommandIntegrationSuite.UiCommon
{
    /// <summary>
    /// Checks, when a console feature is launched, that the user holds the privileges the feature
    /// needs, and tells the user which are missing.
    /// </summary>
    public class RuntimePermissionsValidator
    {
        private readonly string _appName;
        private readonly string _errorFormat;

        /// <param name="appName">Feature name, the title of the messages shown</param>
        /// <param name="errorFormat">Text shown when the check itself fails; {0} is the error</param>
        public RuntimePermissionsValidator(string appName, string errorFormat)
        {
            _appName = appName;
            _errorFormat = errorFormat;
        }

        /// <summary>
        /// Returns true when the user may launch the feature.
        /// </summary>
        public bool CheckRuntimePermissions()
        {
            return Check(validator => validator.DoesUserHavePermissions());
        }

        /// <summary>
        /// Returns true when the user may launch a feature that builds boot images (operating
        /// system administrator and Configuration Manager Full Administrator).
        /// </summary>
        public bool CheckRuntimeWinPEPermissions()
        {
            return Check(validator => validator.DoesUserHaveWPEPermissions());
        }

        private bool Check(Func<PrivilegeValidator, PermissionsError> check)
        {
            PermissionsError permissionsError;
            try
            {
                permissionsError = check(new PrivilegeValidator());
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "UIC-RPV01", string.Format(_errorFormat, ex.Message));
                MessageBox.Show(string.Format(_errorFormat, ex.Message), _appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (permissionsError == PermissionsError.None)
            {
                return true;
            }
            RuntimePermissionsForm.Show(_appName, permissionsError);
            return false;
        }
    }
}
