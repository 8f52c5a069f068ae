// Stand-in for the ConfigMgr SDK's DCM object model (DcmObjectModel): configuration items and
// their settings, as a global condition is built from them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;

namespace Microsoft.ConfigurationManagement.DesiredConfigurationManagement
{
    public enum ConfigurationItemType
    {
        GlobalSetting,
    }

    public enum ConfigurationItemSettingSourceType
    {
        CI,
        MSI,
        WqlQuery,
    }

    public enum ConfigurationItemSettingMethodType
    {
        Value,
        ExistsEvaluation,
    }

    public partial class CustomCollection<T> : Collection<T>
    {
    }

    /// <summary>Where configuration items are stored (the site, through the console's connection).</summary>
    public partial interface IDcmStoreConnection
    {
        void StoreNewItem(ConfigurationItem item);
    }

    public abstract partial class ConfigurationItem
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string[] CategoryIDs { get; set; } = new string[0];

        /// <summary>scope/logical name; given by the store when the item is stored.</summary>
        public string UniqueID { get; set; }

        public string LogicalName { get; set; }

        public SettingsCollection Settings { get; } = new SettingsCollection();

        public static ConfigurationItem CreateNew(IDcmStoreConnection connection, ConfigurationItemType type)
        {
            switch (type)
            {
                case ConfigurationItemType.GlobalSetting:
                    return new GlobalSettingsConfigurationItem { LogicalName = "GlobalSettings_" + Guid.NewGuid().ToString("D") };
            }
            throw new ArgumentOutOfRangeException(nameof(type));
        }
    }

    public partial class GlobalSettingsConfigurationItem : ConfigurationItem
    {
    }

    public partial class SettingsCollection
    {
        public List<Setting> ChildSimpleSettings { get; } = new List<Setting>();
    }

    public abstract partial class Setting
    {
        protected Setting(string logicalNamePrefix)
        {
            LogicalName = logicalNamePrefix + "_" + Guid.NewGuid().ToString("D");
        }

        public string LogicalName { get; set; }

        public DataType SettingDataType { get; set; } = DataType.String;

        public ConfigurationItemSettingSourceType SourceType { get; protected set; }

        public bool IsPerUser { get; set; }
    }

    /// <summary>A setting read by a WQL query on the client.</summary>
    public partial class WqlQuerySetting : Setting
    {
        public WqlQuerySetting(GlobalSettingsConfigurationItem parent)
            : base("WqlQuery")
        {
            SourceType = ConfigurationItemSettingSourceType.WqlQuery;
            SettingDataType = DataType.Int64;
        }

        public string WqlNamespace { get; set; }

        public string WqlClass { get; set; }

        public string WqlProperty { get; set; }

        public string WhereClause { get; set; }
    }

    /// <summary>A setting read from an installed MSI product.</summary>
    public partial class MSISettingInstance : Setting
    {
        public MSISettingInstance(string productCode, ConfigurationItem parent)
            : base("MSI")
        {
            ProductCode = productCode;
            SourceType = ConfigurationItemSettingSourceType.MSI;
        }

        public string ProductCode { get; }
    }
}

namespace Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ExpressionOperators
{
    public sealed partial class ExpressionOperator
    {
        private ExpressionOperator(string name)
        {
            OperatorName = name;
        }

        public string OperatorName { get; }

        public static ExpressionOperator IsEquals { get; } = new ExpressionOperator("Equals");

        public static ExpressionOperator NotEquals { get; } = new ExpressionOperator("NotEquals");

        public static ExpressionOperator GreaterEquals { get; } = new ExpressionOperator("GreaterEquals");

        public static ExpressionOperator OneOf { get; } = new ExpressionOperator("OneOf");

        public override string ToString() => OperatorName;
    }
}
