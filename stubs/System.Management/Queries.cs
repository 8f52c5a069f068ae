// Stand-in for System.Management: query texts.
using System;

namespace System.Management
{
    public abstract partial class ManagementQuery
    {
        public virtual string QueryString { get; set; }
    }

    public partial class ObjectQuery : ManagementQuery
    {
        public ObjectQuery()
        {
        }

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    public partial class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery()
        {
        }

        public WqlObjectQuery(string query)
            : base(query)
        {
        }
    }

    /// <summary>A whole SELECT, or a class name.</summary>
    public partial class SelectQuery : WqlObjectQuery
    {
        public SelectQuery(string queryOrClassName)
        {
            // Text starting with select is kept as it stands, without the split into class name
            // and condition that the real SelectQuery makes.
            QueryString = queryOrClassName != null && queryOrClassName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)
                ? queryOrClassName
                : "select * from " + queryOrClassName;
        }
    }
}
