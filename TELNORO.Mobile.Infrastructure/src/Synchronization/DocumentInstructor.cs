/*
 * Pushes locally changed document records and their files to a server. Rows from TELNORO_DOCUMENT
 * and TELNORO_ITEMDOC revised after the last sync date are paired and sent to a "validate"
 * endpoint, which says which are replicable. Cached files of the live ones are uploaded,
 * gzip-compressed when the server allows it. Both row sets are then posted to "replicate", and on
 * success each pair is stamped locally with REC_REPLDATE. The HTTP client, database connection,
 * environment settings and progress reporter all come from the shared Context, and progress climbs
 * towards 90 during uploads and ends at 100.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using System.Linq;
using Replicator;
using TELNORO.Common.Utilities.Extension;
using UtilException = TELNORO.Common.Utilities.Exception;
using Replicator.Resource.DbClient;
using Replicator.Resource.Http;

namespace TELNORO.Mobile.Infrastructure.Synchronization
{
    using File = System.IO.File;
    /// <summary>
    /// An Instructor whose work is done in ExecuteAsync, using the relative request URI set through
    /// its Command.
    /// </summary>
    public class DocumentInstructor : Instructor
    {
        /// <summary>
        /// Builder for DocumentInstructor: SetUri stores a URI template, and Mapping produces the
        /// instance with that template resolved.
        /// </summary>
        public class Command : Command<DocumentInstructor>
        {
            string _RequestUri;

            /// <summary>
            /// Returns this so the call can be chained onto the command.
            /// </summary>
            public Command SetUri(String uri)
            {
                this._RequestUri = uri;
                return this;
            }

            /// <summary>
            /// Only _RequestUri is passed on, after the binder's Replace has resolved it; _Query
            /// stays unset on the new instance.
            /// </summary>
            public override DocumentInstructor Mapping(StringBinder binder)
            {
                return new DocumentInstructor()
                {
                    _RequestUri = binder.Replace(this._RequestUri)
                };
            }
        }

        /// <summary>
        /// Shape of each element in the validate response; only DocId and Replicable are read.
        /// </summary>
        private class DocumentReplicateInfo
        {
            public String DocId { get; set; }
            public Boolean IsExisted { get; set; }
            public Boolean Replicable { get; set; }
        }


        private String _RequestUri;
        private String _Query;

        public override async Task ExecuteAsync()
        {
            IHttpClient http = Context.Allocator.Get<IHttpClient>("Http");
            IDbConnection connection = Context.Allocator.Get<IDbConnection>("Db");
            // Slashes are trimmed on both sides so exactly one joins them: base "a/" with URI "/b"
            // gives "a/b".
            Uri uri = new Uri(Context.GlobalEnvironment.BaseUrl.TrimEnd('/') + "/" + this._RequestUri.TrimStart('/'));
            DateTime last_sync_date = Context.GlobalEnvironment.LastSyncDate;
            // Rows are ordered by creation time, so documents are paired and sent oldest first.
            List<Dictionary<String, Object>> documents = connection.ExecuteQuery("SELECT * FROM TELNORO_DOCUMENT WHERE REC_REVDATE > @P0 ORDER BY REC_CREDATE ASC", last_sync_date).ToList();
            if (documents.Count > 0)
            {
                List<Dictionary<String, Object>> item_documents = connection.ExecuteQuery("SELECT * FROM TELNORO_ITEMDOC WHERE REC_REVDATE > @P0", last_sync_date).ToList();
                int tz_offset = Context.GlobalEnvironment.TZOffset;
                List<Dictionary<String, Object>> request_documents = new List<Dictionary<String, Object>>();
                List<Dictionary<String, Object>> replicate_documents = new List<Dictionary<String, Object>>();
                foreach (Dictionary<String, Object> document in documents)
                {
                    String doc_id = (String)document["DOC_ID"];
                    // REC_DELETED is read as a nullable decimal; 0 marks a live document and is
                    // the only value whose file gets uploaded.
                    Decimal? deleted = (Decimal?)document["REC_DELETED"];
                    // A document is sent only when a changed TELNORO_ITEMDOC row has the same
                    // DOC_ID and the same REC_DELETED value. Documents with no such row are left
                    // out.
                    Dictionary<String, Object> replicate_document = item_documents.FirstOrDefault(x => (String)x["DOC_ID"] == doc_id && (Decimal?)x["REC_DELETED"] == deleted);
                    if (replicate_document != null)
                    {
                        if (deleted == 0)
                        {
                            // Leading '/' and '\' are stripped because Path.Combine drops the
                            // cache folder when the second part is rooted. A null XPATH reaches
                            // Path.Combine as null, and Path.Combine throws on null.
                            String filepath = Path.Combine(Context.GlobalEnvironment.DocumentCache, ((String)document["XPATH"])?.TrimStart('/')?.TrimStart('\\'));
                            // A live document whose file is not in the cache has nothing to upload
                            // and is left out.
                            if (!File.Exists(filepath))
                                continue;
                            // XPATH now holds the full local path, which the upload loop opens.
                            // After the upload it is overwritten with the server's reply.
                            document["XPATH"] = filepath;
                        }
                        // Both revision dates are shifted by TZOffset minutes before sending; an
                        // offset of -60 turns 10:00 into 09:00. Null dates stay null.
                        replicate_document["REC_REVDATE"] = ((DateTime?)replicate_document["REC_REVDATE"])?.AddMinutes(tz_offset);
                        document["REC_REVDATE"] = ((DateTime?)document["REC_REVDATE"])?.AddMinutes(tz_offset);
                        request_documents.Add(document);
                        replicate_documents.Add(replicate_document);
                    }
                }

                if (request_documents.Count > 0)
                {
                    // Validation sends only the DOC_ID and REC_DELETED of each candidate.
                    HttpResponseMessage response = await http.PostAsync(uri.AppendPath("validate").AbsoluteUri, new StringContent(JsonConvert.SerializeObject(request_documents.ToArray(x => new { DOC_ID = x["DOC_ID"], REC_DELETED = x["REC_DELETED"] })), Encoding.UTF8, "application/json"));
                    DocumentReplicateInfo[] doc_result;
                    using (response)
                    {
                        if (!response.IsSuccessStatusCode)
                            throw await UtilException.HttpRequestException.CreateDefaultAsync(response);
                        doc_result = JsonConvert.DeserializeObject<DocumentReplicateInfo[]>(await response.Content.ReadAsStringAsync());
                        // Both lists are rebuilt in the server's order, keeping only replicable
                        // entries, so index i still pairs a document with its item row. First
                        // throws if the server returns a DocId that was not sent.
                        request_documents = doc_result.Where(x => x.Replicable).ToList(x => request_documents.First(v => x.DocId == (String)v["DOC_ID"]));
                        replicate_documents = doc_result.Where(x => x.Replicable).ToList(x => replicate_documents.First(v => x.DocId == (String)v["DOC_ID"]));
                    }


                    // Deleted documents have no file to send and only go through the final
                    // replicate call.
                    List<Dictionary<String, Object>> upload_documents = request_documents.Where(x => (Decimal?)x["REC_DELETED"] == 0).ToList();

                    // With nothing to upload, progress jumps straight to the 90 the upload loop
                    // would have reached.
                    if (upload_documents.Count == 0)
                        Context.Progress.SetProgress(90);
                    Boolean compressible = false;
                    if (upload_documents.Count > 0)
                    {
                        // The server is asked once per run whether it accepts compressed uploads,
                        // and the answer applies to every file.
                        response = await http.GetAsync(uri.AppendPath("upload/compressible").AbsoluteUri, HttpCompletionOption.ResponseHeadersRead);
                        using (response)
                        {
                            if (!response.IsSuccessStatusCode)
                                throw await UtilException.HttpRequestException.CreateDefaultAsync(response);
                            String strResult = await response.Content.ReadAsStringAsync();
                            compressible = JsonConvert.DeserializeObject<Boolean>(strResult);
                        }
                    }

                    for (int i = 0; i < upload_documents.Count; i++)
                    {
                        Dictionary<String, Object> document = upload_documents[i];
                        if ((Decimal?)document["REC_DELETED"] == 0)
                        {
                            String doc_id = (String)document["DOC_ID"];
                            String file_path = (String)document["XPATH"];
                            Stream read_stream = null;
                            try
                            {
                                read_stream = File.OpenRead(file_path);
                                if (compressible)
                                {
                                    String compress_filepath = Path.GetTempFileName();
                                    try
                                    {
                                        using (FileStream compress_filestream = File.Create(compress_filepath))
                                        using (GZipStream compress_stream = new GZipStream(compress_filestream, CompressionLevel.Optimal))
                                        {
                                            // Files are copied in 1,000,000-byte chunks so a large
                                            // file is never held in memory whole.
                                            int chunk_size = 1 * 1000 * 1000, bytes_read;
                                            byte[] buffer = new byte[chunk_size];
                                            while ((bytes_read = read_stream.Read(buffer, 0, chunk_size)) != 0)
                                                compress_stream.Write(buffer, 0, bytes_read);
                                            // Closing the gzip stream writes its trailer before
                                            // the compressed file is reopened for reading.
                                            compress_stream.Close();

                                            // The original file stream is released and replaced by
                                            // a stream over the compressed temp file, which
                                            // becomes the upload body.
                                            read_stream.Dispose();
                                            read_stream = File.OpenRead(compress_filepath);
                                        }
                                    }
                                    finally
                                    {
                                        // Whether or not compression succeeded, the temp file path
                                        // is removed if it exists.
                                        if (File.Exists(compress_filepath))
                                            File.Delete(compress_filepath);
                                    }
                                }
                                using (MultipartFormDataContent content = new MultipartFormDataContent())
                                {
                                    content.Add(new StreamContent(read_stream), "file", Path.GetFileName(file_path));
                                    // The interpolated Boolean reaches the server as "True" or
                                    // "False" and tells it whether to decompress.
                                    response = await http.PostAsync(uri.AppendPath("upload/" + doc_id).AppendQuery($"decompressible={compressible}").AbsoluteUri, content);
                                    using (response)
                                    {
                                        if (!response.IsSuccessStatusCode)
                                            throw await UtilException.HttpRequestException.CreateDefaultAsync(response);
                                        // The response body replaces XPATH, so the replicate call
                                        // carries the server-side location instead of the local
                                        // path.
                                        document["XPATH"] = await response.Content.ReadAsStringAsync();
                                    }
                                }
                            }
                            finally
                            {
                                read_stream?.Dispose();
                            }
                            // Progress scales to 90 over the uploads: with 4 files it goes 22, 45,
                            // 67, 90 (integer division).
                            Context.Progress.SetProgress((i + 1) * 90 / upload_documents.Count);
                        }
                    }

                    // Full rows of both lists are sent, including the shifted dates and the
                    // rewritten XPATH values.
                    response = await http.PostAsync(uri.AppendPath("replicate").AbsoluteUri, new StringContent(JsonConvert.SerializeObject(new
                    {
                        REQUEST_DOCUMENTS = request_documents,
                        REPLICATE_DOCUMENTS = replicate_documents
                    }), Encoding.UTF8, "application/json"));
                    using (response)
                    {
                        if (!response.IsSuccessStatusCode)
                            throw await UtilException.HttpRequestException.CreateDefaultAsync(response);

                        // Local rows are stamped with SyncDate only after the replicate call
                        // succeeds, so a failed request leaves REC_REPLDATE untouched.
                        DateTime sync_date = Context.GlobalEnvironment.SyncDate;
                        foreach (Dictionary<String, Object> document in replicate_documents)
                        {
                            // The item row is matched on ITEM_ID and DOC_ID together; the document
                            // row is matched on DOC_ID alone.
                            connection.ExecuteNonQuery("UPDATE TELNORO_ITEMDOC SET REC_REPLDATE = @P0 WHERE ITEM_ID = @P1 AND DOC_ID = @P2", sync_date, document["ITEM_ID"], document["DOC_ID"]);
                            connection.ExecuteNonQuery("UPDATE TELNORO_DOCUMENT SET REC_REPLDATE = @P0 WHERE DOC_ID = @P1", sync_date, document["DOC_ID"]);
                        }
                    }
                }
            }
            // Reached on every path that does not throw, including when no rows changed.
            Context.Progress.SetProgress(100);
        }
    }
}
