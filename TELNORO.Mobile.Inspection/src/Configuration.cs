/*
 * Drives the app's startup and login state, writing the results into AppSetting.
 * ApplyConfiguration builds the folder tree under ROOT_DIRECTORY, wipes the temp folder and
 * reopens the last database through SetDbPath. Login checks the database's product and version,
 * the license, the user, the vessel and the report grants, then ApplyLoginConfiguration loads
 * media limits and report settings. Only after all of that are the session fields stored. On
 * failure it can clear everything through ClearLoginCredential, and it always rethrows. Static
 * events let other parts of the app react to report changes and resets.
 */
using TELNORO.Common.Encryption;
using TELNORO.Common.Utilities.Exception;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure;
using TELNORO.Mobile.Infrastructure.Credentials;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.SQLite;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Synchronization;
using TELNORO.Mobile.Inspection.Utilities;
using Platform.Environment;
using Replicator;
using Replicator.Resource.DbClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CredentialConfiguration = TELNORO.Mobile.Infrastructure.Credentials.Configuration;
using CredentialLogin = TELNORO.Mobile.Infrastructure.Credentials.Login;

namespace TELNORO.Mobile.Inspection
{
    public class Configuration : Database
    {
        /// <summary>
        /// Access-right levels from TELNORO_VUSER_GRANT; Read is also the fallback when a user has
        /// no grant row.
        /// </summary>
        public const int Read = 10, Edit = 11, Insert = 12, Delete = 13;

        #region core event

        /// <summary>
        /// Static events keep their subscribers referenced until they unsubscribe; they are raised
        /// only through the Invoke methods below.
        /// </summary>
        public static event Action<int, REPORT_INFO> ReportChanged;
        public static event Action<int, REPORT_EVENT_INFO> ReportEventChanged;
        public static event EventHandler Reset;

        public static void InvokeReportChanged(int mode, REPORT_INFO report)
        {
            ReportChanged?.Invoke(mode, report);
        }

        public static void InvokeReportEventChanged(int mode, REPORT_EVENT_INFO report)
        {
            ReportEventChanged?.Invoke(mode, report);
        }

        public static void InvokeReset()
        {
            // Raised with a null sender because the event is static.
            Reset?.Invoke(null, EventArgs.Empty);
        }

        #endregion core event

        #region login utilities

        /// <summary>
        /// Needs AppSetting.USER set. With both names present it joins their first letters as they
        /// are, unchanged in case. Otherwise it takes the first letter of up to two space-separated
        /// words of NAME and upper-cases them, so "mary ann smith" gives "MA". A null or empty NAME
        /// gives an empty string, and then null is returned.
        /// </summary>
        public static string GetLoginUserNamePreview()
        {
            if (!AppSetting.USER.FIRSTNAME.IsNullOrWhiteSpace() && !AppSetting.USER.LASTNAME.IsNullOrWhiteSpace())
                return new string(AppSetting.USER.FIRSTNAME?.Take(1).ToArray()) + new string(AppSetting.USER.LASTNAME?.Take(1).ToArray());
            var name = new string(AppSetting.USER.NAME?.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Take(2).ToArray(x => x[0]));
            if (name.Length > 0)
                return name.ToUpper();
            return null;
        }

        public static Task<List<TELNORO_SEC_USER>> GetUserAsync()
        {
            // Soft-deleted users (REC_DELETED not 0) are left out.
            return TELNOROQueryAsync<TELNORO_SEC_USER>(@"SELECT USERID, NAME FROM TELNORO_SEC_USER WHERE REC_DELETED = 0");
        }

        /// <summary>
        /// Takes the highest ACCESSRIGHTID across the user's grants for the element, so rows 11 and
        /// 13 give 13. The aggregate always returns a row, and a null value falls back to Read
        /// (10).
        /// </summary>
        public static int GetUserPrivilege(IDbConnection connection, string element_id, string id)
        {
            return ((string)connection.ExecuteQuery(@"SELECT MAX(ACCESSRIGHTID) AS ACCESSRIGHTID FROM TELNORO_VUSER_GRANT WHERE ELEMENTID = @P0 AND USERID = @P1", element_id, id)
                .FirstOrDefault()?["ACCESSRIGHTID"] ?? Read.ToString()).IntParse();
        }

        #endregion login utilities

        #region login

