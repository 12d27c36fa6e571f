using Replicator.Resource.DbClient;

using System.Threading.Tasks;
using System.Threading;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.SQLite
{
    /// <summary>
    /// Thin wrapper that delegates commit and rollback to the owning connection.
    /// </summary>
    public class SQLiteTransaction : IDbTransaction
    {
        private bool _IsDisposed;

        protected SQLiteConnection Connection { get; }

        IDbConnection IDbTransaction.Connection
        {
            get => Connection;
        }

        public bool IsDisposed
        {
            get => _IsDisposed;
        }

        internal SQLiteTransaction(SQLiteConnection connection)
        {
            Connection = connection;
        }

        public void Commit()
        {
            Connection.Commit();
        }

        public Task CommitAsync(CancellationToken token)
        {
            // Token is ignored; Commit runs on the thread pool.
            return Task.Run(Commit);
        }

        public void Rollback()
        {
            Connection.Rollback();
        }

        public Task RollbackAsync(CancellationToken token)
        {
            return Task.Run(Rollback);
        }

        public void Dispose()
        {
            _IsDisposed = true;

            // After commit or rollback there is no open transaction, or a later one that belongs to
            // another wrapper, so disposing does nothing.
            if (!Connection.IsInTransaction || Connection._Transaction != this)
            {
                return;
            }

            // When still in a transaction, the pending work is rolled back.
            Connection.Rollback();
        }

        public ValueTask DisposeAsync()
        {
            Dispose();

            return default;
        }
    }
}
