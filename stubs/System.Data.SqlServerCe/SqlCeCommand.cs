// Stands in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact 4.0): runs one SQL CE
// statement on SQLite, after SqlCeTranslator has rewritten the forms SQLite lacks.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        /// <summary>
        /// CommandType is kept but never read: the text always runs as SQL, so TableDirect, which
        /// SQL CE answers by opening the table the text names, does not work in this stub.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection { get; set; }

        public new SqlCeTransaction Transaction { get; set; }

        public new SqlCeParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _parameters; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        public override void Cancel()
        {
        }

        /// <summary>
        /// Does nothing in this stub, whereas SQL CE compiles the command on its open connection;
        /// here each execution translates the text and builds a fresh SQLite command anyway.
        /// </summary>
        public override void Prepare()
        {
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return Run(() => command.ExecuteNonQuery());
            }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return Run(() => command.ExecuteScalar());
            }
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return (SqlCeDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand command = CreateSqliteCommand();
            return new SqlCeDataReader(Run(() => command.ExecuteReader(behavior)), command);
        }

        /// <summary>
        /// Reads the whole result into memory; an updatable set writes changed rows back by rowid.
        /// </summary>
        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            string sql = SqlCeTranslator.Translate(CommandText);
            string table = null;
            if ((options & ResultSetOptions.Updatable) == ResultSetOptions.Updatable)
            {
                table = SqlCeTranslator.SingleTableOf(sql);
                sql = SqlCeTranslator.WithRowId(sql);
            }
            using (SqliteCommand command = CreateSqliteCommand(sql))
            using (SqliteDataReader reader = Run(() => command.ExecuteReader()))
            {
                return new SqlCeResultSet(reader, Connection, table);
            }
        }

        private SqliteCommand CreateSqliteCommand()
        {
            return CreateSqliteCommand(SqlCeTranslator.Translate(CommandText));
        }

        private SqliteCommand CreateSqliteCommand(string sql)
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The command needs an open connection.");
            }
            SqliteCommand command = Connection.Inner.CreateCommand();
            command.CommandText = sql;
            if (Transaction != null)
            {
                command.Transaction = Transaction.Inner;
            }
            foreach (SqlCeParameter parameter in _parameters.Items)
            {
                string name = parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
                object value = parameter.Value ?? DBNull.Value;
                if (value is Enum)
                {
                    value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                }
                command.Parameters.Add(new SqliteParameter(name, value));
            }
            return command;
        }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message, ex);
            }
        }
    }
}
