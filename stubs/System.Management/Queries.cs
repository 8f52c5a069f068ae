// Stand-in for System.Management: query texts.
using System;

namespace System.Management
{
    public abstract partial class ManagementQuery
    {
        public virtual string QueryString { get; set; }

        public virtual string QueryLanguage { get; set; } = "WQL";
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

    /// <summary>A whole SELECT, or a class name with an optional condition.</summary>
    public partial class SelectQuery : WqlObjectQuery
    {
        public SelectQuery()
        {
        }

        public SelectQuery(string queryOrClassName)
        {
            QueryString = queryOrClassName != null && queryOrClassName.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)
                ? queryOrClassName
                : "select * from " + queryOrClassName;
        }

        public SelectQuery(string className, string condition)
        {
            QueryString = "select * from " + className + (string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition);
        }
    }
}
