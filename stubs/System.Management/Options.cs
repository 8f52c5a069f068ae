// Stand-in for System.Management: connection, read and write options. The stand-in repository
// needs no credentials; they are kept only as given.
using System;
using System.Collections.Specialized;
using System.Security;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Default = 0,
        Anonymous = 1,
        Identify = 2,
        Impersonate = 3,
        Delegate = 4,
    }

    public enum AuthenticationLevel
    {
        Default = 0,
        None = 1,
        Connect = 2,
        Call = 3,
        Packet = 4,
        PacketIntegrity = 5,
        PacketPrivacy = 6,
        Unchanged = -1,
    }

    public enum PutType
    {
        None = 0,
        UpdateOnly = 1,
        CreateOnly = 2,
        UpdateOrCreate = 3,
    }

    public partial class ManagementNamedValueCollection : NameObjectCollectionBase
    {
    }

    public abstract partial class ManagementOptions
    {
        public ManagementNamedValueCollection Context { get; set; }

        public TimeSpan Timeout { get; set; } = TimeSpan.MaxValue;
    }

    public partial class ConnectionOptions : ManagementOptions
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public SecureString SecurePassword { get; set; }

        public string Authority { get; set; }

        public ImpersonationLevel Impersonation { get; set; } = ImpersonationLevel.Impersonate;

        public AuthenticationLevel Authentication { get; set; } = AuthenticationLevel.Unchanged;

        public bool EnablePrivileges { get; set; }
    }

    public partial class ObjectGetOptions : ManagementOptions
    {
        public ObjectGetOptions()
        {
        }

        public ObjectGetOptions(ManagementNamedValueCollection context, TimeSpan timeout, bool useAmendedQualifiers)
        {
            Context = context;
            Timeout = timeout;
            UseAmendedQualifiers = useAmendedQualifiers;
        }

        public bool UseAmendedQualifiers { get; set; }
    }

    public partial class PutOptions : ManagementOptions
    {
        public PutType Type { get; set; } = PutType.UpdateOrCreate;
    }

    public partial class InvokeMethodOptions : ManagementOptions
    {
    }
}
