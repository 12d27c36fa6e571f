/*
 * Wraps commit and rollback of the server-side transaction for a connection's session. Each call
 * posts the connection's RequestId through the connection's shared helper, so a lost session is
 * retried the same way as any other call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Replicator.Resource.DbClient 
{
    public class HttpDbTransaction : IDbTransaction, IDisposable, IAsyncDisposable
    {
        public HttpDbConnection Connection { get; }

        IDbConnection IDbTransaction.Connection => Connection;

        /// <summary>
        /// Reports the connection's server-side disposed state through a blocking HTTP call, not
        /// anything held by this object.
        /// </summary>
        public bool IsDisposed => Connection.IsDisposed;

        internal HttpDbTransaction(HttpDbConnection connection)
        {
            Connection = connection;
        }

        public void Commit() 
            => CommitAsync(default).GetAwaiter().GetResult();
        public Task CommitAsync(CancellationToken token)
        {
            // Commits whatever transaction the session has open. This object holds no state of its
            // own, so the same instance serves every BeginTransaction.
            return Connection.PostAndDeserializeObjectFromJsonStringAsync<object>(Connection.UriCombine("api/database/trx/commit"), Connection.GetJsonStringContent(Connection.RequestId), token);
        }
        public void Rollback()
            => RollbackAsync(default).GetAwaiter().GetResult();
        public Task RollbackAsync(CancellationToken token)
        {
            return Connection.PostAndDeserializeObjectFromJsonStringAsync<object>(Connection.UriCombine("api/database/trx/rollback"), Connection.GetJsonStringContent(Connection.RequestId), token);
        }

        public void Dispose() { return; }
        public ValueTask DisposeAsync()
        {
            Dispose();
            return default;
        }
    }
}
