// Replacement of the office service (stubs/InspectionServer): the HttpDb sessions that 014
// DbClient/HttpDbConnection.cs, HttpDbCommand.cs and HttpDbTransaction.cs call. A session is one
// SQLite connection held under the client's connection id; its connection string arrives encrypted
// as HttpDbConnection encrypts it (003 Encryption.AES256Encrypt), and a relative Data Source is a
// file in the data folder. Plain calls carry the connection id as a JSON string; commands carry
// {"connection_id", "Command", "Parameter": {"@P0": value}}, where dates and real numbers come as
// {"$type", "$value"} (HttpDbConnection.HttpDbJsonConverter). An id that the service does not hold
// answers "request id is not found", on which the client creates its session again.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Replicator.Resource.DbClient;
using TELNORO.Common.Encryption.V2;

namespace InspectionServer
{
    public static class HttpDbSessions
    {
        private class Session
        {
            public SqliteConnection Connection;
            public SqliteTransaction Transaction;

            public void Dispose()
            {
                Transaction?.Dispose();
                Connection.Dispose();
            }
        }

        /// <summary>
        /// The password that HttpDbConnection encrypts the connection string with, taken from it.
        /// </summary>
        private static readonly string _Password = Encoding.ASCII.GetString((byte[])typeof(HttpDbConnection)
            .GetField("_HashCodeInBytes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));

        private static readonly ConcurrentDictionary<string, Session> _Sessions = new ConcurrentDictionary<string, Session>();

        public static void Map(WebApplication app, string data_folder)
        {
            app.MapPost("/api/database/create", async (HttpRequest request) =>
            {
                JObject body = await Program.ReadJson<JObject>(request);
                string platform = (string)body["platform"];
                if (!string.Equals(platform, "SQLite", StringComparison.OrdinalIgnoreCase))
                    return Program.Error(400, $"The platform '{platform}' is not supported.");

                SqliteConnectionStringBuilder connection_string = new SqliteConnectionStringBuilder(Encryption.AES256Decrypt<ASCIIEncoding>(_Password, (string)body["connectionString"]));
                if (connection_string.DataSource != "" && connection_string.DataSource != ":memory:")
                    connection_string.DataSource = Path.GetFullPath(connection_string.DataSource, data_folder);

                Session session = new Session { Connection = new SqliteConnection(connection_string.ToString()) };
                _Sessions.AddOrUpdate((string)body["connection_id"], session, (id, old) => { lock (old) old.Dispose(); return session; });
                return Program.Json(true);
            });

            MapCall(app, "/api/database/open", x => { x.Connection.Open(); return true; });
            MapCall(app, "/api/database/close", x =>
            {
                x.Transaction?.Dispose();
                x.Transaction = null;
                x.Connection.Close();
                return true;
            });
            MapCall(app, "/api/database/state", x => (int)x.Connection.State);
            MapCall(app, "/api/database/disposed", x => false);
            MapCall(app, "/api/database/trx/status", x => x.Transaction != null);
            MapCall(app, "/api/database/trx/begin", x => { x.Transaction = x.Connection.BeginTransaction(); return true; });
            MapCall(app, "/api/database/trx/commit", x =>
            {
                (x.Transaction ?? throw new InvalidOperationException("No transaction is open.")).Commit();
                x.Transaction.Dispose();
                x.Transaction = null;
                return true;
            });
            MapCall(app, "/api/database/trx/rollback", x =>
            {
                (x.Transaction ?? throw new InvalidOperationException("No transaction is open.")).Rollback();
                x.Transaction.Dispose();
                x.Transaction = null;
                return true;
            });

            MapCommand(app, "/api/command/execute/nonquery", x => x.ExecuteNonQuery());
            MapCommand(app, "/api/command/execute/query", x => Store.Query(x));
        }

        private static void MapCall(WebApplication app, string path, Func<Session, object> call)
        {
            app.MapPost(path, async (HttpRequest request) =>
            {
                string id = (string)await Program.ReadJson<JValue>(request);
                if (id == null || !_Sessions.TryGetValue(id, out Session session))
                    return Program.Error(404, "request id is not found");

                lock (session)
                    return Program.Json(call(session));
            });
        }

        private static void MapCommand(WebApplication app, string path, Func<SqliteCommand, object> execute)
        {
            app.MapPost(path, async (HttpRequest request) =>
            {
                JObject body = await Program.ReadJson<JObject>(request, DateParseHandling.None);
                string id = (string)body["connection_id"];
                if (id == null || !_Sessions.TryGetValue(id, out Session session))
                    return Program.Error(404, "request id is not found");

                lock (session)
                {
                    using SqliteCommand command = session.Connection.CreateCommand();
                    command.Transaction = session.Transaction;
                    command.CommandText = (string)body["Command"];
                    foreach (JProperty parameter in (body["Parameter"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                        Store.Bind(command, parameter.Name, Value(parameter.Value));
                    return Program.Json(execute(command));
                }
            });
        }

        private static object Value(JToken token)
        {
            if (token is not JObject typed)
                return ((JValue)token).Value;

            string value = (string)typed["$value"];
            switch ((string)typed["$type"])
            {
                case "System.DateTime":
                    // The date as the client wrote it, without moving it to this machine's zone.
                    return DateTimeOffset.Parse(value, CultureInfo.InvariantCulture).DateTime;
                case "System.Decimal":
                    return decimal.Parse(value, CultureInfo.InvariantCulture);
                case "System.Double":
                    return double.Parse(value, CultureInfo.InvariantCulture);
                case "System.Single":
                    return float.Parse(value, CultureInfo.InvariantCulture);
                default:
                    throw new InvalidDataException($"A parameter of type '{typed["$type"]}' is not supported.");
            }
        }
    }
}
