// Namespaces the files import that declare nothing.
namespace Torritix.CommonFramework.Data { }
namespace Torritix.CommonFramework.Exceptions { }
