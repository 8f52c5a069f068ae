// Stands in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact 4.0): the error a SQL CE call
// raises.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        internal SqlCeException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
