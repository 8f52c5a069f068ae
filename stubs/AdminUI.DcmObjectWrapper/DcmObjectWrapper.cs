// Stand-in for the ConfigMgr console's AdminUI.DcmObjectWrapper: the console's DCM store over an
// SMS provider connection. A stored global condition is an SMS_GlobalCondition whose
// SDMPackageXML holds the item and its settings.
using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.ConfigurationManagement.ApplicationManagement;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace Microsoft.ConfigurationManagement.AdminConsole.DesiredConfigurationManagement
{
    public partial class ConsoleDcmConnection : IDcmStoreConnection
    {
        private readonly WqlConnectionManager _connection;

        public ConsoleDcmConnection(WqlConnectionManager connection, object context)
        {
            _connection = connection;
        }

        /// <summary>Stores a new item in the default scope; its UniqueID is set to scope/logical name.</summary>
        void IDcmStoreConnection.StoreNewItem(ConfigurationItem item)
        {
            item.UniqueID = NamedObject.DefaultScope + "/" + item.LogicalName;
            IResultObject ci = _connection.CreateInstance("SMS_GlobalCondition");
            ci["CI_UniqueID"].StringValue = item.UniqueID + "/1";
            ci["ModelName"].StringValue = item.UniqueID;
            ci["CIVersion"].IntegerValue = 1;
            ci["IsLatest"].BooleanValue = true;
            ci["LocalizedDisplayName"].StringValue = item.Name;
            ci["LocalizedDescription"].StringValue = item.Description;
            ci["CategoryInstance_UniqueIDs"].StringArrayValue = item.CategoryIDs;
            ci["DataType"].StringValue = item.Settings.ChildSimpleSettings.FirstOrDefault()?.SettingDataType.ToString();
            ci["SDMPackageXML"].StringValue = DcmXml.Write(item);
            ci.Put();
        }
    }

    public partial class DcmObjectWrapper
    {
        private DcmObjectWrapper(ConfigurationItem item)
        {
            InnerConfigurationItem = item;
        }

        public ConfigurationItem InnerConfigurationItem { get; }

        /// <summary>Wraps a stored configuration item; the item is read from its SDMPackageXML.</summary>
        public static DcmObjectWrapper WrapExistingConfigurationItem(IResultObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            return new DcmObjectWrapper(DcmXml.Read(item["SDMPackageXML"].StringValue, item["CI_UniqueID"].StringValue));
        }
    }

    internal static class DcmXml
    {
        internal static string Write(ConfigurationItem item)
        {
            // Only WqlQuerySetting children are written, so any other kind of setting is lost on
            // its way through SDMPackageXML, whereas the real DCM serializer keeps every setting
            // of the item.
            return new XElement("DesiredConfigurationDigest",
                new XElement("GlobalSettings",
                    new XAttribute("LogicalName", item.LogicalName ?? string.Empty),
                    new XElement("Name", item.Name),
                    new XElement("Description", item.Description),
                    new XElement("Categories", (item.CategoryIDs ?? new string[0]).Select(c => new XElement("Category", c))),
                    new XElement("Settings", item.Settings.ChildSimpleSettings.OfType<WqlQuerySetting>().Select(s => new XElement("WqlQuerySetting",
                        new XAttribute("LogicalName", s.LogicalName),
                        new XAttribute("DataType", s.SettingDataType),
                        new XElement("Namespace", s.WqlNamespace),
                        new XElement("Class", s.WqlClass),
                        new XElement("Property", s.WqlProperty),
                        new XElement("WhereClause", s.WhereClause)))))).ToString();
        }

        internal static ConfigurationItem Read(string xml, string ciUniqueId)
        {
            XElement gs = XElement.Parse(xml).Element("GlobalSettings");
            var item = new GlobalSettingsConfigurationItem
            {
                LogicalName = (string)gs.Attribute("LogicalName"),
                Name = (string)gs.Element("Name"),
                Description = (string)gs.Element("Description"),
                CategoryIDs = gs.Element("Categories").Elements().Select(c => c.Value).ToArray(),
                UniqueID = ciUniqueId == null ? null : ciUniqueId.Substring(0, Math.Max(ciUniqueId.LastIndexOf('/'), 0)),
            };
            foreach (XElement s in gs.Element("Settings").Elements("WqlQuerySetting"))
            {
                // The DataType attribute written for each setting is not read back, so
                // SettingDataType keeps whatever value the WqlQuerySetting constructor leaves,
                // unlike the real deserializer.
                item.Settings.ChildSimpleSettings.Add(new WqlQuerySetting(item)
                {
                    LogicalName = (string)s.Attribute("LogicalName"),
                    WqlNamespace = (string)s.Element("Namespace"),
                    WqlClass = (string)s.Element("Class"),
                    WqlProperty = (string)s.Element("Property"),
                    WhereClause = (string)s.Element("WhereClause"),
                });
            }
            return item;
        }
    }
}
