// Stands in for System.Data.SqlServerCe.SqlCeResultSet, ResultSetOptions and ResultSetView (SQL Server
// Compact 4.0): a scrollable result held in memory; on an updatable set, SetX and Update write the
// current row back to its table.
using System.Collections.Generic;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions
    {
        Updatable = 2,
        Scrollable = 4
    }

    public sealed class ResultSetView
    {
        private readonly SqlCeResultSet _resultSet;

        internal ResultSetView(SqlCeResultSet resultSet)
        {
            _resultSet = resultSet;
        }

        public int Count
        {
            get { return _resultSet.RowCount; }
        }
    }

    public sealed class SqlCeResultSet : SqlCeDataReader
    {
        private readonly List<string> _names = new List<string>();
        private readonly List<object[]> _rows = new List<object[]>();
        private readonly Dictionary<int, object> _changes = new Dictionary<int, object>();
        private readonly SqlCeConnection _connection;
        private readonly string _table;
        private readonly int _offset;
        private int _position = -1;

        /// <summary>
        /// When table is set, the first column of reader is the rowid that Update writes back by.
        /// </summary>
        internal SqlCeResultSet(SqliteDataReader reader, SqlCeConnection connection, string table)
        {
            _connection = connection;
            _table = table;
            _offset = table == null ? 0 : 1;
            for (int i = _offset; i < reader.FieldCount; i++)
            {
                _names.Add(reader.GetName(i));
            }
            while (SqlCeCommand.Run(() => reader.Read()))
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                _rows.Add(row);
            }
            ResultSetView = new ResultSetView(this);
        }

        public ResultSetView ResultSetView { get; private set; }

        internal int RowCount
        {
            get { return _rows.Count; }
        }

        public override int FieldCount
        {
            get { return _names.Count; }
        }

        public override bool HasRows
        {
            get { return _rows.Count > 0; }
        }

        public override bool IsClosed
        {
            get { return false; }
        }

        public override int RecordsAffected
        {
            get { return -1; }
        }

        public bool ReadFirst()
        {
            _changes.Clear();
            _position = 0;
            return _rows.Count > 0;
        }

        public override bool Read()
        {
            _changes.Clear();
            if (_position < _rows.Count)
            {
                _position++;
            }
            return _position < _rows.Count;
        }

        public override bool NextResult()
        {
            return false;
        }

        /// <summary>
        /// Close does nothing in this stub and IsClosed stays false, unlike SQL CE, whose result
        /// set closes the way its data reader does.
        /// </summary>
        public override void Close()
        {
        }

        public override string GetName(int ordinal)
        {
            return _names[ordinal];
        }

        public override int GetOrdinal(string name)
        {
            int index = _names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new IndexOutOfRangeException(name);
            }
            return index;
        }

        public override string GetDataTypeName(int ordinal)
        {
            return GetFieldType(ordinal).Name;
        }

        /// <summary>
        /// The type here comes from the current row's value, so it needs a current row and gives
        /// DBNull for a null value, whereas SQL CE reports the column's declared type from its
        /// schema.
        /// </summary>
        public override Type GetFieldType(int ordinal)
        {
            return GetValue(ordinal).GetType();
        }

        public override object GetValue(int ordinal)
        {
            if (_position < 0 || _position >= _rows.Count)
            {
                throw new InvalidOperationException("No data exists for the row/column.");
            }
            object changed;
            return _changes.TryGetValue(ordinal, out changed) ? changed : _rows[_position][ordinal + _offset];
        }

        /// <summary>
        /// String is the only typed setter in this stub, whereas SQL CE's result set has one setter
        /// for each type.
        /// </summary>
        public void SetString(int ordinal, string value)
        {
            SetValue(ordinal, value);
        }

        /// <summary>
        /// This method is private here, whereas SQL CE's result set has a public SetValue.
        /// </summary>
        private void SetValue(int ordinal, object value)
        {
            if (_table == null)
            {
                throw new InvalidOperationException("The result set is not updatable.");
            }
            GetValue(ordinal);
            _changes[ordinal] = value ?? DBNull.Value;
        }

        /// <summary>
        /// Writes the values set on the current row to the table.
        /// </summary>
        public void Update()
        {
            if (_changes.Count == 0)
            {
                return;
            }
            using (SqliteCommand command = _connection.Inner.CreateCommand())
            {
                List<string> sets = new List<string>();
                foreach (KeyValuePair<int, object> change in _changes)
                {
                    string parameter = "@p" + change.Key.ToString(CultureInfo.InvariantCulture);
                    sets.Add("[" + _names[change.Key] + "]=" + parameter);
                    command.Parameters.Add(new SqliteParameter(parameter, change.Value));
                    _rows[_position][change.Key + _offset] = change.Value;
                }
                command.CommandText = "UPDATE [" + _table + "] SET " + string.Join(",", sets.ToArray()) + " WHERE rowid=@rowid";
                command.Parameters.Add(new SqliteParameter("@rowid", _rows[_position][0]));
                SqlCeCommand.Run(() => command.ExecuteNonQuery());
            }
            _changes.Clear();
        }
    }
}
