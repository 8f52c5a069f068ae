using System;
using Torritix.CommonFramework.Services;
using System.Windows;
using Torritix.Command.vProOutOfBand.Data;
using Torritix.Command.vProOutOfBand.Data.Storage;
using Torritix.Command.vProOutOfBand.Data.Settings.Connection;
using Torritix.Command.vProOutOfBand.Indications.API.Common;
using SettingsHelper = Torritix.Command.vProOutOfBand.Indications.API.Common.Settings;
using Torritix.Command.vProOutOfBand.Indications.API;
using Torritix.Command.vProOutOfBand.Core.Properties;
using Torritix.Command.vProOutOfBand.Utils.Settings.CommonApiData;
using Torritix.Command.vProOutOfBand.Utils.Settings;
using System.Data.SqlClient;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.Core
{
    /// <summary>
    /// Checks on saved connection data and the database connection string that decide whether setup
    /// screens are needed.
    /// </summary>
    public class DataValidation
    {

        public DataValidation()
        {

        }

        /// <summary>
        /// database consists the following information
        /// 2 Account information either username or password  or both 
        /// 1 mechanismdatabase always exist with Kerboreos and Advanced with "SPN: intel_AMT_Host_Based_Setup_service"
        /// 1 OU, DC and Root domain
        /// </summary>
        /// <returns></returns>
        public bool IsAvailableSystemConnectioninfo()
        {
            // Reads the stored connection on every call, so results track the current saved
            // settings.
            Connection connection = new Storage(true, true).GetConnection();
            // Returns false only when all four credentials are empty; any single one present
            // counts as available. FirstLaunch instead requires all four.
            if (String.IsNullOrEmpty(connection.WinUsername) && (connection.SecureWinPassword == null || connection.SecureWinPassword.Length == 0) && String.IsNullOrEmpty(connection.Username) && String.IsNullOrEmpty(connection.Password))
                return false;
            else
                return true;
        }

        internal void SetSqlCEConnection()
        {
            try
            {
                // This value is read but never used below; only the file path goes into the
                // connection string.
                String sqlCEDBTemplateFileName = Properties.Settings.Default.SqlCESourceFileName;
                // Builds a connection string whose data source is the configured file path, with
                // security info not kept in the string.
                ProgramConfigData.DBConnString = new SqlConnectionStringBuilder
                {
                    ["Data Source"] = ProgramConfigData.SqlCeFilePath,
                    ["PersistSecurityInfo"] = false
                }.ConnectionString;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, leaving the previous connection string in
                // place.
                Log.Write(LogLevelEnum.ERROR, ex, "CFL-SSC01");
            }
        }

        public bool IsDBConnStringSet()
        {
            //This checks to see if the database connection string was set, for example, we would
            //not know to show the database setup window as the first time launch window if the 
            //database connection string wasn't set.
            if (!String.IsNullOrEmpty(ProgramConfigData.DBConnString))
            {
                return true;
            }
            return false;
        }
    }
}
