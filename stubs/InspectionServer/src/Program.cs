// Replacement of the office service (stubs/InspectionServer): a small ASP.NET Core service that
// answers what the app sends from the data it holds. It serves:
//   GET  /                                   the probe of the sign-in service (text/plain)
//   POST /v2.10/sign-in                      a token for a user of TELNORO_SEC_USER
//   GET  /api/system/info                    the product values, DbId and UTC
//   POST /<path of SyncMap.Uploads>          rows sent by the app, written by key
//   GET  /api/v2.0/get/<name>[/{vesselId}]/{since}  rows changed after since (yyyyMMddHHmmss)
//   /api/document/...                        validate, upload/compressible, upload/{DOC_ID}, replicate
//   /api/database/..., /api/command/...      HttpDb sessions (HttpDbSessions.cs)
// Settings (appsettings.json beside the program, or --Name=value on the command line): Data (the
// folder of the data file inspection.db and of documents/; relative to the program's folder),
// DbId, Utc (minutes) and Compressible. The address is given with --urls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TELNORO.Common.Utilities.Service;

namespace InspectionServer
{
    public static class Program
    {
        private static readonly string[] _RecColumns = { "REC_DELETED", "REC_CREATOR", "REC_CREDATE", "REC_REVISOR", "REC_REVDBID", "REC_REVDATE", "REC_REPLDATE" };

        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            // Attachments may be up to 100 MB (008 AppSetting.MAX_FILE_LENGTH), beyond the default.
            builder.WebHost.ConfigureKestrel(x => x.Limits.MaxRequestBodySize = null);

            IConfiguration settings = builder.Configuration;
            string data_folder = Path.GetFullPath(settings["Data"] ?? "data", AppContext.BaseDirectory);
            Store store = new Store(data_folder);
            string db_id = settings["DbId"] ?? "";
            int utc = settings.GetValue<int>("Utc");
            bool compressible = settings.GetValue<bool>("Compressible");

            WebApplication app = builder.Build();

            // Every failure answers with {"Message": ...}, the form the app reads its message from.
            app.Use(async (context, next) =>
            {
                try
                {
                    await next(context);
                }
                catch (Exception e) when (!context.Response.HasStarted)
                {
                    context.Response.Clear();
                    context.Response.StatusCode = e is InvalidDataException || e is JsonException ? 400 : 500;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(new { Message = e.Message }));
                }
            });

            app.MapGet("/", () => Results.Text("Authentication Service", "text/plain"));

            // The password is the typed text or its stored hash, base64(SHA256(ASCII)) (007 Login.cs).
            app.MapPost("/v2.10/sign-in", async (HttpRequest request) =>
            {
                JObject body = await ReadJson<JObject>(request);
                string password = (string)body["Password"];
                using SqliteConnection connection = store.Open();
                Dictionary<string, object> user = Store.Query(connection, "SELECT USERID, PASSWORD FROM TELNORO_SEC_USER WHERE REC_DELETED = 0 AND USERID = @P0",
                    ((string)body["UserName"])?.ToUpper()).FirstOrDefault();
                string stored = user?["PASSWORD"] as string;
                if (stored == null || password == null
                    || !(string.Equals(stored, Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(password))), StringComparison.OrdinalIgnoreCase)
                        || string.Equals(stored, password, StringComparison.OrdinalIgnoreCase)))
                    return Error(401, "The user name or password is incorrect.");

