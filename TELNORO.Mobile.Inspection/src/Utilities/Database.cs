/*
 * Wraps one shared SQLite connection with query, execute and audit-stamping helpers. Typed and
 * dictionary queries go through ExecuteQuery, and statements go through ExecuteNonQuery or a
 * command built from a ScriptCommand. Every Async variant runs its synchronous twin on the thread
 * pool. Update and delete build UPDATE statements that stamp the current user and the revision and
 * replication dates. SetNewEntity stamps the same fields on new entities in memory.
 */
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Framework.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Replicator.Resource.DbClient;

namespace TELNORO.Mobile.Inspection.Utilities
{
    public class Database : AppSetting
    {
        /// <summary>
        /// Flattens the source through ScriptGenerator with the shared SCRIPT_GENERATOR_SETTINGS;
        /// the entity overload of TELNOROExecute reads each result's Name and Value as a parameter.
        /// </summary>
        public static ScriptGenerator<TSource> ScriptPrepare<TSource>(TSource source)
        {
            return ScriptGenerator.Prepare(source, SCRIPT_GENERATOR_SETTINGS);
        }

        /// <summary>
        /// Begins a transaction on the shared connection; the caller commits or rolls it back.
        /// </summary>
        public static IDbTransaction TELNOROTransaction()
        {
            return TELNORO_SQLITE.BeginTransaction();
        }

        public static List<TSource> TELNOROQuery<TSource>(string query,
            params object[] args) where TSource : new()
        {
            return TELNORO_SQLITE.ExecuteQuery<TSource>(query, args).ToList();
        }
        public static Task<List<TSource>> TELNOROQueryAsync<TSource>(string query,
            params object[] args) where TSource : new()
        {
            // Task.Run moves the synchronous query to a thread-pool thread, and any exception
            // surfaces when the task is awaited.
            return Task.Run(() =>
            {
                return TELNOROQuery<TSource>(query, args);
            });
        }

        public static List<Dictionary<string, object>> TELNOROQuery(string query, params object[] args)
        {
            return TELNORO_SQLITE.ExecuteQuery(query, args).ToList();
        }
        public static Task<List<Dictionary<string, object>>> TELNOROQueryAsync(string query, params object[] args)
        {
            return Task.Run(() =>
            {
                return TELNOROQuery(query, args);
            });
        }

        public static TSource TELNOROFirstOrDefault<TSource>(string query,
            params object[] args) where TSource : new()
        {
            // Loads the whole result list and then takes its first element, so a query with no
            // rows returns default(TSource), which is null for a class.
            return TELNOROQuery<TSource>(query, args).FirstOrDefault();
        }

        public static Task<TSource> TELNOROFirstOrDefaultAsync<TSource>(string query,
            params object[] args) where TSource : new()
        {
            return Task.Run(() =>
            {
                return TELNOROQuery<TSource>(query, args).FirstOrDefault();
            });
        }

        public static Dictionary<string, object> TELNOROFirstOrDefault(string query, params object[] args)
        {
            return TELNOROQuery(query, args).FirstOrDefault();
        }

        public static Task<Dictionary<string, object>> TELNOROFirstOrDefaultAsync(string query, params object[] args)
        {
            return Task.Run(() =>
            {
                return TELNOROQuery(query, args).FirstOrDefault();
            });
        }

        public static int TELNOROExecute(string query, params object[] args)
        {
            return TELNORO_SQLITE.ExecuteNonQuery(query, args);
        }
        public static Task<int> TELNOROExecuteAsync(string query, params object[] args)
        {
            return Task.Run(() =>
            {
                return TELNORO_SQLITE.ExecuteNonQuery(query, args);
            });
        }

        public static int TELNOROExecute(ScriptCommand script)
        {
            // Builds a new command on the shared connection and binds each parameter under its
            // key, so the command text must use the same names.
            IDbCommand command_create = TELNORO_SQLITE.CreateCommand();
            command_create.CommandText = script.Command;

            foreach (var param in script.Parameters)
            {
                command_create.AddParameter(param.Key, param.Value);
            }

            return command_create.ExecuteNonQuery();
        }

        public static Task<int> TELNOROExecuteAsync(ScriptCommand script)
        {
            return Task.Run(() =>
            {
                return TELNOROExecute(script);
            });
        }

