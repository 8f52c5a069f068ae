// Stand-in for the ConfigMgr SDK's DCM object model (DcmObjectModel): the expressions and rules of
// requirements, detection methods and supersedence.
using System;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement;
using Microsoft.ConfigurationManagement.DesiredConfigurationManagement.ExpressionOperators;

namespace Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions
{
    public enum DataType
    {
        String,
        Int64,
        Version,
    }

    public enum DeploymentTypeDesiredState
    {
        Present,
        Absent,
    }

    public abstract partial class ExpressionBase
    {
    }

    public partial class Expression : ExpressionBase
    {
        public Expression(ExpressionOperator op, CustomCollection<ExpressionBase> operands)
        {
            Operator = op;
            Operands = operands;
        }

        public ExpressionOperator Operator { get; }

        public CustomCollection<ExpressionBase> Operands { get; }
    }

    /// <summary>A platform, e.g. Windows/All_x64_Windows_10_and_higher_Clients.</summary>
    public partial class RuleExpression : ExpressionBase
    {
        public RuleExpression(string ruleId)
        {
            RuleId = ruleId;
        }

        public string RuleId { get; }
    }

    public partial class OperatingSystemExpression : ExpressionBase
    {
        public OperatingSystemExpression(ExpressionOperator op, CustomCollection<RuleExpression> operands)
        {
            Operator = op;
            Operands = operands;
        }

        public ExpressionOperator Operator { get; }

        public CustomCollection<RuleExpression> Operands { get; }
    }

    public partial class SettingReference : ExpressionBase
    {
        public SettingReference(string authoringScope, string logicalName, int version, string settingLogicalName, DataType dataType,
            ConfigurationItemSettingSourceType sourceType, bool isPerUser = false, ConfigurationItemSettingMethodType methodType = ConfigurationItemSettingMethodType.Value,
            string propertyName = null)
        {
            AuthoringScope = authoringScope;
            LogicalName = logicalName;
            Version = version;
            SettingLogicalName = settingLogicalName;
            SettingDataType = dataType;
            SettingSourceType = sourceType;
            IsPerUser = isPerUser;
            MethodType = methodType;
            PropertyName = propertyName;
        }

        public string AuthoringScope { get; }
        public string LogicalName { get; }
        public int Version { get; }
        public string SettingLogicalName { get; }
        public DataType SettingDataType { get; }
        public ConfigurationItemSettingSourceType SettingSourceType { get; set; }
        public bool IsPerUser { get; }
        public ConfigurationItemSettingMethodType MethodType { get; set; }
        public string PropertyName { get; }
    }

    /// <summary>A reference to a global condition's setting.</summary>
    public partial class GlobalSettingReference : SettingReference
    {
        public GlobalSettingReference(string authoringScope, string logicalName, DataType dataType, string settingLogicalName, ConfigurationItemSettingSourceType sourceType)
            : base(authoringScope, logicalName, 0, settingLogicalName, dataType, sourceType)
        {
        }
    }

    public partial class ConstantValue : ExpressionBase
    {
        public ConstantValue(string value, DataType dataType)
        {
            Value = value;
            DataType = dataType;
        }

        public string Value { get; }

        public DataType DataType { get; }
    }

    public partial class DeploymentTypeIntentExpression : ExpressionBase
    {
        public DeploymentTypeIntentExpression(string applicationAuthoringScope, string applicationLogicalName, int applicationRevision,
            string deploymentTypeAuthoringScope, string deploymentTypeLogicalName, int deploymentTypeRevision, DeploymentTypeDesiredState desiredState, bool isSupersedence)
        {
            ApplicationAuthoringScope = applicationAuthoringScope;
            ApplicationLogicalName = applicationLogicalName;
            ApplicationRevision = applicationRevision;
            DeploymentTypeAuthoringScope = deploymentTypeAuthoringScope;
            DeploymentTypeLogicalName = deploymentTypeLogicalName;
            DeploymentTypeRevision = deploymentTypeRevision;
            DesiredState = desiredState;
            IsSupersedence = isSupersedence;
        }

        public string ApplicationAuthoringScope { get; }
        public string ApplicationLogicalName { get; }
        public int ApplicationRevision { get; }
        public string DeploymentTypeAuthoringScope { get; }
        public string DeploymentTypeLogicalName { get; }
        public int DeploymentTypeRevision { get; }
        public DeploymentTypeDesiredState DesiredState { get; }
        public bool IsSupersedence { get; }
    }
}

namespace Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Rules
{
    using Microsoft.SystemsManagementServer.DesiredConfigurationManagement.Expressions;

    public enum NoncomplianceSeverity
    {
        None = 0,
        Informational,
        Warning,
        Critical,
    }

    public partial class LocalizableString
    {
        public LocalizableString(string name, string text, string resourceId)
        {
            Name = name;
            Text = text;
            ResourceId = resourceId;
        }

        public string Name { get; }
        public string Text { get; }
        public string ResourceId { get; }

        public override string ToString() => Text;
    }

    public partial class Annotation
    {
        public Annotation()
        {
        }

        public Annotation(string displayName, string description, string category, string helpText)
        {
            DisplayName = new LocalizableString("DisplayName", displayName, null);
            Description = description == null ? null : new LocalizableString("Description", description, null);
        }

        public LocalizableString DisplayName { get; set; }

        public LocalizableString Description { get; set; }
    }

    public partial class Rule
    {
        public Rule(string id, NoncomplianceSeverity severity, Annotation annotation, ExpressionBase expression)
        {
            RuleId = id;
            Severity = severity;
            Annotation = annotation;
            Expression = expression;
        }

        public string RuleId { get; }

        public string Name => Annotation?.DisplayName?.Text ?? RuleId;

        public NoncomplianceSeverity Severity { get; }

        public Annotation Annotation { get; }

        public ExpressionBase Expression { get; }
    }

    public partial class DeploymentTypeRule : Rule
    {
        public DeploymentTypeRule(NoncomplianceSeverity severity, Annotation annotation, DeploymentTypeIntentExpression expression)
            : base("DeploymentTypeRule_" + Guid.NewGuid().ToString("D"), severity, annotation, expression)
        {
        }
    }
}
