// Stand-in for System.Management: a WMI path, [\\server\namespace:]class[.key=value,...].
using System;
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementPath
    {
        public ManagementPath()
            : this(string.Empty)
        {
        }

        public ManagementPath(string path)
        {
            // Any text is kept as given; the real ManagementPath parses the path here and throws
            // for one it cannot read.
            Path = path ?? string.Empty;
        }

        public string Path { get; set; }

        public string Server
        {
            get
            {
                string p = Path.Replace('/', '\\');
                if (!p.StartsWith("\\\\", StringComparison.Ordinal)) return string.Empty;
                int slash = p.IndexOf('\\', 2);
                return slash < 0 ? p.Substring(2) : p.Substring(2, slash - 2);
            }
        }

        /// <summary>The namespace part without the server, e.g. root\sms\site_ABC.</summary>
        public string NamespacePath
        {
            get
            {
                string p = Path.Replace('/', '\\');
                if (p.StartsWith("\\\\", StringComparison.Ordinal))
                {
                    int slash = p.IndexOf('\\', 2);
                    p = slash < 0 ? string.Empty : p.Substring(slash + 1);
                }
                int colon = p.IndexOf(':');
                if (colon >= 0) return p.Substring(0, colon);
                return p.IndexOf('.') < 0 && p.IndexOf('=') < 0 && (p.Contains("\\") || p.StartsWith("root", StringComparison.OrdinalIgnoreCase)) ? p : string.Empty;
            }
        }

        public string ClassName => IsNamespaceOnly ? string.Empty : new ObjectPathParser(Path).ClassName;

        public string RelativePath
        {
            get
            {
                int colon = Path.IndexOf(':');
                return IsNamespaceOnly ? string.Empty : colon < 0 ? Path : Path.Substring(colon + 1);
            }
        }

        private bool IsNamespaceOnly => Path.IndexOf(':') < 0 && NamespacePath.Length > 0;

        public override string ToString() => Path;
    }
}
