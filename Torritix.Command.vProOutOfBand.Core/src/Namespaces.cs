// Namespaces that this assembly's files import and that hold no type of their own.
namespace Torritix.Command.vProOutOfBand.Core.Reports { }
namespace Torritix.Command.vProOutOfBand.Utils.Settings.CommonApiData { }