        /// <summary>
        /// Only the file name is kept and re-rooted under DATABASE_DIRECTORY, so a path saved under
        /// an older root still resolves. A null path makes File.Exists false, which clears the
        /// stored path, connection and folders. The result is persisted in USER_DEFAULT either way.
        /// </summary>
        public static bool SetDbPath(string path)
        {
            if (path != null)
                path = AppSetting.DATABASE_DIRECTORY.PathCombine(Path.GetFileName(path));
            var valid = File.Exists(path);

            AppSetting.USER_DEFAULT.SetString(nameof(AppSetting.DB_PATH), AppSetting.DB_PATH = valid ? path : null);
            AppSetting.TELNORO_SQLITE = valid ? new SQLiteConnection(AppSetting.DB_PATH, false) : null;

            AppSetting.DATABASE_FILE_DIRECTORY = valid ? AppSetting.DATABASE_FILES_DIRECTORY.PathCombine(Path.GetFileNameWithoutExtension(AppSetting.DB_PATH)) : null;
            if (AppSetting.DATABASE_FILE_DIRECTORY != null)
                Directory.CreateDirectory(AppSetting.DATABASE_FILE_DIRECTORY);

            AppSetting.DOCUMENT_CACHE_DIRECTORY = valid ? AppSetting.DATABASE_FILE_DIRECTORY.PathCombine("DocumentCache") : null;
            if (AppSetting.DOCUMENT_CACHE_DIRECTORY != null)
                Directory.CreateDirectory(AppSetting.DOCUMENT_CACHE_DIRECTORY);

            return valid;
        }

        /// <summary>
        /// Returns a remembered user id stored encrypted in USER_DEFAULT.
        /// </summary>
        public static bool HasLoginCredential(out string id)
        {
            try
            {
                var userid = AppSetting.USER_DEFAULT.GetString(nameof(AppSetting.USER.USERID));
                // The out parameter has to be assigned before the early return.
                id = null;
                if (userid == null)
                    return false;
                id = EncryptionUtil.decrypt(userid);
                return true;
            }
            catch
            {
                // A value that cannot be decrypted is erased so the next call returns false
                // straight away.
                AppSetting.USER_DEFAULT.SetString(nameof(AppSetting.USER.USERID), null);
                id = null;
            }

            return false;
        }

        /// <summary>
        /// Order matters: compatibility and version checks run before any state changes. User ids
        /// are compared upper-cased.
        /// </summary>
        public static void Login(IDbConnection connection, string id, string password = null, bool remember = false, bool clear_credential_if_failed = true, bool pw_validation = true)
        {
            try
            {
                id = id?.ToUpper();
                var db_info = CredentialConfiguration.GetDbInfo(connection);
                if (db_info.PRODUCT_CODE != AppSetting.PRODUCT_CODE || db_info.BN_VERSION != AppSetting.BN_VERSION)
                    throw new CredentialException($"'{db_info.PRODUCT_NAME}' is not compatible");
                // The database schema version must be the newest one the distributor knows, or
                // login fails.
                if (!AppSetting.DISTRIBUTOR.IsNewest(AppSetting.DISTRIBUTOR.GetVersion(db_info.DB_VERSION)))
                    throw new CredentialException($"'v{db_info.DB_VERSION}' is not supported");

                CredentialConfiguration.UpdateDeviceInfoIfNotExisted(db_info, connection, AppSetting.DEVICE_ID, "SYS");
                var license = License.Verify(connection, AppSetting.PRODUCT_CODE, db_info.DB_ID, CredentialConfiguration.GetTimeZone(db_info).Now);
                // With pw_validation false the user is checked by id alone, as when resuming a
                // remembered login.
                var user = pw_validation ? CredentialLogin.Verify(connection, id, password) : CredentialLogin.Verify(connection, id);
                var vessel = Vessel.Verify(connection, db_info.VESSEL_ID, id);

                var report_grant = GetUserPrivilege(connection, "SAFIR_1REPORT", id);
                var report_ia_grant = GetUserPrivilege(connection, "SAFIR_1REPORTIA", id);
                // Access is refused only when both report grants are at the Read level; either one
                // above Read is enough.
                if (report_grant == Read && report_ia_grant == Read)
                    throw new CredentialException("Access denied");

                // Loaded before any session field is stored, so a throw here leaves the earlier
                // user and vessel in place unless the catch clears them.
                ApplyLoginConfiguration(connection);

                // Logging in without remember erases any previously remembered id.
                AppSetting.USER_DEFAULT.SetString(nameof(AppSetting.USER.USERID), remember ? EncryptionUtil.encrypt(id) : null);
                AppSetting.TELNORO_SQLITE = connection;
                AppSetting.DB_ID = db_info.DB_ID;
                AppSetting.TIME_ZONE = CredentialConfiguration.GetTimeZone(db_info);
                AppSetting.LICENSE = license;
                AppSetting.USER = user;
                AppSetting.VESSEL = vessel;
                AppSetting.IS_REPORT_EVENT_GRANTED = report_grant;
                AppSetting.IS_REPORT_AU_IA_GRANTED = report_ia_grant;
            }
            catch
            {
                // Passing false keeps the existing session state; the exception is rethrown in
                // both cases.
                if (clear_credential_if_failed)
                    ClearLoginCredential();
                throw;
            }
        }

