// Namespaces that this assembly's files import and that hold no type of their own.
namespace Torritix.CommandIntegrationSuite.SccmUtils.Exceptions { }
namespace Torritix.CommandIntegrationSuite.SccmUtils.Logger { }
namespace Torritix.CommandIntegrationSuite.SccmUtils.Utils { }
namespace Torritix.CommandIntegrationSuite.SccmObjectSupplier { }
namespace Torritix.CommandIntegrationSuite.SccmUtils.SoftwarePackages { }
