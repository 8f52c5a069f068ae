// Stand-in for the ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider): namespaces
// that code imports without using a type from them.
namespace Microsoft.ConfigurationManagement.ManagementProvider.Server { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.DmtfAbstractions { internal static class NamespaceMarker { } }
