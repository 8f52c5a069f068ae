// Namespaces the GUI's files import that hold nothing they use.
namespace Torritix.Command.vProOutOfBand.GUI.Commands { }
namespace Torritix.Command.vProOutOfBand.GUI.Tasks.Remote_Provisioning { }
namespace Torritix.Command.vProOutOfBand.GUI.Utilities { }
namespace Torritix.Command.vProOutOfBand.GUI.Utility { }
namespace Torritix.Command.vProOutOfBand.GUI.Views.MessageBox { }
namespace Torritix.Command.vProOutOfBand.GUI.ViewModels.OobiSubscriptions { }
namespace Torritix.Command.vProOutOfBand.Clusters { }
namespace Torritix.Command.vProOutOfBand.Common { }
namespace Torritix.Command.vProOutOfBand.SCS { }
namespace Torritix.Command.vProOutOfBand.Data.Storage.Helpers { }
namespace Torritix.Command.vProOutOfBand.Data.Storage.DAO.Helpers { }
namespace Torritix.CommonFramework.Interaction { }
namespace Torritix.Utils.Extensions { }
namespace WpfFramework.Child_Forms { }
// Clarity namespaces imported here that hold nothing the GUI uses (an empty namespace of another
// assembly is not seen by this one).
namespace Torritix.Clarity.Controls.Internal { }
namespace Torritix.Clarity.MVVM.Validation { }
namespace Clarity.Globalization { }
