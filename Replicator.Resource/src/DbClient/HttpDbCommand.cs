/*
 * Builds one SQL command for an HttpDbConnection and runs it on the server by posting a JSON body
 * that holds the connection's RequestId, the command text and a name-to-value parameter map.
 * Results come back through the connection's shared post helper, so session retry and error
 * handling happen there. The synchronous members block on their async counterparts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;

using Newtonsoft.Json;

using TELNORO.Common.Utilities.Extension;

namespace Replicator.Resource.DbClient
{
    public class HttpDbCommand : IDbCommand, IDisposable, IAsyncDisposable
    {
        private bool _IsDisposed = false;

        protected internal Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

        public HttpDbConnection Connection { get; }

        IDbConnection IDbCommand.Connection => Connection;

        public string CommandText { get; set; }

        /// <summary>
        /// Each read asks the server whether a transaction is open, so every access costs a
        /// blocking HTTP call.
        /// </summary>
        public IDbTransaction Transaction => Connection.Transaction;

        public bool IsDisposed => _IsDisposed;

        internal HttpDbCommand(HttpDbConnection connection)
        {
            Connection = connection;
        }

        public void AddParameter(string name, object value) 
        {
            Parameters.Add(name, value);
        }
        public void AddParameters(params object[] values) 
        {
            for(var i = 0; i < values.Length; i++)
            { 
                AddParameter(string.Format("@P{0}", i), values[i]);
            }
        }

        public int ExecuteNonQuery() 
            => ExecuteNonQueryAsync(default).GetAwaiter().GetResult();
        public IAsyncEnumerable<Dictionary<string, object>> ExecuteQueryAsync(CancellationToken token) 
            => throw new NotSupportedException();

        public Task<int> ExecuteNonQueryAsync(CancellationToken token)
        {
            return Connection.PostAndDeserializeObjectFromJsonStringAsync<int>(Connection.UriCombine("api/command/execute/nonquery"), CreateCommandStringContent(), token);
        }
        public IEnumerable<Dictionary<string, object>> ExecuteQuery() 
            => ExecuteQueryAsListAsync(default).GetAwaiter().GetResult();
        public Task<List<Dictionary<string, object>>> ExecuteQueryAsListAsync(CancellationToken token)
        {
            return Connection.PostAndDeserializeObjectFromJsonStringAsync<List<Dictionary<string, object>>>(Connection.UriCombine("api/command/execute/query"), CreateCommandStringContent(), token);
        }

        protected StringContent CreateCommandStringContent()
        {
            // Values are serialized with the connection's JsonSettings, so DateTime, decimal,
            // double and float parameters are sent as typed $type/$value objects.
            return new StringContent(JsonConvert.SerializeObject(new { connection_id = Connection.RequestId, Command = CommandText, Parameter = Parameters }, Connection.JsonSettings), Encoding.UTF8, "application/json");
        }

        public void Dispose() 
        {
            // Only sets the flag; no request is sent.
            _IsDisposed = true;
        }
        public ValueTask DisposeAsync()
        {
            Dispose();
            return default;
        }
    }
}
