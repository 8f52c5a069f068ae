// Namespaces the files and their callers import that declare nothing.
namespace Torritix.CommonFramework.Data { }
namespace Torritix.Command.vProOutOfBand.Data.Database { }
namespace Torritix.Command.vProOutOfBand.Data.Reports.BIOSInventory { }
namespace Torritix.Command.vProOutOfBand.Data.Reports.QuerySystemInformation { }
namespace Torritix.Command.vProOutOfBand.Data.Settings.Power { }
namespace Torritix.Command.vProOutOfBand.Data.Storage.Helpers { }
namespace Torritix.Command.vProOutOfBand.Data.Storage.DAO.Helpers { }
namespace Torritix.CommonFramework.Exceptions { }
