// Namespaces that this assembly's files import and that hold no type of their own.
namespace Torritix.CommonFramework.Common { }
namespace Torritix.CommonFramework.Creator { }
namespace Torritix.CommonFramework.Integration { }
namespace Torritix.CommonFramework.Utility { }
namespace Torritix.CommonFramework.Application { }
namespace Torritix.CommonFramework.FileSystem { }
namespace Torritix.CommandIntegrationSuite.UiCommon.CustomControls { }
namespace Torritix.CommandIntegrationSuite.UiCommon.Interfaces { }
namespace Torritix.CommandIntegrationSuite.UiCommon.UiDataObject { }
namespace Torritix.CommandIntegrationSuite.UiCommon.UiHelpers { }
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.ActivityManager.Activity { }
namespace Torritix.CommandIntegrationSuite.SoftwareGallery.ActivityManager.Shared { }
namespace Services.Contracts.ReturnTypes.Enums { }
namespace Util { }
namespace ServiceContracts.Sccm.Objects { }
