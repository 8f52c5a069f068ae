// Stands in for System.Data.SqlServerCe.SqlCeException (SQL Server Compact 4.0): the error a SQL CE call
// raises, carrying the engine's native error number.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public sealed class SqlCeException : DbException
    {
        /// <summary>SQL CE native error: the database file cannot be found.</summary>
        internal const int FileNotFound = 25046;

        /// <summary>SQL CE native error: the file exists already (CreateDatabase).</summary>
        internal const int FileAlreadyExists = 25114;

        /// <summary>SQL CE native error: the database file is not valid or is corrupted.</summary>
        internal const int NotADatabase = 25017;

        /// <summary>SQL CE native error: a statement the engine could not run.</summary>
        internal const int StatementFailed = 25501;

        internal SqlCeException(int nativeError, string message)
            : this(nativeError, message, null)
        {
        }

        internal SqlCeException(int nativeError, string message, Exception innerException)
            : base(message, innerException)
        {
            NativeError = nativeError;
        }

        public int NativeError { get; private set; }
    }
}
