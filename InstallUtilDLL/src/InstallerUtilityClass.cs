/*
 * Finds a site server's share and unpacks three embedded script files into a fixed folder under
 * it. ExtractAndSaveToFile drives the flow. GetOSDBasePath reads the server name from the registry
 * through RegistryHelper, asks that server's root\SMS WMI namespace for its local site code in
 * GetSiteCode, and formats the share path. The relative package path is then appended, the folder
 * is created, and each resource is written by ResourceHelpers. Failures come back as a string
 * starting with "ERROR: " rather than as exceptions.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Management;
using System.Configuration.Install;

namespace InstallUtilDLL
{
    public class InstallerUtilityClass
    {
        Assembly asm;
        #region Registry Key for Current Configuration Manager Server
        private RegistryKey BASEREGISTRYKEY = Registry.LocalMachine;
        // Assuming no amt plugin is in picture as for DCH path will be different. we can safely go with config manager console.
        private const string CONFIG_MANAGER_REGISTRY_KEY_32BIT = @"SOFTWARE\Microsoft\ConfigMgr10\AdminUI\Connection";
        /// <summary>
        /// Used on a 64-bit OS; because RegistryHelper reads through the 64-bit view there, this
        /// Wow6432Node path reaches the 32-bit registry area.
        /// </summary>
        private const string CONFIG_MANAGER_REGISTRY_KEY_64BIT = @"SOFTWARE\Wow6432Node\Microsoft\ConfigMgr10\AdminUI\Connection";
        /// <summary>
        /// Name of the registry value holding the site server's name.
        /// </summary>
        private const string CONFIG_MANAGER_REGISTRY_VALUE = "Server";
        #endregion

        #region Query for Configuration Manager Site Provider
        /// <summary>
        /// Example: server "cm01" gives the WMI scope \\cm01\root\SMS.
        /// </summary>
        private const string CONFIG_MANAGER_WMI_NAMESPACE_FORMAT = @"\\{0}\root\SMS";

        private const string CONFIG_MANAGER_WMI_PROVIDER_LOCATION_QUERY = "SELECT * FROM SMS_ProviderLocation";
        private const string CONFIG_MANAGER_WMI_ATTRIBUTE_SITE_CODE = "sitecode";
        /// <summary>
        /// A provider entry with a nonzero value for this property is taken as the one serving the
        /// server's own site.
        /// </summary>
        private const string CONFIG_MANAGER_WMI_CLASS_PROVIDER_FOR_LOCAL_SITE = "ProviderForLocalSite";
        /// <summary>
        /// "." selects the local machine in a WMI path.
        /// </summary>
        private const string CONFIG_MANAGER_LOCAL_SYSTEM = ".";
        #endregion

        #region Source and Destination Path locations
        /// <summary>
        /// Begins with a backslash because it is appended directly to a share path with no trailing
        /// separator.
        /// </summary>
        private string RELATIVEPATHTOPKGDIR = @"\OSD\lib\Packages\Deployment\Torritix\Client\CustomReboot";
        /// <summary>
        /// {0} is the server and {1} the site code; "cm01" and "ABC" give \\cm01\SMS_ABC.
        /// </summary>
        private const string CONFIG_MANAGER_BASE_PATH_FORMAT = @"\\{0}\SMS_{1}";
        #endregion

        public InstallerUtilityClass()
        {
            asm = Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Returns the site code for the current Configuration Manager Server
        /// </summary>
        /// <param name="computerName">Configuration Manager Server Name</param>
        /// <returns>Site Code where the utility is running</returns>
        private string GetSiteCode(string computerName = null)
        {
            string siteCode = string.Empty;

            if (string.IsNullOrEmpty(computerName))
            {
                computerName = CONFIG_MANAGER_LOCAL_SYSTEM;
            }

            ManagementScope Scope = new ManagementScope(string.Format(CONFIG_MANAGER_WMI_NAMESPACE_FORMAT, computerName));
            ObjectQuery query = new ObjectQuery(CONFIG_MANAGER_WMI_PROVIDER_LOCATION_QUERY);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(Scope, query);

            foreach (ManagementObject environmentItem in searcher.Get())
            {
                if (Convert.ToInt32(environmentItem[CONFIG_MANAGER_WMI_CLASS_PROVIDER_FOR_LOCAL_SITE]) != 0)
                {
                    siteCode = environmentItem[CONFIG_MANAGER_WMI_ATTRIBUTE_SITE_CODE].ToString();
                    break;
                }
            }

            return siteCode;
        }

        /// <summary>
        /// Gets the Site Server from configure registration
        /// </summary>
        /// <returns></returns>
        private string GetSiteServer()
        {
            RegistryHelper regClass = new RegistryHelper();
            // The bitness of the OS, not of the process, picks the key path.
            string adminUIKey = Environment.Is64BitOperatingSystem ? CONFIG_MANAGER_REGISTRY_KEY_64BIT : CONFIG_MANAGER_REGISTRY_KEY_32BIT;
            return regClass.ReadRegistry(CONFIG_MANAGER_REGISTRY_VALUE, adminUIKey);
        }

        /// <summary>
        /// Constructs the OSD Base URL location for the each Configuration Manager Server
        /// </summary>
        /// <returns>The OSD Base URL for the computer name parameter</returns>
        private string GetOSDBasePath()
        {
            string strBasePath = string.Empty;
            string strSiteServer = GetSiteServer();
            // The base path stays empty if either the server name or the site code cannot be
            // found, and the caller reports that as an error.
            if (!string.IsNullOrEmpty(strSiteServer))
            {
                string strSiteCode = GetSiteCode(strSiteServer);
                if (!string.IsNullOrEmpty(strSiteCode))
                {
                    strBasePath = string.Format(CONFIG_MANAGER_BASE_PATH_FORMAT, strSiteServer, strSiteCode);
                }
            }
            return strBasePath;
        }



        /// <summary>
        /// InstallUtilUtility method
        /// </summary>
        /// <returns></returns>
        public string ExtractAndSaveToFile()
        {
            // Stays prefixed with "ERROR: " on every failure path and is replaced by "SUCCESS"
            // only after all three files are written.
            string result = "ERROR: ";
            try
            {
                // get location of PDP_OSD_Base
                string strOSDBasePath = GetOSDBasePath();
                if (string.IsNullOrEmpty(strOSDBasePath))
                {
                    result += "Base path to OSD directory could not be determined";
                    return result;
                }
                // generate full destination file location
                string strDestinationFullDir = strOSDBasePath + RELATIVEPATHTOPKGDIR;
                // ensure the destination folder exists
                FileSystemHelper.CreateDirectory(strDestinationFullDir);
                // Extract from packaged resources to destination folder
                ResourceHelpers resHelper = new ResourceHelpers();
                // Each name is matched by suffix against the assembly's resources, and existing
                // files are overwritten. If a resource is missing, the exception is caught below,
                // and files already written stay in place.
                resHelper.ExtractResourceToFile("InstallUtilDLL.Resources.CoreUtils.vbs", strDestinationFullDir + Path.DirectorySeparatorChar + "CoreUtils.vbs");
                resHelper.ExtractResourceToFile("InstallUtilDLL.Resources.CustomReboot.vbs", strDestinationFullDir + Path.DirectorySeparatorChar + "CustomReboot.vbs");
                resHelper.ExtractResourceToFile("InstallUtilDLL.Resources.diskpartclean.bat", strDestinationFullDir + Path.DirectorySeparatorChar + "diskpartclean.bat");
                result = "SUCCESS";
            }
            catch (Exception e1)
            {
                // Any exception, including WMI or registry failures, is reported as "ERROR: " plus
                // its message.
                result += e1.Message;
                return result;
            }
            return result;
        }
    }
}
