/*
 * Reads locally changed rows from a database table or custom query, posts them as JSON to a server
 * endpoint and stamps each row as replicated once the server accepts it. A fluent Command collects
 * the URI, query, key columns and send mode, and Mapping turns it into a SyncInstructor.
 * ExecuteAsync then runs the query, shifts the row timestamps by the time-zone offset, posts the
 * rows and runs the per-row UPDATE. Connections, dates and progress reporting all come from the
 * shared Context.
 */
using TELNORO.Common.Utilities.Exception;
using Newtonsoft.Json;
using Replicator;
using Replicator.Resource.DbClient;
using Replicator.Resource.Http;
using TELNORO.Mobile.Infrastructure.SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    public class SyncInstructor : Instructor
    {
        /// <summary>
        /// Fluent builder: each setter returns the same instance, so calls can be chained before
        /// Mapping is invoked.
        /// </summary>
        public class Command : Command<SyncInstructor>
        {
            private string _RequestUri;
            private string _Query;
            private string _ReplicateCommand;
            private string[] _TablePKs;
            /// <summary>
            /// Defaults to one batched POST; the instructor's own field gets its value only through
            /// Mapping.
            /// </summary>
            private bool _SendAsList = true;

            public Command SetUri(string uri)
            {
                _RequestUri = uri;
                return this;
            }

            public Command SetTable(string table, params string[] pks)
            {
                _TablePKs = pks;
                _Query = "SELECT * FROM " + table + " WHERE REC_REVDATE > @LAST_SYNCDATE";
                _ReplicateCommand = "UPDATE " + table + " SET REC_REPLDATE = @SYNCDATE WHERE " + string.Join(" AND ", pks.Select(x => x + " = @" + x));
                return this;
            }

            /// <summary>
            /// Same UPDATE shape as SetTable, but the SELECT is supplied by the caller; it must
            /// return the key columns plus REC_REVDATE and REC_REPLDATE, because ExecuteAsync reads
            /// them by name from each row.
            /// </summary>
            public Command SetQuery(string query, string table, params string[] pks)
            {
                _TablePKs = pks;
                _Query = query;
                _ReplicateCommand = "UPDATE " + table + " SET REC_REPLDATE = @SYNCDATE WHERE " + string.Join(" AND ", pks.Select(x => x + " = @" + x));
                return this;
            }

            public Command SendAsList(bool value)
            {
                _SendAsList = value;
                return this;
            }

            /// <summary>
            /// Only the URI goes through the binder for placeholder replacement; the query and
            /// UPDATE text are copied unchanged.
            /// </summary>
            public override SyncInstructor Mapping(StringBinder binder)
            {
                return new SyncInstructor
                {
                    _RequestUri = binder.Replace(_RequestUri),
                    _TablePKs = _TablePKs,
                    _Query = _Query,
                    _ReplicateCommand = _ReplicateCommand,
                    _SendAsList = _SendAsList
                };
            }
        }

        private string _RequestUri;
        private string _Query;
        private string _ReplicateCommand;
        private string[] _TablePKs;
        private bool _SendAsList;

        public override async Task ExecuteAsync()
        {
            // Both resources are looked up in the allocator by the keys "Http" and "Db".
            IHttpClient http = Context.Allocator.Get<IHttpClient>("Http");
            // Joins the base URL and the relative URI with a single forward slash.
            string uri = Context.GlobalEnvironment.BaseUrl.TrimEnd('/') + "/" + _RequestUri.TrimStart('/');

            IDbConnection connection = Context.Allocator.Get<IDbConnection>("Db");
            IDbTransaction trans = Context.GlobalEnvironment.DbTransaction;

            using (IDbCommand qry_cmd = connection.CreateCommand())
            {
                qry_cmd.CommandText = _Query;
                // All three parameters are added whatever the query text, so a custom query may
                // refer to any of them.
                qry_cmd.AddParameter("@LAST_SYNCDATE", Context.GlobalEnvironment.LastSyncDate);
                qry_cmd.AddParameter("@SYNCDATE", Context.GlobalEnvironment.SyncDate);
                qry_cmd.AddParameter("@VESSEL_ID", Context.GlobalEnvironment.VesselId);

                List<Dictionary<string, dynamic>> collection = qry_cmd.ExecuteQuery().ToList();

                // With no changed rows, progress jumps straight to 100 and no request is sent.
                if (collection.Count == 0)
                {
                    Context.Progress.SetProgress(100);
                    return;
                }

                // update timeoffsets
                int tzoffset = Context.GlobalEnvironment.TZOffset;
                // The shift changes only the in-memory rows that get serialized, not the stored
                // values; the Dictionary indexer throws if either column is missing from the
                // result.
                foreach (var item in collection)
                {
                    if (item["REC_REVDATE"] != null)
                        item["REC_REVDATE"] = ((DateTime)item["REC_REVDATE"]).AddMinutes(tzoffset);

                    if (item["REC_REPLDATE"] != null)
                        item["REC_REPLDATE"] = ((DateTime)item["REC_REPLDATE"]).AddMinutes(tzoffset);
                }

                // Read once so every row in this run is stamped with the same value.
                DateTime syncdate = Context.GlobalEnvironment.SyncDate;

                // List mode sends all rows in one JSON array and marks them only after that single
                // response succeeds, so a failure leaves every row unmarked.
                if (_SendAsList)
                {
                    using (var content = http.CreateStringContent(JsonConvert.SerializeObject(collection), Encoding.UTF8, "application/json"))
                    using (var response = await http.PostAsync(uri, content))
                    {
                        // if the response code is 404 (request URL not found)
                        // or 501 (not impletemted), throw an exception
                        if (!response.IsSuccessStatusCode)
                            throw await HttpRequestException.CreateDefaultAsync(response);

                        // if the response content-type is not "application/json", then
                        // also throw an exception because we cannot parsed it.
                        var responseContentType = response.Content?.Headers?.ContentType?.MediaType?.ToLower() ?? "";
                        // The media type excludes any charset parameter and is lowercased, so
                        // "Application/JSON; charset=utf-8" passes; a missing header becomes ""
                        // and fails.
                        if (responseContentType != "application/json")
                            throw await HttpRequestException.CreateDefaultAsync(response, "The response content type was not supported.");

                        for (int i = 0; i < collection.Count; i++)
                        {
                            Dictionary<string, dynamic> item = collection[i];

                            using (IDbCommand rep_cmd = connection.CreateCommand())
                            {
                                rep_cmd.CommandText = _ReplicateCommand;
                                rep_cmd.AddParameter("@SYNCDATE", syncdate);

                                // Key values come from the fetched row, matching the @pk names
                                // built in SetTable or SetQuery.
                                foreach (string pk in _TablePKs)
                                    rep_cmd.AddParameter("@" + pk, item[pk]);

                                rep_cmd.ExecuteNonQuery();
                                // Integer division: with 3 rows progress goes 33, 66, 100, so the
                                // last row always reports 100.
                                Context.Progress.SetProgress(((i + 1) * 100) / collection.Count);
                            }
                        }
                    }
                }
                else
                {
                    // Per-row mode posts each row on its own and marks it right after its own
                    // success, so on a failure the rows already sent stay marked and the rest stay
                    // pending.
                    for (int i = 0; i < collection.Count; i++)
                    {
                        Dictionary<string, dynamic> item = collection[i];

                        using (var content = http.CreateStringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json"))
                        using (var response = await http.PostAsync(uri, content))
                        {
                            // if the response code is 404 (request URL not found)
                            // or 501 (not impletemted), throw an exception
                            if (!response.IsSuccessStatusCode)
                                throw await HttpRequestException.CreateDefaultAsync(response);

                            // if the response content-type is not "application/json", then
                            // also throw an exception because we cannot parsed it.
                            var responseContentType = response.Content?.Headers?.ContentType?.MediaType?.ToLower() ?? "";
                            if (responseContentType != "application/json")
                                throw await HttpRequestException.CreateDefaultAsync(response, "The response content type was not supported.");

                            using (IDbCommand rep_cmd = connection.CreateCommand())
                            {
                                rep_cmd.CommandText = _ReplicateCommand;
                                rep_cmd.AddParameter("@SYNCDATE", syncdate);

                                foreach (string pk in _TablePKs)
                                    rep_cmd.AddParameter("@" + pk, item[pk]);

                                rep_cmd.ExecuteNonQuery();
                                Context.Progress.SetProgress(((i + 1) * 100) / collection.Count);
                            }
                        }
                    }
                }
            }
        }
    }
}
