/*
 * Writes plugin settings into HKEY_LOCAL_MACHINE through RegistryHelper, where the first argument
 * is the key path and the second the value name. MigrateDefaultSettings writes a fixed set of
 * defaults to the 32-bit registry view. MigrateDefaultSettingsForSBSPlugin writes a smaller set to
 * the native view, with TLS and the selection mode derived from its argument. MigrateAllSettings
 * copies named settings from an XML file of /ProgramSettings/Setting entries into a caller-given
 * key and then records the product version.
 */
using System;
using System.IO;
using System.Xml;

namespace InstallUtilDLL
{
    public class MigrateSettings
    {
        public void MigrateDefaultSettings()
        {
            //Migrate the default values as well
            bool migrateToWOW6432RegistryLocation = true;

            // Key path relative to HKEY_LOCAL_MACHINE; it is created if it does not exist yet.
            string RelativeAMTSettingsKey = @"SOFTWARE\Torritix\vPro AMT Plugin";
            // DataSourceType - string
            RegistryHelper regClass = new RegistryHelper();
            // Values are passed as text. A type of "int", "double" or "bool" makes RegistryHelper
            // store a DWORD, so "100" becomes the number 100, and any other type stores a string.
            regClass.WriteRegistry(RelativeAMTSettingsKey, "DataSourceType", "SqlServer", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "DBConnString", "", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "isSBS", "0", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "Kerberos", "0", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "LogLevel", "Normal", "string", migrateToWOW6432RegistryLocation);
            // Stored as a plain string value, so the %ProgramData% token is kept literally, not
            // expanded at write time.
            regClass.WriteRegistry(RelativeAMTSettingsKey, "LogLocation", "%ProgramData%\\Torritix\\AMTPlugin", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "PluginSelectionMode", "Advanced", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TaskHistoryLimit", "100", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TaskQueueRefresh", "0", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TaskSchedulingEnabled", "1", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TLS", "1", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "WindowHeight", "768", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "WindowWidth", "1024", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "WindowState", "Normal", "string", migrateToWOW6432RegistryLocation);
        }

        public void MigrateDefaultSettingsForSBSPlugin(string pluginOperationMode)
        {
            //Migrate the default values as well
            //Always write to live registry
            bool migrateToWOW6432RegistryLocation = false;

            string RelativeAMTSettingsKey = @"SOFTWARE\Torritix\vPro AMT Plugin";
            // "Basic" gives TLS 0; any other mode, including null, gives 1.
            string strTLS = pluginOperationMode=="Basic" ? "0" : "1";
            // DataSourceType - string
            RegistryHelper regClass = new RegistryHelper();
            regClass.WriteRegistry(RelativeAMTSettingsKey, "DataSourceType", "SqlCE", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "DBConnString", "", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "isSBS", "1", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "Kerberos", "0", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "LogLevel", "Normal", "string", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "LogLocation", "%ProgramData%\\Torritix\\AMTPlugin", "string", migrateToWOW6432RegistryLocation);
            // A null mode leaves any existing PluginSelectionMode value untouched.
            if (pluginOperationMode != null)
            {
                regClass.WriteRegistry(RelativeAMTSettingsKey, "PluginSelectionMode", pluginOperationMode, "string", migrateToWOW6432RegistryLocation);
            }
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TaskHistoryLimit", "100", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TaskQueueRefresh", "0", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TaskSchedulingEnabled", "1", "int", migrateToWOW6432RegistryLocation);
            regClass.WriteRegistry(RelativeAMTSettingsKey, "TLS", strTLS, "int", migrateToWOW6432RegistryLocation);
        }

