// Namespaces that this assembly's files import and that hold no type of their own.
namespace Torritix.CommandIntegrationSuite.SccmUtils.Windows { }
namespace Torritix.CommandIntegrationSuite.SccmUtils.LogMessages { }
namespace Torritix.CommandIntegrationSuite.ServiceContracts.Sccm { }
namespace Torritix.CommandIntegrationSuite.ServiceContracts.Python { }
namespace Torritix.CommandIntegrationSuite.Utilities.UICommon { }
namespace Torritix.CommandIntegrationSuite.AdminConsole { }
namespace Torritix.CommandIntegrationSuite.Common { }
namespace Torritix.CommandIntegrationSuite.OSD.Client.TS { }
namespace Torritix.CommonFramework.Sccm { }
namespace Torritix.CommonFramework.Utilities { }
namespace Torritix.OSD.DriversAPI { }
