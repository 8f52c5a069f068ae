/*
 * Holds fixed strings for setting up Configuration Manager: a registry location and relative
 * inventory path, default names for collections, a package and task sequences, markers and
 * embedded resource names for extending configuration.mof, and WQL collection membership queries.
 * The three queries share one select list and one inner join on
 * SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO and differ only in their where clauses. Each query has
 * a matching rule name and a default collection name with the same prefix. Machines with no row in
 * that discovery class match none of the queries, because the join is an inner join.
 */
using System.Linq;

namespace SccmServices
{
    public static class SccmConstants
    {
        /// <summary>
        /// Uses the HKLM short form with escaped backslashes; the value named on the next line is
        /// read under this key.
        /// </summary>
        public const string REGISTRY_KEY_PATH_SMS_SETUP = "HKLM\\Software\\Microsoft\\SMS\\Setup";
        public const string REGISTRY_VALUE_INSTALLATION_DIRECTORY = "Installation Directory";
        /// <summary>
        /// Has no leading backslash, so Path.Combine with a base directory keeps the base instead
        /// of treating this as rooted.
        /// </summary>
        public const string CONFIGMGR_HINV_DIRECTORY_RELATIVE_PATH = "inboxes\\clifiles.src\\hinv";

        public static string DefaultOOBReadyCollectionName { get { return "vPro-AMT Provisioned - Compliant"; } }
        public static string DefaultOOBNotReadyCollectionName { get { return "vPro-AMT Capable"; } }
        public static string DefaultOOBUnsupportedConfigurationCollectionName { get { return "vPro-AMT Provisioned - not Compliant"; } }

        public static string DefaultPackageName { get { return "vPro-AMT ACUConfig Package"; } }
        public static string DefaultPackageVersion { get { return "1.0.0"; } }

        public static string DefaultDiscoverTaskSequenceName { get { return "vPro-AMT Discover Client"; } }
        public static string DefaultConfigureTaskSequenceName { get { return "vPro-AMT Configure Client"; } }
        public static string DefaultUnconfigureTaskSequenceName { get { return "vPro-AMT Unconfigure Client"; } }

        public static string ConfigurationMofFileName { get { return "configuration.mof"; } }
        /// <summary>
        /// Ends with CRLF, so an exact search for it only matches text with Windows line endings.
        /// </summary>
        public static string ConfigurationMofInsertAfterText { get { return "Added extensions start\r\n"; } }
        public static string ConfigurationMofCommentText { get { return "//========================\r\n"; } }
        /// <summary>
        /// Manifest resource names follow the pattern default namespace, folder, file name joined
        /// by dots, so moving or renaming the file or folder changes the name that must be used
        /// here.
        /// </summary>
        public static string EmbeddedResourceConfigurationMof { get { return "SccmServices.SupportFiles.configurationAdd.mof"; } }
        public static string EmbeddedResourceConfigMgrImportMof { get { return "SccmServices.SupportFiles.ConfigMgr_Import_Classes.mof"; } }
        /// <summary>
        /// Both markers start with "//" so they are MOF comments, and they differ in their count of
        /// '=' as well as in BEGIN and END, so neither can match the other.
        /// </summary>
        public static string TorritixModifiedConfigurationMofStartText { get { return "//=== BEGIN Torritix Inc: DCIS Extensions ==="; } }
        public static string TorritixModifiedConfigurationMofEndText { get { return "//==== END Torritix Inc: DCIS Extensions ===="; } }

        public static string SMSCollection { get { return "SMS_Collection"; } }
        public static string OOBCollectionComment { get { return "Torritix Managed Collection"; } }

        /// <summary>
        /// Pairs with AllSystemsCollectionName below; the ID and the name describe the same
        /// collection.
        /// </summary>
        public static string AllSystemsCollectionID { get { return "SMS00001"; } }
        public static string AllSystemsCollectionName { get { return "All Systems"; } }

