// Stand-in for System.Management: connection, read and write options. The stand-in repository
// needs none of them; credentials are kept only as given.
using System;
using System.Collections.Specialized;
using System.Security;

namespace System.Management
{
    /// <summary>
    /// Only two of the levels the real AuthenticationLevel enum declares.
    /// </summary>
    public enum AuthenticationLevel
    {
        PacketPrivacy = 6,
        Unchanged = -1,
    }

    public enum PutType
    {
        UpdateOnly = 1,
        CreateOnly = 2,
        UpdateOrCreate = 3,
    }

    public partial class ManagementNamedValueCollection : NameObjectCollectionBase
    {
    }

    public abstract partial class ManagementOptions
    {
    }

    public partial class ConnectionOptions : ManagementOptions
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public SecureString SecurePassword { get; set; }

        public AuthenticationLevel Authentication { get; set; } = AuthenticationLevel.Unchanged;

        public bool EnablePrivileges { get; set; }
    }

    public partial class ObjectGetOptions : ManagementOptions
    {
        /// <summary>
        /// All three arguments are dropped; the real class keeps them as Context, Timeout and
        /// UseAmendedQualifiers.
        /// </summary>
        public ObjectGetOptions(ManagementNamedValueCollection context, TimeSpan timeout, bool useAmendedQualifiers)
        {
        }
    }

    public partial class PutOptions : ManagementOptions
    {
        public PutType Type { get; set; } = PutType.UpdateOrCreate;
    }

    public partial class InvokeMethodOptions : ManagementOptions
    {
    }
}
