// Stand-in for the ConfigMgr console's task sequence editor (AdminUI.TaskSequenceEditor): the
// editor form and the nodes of its step tree (a group is a container node).
using System.Windows.Forms;

namespace Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor
{
    public partial class TaskSequenceEditorDialog : Form
    {
    }

    public partial class SmsTreeNode : TreeNode
    {
        public bool IsContainer { get; set; }

        public new SmsTreeNode NextNode => base.NextNode as SmsTreeNode;

        public new SmsTreeNode PrevNode => base.PrevNode as SmsTreeNode;

        public new SmsTreeNode Parent => base.Parent as SmsTreeNode;
    }
}

namespace Microsoft.ConfigurationManagement.AdminConsole.OsdCommon { internal static class NamespaceMarker { } }
namespace AdminUI.TaskSequenceEditor.UserInterface { internal static class NamespaceMarker { } }
