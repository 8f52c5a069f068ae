// Stand-in for the ConfigMgr console's dialog foundation (AdminUI.DialogFoundation): namespaces of
// the console that extension code imports without using a type from them.
namespace AdminUI.DialogFoundation { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.DialogFramework { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.DialogFramework { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Dialogs { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.DragDrop { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.TaskList { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.UI.Framework { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.Utilities { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.SdkUtilities.IO { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.SdkUtilities.Collections { internal static class NamespaceMarker { } }
namespace Microsoft.ConfigurationManagement.SdkUtilities.Text { internal static class NamespaceMarker { } }
namespace Microsoft.SystemCenter.ServiceManager.UI.Common { internal static class NamespaceMarker { } }
