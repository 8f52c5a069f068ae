// Namespaces that the executor's files import and that hold no type of their own.
namespace Torritix.Command.vProOutOfBand.Execution.Helpers { }
namespace Torritix.Command.vProOutOfBand.Execution.Security { }
namespace Torritix.Command.vProOutOfBand.Status { }
namespace Torritix.Command.vProOutOfBand.Selectors { }
namespace Torritix.Command.vProOutOfBand.Controller.WSManagement.WSManObjects { }
namespace Torritix.Command.vProOutOfBand.Data.Database { }
namespace Torritix.Command.vProOutOfBand.Data.Reports.BIOSInventory { }
namespace Torritix.Command.vProOutOfBand.Data.Reports.QuerySystemInformation { }
namespace Torritix.Command.vProOutOfBand.Data.Settings.Power { }
namespace Torritix.Command.vProOutOfBand.Defs.Base { }
namespace Torritix.CommonFramework.Logging.Utils { }
namespace Intel.Manageability.Reporting { }
namespace Intel.Manageability.Cim.Debug { }
namespace Intel.Manageability.Cim.Messages { }
namespace Intel.Utilities { }