                DateTime now = DateTime.UtcNow;
                return Json(new { ACCESSTOKEN = BNJwtToken.Encode((string)user["USERID"], now, now) });
            });

            app.MapGet("/api/system/info", () => Json(new
            {
                ProductInfo.ProductServiceName,
                ProductInfo.ProductName,
                ProductInfo.ProductCode,
                ProductInfo.BNVersion,
                ProductInfo.ProductVersion,
                ProductInfo.MinimumProductVersion,
                ProductInfo.BuildVersion,
                DbId = db_id,
                UTC = utc
            }));

            foreach (Upload upload in SyncMap.Uploads)
            {
                app.MapPost("/" + upload.Path, async (HttpRequest request) =>
                {
                    JArray rows = await ReadJson<JArray>(request);
                    using SqliteConnection connection = store.Open();
                    using SqliteTransaction transaction = connection.BeginTransaction();
                    int count = Store.Upsert(connection, transaction, upload.Table, upload.Keys, rows);
                    transaction.Commit();
                    return Json(count);
                });
            }

            foreach (Download download in SyncMap.Downloads)
            {
                string sql = $"SELECT {string.Join(", ", download.Keys.Concat(download.Columns).Concat(_RecColumns).Distinct())} FROM {download.Table} WHERE REC_REVDATE > @SINCE"
                    + (download.VesselFilter == null ? "" : " AND " + download.VesselFilter);
                string pattern = download.VesselFilter == null ? $"/api/v2.0/get/{download.Name}/{{since}}" : $"/api/v2.0/get/{download.Name}/{{vesselId}}/{{since}}";
                app.MapGet(pattern, (HttpContext context) =>
                {
                    if (!DateTime.TryParseExact((string)context.Request.RouteValues["since"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime since))
                        return Error(400, "The date is not in the form yyyyMMddHHmmss.");

                    using SqliteConnection connection = store.Open();
                    using SqliteCommand command = connection.CreateCommand();
                    command.CommandText = sql;
                    Store.Bind(command, "@SINCE", since);
                    if (download.VesselFilter != null)
                        Store.Bind(command, "@VESSEL_ID", context.Request.RouteValues["vesselId"]);
                    return Json(Store.Query(command));
                });
            }

            // A document that the service holds can be written again; the deletion of one that it
            // never had needs no replicate.
            app.MapPost("/api/document/validate", async (HttpRequest request) =>
            {
                JArray documents = await ReadJson<JArray>(request);
                using SqliteConnection connection = store.Open();
                return Json(documents.Select(x =>
                {
                    string doc_id = (string)x["DOC_ID"];
                    bool existed = Store.Query(connection, "SELECT 1 FROM TELNORO_DOCUMENT WHERE DOC_ID = @P0", doc_id).Count > 0;
                    return new { DocId = doc_id, IsExisted = existed, Replicable = existed || (decimal?)x["REC_DELETED"] != -1 };
                }).ToList());
            });

            app.MapGet("/api/document/upload/compressible", () => Json(compressible));

            // The file goes to documents/<DOC_ID>/<file name>; the reply is that path relative to
            // the documents folder, which the app sends back as the document's XPATH.
            app.MapPost("/api/document/upload/{docId}", async (string docId, HttpRequest request) =>
            {
                bool.TryParse(request.Query["decompressible"], out bool decompressible);
                IFormFile file = (await request.ReadFormAsync()).Files["file"];
                if (file == null)
                    return Error(400, "The request has no part named file.");

                string name = Path.GetFileName(file.FileName);
                Directory.CreateDirectory(Path.Combine(store.DocumentFolder, docId));
                using (Stream input = file.OpenReadStream())
                using (Stream source = decompressible ? new GZipStream(input, CompressionMode.Decompress) : input)
                using (FileStream output = File.Create(Path.Combine(store.DocumentFolder, docId, name)))
                    await source.CopyToAsync(output);

                return Results.Text(docId + "/" + name, "text/plain");
            });

            app.MapPost("/api/document/replicate", async (HttpRequest request) =>
            {
                JObject body = await ReadJson<JObject>(request);
                using SqliteConnection connection = store.Open();
                using SqliteTransaction transaction = connection.BeginTransaction();
                int count = Store.Upsert(connection, transaction, "TELNORO_DOCUMENT", new[] { "DOC_ID" }, body["REQUEST_DOCUMENTS"] as JArray ?? new JArray())
                    + Store.Upsert(connection, transaction, "TELNORO_ITEMDOC", new[] { "ITEM_ID", "DOC_ID" }, body["REPLICATE_DOCUMENTS"] as JArray ?? new JArray());
                transaction.Commit();
                return Json(count);
            });

            HttpDbSessions.Map(app, data_folder);

            app.Run();
        }

        internal static IResult Json(object value, int status = 200)
        {
            return Results.Text(JsonConvert.SerializeObject(value), "application/json", Encoding.UTF8, status);
        }

        internal static IResult Error(int status, string message)
        {
            return Json(new { Message = message }, status);
        }

        internal static async Task<T> ReadJson<T>(HttpRequest request, DateParseHandling dates = DateParseHandling.DateTime) where T : JToken
        {
            using StreamReader reader = new StreamReader(request.Body, Encoding.UTF8);
            using JsonTextReader json = new JsonTextReader(new StringReader(await reader.ReadToEndAsync())) { DateParseHandling = dates };
            if (JToken.ReadFrom(json) is T value)
                return value;
            throw new InvalidDataException($"The request body is not a JSON {typeof(T).Name.Substring(1).ToLower()}.");
        }
    }
}