        public static string OOBReadyQuery
        { 
            get 
            {
                // Matches a machine only when all four flags hold: supported '1', configured '1',
                // TLS 'True' and control mode 'Admin'. Every value is compared as a quoted string.
                // The CRLFs and indentation inside the literal are whitespace to WQL and do not
                // affect the result.
                return "select SMS_R_SYSTEM.ResourceID,\r\n" +
                       "                                SMS_R_SYSTEM.ResourceType,\r\n" +
                       "                                SMS_R_SYSTEM.Name,\r\n" +
                       "                                SMS_R_SYSTEM.SMSUniqueIdentifier,\r\n" +
                       "                                SMS_R_SYSTEM.ResourceDomainORWorkgroup,\r\n" +
                       "                                SMS_R_SYSTEM.Client \r\n" +
                       "                            from  SMS_R_System \r\n" +
                       "                                inner join SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO on SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.ResourceId = SMS_R_System.ResourceId \r\n" +
                       "                                where SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsAMTSupported_EMA = '1' and\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsAMTConfigured_EMA = '1' and\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsTLSEnabled_EMA = 'True' and\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.AMTControlMode = 'Admin'";
            } 
        }
        public static string OOBReadyRuleName { get { return "AMT supported, and configured"; } }

        public static string OOBNotReadyQuery
        {
            get
            {
                // Selects supported machines whose configured flag is not '1'. The explicit AMTSKU
                // IS NULL keeps rows with no SKU, which a != comparison alone would drop under SQL
                // null rules. The parentheses keep the OR from escaping the surrounding ANDs.
                return "select SMS_R_SYSTEM.ResourceID,\r\n" +
                       "                                SMS_R_SYSTEM.ResourceType,\r\n" +
                       "                                SMS_R_SYSTEM.Name,\r\n" +
                       "                                SMS_R_SYSTEM.SMSUniqueIdentifier,\r\n" +
                       "                                SMS_R_SYSTEM.ResourceDomainORWorkgroup,\r\n" +
                       "                                SMS_R_SYSTEM.Client \r\n" +
                       "                            from  SMS_R_System \r\n" +
                       "                                inner join SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO on SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.ResourceId = SMS_R_System.ResourceId \r\n" +
                       "                                where SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsAMTSupported_EMA = '1' and\r\n" +
                       "                                      (SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.AMTSKU IS NULL or\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.AMTSKU != 'Unknown') and\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsAMTConfigured_EMA != '1'";
            }
        }
        public static string OOBNotReadyRuleName { get { return "AMT supported, but not configured"; } }

        public static string OOBUnsupportedConfigurationQuery
        {
            get
            {
                // The last condition is the negation of the ready query's TLS and control mode
                // tests, so a supported, configured machine with non-null flags lands in exactly
                // one of the two. For example, TLS 'True' with mode 'Client' fails the ready query
                // and matches here. Without the parentheses, AND would bind first and any machine
                // with a non-'Admin' mode would match whatever its other flags.
                return "select SMS_R_SYSTEM.ResourceID,\r\n" +
                       "                                SMS_R_SYSTEM.ResourceType,\r\n" +
                       "                                SMS_R_SYSTEM.Name,\r\n" +
                       "                                SMS_R_SYSTEM.SMSUniqueIdentifier,\r\n" +
                       "                                SMS_R_SYSTEM.ResourceDomainORWorkgroup,\r\n" +
                       "                                SMS_R_SYSTEM.Client \r\n" +
                       "                            from  SMS_R_System \r\n" +
                       "                                inner join SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO on SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.ResourceId = SMS_R_System.ResourceId \r\n" +
                       "                                where SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsAMTSupported_EMA = '1' and\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsAMTConfigured_EMA = '1' and\r\n" +
                       "                                      (SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.IsTLSEnabled_EMA != 'True' or\r\n" +
                       "                                      SMS_G_System_TORRITIX_DCIS_DISCOVERY_INFO.AMTControlMode != 'Admin')";
            }
        }
        public static string OOBUnSupportedConfigurationRuleName { get { return "AMT supported, configured, but not Compliant"; } }

        /// <summary>
        /// Relative path with no server or share prefix; the caller must prepend the share root,
        /// giving for example a root plus
        /// "\OSD\lib\Packages\Deployment\Torritix\Client\OOB-ACUConfigPackage".
        /// </summary>
        public static string PackageSourcePath { get { return DefaultTorritixUncSharePath + "\\OOB-ACUConfigPackage"; } }
        /// <summary>
        /// Internal, so only this assembly sees it, and PackageSourcePath is built from it, so
        /// changing it moves that path too.
        /// </summary>
        internal static string DefaultTorritixUncSharePath { get { return "OSD\\lib\\Packages\\Deployment\\Torritix\\Client"; } }
    }
}
