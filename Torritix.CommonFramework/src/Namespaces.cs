// Namespaces that this assembly's files import and that hold no type of their own.
namespace Torritix.CommonFramework.Xml { }
namespace Torritix.CommonFramework.Exceptions { }
