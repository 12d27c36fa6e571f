/*
 * Checks that an HTTP-backed SQLite connection to a local test server keeps committed work and
 * drops rolled-back work. The test opens the connection, creates a table, commits one insert,
 * rolls back a second and reads the table back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Replicator.Resource.DbClient;
using Xunit;

namespace InspectionAndroid.Tests
{
    public class HttpDbTests
    {
        [Fact]
        public async Task AnInsertIsCommittedAndAnotherRolledBack()
        {
            using TestServer server = new TestServer();
            // A new Guid on each run gives every connection its own identifier.
            await using HttpDbConnection connection = await HttpDbConnection.CreateSQLiteAsync(Guid.NewGuid().ToString(), server.Url, "Data Source=remote.db");
            await connection.OpenAsync(default);
            Assert.Equal(ConnectionState.Open, connection.State);
            await connection.ExecuteNonQueryAsync("CREATE TABLE NOTE (ID INTEGER, TEXT TEXT, AT TEXT)", default);

            IDbTransaction kept = connection.BeginTransaction();
            Assert.True(connection.IsInTransaction);
            // The trailing arguments bind to @P0, @P1 and @P2 in order, and the returned 1 is the
            // count of rows affected.
            Assert.Equal(1, await connection.ExecuteNonQueryAsync("INSERT INTO NOTE VALUES (@P0, @P1, @P2)", default, 1, "kept", new DateTime(2026, 12, 1, 8, 30, 0)));
            kept.Commit();
            IDbTransaction dropped = connection.BeginTransaction();
            await connection.ExecuteNonQueryAsync("INSERT INTO NOTE VALUES (@P0, @P1, @P2)", default, 2, "dropped", DateTime.Now);
            dropped.Rollback();

            var rows = await connection.ExecuteQueryAsListAsync("SELECT ID, TEXT, AT FROM NOTE", default);
            // Assert.Single proves that only the committed row remains.
            Assert.Equal("kept", Assert.Single(rows)["TEXT"]);
            // The stored value must come back as an equal DateTime, not as text.
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), rows[0]["AT"]);
            // Once the commit and the rollback are done, no transaction stays open.
            Assert.False(connection.IsInTransaction);
        }
    }
}