        /// <summary>
        /// Every key is read with a validator: size and month keys must parse as non-negative
        /// integers, and the rating key must be "Y" or "N". Only the document extension list is
        /// allowed to come back null; it then becomes an empty array.
        /// </summary>
        public static void ApplyLoginConfiguration(IDbConnection connection)
        {
            int pic_filesize = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0001", "INSAPP_PIC_FILESIZE", AppSetting.PRODUCT_CODE, customize_if_null: false, x => int.TryParse(x, out var val) && val > -1).PRIMARY_VALUE.IntParse();
            string pic_ext = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0002", "INSAPP_PIC_EXT", AppSetting.PRODUCT_CODE, customize_if_null: false, null).PRIMARY_VALUE;

            int vid_filesize = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0003", "INSAPP_VID_FILESIZE", AppSetting.PRODUCT_CODE, customize_if_null: false, x => int.TryParse(x, out var val) && val > -1).PRIMARY_VALUE.IntParse();
            string vid_ext = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0004", "INSAPP_VID_EXT", AppSetting.PRODUCT_CODE, customize_if_null: false, null).PRIMARY_VALUE;

            int aud_filesize = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0005", "INSAPP_AUD_FILESIZE", AppSetting.PRODUCT_CODE, customize_if_null: false, x => int.TryParse(x, out var val) && val > -1).PRIMARY_VALUE.IntParse();
            string aud_ext = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0006", "INSAPP_AUD_EXT", AppSetting.PRODUCT_CODE, customize_if_null: false, null).PRIMARY_VALUE;

            int doc_filesize = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0007", "INSAPP_DOC_FILESIZE", AppSetting.PRODUCT_CODE, customize_if_null: false, x => int.TryParse(x, out var val) && val > -1).PRIMARY_VALUE.IntParse();
            string doc_ext = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0008", "INSAPP_DOC_EXT", AppSetting.PRODUCT_CODE, customize_if_null: true, null).PRIMARY_VALUE;

            bool show_rating = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0009", "INSAPP_SHOW_RATING", AppSetting.PRODUCT_CODE, customize_if_null: false, x => x == "Y" || x == "N").PRIMARY_VALUE == "Y";

            var synch_month = CredentialConfiguration.GetConfigSystemKey(connection, "BNMBISPAPP0010", "INSAPP_SYNCH_MONTH", AppSetting.PRODUCT_CODE, customize_if_null: false, x => int.TryParse(x, out var val) && val > -1).PRIMARY_VALUE.IntParse();
            // Cleared before adding, because Dictionary.Add throws on a key that already exists
            // from an earlier login.
            AppSetting.DOCUMENT_CACHE_EXT.Clear();
            // "JPG,,png" becomes ".jpg" and ".png"; empty entries are dropped.
            AppSetting.DOCUMENT_CACHE_EXT.Add("Image", pic_ext.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray(x => "." + x.ToLower()));
            AppSetting.DOCUMENT_CACHE_EXT.Add("Video", vid_ext.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray(x => "." + x.ToLower()));
            AppSetting.DOCUMENT_CACHE_EXT.Add("Audio", aud_ext.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray(x => "." + x.ToLower()));
            AppSetting.DOCUMENT_CACHE_EXT.Add("Document", doc_ext?.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray(x => "." + x.ToLower()) ?? new string[] { });
            AppSetting.DOCUMENT_CACHE_FILESIZE.Clear();
            // The configured value is multiplied by 1000 in long arithmetic to avoid int overflow:
            // 2048 gives 2,048,000 bytes, while 150000 gives 150,000,000, capped to
            // MAX_FILE_LENGTH.
            AppSetting.DOCUMENT_CACHE_FILESIZE.Add("Image", Math.Min(1000L * pic_filesize, AppSetting.MAX_FILE_LENGTH));
            AppSetting.DOCUMENT_CACHE_FILESIZE.Add("Video", Math.Min(1000L * vid_filesize, AppSetting.MAX_FILE_LENGTH));
            AppSetting.DOCUMENT_CACHE_FILESIZE.Add("Audio", Math.Min(1000L * aud_filesize, AppSetting.MAX_FILE_LENGTH));
            AppSetting.DOCUMENT_CACHE_FILESIZE.Add("Document", Math.Min(1000L * doc_filesize, AppSetting.MAX_FILE_LENGTH));

            AppSetting.HIDE_RATING = !show_rating;

            AppSetting.REPORT_SYNC_MONTH = synch_month;
            AppSetting.REPORT_EVENT_TYPES = ReportEvent.GetReportEventType().ToList();
            AppSetting.REPORT_AU_OVERDUE = Report.GetReportOverdue(Report.ReportAUId);
            AppSetting.REPORT_IA_OVERDUE = Report.GetReportOverdue(Report.ReportIAId);
            AppSetting.REPORT_NC_OVERDUE = Report.GetReportOverdue(ReportEvent.ReportNCId);
        }