        public static string Serialize(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// Runs a statement whose parameters are the entity's columns by name (@COLUMN).
        /// </summary>
        public static int TELNOROExecute<TSource>(string query, TSource entity) where TSource : IBASSEntity
        {
            // Each generated field becomes a parameter named '@' plus its Name, so a field CODE
            // binds to @CODE in the query.
            return TELNOROExecute(new ScriptCommand(query, ScriptPrepare(entity).Select(x => new KeyValuePair<string, object>("@" + x.Name, x.Value))));
        }

        public static int TELNOROUpdate(DateTime? datetime, string table, string set_value, string where, params object[] args)
        {
            // The audit columns come first and set_value is appended after a comma, so set_value
            // must hold assignments with no leading comma; quotes in the user id are doubled, so
            // a'b is written as 'a''b'.
            string query = $"UPDATE {table} SET REC_REVISOR = '{USER.USERID?.Replace("'", "''")}', REC_REVDATE = '{datetime.Default()}', REC_REPLDATE = '{datetime.Default()}', {set_value} WHERE {where}";

            return Database.TELNOROExecute(query, args);
        }
        public static Task<int> TELNOROUpdateAsync(DateTime? datetime, string table, string set_value, string where, params object[] args)
        {
            return Task.Run(() =>
            {
                return TELNOROUpdate(datetime, table, set_value, where, args);
            });
        }

        public static int TELNORODelete(DateTime? datetime, string table, string where, params object[] args)
        {
            // Soft delete: the rows are kept, REC_DELETED is set to -1, and the same audit stamps
            // as TELNOROUpdate are written.
            string query = $"UPDATE {table} SET REC_DELETED = -1, REC_REVISOR = '{USER.USERID?.Replace("'", "''")}', REC_REVDATE = '{datetime.Default()}', REC_REPLDATE = '{datetime.Default()}' WHERE {where}";

            return Database.TELNOROExecute(query, args);
        }
        public static Task<int> TELNORODeleteAsync(DateTime? datetime, string table, string where, params object[] args)
        {
            return Task.Run(() =>
            {
                return TELNORODelete(datetime, table, where, args);
            });
        }

        public static void SetNewEntity(DateTime? datetime, params IBASSEntity[] entities)
        {
            foreach (var entity in entities)
            {
                // new decimal() is zero, marking the record as not deleted, the opposite of the -1
                // written by TELNORODelete.
                entity.REC_DELETED = new decimal();
                // All three dates get the same value, and the creator and revisor are both the
                // current user.
                entity.REC_CREDATE = datetime;
                entity.REC_REVDATE = datetime;
                entity.REC_REPLDATE = datetime;
                entity.REC_REVDBID = Database.DB_ID;
                entity.REC_CREATOR = Database.USER.USERID;
                entity.REC_REVISOR = Database.USER.USERID;
            }
        }

        public static string DbItemIdCombine(IEnumerable<string> item_ids)
        {
            // Quotes each id for an IN list and doubles inner quotes, so [a, b'c] gives 'a',
            // 'b''c'; a null id gives '' and an empty input gives an empty string.
            return string.Join(", ", item_ids.Select(x => $"'{x?.Replace("'", "''")}'"));
        }

        public static string NewId()
        {
            return string.Format("{0}-{1}", DB_ID, Guid.NewGuid());
        }

        public static string NewId(params string[] ids)
        {
            // Appends a new GUID to the given parts and joins them with '-', so (A, B) gives
            // A-B-guid.
            return ids.Concat(new[] { Guid.NewGuid().ToString() }).Join("-");
        }

        public static string NewDocId(DateTime datetime, int running_number)
        {
            // The result is DB_ID, then the first 10 characters of the MD5 hash of
            // DEVICE_ID-APPPROFILE_ID, then the timestamp to seven fractional digits, then the
            // running number padded to at least three digits: 7 gives 007 and 1234 stays 1234.
            return string.Format("{0}-{1}-{2:yyyyMMddHHmmssfffffff}{3:000}", DB_ID, GenMD5.GenMD5Hash(DEVICE_ID + "-" + APPPROFILE_ID).Substring(0, 10), datetime, running_number);
        }
    }
}
