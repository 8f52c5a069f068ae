// Namespaces the service's files import that declare nothing.
namespace Torritix.Command.vProOutOfBand.CredentialsAPI { }
namespace Common { }
namespace UnifledAlert.Utility { }
namespace TorritixCMSvc.Utility { }
