/*
 * Wraps Configuration Manager operations made through a WqlConnectionManager, using shared
 * constants for the WMI class, method and property names. Every method is static and keeps no
 * state between calls. Packages are found with an escaped LIKE query, or fetched and deleted by an
 * escaped PackageID object path. Building a task sequence package takes three steps: create the
 * package instance, turn the document's sequence element into a task sequence through LoadFromXml,
 * then pass both to AddTaskSequenceToPackage. That last step calls SetSequence and re-reads the
 * saved package from the path it returns.
 */
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Torritix.SccmIntegration.SccmPrimitives
{
    public class SccmPrimitives
    {
        public class Namespaces
        {
            public const string ROOT_CIMV2 = @"root\cimv2";

            public const string ROOT_SMS = @"root\sms";
        }

        public class ClassNames
        {
            public const string SMS_BOOTIMAGEPACKAGE = "SMS_BootImagePackage";

            public const string SMS_DEVICESETTINGPACKAGE = "SMS_DeviceSettingPackage";

            public const string SMS_DRIVERPACKAGE = "SMS_DriverPackage";

            public const string SMS_IMAGEPACKAGE = "SMS_ImagePackage";

            public const string SMS_OPERATINGSYSTEMINSTALLPACKAGE = "SMS_OperatingSystemInstallPackage";

            public const string SMS_PACKAGE = "SMS_Package";

            public const string SMS_SOFTWAREUPDATESPACKAGE = "SMS_SoftwareUpdatesPackage";

            public const string SMS_TASKSEQUENCE = "SMS_TaskSequence";

            public const string SMS_TASKSEQUENCEPACKAGE = "SMS_TaskSequencePackage";
        }

        public class MethodNames
        {
            public const string SMS_TASKSEQUENCE_METHOD_LOADFROMXML = "LoadFromXml";

            public const string SMS_TASKSEQUENCE_METHOD_SETSEQUENCE = "SetSequence";
        }

        public class MethodProperties
        {
            public const string SMS_TASKSEQUENCE_PARAMETER_RETURNVALUE = "ReturnValue";

            public const string SMS_TASKSEQUENCE_PROPERTY_SAVEDTASKSEQUENCEPACKAGEPATH = "SavedTaskSequencePackagePath";
        }

        /// <summary>
        /// Each member is a key in PackageTypeToClassName, which maps it to exactly one WMI class
        /// name.
        /// </summary>
        public enum PackageTypes
        {
            RegularPackage = 0,

            DriverPackage = 3,

            TaskSequencePackage = 4,

            SoftwareUpdatePackage = 5,

            DeviceSettingPackage = 6,

            OsImagePackage = 0x101,

            BootImagePackage = 0x102,

            OsInstallPackage = 0x103
        }
        public static string PackageTypeToClassName(PackageTypes packageType)
        {
            // The dictionary is rebuilt on every call.
            var mapping = new Dictionary<PackageTypes, string>
            {
                { PackageTypes.RegularPackage,       ClassNames.SMS_PACKAGE },
                { PackageTypes.DriverPackage,        ClassNames.SMS_DRIVERPACKAGE },
                { PackageTypes.TaskSequencePackage,  ClassNames.SMS_TASKSEQUENCEPACKAGE },
                { PackageTypes.SoftwareUpdatePackage,ClassNames.SMS_SOFTWAREUPDATESPACKAGE },
                { PackageTypes.DeviceSettingPackage, ClassNames.SMS_DEVICESETTINGPACKAGE },
                { PackageTypes.OsImagePackage,       ClassNames.SMS_IMAGEPACKAGE },
                { PackageTypes.BootImagePackage,     ClassNames.SMS_BOOTIMAGEPACKAGE },
                { PackageTypes.OsInstallPackage,     ClassNames.SMS_OPERATINGSYSTEMINSTALLPACKAGE }
            };

            // The indexer throws KeyNotFoundException for a cast value outside the mapped members,
            // for example (PackageTypes)1.
            return mapping[packageType];
        }

        public static IResultObject GetFirstPackageByName(WqlConnectionManager connection, string packageName, PackageTypes packageType)
        {
            // The name is matched with LIKE, so its wildcards are neutralised by wrapping them in
            // brackets: backslash is doubled first so later replacements are not re-escaped, and
            // '[' must be bracketed before '%' and '_' add brackets of their own. A single quote
            // is backslash-escaped to stay inside the string literal. Example: "a_b%" becomes "a[_]b[%]".
            packageName = packageName.Replace("\\", "\\\\").Replace("[", "[[]").Replace("%", "[%]").Replace("_", "[_]").Replace("'", "\\'");

            // The class queried depends on packageType, so a name that exists only under another
            // package class finds nothing.
            string wmiQuery = string.Format("SELECT * FROM {0} WHERE Name LIKE '{1}'", PackageTypeToClassName(packageType), packageName);
            IResultObject packageCollection = connection.QueryProcessor.ExecuteQuery(wmiQuery);

            // A null result from the query processor is treated the same as no match.
            if (packageCollection == null)
            {
                return null;
            }

            // Items come back in the order the provider returns them, so "first" means first in
            // that order.
            foreach (IResultObject resultObject in packageCollection)
            {
                // Entries with a blank PackageID are skipped, so the caller gets the first usable
                // package, or null after the loop if there is none.
                if ((resultObject != null) && (!string.IsNullOrWhiteSpace(resultObject["PackageID"].StringValue)))
                {
                    // Return the first instance found.
                    return resultObject;
                }
            }

            return null;
        }

        public static bool DeletePackage(WqlConnectionManager connection, string existingPkgId)
        {
            // The key is escaped so that a quote or backslash in the ID cannot end the quoted
            // value in the object path early. The lookup always uses the SMS_Package class,
            // whatever the package's type.
            IResultObject sccmPkgObject = connection.GetInstance("SMS_Package.PackageID='" + EscapeObjectPathValue(existingPkgId) + "'");

            if (sccmPkgObject == null)
            {
                // False means that no instance matched the ID, and nothing was deleted.
                return false;
            }

            sccmPkgObject.Delete();

            return true;
        }

        public static bool DeleteTaskSequencePackage(WqlConnectionManager connection, string existingPkgId)
        {
            // Same pattern as DeletePackage, but the path names the task sequence package class.
            IResultObject taskSequencePackage = connection.GetInstance("SMS_TaskSequencePackage.PackageID='" + EscapeObjectPathValue(existingPkgId) + "'");

            if (taskSequencePackage == null)
            {
                return false;
            }

            // Delete task sequence package
            taskSequencePackage.Delete();

            return true;
        }

        public static IResultObject CreateTaskSequencePackage(WqlConnectionManager connection)
        {
            // Returns the new instance from the connection; setting its properties is left to the
            // caller.
            return connection.CreateInstance(ClassNames.SMS_TASKSEQUENCEPACKAGE);
        }

        public static IResultObject CreateTaskSequenceFromXml(WqlConnectionManager connection, XmlDocument taskSequenceXml)
        {
            // Get available sequence from .xml
            string taskSeqInXml = GetXmlNode(taskSequenceXml, "//sequence")?.OuterXml;

            if (string.IsNullOrEmpty(taskSeqInXml))
            {
                return null;
            }

            // Load a sequence from .xml
            Dictionary<string, Object> inParams = new Dictionary<string, Object>
            {
                { "Xml", taskSeqInXml }
            };

            // LoadFromXml is called on the SMS_TaskSequence class, with the element's outer XML
            // passed as the Xml parameter.
            IResultObject loadSequenceResults = connection.ExecuteMethod(ClassNames.SMS_TASKSEQUENCE, MethodNames.SMS_TASKSEQUENCE_METHOD_LOADFROMXML, inParams);
            // The loaded task sequence comes back as an embedded object in ReturnValue, and is
            // returned as is.
            IResultObject loadedTaskSequence = loadSequenceResults.GetSingleItem(MethodProperties.SMS_TASKSEQUENCE_PARAMETER_RETURNVALUE);
            return loadedTaskSequence;
        }

        public static IResultObject AddTaskSequenceToPackage(WqlConnectionManager connection, IResultObject taskSequencePackage, IResultObject taskSequence)
        {

            // Create a task sequence in the task sequence package
            Dictionary<string, Object> setSeqParams = new Dictionary<string, Object>
            {
                { "TaskSequence", taskSequence },
                { "TaskSequencePackage", taskSequencePackage }
            };


            // SetSequence takes both objects as input parameters; its output carries a status and
            // the path of the saved package.
            IResultObject setSequenceResults = connection.ExecuteMethod(ClassNames.SMS_TASKSEQUENCEPACKAGE, SccmPrimitives.MethodNames.SMS_TASKSEQUENCE_METHOD_SETSEQUENCE, setSeqParams);

            // A missing result or any nonzero ReturnValue counts as failure, and null is returned.
            if ((setSequenceResults == null) || (setSequenceResults[MethodProperties.SMS_TASKSEQUENCE_PARAMETER_RETURNVALUE].IntegerValue != 0))
            {
                return null;
            }

            string tsPackagePath = string.Empty;

            // ObjectValue is checked first, so an unset path property leaves tsPackagePath empty
            // instead of being read as a string.
            if (setSequenceResults[MethodProperties.SMS_TASKSEQUENCE_PROPERTY_SAVEDTASKSEQUENCEPACKAGEPATH].ObjectValue != null)
            {
                tsPackagePath = setSequenceResults[MethodProperties.SMS_TASKSEQUENCE_PROPERTY_SAVEDTASKSEQUENCEPACKAGEPATH].StringValue;
            }

            if (string.IsNullOrEmpty(tsPackagePath))
            {
                return null;
            }

            // The package is fetched again by its saved path, so the caller gets the stored
            // instance rather than the object it passed in.
            return connection.GetInstance(tsPackagePath);
        }

        /// <summary>
        /// Retrieves an Xml node from an Xml document
        /// </summary>
        /// <param name="xmlDocument">The Xml document</param>
        /// <param name="nodeName">The node name</param>
        public static XmlNode GetXmlNode(XmlDocument xmlDocument, string nodeName)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentException("xmlDocument");
            }

            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException("nodeName");
            }

            // nodeName is evaluated as an XPath expression. SelectSingleNode returns the first
            // match in document order, or null when nothing matches.
            return xmlDocument.SelectSingleNode(nodeName);
        }

        private static string EscapeObjectPathValue(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled too. For example, a'b becomes a\'b, and a\b becomes a\\b. A
            // null value is returned as null.
            return value == null ? value : value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
    }
}
