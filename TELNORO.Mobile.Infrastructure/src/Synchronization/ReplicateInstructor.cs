using Newtonsoft.Json;
using Replicator;
using Replicator.Resource.DbClient;
using Replicator.Resource.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using HttpRequestException = TELNORO.Common.Utilities.Exception.HttpRequestException;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    /// <summary>
    /// Pulls the rows an HTTP endpoint returns and writes each into a local table by its key:
    /// an existing row is updated, a missing one inserted.
    /// </summary>
    public class ReplicateInstructor : Instructor
    {
        /// <summary>
        /// The record columns are written with every row, besides the key and SetColumn columns.
        /// </summary>
        private static readonly string[] _RecordColumns = { "REC_DELETED", "REC_CREATOR", "REC_CREDATE", "REC_REVISOR", "REC_REVDBID", "REC_REVDATE", "REC_REPLDATE" };

        /// <summary>
        /// Fluent builder whose settings are copied into a new ReplicateInstructor by Mapping.
        /// SetTable must be called before mapping.
        /// </summary>
        public class Command : Command<ReplicateInstructor>
        {
            private string _RequestUri;
            private string _Table;
            private string[] _TablePKs;
            private string[] _Columns = new string[0];
            private string _ValidateQuery;

            public Command SetUri(string uri)
            {
                _RequestUri = uri;
                return this;
            }

            /// <summary>
            /// The table and key names are pasted into the SQL text, so they must be valid
            /// identifiers.
            /// </summary>
            public Command SetTable(string table, params string[] pks)
            {
                _Table = table;
                _TablePKs = pks;
                return this;
            }

            public Command SetColumn(params string[] columns)
            {
                _Columns = columns;
                return this;
            }

            /// <summary>
            /// A row for which the query returns a row is not written. The query gets each key as
            /// @KEY and the incoming revision date as @REC_REVDATE.
            /// </summary>
            public Command SetValidateQuery(string query)
            {
                _ValidateQuery = query;
                return this;
            }

            public override ReplicateInstructor Mapping(StringBinder binder)
            {
                return new ReplicateInstructor
                {
                    _RequestUri = binder.Replace(_RequestUri),
                    _Table = _Table,
                    _TablePKs = _TablePKs,
                    _Columns = _Columns,
                    _ValidateQuery = _ValidateQuery
                };
            }
        }

        private string _RequestUri;
        private string _Table;
        private string[] _TablePKs;
        private string[] _Columns;
        private string _ValidateQuery;

        public override async Task ExecuteAsync()
        {
            IHttpClient http = Context.Allocator.Get<IHttpClient>("Http");
            // Joins the base URL and the relative URI with a single forward slash.
            string uri = Context.GlobalEnvironment.BaseUrl.TrimEnd('/') + "/" + _RequestUri.TrimStart('/');

            IDbConnection connection = Context.Allocator.Get<IDbConnection>("Db");

            List<Dictionary<string, object>> collection;
            using (var response = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
            {
                if (!response.IsSuccessStatusCode)
                    throw await HttpRequestException.CreateDefaultAsync(response);

                // Only a JSON body can be read as rows.
                var responseContentType = response.Content?.Headers?.ContentType?.MediaType?.ToLower() ?? "";
                if (responseContentType != "application/json")
                    throw await HttpRequestException.CreateDefaultAsync(response, "The response content type was not supported.");

                // The body goes through the Transfer, so the download is reported like an upload.
                using (Stream read_stream = await response.Content.ReadAsStreamAsync())
                using (MemoryStream write_stream = new MemoryStream())
                {
                    Context.Transfer.StreamDownload(read_stream, write_stream, response.Content.Headers.ContentLength ?? 0);
                    write_stream.Position = 0;
                    using (StreamReader reader = new StreamReader(write_stream))
                        collection = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(reader.ReadToEnd());
                }
            }

            if (collection.Count == 0)
            {
                Context.Progress.SetProgress(100);
                return;
            }

            // The service's dates are shifted back into the database's time zone, the reverse of
            // what SyncInstructor does before sending.
            int tzoffset = Context.GlobalEnvironment.TZOffset;
            string[] columns = _TablePKs.Concat(_Columns).Concat(_RecordColumns).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();

            for (int i = 0; i < collection.Count; i++)
            {
                // Column names match in any case.
                Dictionary<string, object> item = new Dictionary<string, object>(collection[i], StringComparer.OrdinalIgnoreCase);

                if (item.TryGetValue("REC_REVDATE", out object revdate) && revdate is DateTime revdate_value)
                    item["REC_REVDATE"] = revdate_value.AddMinutes(-tzoffset);

                if (item.TryGetValue("REC_REPLDATE", out object repldate) && repldate is DateTime repldate_value)
                    item["REC_REPLDATE"] = repldate_value.AddMinutes(-tzoffset);

                if (_ValidateQuery == null || !IsRejected(connection, item))
                {
                    // Only the columns the row carries are written; the others keep their values.
                    string[] values = columns.Where(x => item.ContainsKey(x)).ToArray();
                    string[] sets = values.Except(_TablePKs, StringComparer.OrdinalIgnoreCase).ToArray();

                    // IS also matches a NULL key part.
                    int updated = Execute(connection, "UPDATE " + _Table + " SET " + string.Join(", ", sets.Select(x => x + " = @" + x)) +
                        " WHERE " + string.Join(" AND ", _TablePKs.Select(x => x + " IS @" + x)), item, values.Union(_TablePKs, StringComparer.OrdinalIgnoreCase));

                    if (updated == 0)
                        Execute(connection, "INSERT INTO " + _Table + " (" + string.Join(", ", values) + ") VALUES (" + string.Join(", ", values.Select(x => "@" + x)) + ")", item, values);
                }

                // Integer progress, as in SyncInstructor; the last row always gives 100.
                Context.Progress.SetProgress(((i + 1) * 100) / collection.Count);
            }
        }

        private bool IsRejected(IDbConnection connection, Dictionary<string, object> item)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = _ValidateQuery;

                foreach (string pk in _TablePKs)
                    cmd.AddParameter("@" + pk, item.TryGetValue(pk, out object value) ? value : null);

                cmd.AddParameter("@REC_REVDATE", item.TryGetValue("REC_REVDATE", out object revdate) ? revdate : null);

                return cmd.ExecuteQuery().Any();
            }
        }

        private static int Execute(IDbConnection connection, string command, Dictionary<string, object> item, IEnumerable<string> parameters)
        {
            using (IDbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = command;

                foreach (string name in parameters)
                    cmd.AddParameter("@" + name, item.TryGetValue(name, out object value) ? value : null);

                return cmd.ExecuteNonQuery();
            }
        }
    }
}
