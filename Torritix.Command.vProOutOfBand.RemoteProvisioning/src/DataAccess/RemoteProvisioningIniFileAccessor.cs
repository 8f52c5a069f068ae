using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using Torritix.CommonFramework.Logging;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.DataAccess
{
    /// <summary>
    /// This class contains data read from the RemoteProvisioningAPI.ini file
    /// </summary>
    public class RemoteProvisioningIniFileData
    {
        /// <summary>
        /// The value of the corresponding RcsAdminUserName key read from the RemoteProvisioningAPI.ini file
        /// </summary>
        public String RcsAdminUserName { get; set; }

        /// <summary>
        /// The value of the corresponding AmtAdminsSecurityGroupName key read from the RemoteProvisioningAPI.ini file
        /// </summary>
        public String AmtAdminsSecurityGroupName { get; set; }

        /// <summary>
        /// The value of the AmtComputersOrganizationalUnitName key read from the RemoteProvisioningAPI.ini file
        /// </summary>
		public String AmtComputersOrganizationalUnitName { get; set; }

        /// <summary>
        /// The value of the corresponding AmtWebServerCertificateTemplateName key read from the RemoteProvisioningAPI.ini file
        /// </summary>
        public String AmtWebServerCertificateTemplateName { get; set; }

        /// <summary>
        /// The value of the corresponding AmtProfileName key read from the RemoteProvisioningAPI.ini file
        /// </summary>
        public String AmtProfileName { get; set; }
    }

    /// <summary>
    /// This class provides access to the contents of the RemoteProvisioningAPI.ini file
    /// </summary>
    public class RemoteProvisioningIniFileAccessor
    {
        #region Private Members

        // The amount of space allocated to the setting being read (common sizes are 128, 256, 512, 1024, ...)
        private const int SETTING_BUFFER_SIZE = 256;

        // The name of the INI file
        private const String _remoteProvisioningApiIniFileName = "RemoteProvisioningAPI.ini";
        #endregion

        #region Interop

        /// <summary>
        /// This function is defined in the kernel32.dll file. This function gets a string value from an INI file. The INI file determined by the last parameter.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
            String section, // INI file "[section]" to read, without the square brackets
            String keyName, // INI file "keyName" to read, without the colon
            String defaultValue, // Default value to use if the keyName or INI file does not exist or cannot be read 
            StringBuilder returnValue, // String that holds the value read from the INI file
            int bufferSize, // The largest expected value
            String path); // Full path to the INI file

        #endregion

        /// <summary>
        /// This property resolves the fully qualified RemoteProvisioningAPI.ini file path
        /// </summary>
        private String RemoteProvisioningApiIniFilePath
        {
            get
            {
                // The path is resolved once and cached; later changes to the entry assembly
                // location are not picked up by this instance.
                if (_remoteProvisioningApiIniFilePath == null)
                {
                    _remoteProvisioningApiIniFilePath = Path.Combine(GetSupportFilesDirectoryName(), _remoteProvisioningApiIniFileName);
                }

                return _remoteProvisioningApiIniFilePath;
            }
        }

        // Private member variable that holds the resolved INI file path
        private String _remoteProvisioningApiIniFilePath;


        private String GetSupportFilesDirectoryName()
        {
            // When the code runs without a managed entry assembly (for example when hosted from
            // unmanaged code), GetEntryAssembly returns null, so the directory of this assembly is
            // used instead.
            return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
        }

        /// <summary>
        /// Returns defaultValue when the path is blank, the file is missing or the read throws, so
        /// callers always get a value and never see an exception from here.
        /// </summary>
        private String GetIniFileStringValue(String defaultValue, String path, String keyName, String section = "Default")
        {
            String returnValue = defaultValue;

            if (String.IsNullOrWhiteSpace(path))
            {
                return defaultValue;
            }

            FileInfo fileInfo = new FileInfo(path);

            // Checking existence first avoids calling into the native API for a file that is not
            // there; the native call would also fall back to defaultValue in that case.
            if (!fileInfo.Exists)
            {
                return defaultValue;
            }

            try
            {
                // The same size is passed as the buffer length, so values longer than
                // SETTING_BUFFER_SIZE - 1 characters are cut off without warning; for example a
                // 300-character value comes back as its first 255 characters.
                StringBuilder stringBuilder = new StringBuilder(SETTING_BUFFER_SIZE);
                // The native return value, the count of characters copied, is ignored, so a
                // truncated value looks the same as a complete one.
                GetPrivateProfileString(section, keyName, defaultValue, stringBuilder, SETTING_BUFFER_SIZE, path);

                returnValue = stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                Log.Write(LogLevelEnum.Error, "RPSD-GIFSV01", "An exception occurred while trying to read the value for the '{0}' key from the following INI file: {1}", keyName, path);

                Log.Write(LogLevelEnum.Error, ex, "RPARS-GIFSV02");

                Log.Write(LogLevelEnum.Error, "RPSD-GIFSV03", "Will use the following default value instead: {0}", defaultValue);

                // Use the original passed-in default value
                returnValue = defaultValue;
            }

            return returnValue;
        }


        /// <summary>
        /// This method reads the entire RemoteProvisioningAPI.ini file and returns an object containing all of the key/value pairs found in the file
        /// </summary>
        /// <returns>
        /// Returns a RemoteProvisioningIniFileData object containing all of the configuration settings found in the RemoteProvisioningAPI.ini
        /// file in the form of individual key/value pairs that correspond to the property names and property values of the RemoteProvisioningIniFileData
        /// class.
        /// </returns>
        public RemoteProvisioningIniFileData GetRemoteProvisioningIniFileData()
        {
            // Every setting is read from the "Default" section; the first argument of each call is
            // the value used when the key or file is missing.
            RemoteProvisioningIniFileData remoteProvisioningIniFileData = new RemoteProvisioningIniFileData()
            {
                RcsAdminUserName = GetIniFileStringValue("BelreLiaAdmin", RemoteProvisioningApiIniFilePath, "RcsAdminUserName", "Default"),
                AmtAdminsSecurityGroupName = GetIniFileStringValue("BelreLiaAMTAdmins", RemoteProvisioningApiIniFilePath, "AmtAdminsSecurityGroupName", "Default"),
				AmtComputersOrganizationalUnitName = GetIniFileStringValue("BelreLiaAMTComputers", RemoteProvisioningApiIniFilePath, "AmtComputersOrganizationalUnitName", "Default"),
				AmtWebServerCertificateTemplateName = GetIniFileStringValue("BelreLiaConfigMgrAMTWebServerCertificate", RemoteProvisioningApiIniFilePath, "AmtWebServerCertificateTemplateName", "Default"),
                AmtProfileName = GetIniFileStringValue("RcsTlsProfile", RemoteProvisioningApiIniFilePath, "AmtProfileName", "Default")
            };

            return remoteProvisioningIniFileData;
        }
    }
}
