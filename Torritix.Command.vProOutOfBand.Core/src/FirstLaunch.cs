/*
 * Decides which first-launch setup steps are still needed. IsDatabaseSetupRequired asks
 * DataValidation whether a database connection string is set. IsClientCredentialSetupRequired also
 * requires that connection string, then loads the stored Connection and reports setup as needed
 * unless all four account fields are filled: Windows username, secure Windows password, username
 * and password. Both methods treat any exception as meaning setup is required. Only the first
 * credential-check failure is logged.
 */
using System;
using Torritix.CommonFramework.Logging;
using System.Data.SqlClient;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;

namespace Torritix.Command.vProOutOfBand.Core
{
    public class FirstLaunch
    {
        /// <summary>
        /// Because this flag is static, it is shared by every FirstLaunch instance, so the warning
        /// is written at most once per process.
        /// </summary>
        private static bool _alreadyLoggedClientCredentialException = false;

        public bool IsDatabaseSetupRequired()
        {
            try
            {
                DataValidation dv = new DataValidation();
                if (dv.IsDBConnStringSet())
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.WARNING, "CFL-IDSR01", "Following exception was encountered while trying to check if the database connection string is set: {0}", ex.Message);

                // When the check fails, the method reports that setup is required, so database
                // setup is offered instead of being skipped.
                return true;
            }
            
        }

        public bool IsClientCredentialSetupRequired()
        {
            bool result = true;

            try
            {
                DataValidation dv = new DataValidation();
                // The connection string is checked first, so Storage is only read once a database
                // is configured.
                if (!dv.IsDBConnStringSet())
                {
                    return true;
                }

                Connection connection = new Storage(true, true).GetConnection();

                // Every field must be present here, unlike
                // DataValidation.IsAvailableSystemConnectioninfo, which accepts any single one.
                if (String.IsNullOrEmpty(connection.WinUsername) || connection.SecureWinPassword == null || connection.SecureWinPassword.Length == 0 || String.IsNullOrEmpty(connection.Username) || String.IsNullOrEmpty(connection.Password))
                {
                    return result;
                }
                else
                {
                        result = false;
                }
            }
            catch (Exception ex)
            {
                // Later failures skip logging, but result stays true, so setup is still reported
                // as required.
                if (!_alreadyLoggedClientCredentialException)
                {
                    Log.Write(LogLevelEnum.WARNING, "CFL-ICCS01", "Warning: Exception encountered while trying to validate if account info was previously set up with sufficient information. Most likely the problem is due to account info having already been set up in an instance of this application running on another computer in your domain. You will need to input the account info again, but from this computer.");
                    Log.Write(LogLevelEnum.WARNING, ex, "CFL-ICCS01");
                    _alreadyLoggedClientCredentialException = true;
                }
            }

            return result;
        }

    }
}
