// Stand-in for the ConfigMgr SMS provider's class schema: the keys and base classes of the SMS
// classes the code reaches, used where the repository file does not define a class itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Management.StandIn
{
    internal static partial class KnownClasses
    {
        private static readonly Dictionary<string, string> _superclasses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SMS_Package", "SMS_PackageBase" },
            { "SMS_DriverPackage", "SMS_PackageBase" },
            { "SMS_TaskSequencePackage", "SMS_PackageBase" },
            { "SMS_SoftwareUpdatesPackage", "SMS_PackageBase" },
            { "SMS_DeviceSettingPackage", "SMS_PackageBase" },
            { "SMS_ImagePackage", "SMS_PackageBase" },
            { "SMS_BootImagePackage", "SMS_PackageBase" },
            { "SMS_OperatingSystemInstallPackage", "SMS_PackageBase" },
            { "SMS_ConfigurationItem", "SMS_ConfigurationItemBaseClass" },
            { "SMS_ConfigurationBaseline", "SMS_ConfigurationItemBaseClass" },
            { "SMS_Application", "SMS_ConfigurationItemBaseClass" },
            { "SMS_GlobalCondition", "SMS_ConfigurationItemBaseClass" },
            { "SMS_Driver", "SMS_ConfigurationItemBaseClass" },
            { "SMS_SoftwareUpdate", "SMS_ConfigurationItemBaseClass" },
            { "SMS_CollectionRuleQuery", "SMS_CollectionRule" },
            { "SMS_CollectionRuleDirect", "SMS_CollectionRule" },
            { "SMS_ST_RecurInterval", "SMS_ScheduleToken" },
            { "SMS_ST_NonRecurring", "SMS_ScheduleToken" },
            { "SMS_TaskSequence_Group", "SMS_TaskSequence_Step" },
            { "SMS_TaskSequence_Action", "SMS_TaskSequence_Step" },
            { "SMS_TaskSequence_RunCommandLineAction", "SMS_TaskSequence_Action" },
            { "SMS_TaskSequence_VariableConditionExpression", "SMS_TaskSequence_ConditionExpression" },
            { "SMS_TaskSequence_WMIConditionExpression", "SMS_TaskSequence_ConditionExpression" },
            { "SMS_TaskSequence_ConditionOperator", "SMS_TaskSequence_ConditionExpression" },
        };

        private static readonly Dictionary<string, string[]> _keys = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "SMS_PackageBase", new[] { "PackageID" } },
            { "SMS_Program", new[] { "PackageID", "ProgramName" } },
            { "SMS_Collection", new[] { "CollectionID" } },
            { "SMS_Advertisement", new[] { "AdvertisementID" } },
            { "SMS_ObjectContainerNode", new[] { "ContainerNodeID" } },
            { "SMS_ObjectContainerItem", new[] { "MemberID" } },
            { "SMS_ConfigurationItemBaseClass", new[] { "CI_ID" } },
            { "SMS_CategoryInstance", new[] { "CategoryInstanceID" } },
            { "SMS_DistributionPoint", new[] { "PackageID", "ServerNALPath", "SiteCode" } },
            { "SMS_SystemResourceList", new[] { "RoleName", "NALPath" } },
            { "SMS_Site", new[] { "SiteCode" } },
            { "SMS_ProviderLocation", new[] { "SiteCode", "Machine" } },
            { "SMS_InventoryClass", new[] { "SMSClassID" } },
            { "SMS_Admin", new[] { "AdminID" } },
            { "SMS_Query", new[] { "QueryID" } },
            { "SMS_Report", new[] { "ReportID" } },
        };

        private static readonly HashSet<string> _numericKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "CI_ID", "ContainerNodeID", "MemberID", "CategoryInstanceID", "AdminID", "ReportID", "Index"
        };

        internal static string SuperclassOf(string className)
        {
            string s;
            return className != null && _superclasses.TryGetValue(className, out s) ? s : null;
        }

        internal static IList<string> KeysOf(string className)
        {
            string[] k;
            return className != null && _keys.TryGetValue(className, out k) ? k : null;
        }

        /// <summary>The topmost known class above this one (where its keys are numbered).</summary>
        internal static string RootOf(string className)
        {
            string root = null;
            for (string c = SuperclassOf(className); c != null; c = SuperclassOf(c))
            {
                root = c;
            }
            return root;
        }

        internal static bool IsNumericKey(string key) => _numericKeys.Contains(key);

        internal static void Apply(WmiClass cls)
        {
            if (cls.Superclass == null)
            {
                cls.Superclass = SuperclassOf(cls.Name);
            }
        }
    }
}
