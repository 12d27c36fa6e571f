/*
 * Extends the sqlite-net connection to act as Replicator's IDbConnection and IResource. The base
 * constructor opens the database, so state starts as Open, Open and OpenAsync do nothing, and only
 * Close and Dispose move it to Closed. The ExecuteNonQuery and ExecuteQuery helpers build a
 * SQLiteCommand through CreateCommand, bind positional values or a ScriptCommand's named
 * parameters, and run it. BeginTransaction starts the base transaction and keeps a
 * SQLiteTransaction wrapper, which the Transaction property exposes only while the base still
 * reports an open transaction.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using System.Threading;

using Replicator;
using Replicator.Resource.DbClient;

using TELNORO.Common.Utilities.Service;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.SQLite
{
    public class SQLiteConnection : global::SQLite.SQLiteConnection, IDbConnection, IResource
    {
        private ConnectionState _State = ConnectionState.Open;

        /// <summary>
        /// Internal so SQLiteTransaction.Dispose can tell whether it is still the connection's
        /// current wrapper; it keeps pointing at the last wrapper after commit or rollback.
        /// </summary>
        internal IDbTransaction _Transaction;
        private bool _IsDisposed;

        public Context Context { get; }

        public string ConnectionString
        {
            get => DatabasePath;
        }

        public ConnectionState State
        {
            get => _State;
        }

        public IDbTransaction Transaction
        {
            // Returns null once the base transaction has ended, even though _Transaction still
            // holds the last wrapper.
            get => IsInTransaction ? _Transaction : null;
        }

        public bool IsDisposed
        {
            get => _IsDisposed;
        }

        public SQLiteConnection(SQLiteConnectionString connection) : base(connection)
        { }

        public SQLiteConnection(string path, bool store_dt_ticks = true) : base(path, store_dt_ticks)
        { }

        public SQLiteConnection(string path, SQLiteOpenFlags flags, bool store_dt_ticks = true) : base(path, flags, store_dt_ticks)
        { }

        public void Open()
        { }

        public Task OpenAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public void Close()
        {
            base.Close();

            _State = ConnectionState.Closed;
        }

        void IDbConnection.Close()
        {
            Close();
        }

        /// <summary>
        /// The base transaction is started first, so a wrapper is created only after the base call
        /// has returned; each call replaces the previous wrapper.
        /// </summary>
        public void BeginTransaction()
        {
            base.BeginTransaction();

            _Transaction = new SQLiteTransaction(this);
        }

        IDbTransaction IDbConnection.BeginTransaction()
        {
            BeginTransaction();

            return _Transaction;
        }

        public IDbCommand CreateCommand()
        {
            return new SQLiteCommand(this);
        }

        public int ExecuteNonQuery(string command, params object[] parameters)
        {
            var statement = CreateCommand();

            statement.CommandText = command;
            statement.AddParameters(parameters);

            return statement.ExecuteNonQuery();
        }

        public Task<int> ExecuteNonQueryAsync(string command, CancellationToken token, params object[] parameters)
        {
            var statement = CreateCommand();

            statement.CommandText = command;
            statement.AddParameters(parameters);

            return statement.ExecuteNonQueryAsync(token);
        }

        public int ExecuteNonQuery(ScriptCommand command)
        {
            var statement = CreateCommand();

            statement.CommandText = command.Command;

            foreach (var parameter in command.Parameters)
            {
                statement.AddParameter(parameter.Key, parameter.Value);
            }

            return statement.ExecuteNonQuery();
        }

        public Task<int> ExecuteNonQueryAsync(ScriptCommand command, CancellationToken token)
        {
            var statement = CreateCommand();

            statement.CommandText = command.Command;

            foreach (var parameter in command.Parameters)
            {
                statement.AddParameter(parameter.Key, parameter.Value);
            }

            return statement.ExecuteNonQueryAsync(token);
        }

        /// <summary>
        /// An iterator, so the command is created and bound only when enumeration begins, and each
        /// row comes from SQLiteCommand.ExecuteQuery as a dictionary with numbers as decimal and
        /// date-shaped text as DateTime.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> ExecuteQuery(string query, params object[] parameters)
        {
            var statement = CreateCommand();

            statement.CommandText = query;
            statement.AddParameters(parameters);

            foreach (var row in statement.ExecuteQuery())
            {
                yield return row;
            }
        }

        public IAsyncEnumerable<Dictionary<string, object>> ExecuteQueryAsync(string query, CancellationToken token, params object[] parameters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Uses the base sqlite-net typed ExecuteQuery, which maps columns onto TSource properties,
        /// so the decimal and DateTime conversions of the dictionary path do not apply here.
        /// </summary>
        public IEnumerable<TSource> ExecuteQuery<TSource>(string query, params object[] parameters)
        {
            var command = new SQLiteCommand(this);

            command.CommandText = query;
            command.AddParameters(parameters);

            foreach (var item in command.ExecuteQuery<TSource>())
            {
                yield return item;
            }
        }

        public IAsyncEnumerable<TSource> ExecuteQueryAsync<TSource>(string query, CancellationToken token, params object[] parameters)
        {
            throw new NotSupportedException();
        }

        bool IDbConnection.IsInTransaction
        {
            get => base.IsInTransaction;
        }

        public void Dispose()
        {
            base.Dispose();

            _State = ConnectionState.Closed;
        }

        public ValueTask DisposeAsync()
        {
            Dispose();

            return default;
        }
    }
}
