// Stand-in for System.Management: a WMI namespace on a host (\\host\root\cimv2, or root\cimv2 for
// this machine), served from the stand-in repository.
using System;
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementScope
    {
        public ManagementScope()
            : this(new ManagementPath("root\\cimv2"), null)
        {
        }

        public ManagementScope(string path)
            : this(new ManagementPath(path), null)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
            : this(new ManagementPath(path), options)
        {
        }

        /// <summary>
        /// Options are kept but never used here, so no credentials are checked and no host is
        /// contacted, as the real scope does on connecting.
        /// </summary>
        public ManagementScope(ManagementPath path, ConnectionOptions options)
        {
            Path = path ?? new ManagementPath("root\\cimv2");
            Options = options ?? new ConnectionOptions();
        }

        public ManagementPath Path { get; set; }

        public ConnectionOptions Options { get; set; }

        public bool IsConnected { get; private set; }

        /// <summary>Connects to the namespace; a namespace the repository does not hold fails.</summary>
        public void Connect()
        {
            lock (WmiRepository.Sync)
            {
                if (Namespace(false) == null)
                {
                    throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace " + Path.Path);
                }
            }
            IsConnected = true;
        }

        internal string Server => string.IsNullOrEmpty(Path.Server) ? "." : Path.Server;

        internal WmiNamespace Namespace(bool create)
        {
            return WmiRepository.Current.GetNamespace(Server, Path.NamespacePath, create);
        }

        public override string ToString() => Path.Path;
    }
}
