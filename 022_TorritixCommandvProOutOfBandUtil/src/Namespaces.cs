// Namespaces that callers import and that hold no type of their own.
namespace Torritix.Command.vProOutOfBand.Utils.Settings.CommonApiData { }
