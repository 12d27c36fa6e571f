/*
 * Holds the app's process-wide settings as static members: fixed limits and product identity
 * strings, plus mutable properties that Configuration fills in. Directory paths are set once at
 * startup by ApplyConfiguration under ROOT_DIRECTORY. The connection, user, vessel, grants and
 * media limits are set during login and reset by ClearLoginCredential. All of it is shared mutable
 * static state with no locking.
 */
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.Synchronization;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Mobile.Inspection.Utilities;
using Platform.Environment;
using Replicator.Resource;
using Replicator.Resource.DbClient;
using System;
using System.Collections.Generic;

namespace TELNORO.Mobile.Inspection
{
    public class AppSetting
    {
        public const int MAX_IMAGE_RESOLUTION = 720;
        public const int SEARCH_TIME_DELAY = 500;

        public const int MIN_AUDIO_RECORD_DURATION = 2;
        public const int MAX_AUDIO_RECORD_DURATION = 300;

        /// <summary>
        /// Upper bound in bytes for each per-type size in DOCUMENT_CACHE_FILESIZE; a configured
        /// 200000 becomes 200,000,000 bytes and is cut to 100,000,000.
        /// </summary>
        public const long MAX_FILE_LENGTH = 100000000;
        public static string SYNCFUSION_LICENSE { get { return "YOUR_SYNCFUSION_LICENSE_KEY"; } }

        public static string APP_VERSION { get; set; }
        /// <summary>
        /// Login rejects a database whose product code differs from this value, and configuration
        /// keys are looked up under it.
        /// </summary>
        public static string PRODUCT_CODE { get { return "BNMBISPAPP"; } }
        public static string PRODUCT_NAME { get { return "BASSnet Safety & Quality 2.11"; } }
        public static string PRODUCT_VERSION { get { return "2.0"; } }
        /// <summary>
        /// Must equal the database's BN_VERSION or Login throws a CredentialException.
        /// </summary>
        public static string BN_VERSION { get { return "BASSnet 2.11"; } }

        public static string APPPROFILE_ID { get { return "SQLITE_HSEQ_INS"; } }
        public static string APPURIKEY_ID { get { return "InspectionWebApiURL"; } }
        public static string COMMON_PRODUCT_CODE { get { return "COMMON"; } }
        //COMMON
        public static string ROOT_DIRECTORY { get; set; }
        /// <summary>
        /// This and the next two paths are derived from ROOT_DIRECTORY by ApplyConfiguration, so
        /// ROOT_DIRECTORY has to be assigned first.
        /// </summary>
        public static string DATABASE_DIRECTORY { get; set; }
        public static string DATABASE_FILES_DIRECTORY { get; set; }
        /// <summary>
        /// Per-database folder named after the database file, set by SetDbPath, or null while no
        /// valid database file is selected.
        /// </summary>
        public static string DATABASE_FILE_DIRECTORY { get; set; }
        public static string DOCUMENT_CACHE_DIRECTORY { get; set; }
        public static string TEMP_DIRECTORY { get; set; }
        public static string TEMP_DOCUMENT_CACHE_DIRECTORY { get; set; }
        public static MobileDistributor DISTRIBUTOR { get; set; }
        public static ScriptGeneratorSettings SCRIPT_GENERATOR_SETTINGS { get; set; }
        public static IUserDefault USER_DEFAULT { get; set; }
        public static IMediaDecoder MEDIA_DECODER { get; set; }
        public static string DEVICE_ID { get; set; }
        public static DateTime DEVICE_NOW { get { return DateTime.Now; } }
        /// <summary>
        /// Read from the device clock, not from TIME_ZONE.
        /// </summary>
        public static DateTime DEVICE_DATE_NOW { get { return DEVICE_NOW.TruncateTime(); } }

        //Login
        public static string DB_PATH { get; set; }
        /// <summary>
        /// Opened by SetDbPath from the stored path, then replaced by the connection a successful
        /// Login used.
        /// </summary>
        public static IDbConnection TELNORO_SQLITE { get; set; }
        public static TimeZoneOffset TIME_ZONE { get; set; }
        public static string DB_ID { get; set; }
        public static LICENSE LICENSE { get; set; }
        public static TELNORO_SEC_USER USER { get; set; }
        public static TELNORO_VESSEL VESSEL { get; set; }
        public static List<REPORT_EVENT_TYPE> REPORT_EVENT_TYPES { get; set; }
        /// <summary>
        /// Highest access right from TELNORO_VUSER_GRANT, compared against Configuration.Read (10)
        /// through Delete (13).
        /// </summary>
        public static int IS_REPORT_EVENT_GRANTED { get; set; }
        /// <summary>
        /// Same access-right scale as IS_REPORT_EVENT_GRANTED, read from the report IA grant
        /// element.
        /// </summary>
        public static int IS_REPORT_AU_IA_GRANTED { get; set; }
        public static int REPORT_AU_OVERDUE { get; set; }
        public static int REPORT_IA_OVERDUE { get; set; }
        public static int REPORT_AI_OVERDUE { get; set; }
        public static int REPORT_NA_OVERDUE { get; set; }
        public static int REPORT_NC_OVERDUE { get; set; }
        public static int REPORT_SFI_OVERDUE { get; set; }
        /// <summary>
        /// Months value from INSAPP_SYNCH_MONTH, zero after ClearLoginCredential.
        /// </summary>
        public static int REPORT_SYNC_MONTH { get; set; }

        /// <summary>
        /// Stays true unless INSAPP_SHOW_RATING is "Y" at login.
        /// </summary>
        public static bool HIDE_RATING = true;
        /// <summary>
        /// Keyed "Image", "Video", "Audio" and "Document"; values are lower-case extensions with a
        /// leading dot, rebuilt at every login.
        /// </summary>
        public static Dictionary<string, string[]> DOCUMENT_CACHE_EXT { get; set; } = new Dictionary<string, string[]>();
        /// <summary>
        /// Same keys as DOCUMENT_CACHE_EXT; values are maximum sizes in bytes.
        /// </summary>
        public static Dictionary<string, long> DOCUMENT_CACHE_FILESIZE { get; set; } = new Dictionary<string, long>();
    }
}
