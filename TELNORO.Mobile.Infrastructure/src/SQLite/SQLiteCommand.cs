/*
 * Extends the sqlite-net command so it can serve as Replicator's IDbCommand, binding parameters by
 * name and running statements either as non-queries through the base class or as row queries that
 * yield one dictionary per row. The query path reaches two non-public base methods, Prepare and
 * ReadCol, through cached reflection, so it reuses the base class's own statement preparation and
 * value conversion. Instances come from SQLiteConnection, and the current transaction is read from
 * that connection rather than stored here.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;

using System.Threading.Tasks;
using System.Threading;

using SQLitePCL;

using SQLite;

using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Infrastructure.SQLite
{
    public class SQLiteCommand : global::SQLite.SQLiteCommand, IDbCommand
    {
        /// <summary>
        /// Looked up once for the type; Invoke then runs the base method against this instance, so
        /// both calls depend on the base class keeping these non-public signatures.
        /// </summary>
        private static readonly MethodInfo _PrepareMethodInfo = typeof(global::SQLite.SQLiteCommand).GetMethod("Prepare", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo _ReadColMethodInfo = typeof(global::SQLite.SQLiteCommand).GetMethod("ReadCol", BindingFlags.Instance | BindingFlags.NonPublic);

        private static readonly Type _TextType = typeof(string);
        /// <summary>
        /// Integer and float columns both map to decimal, so a caller of ExecuteQuery sees decimal
        /// for every SQLite numeric value.
        /// </summary>
        private static readonly Type _IntType = typeof(decimal);
        private static readonly Type _FloatType = typeof(decimal);
        private static readonly Type _ObjectType = typeof(object);

        private bool _IsDisposed;

        public IDbConnection Connection { get; }
        public IDbTransaction Transaction
        {
            get => Connection.Transaction;
        }

        public bool IsDisposed
        {
            get => _IsDisposed;
        }

        string IDbCommand.CommandText
        {
            get => base.CommandText;
            set => base.CommandText = value;
        }

        internal SQLiteCommand(SQLiteConnection connection) : base(connection)
        {
            Connection = connection;
        }

        /// <summary>
        /// A DateTime is turned into invariant 'yyyy-MM-dd HH:mm:ss' text before binding, which
        /// drops fractional seconds and the DateTime kind; ExecuteQuery parses that same pattern
        /// back into DateTime. Any other value goes to the base Bind unchanged.
        /// </summary>
        public void AddParameter(string name, object value)
        {
            if (value is DateTime date)
            {
                value = date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }

            Bind(name, value);
        }

        public void AddParameters(params object[] values)
        {
            for (var count = 0; count < values.Length; count += 1)
            {
                AddParameter($"@P{count}", values[count]);
            }
        }

        /// <summary>
        /// Returns a raw prepared statement from the base class; whoever calls this owns the handle
        /// and must finalize it, as ExecuteQuery does in its finally block.
        /// </summary>
        public sqlite3_stmt Prepare()
        {
            return (sqlite3_stmt)_PrepareMethodInfo.Invoke(this, new object [] { });
        }

        public SQLite3.Result Step(sqlite3_stmt stmt)
        {
            return SQLite3.Step(stmt);
        }

        public int ColumnCount(sqlite3_stmt stmt)
        {
            return SQLite3.ColumnCount(stmt);
        }

        public string GetColumnName(sqlite3_stmt stmt, int index)
        {
            return SQLite3.ColumnName16(stmt, index);
        }

        public IEnumerable<string> GetColumnNames(sqlite3_stmt stmt)
        {
            for (var position = 0; position < ColumnCount(stmt); position += 1)
            {
                yield return GetColumnName(stmt, position);
            }
        }

        public SQLite3.ColType ColumnType(sqlite3_stmt stmt, int index)
        {
            return SQLite3.ColumnType(stmt, index);
        }

        public object ReadCol(sqlite3_stmt stmt, int index, SQLite3.ColType type, Type target)
        {
            return _ReadColMethodInfo.Invoke(this, new object[] { stmt, index, type, target });
        }

        /// <summary>
        /// An iterator, so nothing is prepared until the first MoveNext, and the statement is
        /// finalized when enumeration ends or the enumerator is disposed early. Each row is a fresh
        /// dictionary keyed by column name; if two columns share a name, the later one overwrites
        /// the earlier in that row.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> ExecuteQuery()
        {
            using (var stmt = Prepare())
            {
                try
                {
                    var textType = _TextType;
                    var intType = _IntType;
                    var floatType = _FloatType;
                    var objectType = _ObjectType;

                    var columns = GetColumnNames(stmt).ToArray();

                    while (SQLite3.Step(stmt) == SQLite3.Result.Row)
                    {
                        var row = new Dictionary<string, object>();

                        for (var column = 0; column < columns.Length; column += 1)
                        {
                            // Read for each row because SQLite types each value, not each column,
                            // so the same column can switch between text, number and null from row
                            // to row.
                            var type = SQLite3.ColumnType(stmt, column);

                            Type target;

                            // Blob columns are read as byte arrays; null columns fall through to object.
                            if (type == SQLite3.ColType.Text) target = textType;
                            else if (type == SQLite3.ColType.Integer) target = intType;
                            else if (type == SQLite3.ColType.Float) target = floatType;
                            else if (type == SQLite3.ColType.Blob) target = typeof(byte[]);
                            else target = objectType;

                            var result = ReadCol(stmt, column, type, target);

                            if (type == SQLite3.ColType.Text)
                            {
                                var value = (string)result;

                                // Any text value that exactly matches one of these patterns comes
                                // back as DateTime, whether or not the column was meant to hold a
                                // date; text with fractional seconds or an offset stays a string.
                                var formats = new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss" };

                                if (DateTime.TryParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                                    result = date;
                            }

                            row[columns[column]] = result;
                        }

                        yield return row;
                    }
                }
                finally
                {
                    SQLite3.Finalize(stmt);
                }
            }
        }

        public IAsyncEnumerable<Dictionary<string, object>> ExecuteQueryAsync(CancellationToken token)
        {
            throw new NotSupportedException();
        }

        public Task<int> ExecuteNonQueryAsync(CancellationToken token)
        {
            return Task.Run(base.ExecuteNonQuery);
        }

        public void Dispose()
        {
            _IsDisposed = true;
        }

        public ValueTask DisposeAsync()
        {
            Dispose();

            return default;
        }

        int IDbCommand.ExecuteNonQuery()
        {
            return base.ExecuteNonQuery();
        }
    }
}
