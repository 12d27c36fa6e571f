/*
 * Acts as a client-side database connection whose work all runs on a remote HTTP service, under a
 * RequestId that names a server-side session. A connection can only be made through
 * CreateSQLiteAsync, which registers the session by posting the platform, the id and the
 * AES-encrypted connection string before it returns. Every other call posts JSON to a path under
 * Uri through PostAndDeserializeObjectFromJsonStringAsync, which re-registers the session and
 * retries once when the server no longer knows the id. Commands and the single transaction object
 * are thin wrappers that call back into that helper. Property getters such as State block on
 * network calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Encryption.V2;

namespace Replicator.Resource.DbClient
{
    public class HttpDbConnection : IDbConnection, IResource, IDisposable, IAsyncDisposable
    {
        protected internal HttpClient Http { get; }
        /// <summary>
        /// Used for request bodies: TypeNameHandling.Auto plus HttpDbJsonConverter, which tags
        /// DateTime and floating or decimal values with their type.
        /// </summary>
        protected internal JsonSerializerSettings JsonSettings { get; }

        /// <summary>
        /// Decoded as ASCII and passed as the key to AES256Encrypt when RequestConnectionAsync
        /// sends the connection string.
        /// </summary>
        private static readonly byte[] _HashCodeInBytes = Encoding.ASCII.GetBytes("ENCRYPTION_KEY_PLACEHOLDER");

        /// <summary>
        /// Responses are deserialized with TypeNameHandling.None, so type names in a reply are not
        /// used to choose the created type.
        /// </summary>
        private readonly JsonSerializerSettings _ResponseJsonSettings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.None
            };

        /// <summary>
        /// The one transaction object for this connection; BeginTransactionAsync and the
        /// Transaction getter both hand out this same instance.
        /// </summary>
        private IDbTransaction _Transaction;

        public Context Context { get; }

        public string Platform { get; }
        public string RequestId { get; }
        public string Uri { get; }
        public string ConnectionString { get; }

        /// <summary>
        /// Each read of State, IsInTransaction or IsDisposed is a blocking HTTP round trip, so read
        /// the value once and keep it when checking repeatedly.
        /// </summary>
        public ConnectionState State => GetStateAsync(default).GetAwaiter().GetResult();
        public IDbTransaction Transaction 
        {
            get 
            {
                // Returns the shared transaction only while the server reports one open; otherwise
                // returns null.
                if (IsInTransaction)
                    return _Transaction;

                return null;
            }
        }
        public bool IsInTransaction => IsInTransactionAsync(default).GetAwaiter().GetResult();
        public bool IsDisposed => IsDisposedAsync(default).GetAwaiter().GetResult();

        /// <summary>
        /// Private because the session exists only after RequestConnectionAsync has run, so all
        /// construction goes through CreateSQLiteAsync.
        /// </summary>
        private HttpDbConnection(string platform, string id, string uri, string connection_str)
        {
            Platform = platform;
            RequestId = id;
            Uri = uri;
            ConnectionString = connection_str;
            Http = new HttpClient();
            // Requests never time out on the client side; only the CancellationToken passed to
            // each call can end a long-running request.
            Http.Timeout = Timeout.InfiniteTimeSpan;
            _Transaction = _Transaction = new HttpDbTransaction(this);
            JsonSettings = new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Auto,
                    TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                    Converters = new List<JsonConverter>() { new HttpDbJsonConverter() }
                };
        }

        public Task<ConnectionState> GetStateAsync(CancellationToken token)
        {
            // The body is just RequestId serialized as a JSON string: id abc is sent as "abc". The
            // other session calls send the same body.
            return PostAndDeserializeObjectFromJsonStringAsync<ConnectionState>(UriCombine("api/database/state"), GetJsonStringContent(RequestId), token);
        }
        public Task<bool> IsInTransactionAsync(CancellationToken token)
        {
            return PostAndDeserializeObjectFromJsonStringAsync<bool>(UriCombine("api/database/trx/status"), GetJsonStringContent(RequestId), token);
        }
        public Task<bool> IsDisposedAsync(CancellationToken token)
        {
            return PostAndDeserializeObjectFromJsonStringAsync<bool>(UriCombine("api/database/disposed"), GetJsonStringContent(RequestId), token);
        }

        public void Open() 
            => OpenAsync(default).GetAwaiter().GetResult();
        public Task OpenAsync(CancellationToken token) 
        {
            return PostAndDeserializeObjectFromJsonStringAsync<object>(UriCombine("api/database/open"), GetJsonStringContent(RequestId), token);
        }
        public void Close() 
            => CloseAsync(default).GetAwaiter().GetResult();
        public Task CloseAsync(CancellationToken token) 
        {
            return PostAndDeserializeObjectFromJsonStringAsync<object>(UriCombine("api/database/close"), GetJsonStringContent(RequestId), token);
        }

        public IDbTransaction BeginTransaction() 
            => BeginTransactionAsync(default).GetAwaiter().GetResult();
        public async Task<IDbTransaction> BeginTransactionAsync(CancellationToken token)
        {
            // The response body is deserialized to object and discarded. A non-success status
            // still throws from the helper before the transaction is returned.
            await PostAndDeserializeObjectFromJsonStringAsync<object>(UriCombine("api/database/trx/begin"), GetJsonStringContent(RequestId), token);
            return _Transaction;
        }


        public IDbCommand CreateCommand()
        {
            // Commands hold no server resource of their own; each execute call sends the
            // connection's RequestId.
            return new HttpDbCommand(this);
        }

        public int ExecuteNonQuery(string command, params object[] parameters)
        {
            IDbCommand temp = CreateCommand();
            temp.CommandText = command;
            // Positional parameters become @P0, @P1 and so on, so the command text must use those
            // names.
            temp.AddParameters(parameters);
            return temp.ExecuteNonQuery();
        }
        public Task<int> ExecuteNonQueryAsync(string command, CancellationToken token, params object[] parameters)
        {
            IDbCommand temp = CreateCommand();
            temp.CommandText = command;
            temp.AddParameters(parameters);
            return temp.ExecuteNonQueryAsync(token);
        }

        public int ExecuteNonQuery(TELNORO.Common.Utilities.Service.ScriptCommand command)
        {
            IDbCommand temp = CreateCommand();
            temp.CommandText = command.Command;
            // Keeps the script's own parameter names rather than numbering them.
            foreach (var param in command.Parameters)
            { temp.AddParameter(param.Key, param.Value); }

            return temp.ExecuteNonQuery();
        }
        public Task<int> ExecuteNonQueryAsync(TELNORO.Common.Utilities.Service.ScriptCommand command, CancellationToken token)
        {
            IDbCommand temp = CreateCommand();
            temp.CommandText = command.Command;
            foreach (var param in command.Parameters)
            { temp.AddParameter(param.Key, param.Value); }

            return temp.ExecuteNonQueryAsync(token);
        }

        public IEnumerable<Dictionary<string, object>> ExecuteQuery(string query, params object[] parameters)
        {
            IDbCommand temp = CreateCommand();
            temp.CommandText = query;
            temp.AddParameters(parameters);
            return temp.ExecuteQuery();
        }
        public IAsyncEnumerable<Dictionary<string, object>> ExecuteQueryAsync(string query, CancellationToken token, params object[] parameters)
            => throw new NotSupportedException();
        public IEnumerable<TSource> ExecuteQuery<TSource>(string query, params object[] parameters)
        {
            // Maps rows to TSource by serializing the list of column dictionaries to JSON and
            // reading it back with default Json.NET settings, so each column binds to the property
            // of the same name: a row {Id: 1} fills TSource.Id.
            return JsonConvert.DeserializeObject<List<TSource>>(JsonConvert.SerializeObject(ExecuteQuery(query, parameters).ToList()));
        }
        public IAsyncEnumerable<TSource> ExecuteQueryAsync<TSource>(string query, CancellationToken token, params object[] parameters)
            => throw new NotSupportedException();

        public Task<List<Dictionary<string, object>>> ExecuteQueryAsListAsync(string query, CancellationToken token, params object[] parameters) 
        {
            HttpDbCommand temp = (HttpDbCommand)CreateCommand();
            temp.CommandText = query;
            temp.AddParameters(parameters);
            return temp.ExecuteQueryAsListAsync(token);
        }
        public async Task<List<TSource>> ExecuteQueryAsListAsync<TSource>(string query, CancellationToken token, params object[] parameters) 
        {
            HttpDbCommand temp = (HttpDbCommand)CreateCommand();
            temp.CommandText = query;
            temp.AddParameters(parameters);
            // Same JSON round trip as ExecuteQuery<TSource>, but awaits the list call instead of
            // blocking.
            return JsonConvert.DeserializeObject<List<TSource>>(JsonConvert.SerializeObject(await temp.ExecuteQueryAsListAsync(token)));
        }

        private async Task RequestConnectionAsync()
        {
            // Creates the server session under RequestId. Only the connection string is encrypted;
            // the id and the platform are sent as plain JSON.
            StringContent content = GetJsonStringContent(new { connection_id = RequestId, platform = Platform, connectionString = Encryption.AES256Encrypt<ASCIIEncoding>(Encoding.ASCII.GetString(_HashCodeInBytes), ConnectionString) });

            await Http.PostAsync(UriCombine("api/database/create"), content);
        }

        /// <summary>
        /// On failure, a message equal to "request id is not found" (case-insensitive) makes it
        /// recreate the server session and retry once. A failure on that retry is thrown to the
        /// caller.
        /// </summary>
        protected internal async Task<TResult> PostAndDeserializeObjectFromJsonStringAsync<TResult>(string uri, HttpContent content, CancellationToken token = default)
        {
            async Task<TResult> PostAsync()
            {
                HttpResponseMessage response = await Http.PostAsync(uri, content, token);

                // Non-success responses become an HttpRequestException built from the response,
                // and its Message is what the catch below tests for the lost-session text.
                if (!response.IsSuccessStatusCode)
                    throw await TELNORO.Common.Utilities.Exception.HttpRequestException.CreateDefaultAsync(response);

                return JsonConvert.DeserializeObject<TResult>(await response.Content.ReadAsStringAsync(), _ResponseJsonSettings);
            }

            try
            {
                return await PostAsync();
            }
            catch (Exception ex) 
            {
                // The whole lowercased message must match, so extra text around the phrase does
                // not trigger the retry. A null message also falls through to the rethrow.
                if (ex.Message?.ToLower() == "request id is not found") 
                {
                    // Re-registers the same RequestId and platform, so the retry targets a fresh
                    // session under the unchanged id.
                    await RequestConnectionAsync();
                    return await PostAsync();
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        protected internal StringContent GetJsonStringContent(object value) 
        {
            return new StringContent(JsonConvert.SerializeObject(value, JsonSettings), Encoding.UTF8, "application/json");
        }
        /// <summary>
        /// Joins the base Uri with the given path segments through UtilUri.PathCombine.
        /// </summary>
        protected internal string UriCombine(params string[] paths) => UtilUri.PathCombine(Uri, paths);


        public void Dispose()
        {
            // Disposes only the local HttpClient and sends no request, so send a Close request
            // first if the server session should be closed.
            Http.Dispose();
        }

        public ValueTask DisposeAsync() 
        {
            Dispose();
            return default;
        }

        public static async Task<HttpDbConnection> CreateSQLiteAsync(string id, string uri, string connection_str) 
        {
            HttpDbConnection connection = new HttpDbConnection("SQLite", id, uri, connection_str);
            // Awaited before returning, so callers never receive a connection whose create request
            // is still pending.
            await connection.RequestConnectionAsync();

            return connection;
        }

        /// <summary>
        /// Works only when serializing: CanRead is false, so Json.NET never calls ReadJson and
        /// replies are parsed normally.
        /// </summary>
        public class HttpDbJsonConverter : JsonConverter
        {
            public override bool CanRead => false;
            public override bool CanWrite => base.CanWrite;

            /// <summary>
            /// Matches exact runtime types only, so other numeric types such as int or long are
            /// written as plain JSON numbers.
            /// </summary>
            public override bool CanConvert(Type objectType)
            {
                if (objectType == typeof(DateTime))
                    return true;

                if (objectType == typeof(decimal))
                    return true;

                if (objectType == typeof(double))
                    return true;

                if (objectType == typeof(float))
                    return true;

                return false;
            }

            public override object ReadJson(JsonReader reader, Type objectType, [AllowNull] object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override void  WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes {"$type": full type name, "$value": text}. For example, 2.50m is written
                // as {"$type":"System.Decimal","$value":"2.50"} when Culture is the invariant
                // default.
                Type type = value.GetType();
                string str_value = null;

                writer.WriteStartObject();
                writer.WritePropertyName("$type");
                writer.WriteValue(type.FullName);
                writer.WritePropertyName("$value");

                // DateTime text follows the serializer's DateFormatString and Culture;
                // JsonSettings sets neither, so the Json.NET defaults apply.
                if (type == typeof(DateTime))
                    str_value = ((DateTime)value).ToString(serializer.DateFormatString, serializer.Culture);

                else if (type == typeof(decimal))
                    str_value = ((decimal)value).ToString(serializer.Culture);

                else if(type == typeof(double))
                    str_value = ((double)value).ToString(serializer.Culture);

                else if (type == typeof(float))
                    str_value = ((float)value).ToString(serializer.Culture);

                writer.WriteValue(str_value);
                writer.WriteEndObject();
            }
        }
    }
}
