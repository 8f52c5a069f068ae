using Torritix.CommonFramework.Logging;
using System;
using System.Runtime.InteropServices;
using WindowsInstaller;

namespace Torritix.Command.vProOutOfBand.Utils.Files
{
    /// <summary>
    /// Reads values from an installer package's Property table through the Windows Installer COM
    /// object.
    /// </summary>
    public class MsiInfo
    {
        /// <summary>
        /// Get a property value from a MSI file
        /// </summary>
        /// <param name="msiFilePath"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static string GetMsiPropertyFromMSI(string msiFilePath, string property)
        {
            string returnValue = string.Empty;

            try
            {
                // Open MSI database in read only mode
                var installerObj = (Installer)Activator.CreateInstance(Type.GetTypeFromProgID("WindowsInstaller.Installer"));
                var databaseObj = installerObj.OpenDatabase(msiFilePath, MsiOpenDatabaseMode.msiOpenDatabaseModeReadOnly);

                // Build a query to select the requested property of the MSI Package
                var viewTables = databaseObj.OpenView("SELECT * FROM Property WHERE Property = ?");
                // This one-field record supplies the value for the single ? in the query.
                var paramRecord = installerObj.CreateRecord(1);
                paramRecord[1] = property;
                viewTables.Execute(paramRecord);
                
                // Read the property value from the record
                var msiRecord = viewTables.Fetch();
                // Field 1 is the property name and field 2 its value. A property that does not
                // exist gives no record, which ends in the catch.
                returnValue = msiRecord[2];

                // clean up
                viewTables.Close();
                Marshal.ReleaseComObject(installerObj);
                Marshal.ReleaseComObject(databaseObj);
                Marshal.ReleaseComObject(viewTables);
                Marshal.ReleaseComObject(msiRecord);
                Marshal.ReleaseComObject(paramRecord);
                installerObj = null;
                databaseObj = null;
                msiRecord = null;

                return returnValue;
            }
            catch (Exception err)
            {
                Log.Write(LogLevelEnum.Error, "MI-GMIFM01", $"Error encountered while trying to get the '{property}' property from the followng MSI file: {msiFilePath}");
                Log.Write(LogLevelEnum.Error, err, "MI-GMIFM02");
                // Null marks a failure, so callers can tell it apart from a property whose value
                // is empty.
                return null;
            }
        }
    }
}
