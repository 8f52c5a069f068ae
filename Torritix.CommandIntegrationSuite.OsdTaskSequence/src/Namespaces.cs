// Namespaces that this assembly's files import and that hold no type of their own.
namespace Torritix.CommandIntegrationSuite.SccmUtilsProperties { }
namespace Torritix.CommandIntegrationSuite.SccmUtils.Common { }
