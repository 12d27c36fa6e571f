/*
 * Reads and writes the device-side configuration tables of a local database through IDbConnection.
 * Most methods start with GetDbInfo, which picks the live database-info row whose DB_ID equals
 * ST_SYSTEM.SYSTEM_DBID. They then use that row's DB_ID, product code and integer server time zone
 * to scope their queries and to stamp revision dates. The update methods return summed
 * affected-row counts, and those that change the database-info row end with UpdateDbInfoSync so
 * the sync table mirrors it. Service URIs that fail Utilities.IsHttpUri are stored or returned as
 * null.
 */
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.Synchronization;
using TELNORO.Mobile.Infrastructure.SQLite;
using Replicator.Resource.DbClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELNORO.Mobile.Infrastructure.Credentials
{
    public static class Configuration
    {
        /// <summary>
        /// Builds the database-info REC_ID as the GenMD5 hash of device and profile joined by a
        /// hyphen; for device "D1" and profile "P1" the hashed text is "D1-P1".
        /// </summary>
        public static string DATABASEINFO_ID(string device_id, string profile_id)
        {
            return GenMD5.GenMD5Hash(device_id + "-" + profile_id);
        }

        /// <summary>
        /// Hashes the parts in device, db, profile order, not the parameter order: db "DB1", device
        /// "D1" and profile "P1" hash "D1-DB1-P1". UpdateDbInfoSync uses it as the sync row key, so
        /// one device and profile get one sync row per database.
        /// </summary>
        public static string DATABASEINFOSYNC_ID(string db_id, string device_id, string profile_id)
        {
            return GenMD5.GenMD5Hash(device_id + "-" + db_id + "-" + profile_id);
        }

        public static ST_SYSTEM GetSystemInfo(IDbConnection connection)
        {
            var ST_SYSTEM = connection.ExecuteQuery<ST_SYSTEM>(@"SELECT * FROM ST_SYSTEM WHERE REC_DELETED = 0 LIMIT 1").ToList();
            if (ST_SYSTEM.Count == 0) throw Common.Utilities.Exception.ConfigurationException.MissingKey("ST_SYSTEM");
            if (ST_SYSTEM.Count > 1) throw Common.Utilities.Exception.ConfigurationException.TableMoreThanOneRow("ST_SYSTEM");
            return ST_SYSTEM.First();
        }

        public static TELNORO_DBS_DATABASEINFO GetDbInfo(IDbConnection connection)
        {
            // The join drops database-info rows whose vessel is missing or deleted, and the
            // subquery ties the row to ST_SYSTEM. Because the SQL already limits the result to one
            // row, the int.TryParse filter decides the outcome: a row whose SERVER_TIMEZONE is not
            // an integer, such as "8.5", leaves nothing, so it is reported as missing instead of
            // failing later in GetTimeZone.
            var db_info = connection.ExecuteQuery<TELNORO_DBS_DATABASEINFO>(
                "SELECT A.* FROM TELNORO_DBS_DATABASEINFO A\n" +
				"INNER JOIN TELNORO_VESSEL B ON A.VESSEL_ID = B.VESSEL_ID \n" +
				"WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.DB_ID = (SELECT SYSTEM_DBID FROM ST_SYSTEM WHERE REC_DELETED = 0 LIMIT 1)\n" +
                "GROUP BY A.REC_ID LIMIT 1").Where(x => int.TryParse(x.SERVER_TIMEZONE, out var _)).FirstOrDefault();
            if (db_info == null) throw Common.Utilities.Exception.ConfigurationException.MissingKey("TELNORO_DBS_DATABASEINFO");
            return db_info;
        }

        public static TELNORO_DBS_DATABASEINFO GetDbInfo(IDbConnection connection, MobileDistributor distributor)
        {
            var db_info = connection.ExecuteQuery<TELNORO_DBS_DATABASEINFO>(
                "SELECT A.* FROM TELNORO_DBS_DATABASEINFO A\n" +
				"INNER JOIN TELNORO_VESSEL B ON A.VESSEL_ID = B.VESSEL_ID \n" +
				"WHERE A.REC_DELETED = 0 AND B.REC_DELETED = 0 AND A.DB_ID = (SELECT SYSTEM_DBID FROM ST_SYSTEM WHERE REC_DELETED = 0 LIMIT 1)\n" +
                "GROUP BY A.REC_ID LIMIT 1").Where(x => int.TryParse(x.SERVER_TIMEZONE, out var _)).FirstOrDefault();
            if (db_info == null) throw Common.Utilities.Exception.ConfigurationException.MissingKey("TELNORO_DBS_DATABASEINFO");

            // Replaces IP_ADDRESS with the app setting keyed by the distributor's
            // ProductServiceUriKeyId for this database and product code, or with null when none
            // exists; only the returned object changes, not the stored row.
            db_info.IP_ADDRESS = (from setting in connection.ExecuteQuery<TELNORO_CONFIG_APPSETTINGS>(@"SELECT KEY_VALUE FROM TELNORO_CONFIG_APPSETTINGS WHERE REC_DELETED = 0 AND DB_ID = @P0 AND APPKEY_ID = @P1 AND PRODUCT_CODE = @P2", db_info.DB_ID, distributor.ProductServiceUriKeyId, db_info.PRODUCT_CODE) select setting).FirstOrDefault()?.KEY_VALUE;
            // A value IsHttpUri rejects is nulled too, so callers see either an HTTP URI or null.
            if (!Utilities.IsHttpUri(db_info.IP_ADDRESS)) db_info.IP_ADDRESS = null;
            return db_info;
        }

        /// <summary>
        /// Loads one system-config row by sequence key, parameter and module, taking the first if
        /// several match. A missing row always throws, a blank PRIMARY_VALUE throws only when
        /// customize_if_null is false, and a validator returning false throws KeyValueInvalid with
        /// the value in the message.
        /// </summary>
        public static TELNORO_CONFIG_SYSTEM GetConfigSystemKey(IDbConnection connection, string key, string parameter, string module, bool customize_if_null, Func<string, bool> primary_validator = null)
        {
            var config = (from x in connection.ExecuteQuery<TELNORO_CONFIG_SYSTEM>(@"SELECT * FROM TELNORO_CONFIG_SYSTEM WHERE REC_DELETED = 0 AND SEQ_KEY = @P0 AND PARAMETER_CODE = @P1 AND MODULE_CODE = @P2", key, parameter, module) select x).FirstOrDefault();
            if (config == null) throw Common.Utilities.Exception.ConfigurationException.MissingKey($"TELNORO_CONFIG_SYSTEM[SEQKEY:{key ?? "null"};PARAMETER_CODE:{parameter ?? "null"};MODULE_CODE:{module ?? "null"}]");
            // Null, empty and whitespace count as missing when customize_if_null is false.
            if (!customize_if_null && config.PRIMARY_VALUE.IsNullOrWhiteSpace()) throw Common.Utilities.Exception.ConfigurationException.KeyValueNull($"TELNORO_CONFIG_SYSTEM[SEQKEY:{key ?? "null"};PARAMETER_CODE:{parameter ?? "null"};MODULE_CODE:{module ?? "null"}].PRIMARY_VALUE");
            // The validator receives the raw PRIMARY_VALUE, which may be null when
            // customize_if_null is true.
            if (primary_validator != null && !primary_validator.Invoke(config.PRIMARY_VALUE)) Common.Utilities.Exception.ConfigurationException.KeyValueInvalid($"TELNORO_CONFIG_SYSTEM[SEQKEY:{key ?? "null"};PARAMETER_CODE:{parameter ?? "null"};MODULE_CODE:{module ?? "null"}].PRIMARY_VALUE ({config.PRIMARY_VALUE})").Throw();
            return config;
        }

        /// <summary>
        /// Returns the app-settings rows for key_id under this database's product code and for the
        /// fixed authentication key under product code COMMON, creating any that are missing.
        /// </summary>
        public static List<TELNORO_CONFIG_APPSETTINGS> GetServiceUri(IDbConnection connection, string key_id)
        {
            const string query = @"SELECT DB_ID, APPKEY_ID, PRODUCT_CODE, KEY_VALUE
                FROM TELNORO_CONFIG_APPSETTINGS
                WHERE REC_DELETED = 0 AND DB_ID = @P0 AND
                ((APPKEY_ID = @P1 AND PRODUCT_CODE = @P2) OR (APPKEY_ID = @P3 AND PRODUCT_CODE = @P4))";

            var db_info = GetDbInfo(connection);
            var existed = connection.ExecuteQuery<TELNORO_CONFIG_APPSETTINGS>(query, db_info.DB_ID, key_id, db_info.PRODUCT_CODE, "BNAuthenticationWebApiURL", "COMMON").ToList();
            // Exactly two rows means both settings exist; any other count triggers the checks
            // below, and a count of 3 from duplicates inserts nothing but still re-reads.
            if (existed.Count != 2)
            {
                // New rows are stamped with the server-zone time derived from the database-info
                // row, used for creation, revision and replication dates.
                var now = GetTimeZone(db_info).Now;
                if (existed.FirstOrDefault(x => x.APPKEY_ID == key_id) == null)
                {
                    // The product code comes from a subquery on the first live database-info row
                    // rather than from db_info, and KEY_VALUE starts as null.
                    connection.ExecuteNonQuery(@"INSERT INTO TELNORO_CONFIG_APPSETTINGS
                        (DB_ID, APPKEY_ID, PRODUCT_CODE, KEY_VALUE, REC_DELETED, REC_REVDBID, REC_CREATOR, REC_REVISOR ,REC_CREDATE, REC_REVDATE, REC_REPLDATE)
                        VALUES
                        (@P0, @P1, (SELECT PRODUCT_CODE FROM TELNORO_DBS_DATABASEINFO WHERE REC_DELETED = 0 LIMIT 1), NULL, 0, @P0, @P2, @P2, @P3, @P3, @P3)", db_info.DB_ID, key_id, "SYS", now);
                }
                if (existed.FirstOrDefault(x => x.APPKEY_ID == "BNAuthenticationWebApiURL") == null)
                {
                    connection.ExecuteNonQuery(@"INSERT INTO TELNORO_CONFIG_APPSETTINGS
                        (DB_ID, APPKEY_ID, PRODUCT_CODE, KEY_VALUE, REC_DELETED, REC_REVDBID, REC_CREATOR, REC_REVISOR ,REC_CREDATE, REC_REVDATE, REC_REPLDATE)
                        VALUES
                        (@P0, @P1, @P2, NULL, 0, @P0, @P3, @P3, @P4, @P4, @P4)", db_info.DB_ID, "BNAuthenticationWebApiURL", "COMMON", "SYS", now);
                }
            }
            // Re-reads only when the first count was not two, so freshly inserted rows are
            // returned; an initial count of 1 becomes 2 after the missing row is added.
            existed = existed.Count != 2 ? connection.ExecuteQuery<TELNORO_CONFIG_APPSETTINGS>(query, db_info.DB_ID, key_id, db_info.PRODUCT_CODE, "BNAuthenticationWebApiURL", "COMMON").ToList()
                : existed;

            // Non-HTTP values are nulled in the returned objects only; the table keeps what it
            // had.
            foreach (var config in existed)
                if (!Utilities.IsHttpUri(config.KEY_VALUE))
                    config.KEY_VALUE = null;
            return existed;
        }

        /// <summary>
        /// Returns the live row for key_id and product_code under this database, first inserting
        /// one with a null value and SYS as creator when none exists; after an insert the row is
        /// read back from the table.
        /// </summary>
        public static TELNORO_CONFIG_APPSETTINGS InsertConfigSettingsIfNotExisted(IDbConnection connection, string key_id, string product_code)
        {
            var db_info = GetDbInfo(connection);
            var query = "SELECT * FROM TELNORO_CONFIG_APPSETTINGS WHERE REC_DELETED = 0 AND DB_ID = @P0 AND APPKEY_ID = @P1 AND PRODUCT_CODE = @P2";
            var existed = connection.ExecuteQuery<TELNORO_CONFIG_APPSETTINGS>(query, db_info.DB_ID, key_id, product_code).ToList();
            if (existed.Count == 0)
            {
                var now = GetTimeZone(db_info).Now;
                connection.ExecuteNonQuery(@"INSERT INTO TELNORO_CONFIG_APPSETTINGS (DB_ID, APPKEY_ID, PRODUCT_CODE, KEY_VALUE, REC_DELETED, REC_REVDBID, REC_CREATOR, REC_REVISOR ,REC_CREDATE, REC_REVDATE, REC_REPLDATE) VALUES (@P0, @P1, @P2, NULL, 0, @P0, @P3, @P3, @P4, @P4, @P4)", db_info.DB_ID, key_id, product_code, "SYS", now);
            }
            return existed.Count == 0 ? connection.ExecuteQuery<TELNORO_CONFIG_APPSETTINGS>(query, db_info.DB_ID, key_id, product_code).FirstOrDefault()
                : existed.FirstOrDefault();
        }

        /// <summary>
        /// Copies the current database-info row into the sync table under the DATABASEINFOSYNC_ID
        /// key with PENDING_SYNC_FLAG reset to 0; INSERT OR REPLACE replaces a conflicting sync row
        /// instead of failing.
        /// </summary>
        public static int UpdateDbInfoSync(IDbConnection connection)
        {
            var db_info = GetDbInfo(connection);
            return connection.ExecuteNonQuery(@"INSERT OR REPLACE INTO TELNORO_DBS_DATABASEINFO_SYNC (REC_ID, DEVICE_ID, APPPROFILE_ID, USERID, START_SCAN_PAGE, DB_ID, DB_SYNCSEQ, DB_SYNCDATE_INBOUND, DB_SYNCDATE, IP_ADDRESS, DBS_WORKSTATION, VESSEL_ID, VESSELTRX_ID, DEVICE_TIMEZONE, SERVER_TIMEZONE, PENDING_SYNC_FLAG, REC_DELETED, REC_REVDBID, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE, REC_REPLDATE)
                SELECT @P0 AS REC_ID, DEVICE_ID, APPPROFILE_ID, USERID, START_SCAN_PAGE, DB_ID, DB_SYNCSEQ, DB_SYNCDATE_INBOUND, DB_SYNCDATE, IP_ADDRESS, DBS_WORKSTATION, VESSEL_ID, VESSELTRX_ID, DEVICE_TIMEZONE, SERVER_TIMEZONE, 0 AS PENDING_SYNC_FLAG, REC_DELETED, REC_REVDBID, REC_CREATOR, REC_CREDATE, REC_REVISOR, REC_REVDATE, REC_REPLDATE 
                FROM TELNORO_DBS_DATABASEINFO WHERE REC_ID = @P1", DATABASEINFOSYNC_ID(db_info.DB_ID, db_info.DEVICE_ID, db_info.APPPROFILE_ID), db_info.REC_ID);
        }

        /// <summary>
        /// Rewrites REC_ID and DEVICE_ID on every live database-info row, rebuilding REC_ID from
        /// the new device and the existing profile. The UPDATE runs before UpdateDbInfoSync because
        /// the left operand of + is evaluated first, so the sync call re-reads the row with its new
        /// values. user_id must not be null because of ToUpper.
        /// </summary>
        public static int UpdateDeviceInfo(IDbConnection connection, string device_id, string user_id)
        {
            var db_info = GetDbInfo(connection);
            return connection.ExecuteNonQuery(@"UPDATE TELNORO_DBS_DATABASEINFO SET REC_ID = @P0, DEVICE_ID = @P1, REC_REVISOR = @P2, REC_REVDATE = @P3, REC_REPLDATE = @P3 WHERE REC_DELETED = 0",
                DATABASEINFO_ID(device_id, db_info.APPPROFILE_ID), device_id, user_id.ToUpper(), GetTimeZone(db_info).Now)
                + UpdateDbInfoSync(connection);
        }

        /// <summary>
        /// Overwrites KEY_VALUE for one setting and returns the row count, which is 0 when the
        /// setting was never created, for example by InsertConfigSettingsIfNotExisted.
        /// </summary>
        public static int UpdateConfigSettings(IDbConnection connection, string key_id, string product_code, string value, string user_id)
        {
            var db_info = GetDbInfo(connection);
            return connection.ExecuteNonQuery(@"UPDATE TELNORO_CONFIG_APPSETTINGS SET KEY_VALUE = @P0, REC_REVISOR = @P1, REC_REVDATE = @P2, REC_REPLDATE = @P2
                WHERE DB_ID = @P3 AND APPKEY_ID = @P4 AND PRODUCT_CODE = @P5",
                value, user_id.ToUpper(), GetTimeZone(db_info).Now,
                db_info.DB_ID, key_id, product_code);
        }

        /// <summary>
        /// Stores one URI in two places, the app setting for key_id and IP_ADDRESS of the
        /// database-info row, then refreshes the sync row; the result sums all three counts. A
        /// non-HTTP uri is written as null in both, and one timestamp gives both updates the same
        /// revision date.
        /// </summary>
        public static int UpdateServiceUri(IDbConnection connection, string key_id, string uri, string user_id)
        {
            if (!Utilities.IsHttpUri(uri)) uri = null;
            var db_info = GetDbInfo(connection);
            var now = GetTimeZone(db_info).Now;
            return connection.ExecuteNonQuery(@"UPDATE TELNORO_CONFIG_APPSETTINGS SET KEY_VALUE = @P0, REC_REVISOR = @P1, REC_REVDATE = @P2, REC_REPLDATE = @P2
                WHERE DB_ID = @P3 AND APPKEY_ID = @P4 AND PRODUCT_CODE = @P5",
                uri, user_id.ToUpper(), now,
                db_info.DB_ID, key_id, db_info.PRODUCT_CODE)
                +
                connection.ExecuteNonQuery(@"UPDATE TELNORO_DBS_DATABASEINFO SET IP_ADDRESS = @P0, REC_REVISOR = @P1, REC_REVDATE = @P2, REC_REPLDATE = @P2 WHERE REC_DELETED = 0",
                uri, user_id.ToUpper(), now)
                + UpdateDbInfoSync(connection);
        }

        /// <summary>
        /// Writes only the authentication setting under COMMON; unlike UpdateServiceUri it leaves
        /// the database-info row and sync table untouched.
        /// </summary>
        public static int UpdateAuthUri(IDbConnection connection, string uri, string user_id)
        {
            if (!Utilities.IsHttpUri(uri)) uri = null;
            var db_info = GetDbInfo(connection);
            return connection.ExecuteNonQuery(@"UPDATE TELNORO_CONFIG_APPSETTINGS SET KEY_VALUE = @P0, REC_REVISOR = @P1, REC_REVDATE = @P2, REC_REPLDATE = @P2
                WHERE DB_ID = @P3 AND APPKEY_ID = @P4 AND PRODUCT_CODE = @P5",
                uri, user_id.ToUpper(), GetTimeZone(db_info).Now,
                db_info.DB_ID, "BNAuthenticationWebApiURL", "COMMON");
        }

        /// <summary>
        /// The caller's now becomes DB_SYNCDATE as well as the revision and replication dates,
        /// instead of the server-zone clock.
        /// </summary>
        public static int UpdateLastSyncDate(IDbConnection connection, string user_id, DateTime now)
        {
            var db_info = GetDbInfo(connection);
            return connection.ExecuteNonQuery(@"UPDATE TELNORO_DBS_DATABASEINFO SET REC_REVISOR = @P0, DB_SYNCDATE = @P1, REC_REVDATE = @P1, REC_REPLDATE = @P1 WHERE REC_DELETED = 0",
                user_id.ToUpper(), now) + UpdateDbInfoSync(connection);
        }

        /// <summary>
        /// Extension that returns 0 without writing when the stored DEVICE_ID already equals
        /// device_id by ordinal comparison; otherwise it returns UpdateDeviceInfo's summed count.
        /// </summary>
        public static int UpdateDeviceInfoIfNotExisted(this TELNORO_DBS_DATABASEINFO info, IDbConnection connection, string device_id, string user_id)
        {
            if (info.DEVICE_ID == device_id) return 0;
            return UpdateDeviceInfo(connection, device_id, user_id);
        }

        /// <summary>
        /// int.Parse cannot fail for a row from GetDbInfo, which filtered on int.TryParse; a row
        /// from elsewhere throws FormatException for a non-integer SERVER_TIMEZONE and
        /// ArgumentNullException for a null one.
        /// </summary>
        public static TimeZoneOffset GetTimeZone(this TELNORO_DBS_DATABASEINFO db_info)
        {
            return new TimeZoneOffset(0, int.Parse(db_info.SERVER_TIMEZONE), 0);
        }
    }
}