        /// <summary>
        /// Resets login-derived settings to their defaults and forgets the remembered id. DB_PATH
        /// and TELNORO_SQLITE are left as they are, so the same database can be used for the next
        /// login.
        /// </summary>
        public static void ClearLoginCredential()
        {
            AppSetting.DB_ID = null;
            AppSetting.TIME_ZONE = null;
            AppSetting.LICENSE = null;
            AppSetting.USER = null;
            AppSetting.VESSEL = null;
            AppSetting.REPORT_EVENT_TYPES = null;
            AppSetting.REPORT_AU_OVERDUE = 0;
            AppSetting.REPORT_IA_OVERDUE = 0;
            AppSetting.REPORT_NC_OVERDUE = 0;
            AppSetting.REPORT_SYNC_MONTH = 0;
            AppSetting.HIDE_RATING = true;
            AppSetting.DOCUMENT_CACHE_EXT.Clear();
            AppSetting.DOCUMENT_CACHE_FILESIZE.Clear();
            AppSetting.USER_DEFAULT.SetString(nameof(AppSetting.USER.USERID), null);
        }

        #endregion login

        /// <summary>
        /// ROOT_DIRECTORY and USER_DEFAULT must be assigned before this is called.
        /// </summary>
        public static void ApplyConfiguration()
        {
            AppSetting.DISTRIBUTOR = new Synchronization.Distributor();
            AppSetting.SCRIPT_GENERATOR_SETTINGS = new Common.Utilities.Service.ScriptGeneratorSettings(typeof(SQLite.PrimaryKeyAttribute), typeof(SQLite.IgnoreAttribute));

            AppSetting.DATABASE_DIRECTORY = AppSetting.ROOT_DIRECTORY.PathCombine("Database");
            Directory.CreateDirectory(AppSetting.DATABASE_DIRECTORY);

            AppSetting.DATABASE_FILES_DIRECTORY = AppSetting.ROOT_DIRECTORY.PathCombine("DatabaseFiles");
            Directory.CreateDirectory(AppSetting.DATABASE_FILES_DIRECTORY);

            AppSetting.TEMP_DIRECTORY = AppSetting.ROOT_DIRECTORY.PathCombine("Temp");
            AppSetting.TEMP_DOCUMENT_CACHE_DIRECTORY = AppSetting.TEMP_DIRECTORY.PathCombine("DocumentCache");

            // The temp folder is deleted on each call through UtilException.HasException and then
            // recreated; CreateDirectory is a no-op if the folder still exists.
            if (Directory.Exists(AppSetting.TEMP_DIRECTORY))
                UtilException.HasException(() => Directory.Delete(AppSetting.TEMP_DIRECTORY, true));
            Directory.CreateDirectory(AppSetting.TEMP_DIRECTORY);
            Directory.CreateDirectory(AppSetting.TEMP_DOCUMENT_CACHE_DIRECTORY);

            // Runs last because SetDbPath relies on DATABASE_DIRECTORY and
            // DATABASE_FILES_DIRECTORY set above.
            SetDbPath(AppSetting.USER_DEFAULT.GetString(nameof(AppSetting.DB_PATH)));
        }

        /// <summary>
        /// Builds the same DatabaseFiles/&lt;name&gt;/DocumentCache layout as SetDbPath without
        /// touching AppSetting; "ship.db" maps to DatabaseFiles/ship/DocumentCache.
        /// </summary>
        public static string GetDocumentCacheDirectoryFromPath(string path)
        {
            var db = AppSetting.DATABASE_FILES_DIRECTORY.PathCombine(Path.GetFileNameWithoutExtension(path));
            Directory.CreateDirectory(db);
            var cache = db.PathCombine("DocumentCache");
            Directory.CreateDirectory(cache);
            return cache;
        }
    }
}
