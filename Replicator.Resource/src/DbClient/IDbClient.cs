/*
 * Declares the connection, command and transaction contracts that the HTTP client classes
 * implement, plus a flag set for connection state. Most operations have a blocking form and an
 * async form that takes a CancellationToken. Commands and transactions each point back to the
 * connection they belong to.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Replicator.Resource.DbClient
{
    /// <summary>
    /// Values are distinct bits, so states can combine: Open | Executing is 0x0005. Test a bit with
    /// (state &amp; Open) != 0.
    /// </summary>
    [Flags]
    public enum ConnectionState
    {
        /// <summary>
        /// Closed is zero, so HasFlag(Closed) is true for every value; compare with == to check for
        /// it.
        /// </summary>
        Closed = 0x0000,
        Open = 0x0001,
        Connecting = 0x0002,
        Executing = 0x0004,
        Fetching = 0x0008,
        Broken = 0x0010
    }

    public interface IDbCommand : IDisposable, IAsyncDisposable
    {
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; }
        string CommandText { get; set; }

        bool IsDisposed { get; }

        void AddParameter(string name, object value);
        void AddParameters(params object[] values);

        int ExecuteNonQuery();
        Task<int> ExecuteNonQueryAsync(CancellationToken token);

        IEnumerable<Dictionary<string, object>> ExecuteQuery();
        IAsyncEnumerable<Dictionary<string, object>> ExecuteQueryAsync(CancellationToken token);
    }

    public interface IDbConnection : IResource, IDisposable, IAsyncDisposable
    {
        string ConnectionString { get; }

        ConnectionState State { get; }
        IDbTransaction Transaction { get; }
        bool IsInTransaction { get; }
        bool IsDisposed { get; }

        void Open();
        Task OpenAsync(CancellationToken token);

        void Close();

        IDbTransaction BeginTransaction();

        IDbCommand CreateCommand();

        /// <summary>
        /// Convenience forms that create a command, set its text and positional parameters, and run
        /// it in one call.
        /// </summary>
        int ExecuteNonQuery(string command, params object[] parameters);
        Task<int> ExecuteNonQueryAsync(string command, CancellationToken token, params object[] parameters);

        int ExecuteNonQuery(TELNORO.Common.Utilities.Service.ScriptCommand command);
        Task<int> ExecuteNonQueryAsync(TELNORO.Common.Utilities.Service.ScriptCommand command, CancellationToken token);

        IEnumerable<Dictionary<string, object>> ExecuteQuery(string query, params object[] parameters);
        IAsyncEnumerable<Dictionary<string, object>> ExecuteQueryAsync(string query, CancellationToken token, params object[] parameters);

        IEnumerable<TSource> ExecuteQuery<TSource>(string query, params object[] parameters);
        IAsyncEnumerable<TSource> ExecuteQueryAsync<TSource>(string query, CancellationToken token, params object[] parameters);
    }

    public interface IDbTransaction : IDisposable, IAsyncDisposable
    {
        IDbConnection Connection { get; }

        bool IsDisposed { get; }

        void Commit();
        Task CommitAsync(CancellationToken token);

        void Rollback();
        Task RollbackAsync(CancellationToken token);
    }
}
