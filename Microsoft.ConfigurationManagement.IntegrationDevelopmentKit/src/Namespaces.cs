// Namespaces that files import and that hold no type this part uses.
namespace Torritix.Common { }