        /// <summary>
        /// Only the exact text "Yes" selects the 32-bit view. xmlNodeNames is comma separated and
        /// each part is trimmed, so "LogLevel, TLS" migrates "LogLevel" and "TLS" in that order.
        /// </summary>
        public void MigrateAllSettings(string regKey, string xmlPath,string xmlFileName,string xmlNodeNames,string strMigrateToWOW6432RegistryLocation,string strProductVersion)
        {
            bool migrateToWOW6432RegistryLocation = (strMigrateToWOW6432RegistryLocation == "Yes");

            try
            {
                 
                XmlDocument xMLDoc = new XmlDocument();
                // The file path is joined with a backslash, so xmlPath should not end in one.
                string strInputConfigXML = File.ReadAllText(xmlPath + "\\" + xmlFileName);
                if (string.IsNullOrEmpty(strInputConfigXML))
                {
                    return;
                }
                xMLDoc.LoadXml(strInputConfigXML);

                string[] xmlNodeNamesToMigrate = xmlNodeNames.Split(',');
                foreach (string xmlNodeName in xmlNodeNamesToMigrate)
                {
                    // An exception for one name stops the loop, and the names after it are not
                    // migrated.
                    MigrateSetting(regKey,xMLDoc, xmlNodeName.Trim(), migrateToWOW6432RegistryLocation);
                }
            }
            catch
            {
                // Missing files, bad XML, a null name list and registry errors are all swallowed
                // here, so execution always reaches the ProductVersion write.
                ;
            }

            string RelativeAMTSettingsKey = @"SOFTWARE\Torritix\vPro AMT Plugin";
            RegistryHelper registryHelper = new RegistryHelper();
            // ProductVersion goes to the fixed plugin key, not to regKey, even when the file part
            // failed.
            registryHelper.WriteRegistry(RelativeAMTSettingsKey, "ProductVersion", strProductVersion, "string", migrateToWOW6432RegistryLocation);
            return;
        }

        /// <summary>
        /// Expects
        /// &lt;Setting&gt;&lt;Name&gt;n&lt;/Name&gt;&lt;Value&gt;v&lt;/Value&gt;&lt;Type&gt;t&lt;/Type&gt;&lt;/Setting&gt;
        /// under the ProgramSettings root. A name must not contain an apostrophe, because it would
        /// end the XPath literal and make SelectSingleNode throw.
        /// </summary>
        private void MigrateSetting(string regKey, XmlDocument xMLDoc, string xmlNodeName, bool migrateToWOW6432RegistryLocation)
        {
            // A setting missing from the XML is skipped, so the caller goes on to the next name.
            if (GetXmlNode(xMLDoc, "/ProgramSettings/Setting[Name='" + xmlNodeName + "']") == null)
            {
                return;
            }
            // A matching Setting without a Value or Type child makes these lookups throw, and
            // MigrateAllSettings swallows the error.
            string set_XmlNode_Value = GetNodeValue(xMLDoc, xmlNodeName);
            string set_XmlNode_Type_Value = GetNodeType(xMLDoc, xmlNodeName);
            // The type is trimmed and lower-cased before comparing, so " Bool" also converts the
            // value to "0" or "1".
            if (string.Equals(set_XmlNode_Type_Value.Trim().ToLower(), "bool"))
            {
                set_XmlNode_Value = ConvertBoolToInt(set_XmlNode_Value).ToString();
            }
            RegistryHelper registryHelper = new RegistryHelper();
            // The original type text is passed on, so a "bool" setting is stored as a DWORD.
            registryHelper.WriteRegistry(regKey, xmlNodeName, set_XmlNode_Value, set_XmlNode_Type_Value, migrateToWOW6432RegistryLocation);
        }

        /// <summary>
        /// Only "false" in any case and with surrounding spaces gives 0; anything else, such as
        /// "no" or "0", gives 1.
        /// </summary>
        private int ConvertBoolToInt(string boolValue)
        {
            return ((string.Equals(boolValue.Trim().ToLower(), "false")) ? 0 : 1);
        }

        private static string GetNodeValue(XmlDocument xMLDoc, string xmlNodeName)
        {
            return GetXmlNode(xMLDoc, "/ProgramSettings/Setting[Name='" + xmlNodeName + "']/Value").InnerText;
        }

        private static string GetNodeType(XmlDocument xMLDoc, string xmlNodeName)
        {
            return GetXmlNode(xMLDoc, "/ProgramSettings/Setting[Name='" + xmlNodeName + "']/Type").InnerText;
        }

        /// <summary>
        /// Returns null when no node matches, which MigrateSetting uses to skip settings missing
        /// from the file.
        /// </summary>
        private static XmlNode GetXmlNode(XmlDocument doc, string query)
        {
            if (doc == null)
            {
                throw new ArgumentException("invalid Parameter", "doc");
            }
            if (query == null)
            {
                throw new ArgumentException("invalid Parameter", "query");
            }
            return doc.SelectSingleNode(query);
        }
    }
}
