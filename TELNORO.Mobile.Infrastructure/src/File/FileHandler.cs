/*
 * Checks local database files for compatibility with a MobileDistributor. GetDbInfo reads the
 * database-info row over an open connection and reports product, vessel and version support in a
 * DbInfo, recording any failure in its Exception instead of throwing. GetDbInfoFromDirectory
 * applies it to each .db or .db3 file in a folder. VerifyDb checks a file through its decrypted
 * JSON metadata and throws on the first mismatch, and PrepareMetadata builds those same metadata
 * keys from a connection.
 */
using TELNORO.Common.Encryption.V2;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure.Models;
using TELNORO.Mobile.Infrastructure.Synchronization;
using TELNORO.Mobile.Infrastructure.SQLite;
using Newtonsoft.Json;
using Replicator;
using Replicator.Resource;
using Replicator.Resource.DbClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace TELNORO.Mobile.Infrastructure.File
{
    public class DbInfo
    {
        public string FilePath { get; internal set; }
        public string FileName { get; internal set; }
        public string DbId { get; internal set; }
        public string VesselId { get; internal set; }
        public string VesselName { get; internal set; }
        public DateTime? CreateDate { get; internal set; }
        public Replicator.Version Version { get; internal set; }
        public bool IsSupport { get; internal set; }
        public bool IsNewest { get; internal set; }
        /// <summary>
        /// True when GetDbInfo caught an exception; the other properties then hold only what was
        /// set before the failure.
        /// </summary>
        public bool HasError => Exception != null;
        public Exception Exception { get; internal set; }
    }

    public class FileHandler
    {
        public static DbInfo GetDbInfo(IDbConnection connection, string path, MobileDistributor distributor)
        {
            var ret = new DbInfo();
            try
            {
                ret.FilePath = path;
                ret.FileName = Path.GetFileName(path);

                var ext = Path.GetExtension(path);
                // The extension test is case-sensitive and runs before any query, so a wrong file
                // type fails without touching the connection.
                if (ext != ".db")
                    if (ext != ".db3")
                        throw new IOException("Not a valid file.");

                var db_info = Credentials.Configuration.GetDbInfo(connection);
                // Product code and BN_VERSION must both match the distributor exactly; a mismatch
                // throws and is caught below like any other error.
                if (distributor.ProductCode != db_info.PRODUCT_CODE || distributor.BNVersion != db_info.BN_VERSION)
                    throw new IOException($"'{db_info.PRODUCT_NAME}' is not compatible.");

                ret.DbId = db_info.DB_ID;
                ret.VesselId = db_info.VESSEL_ID;
                // The null-conditional yields a null name when the vessel row is absent.
                ret.VesselName = (string)connection.ExecuteQuery(@"SELECT VESSEL_NAME FROM TELNORO_VESSEL WHERE REC_DELETED = 0 AND VESSEL_ID = @P0 LIMIT 1", db_info.VESSEL_ID).FirstOrDefault()?["VESSEL_NAME"];
                ret.CreateDate = db_info.REC_CREDATE;
                ret.Version = distributor.GetVersion(db_info.DB_VERSION);
                ret.IsSupport = distributor.Contains(ret.Version);
                ret.IsNewest = distributor.IsNewest(ret.Version);
            }
            catch (Exception e)
            {
                // Any failure, including MissingKey from Configuration.GetDbInfo, is recorded
                // rather than rethrown, so one bad file does not stop a directory scan.
                ret.Exception = e;
            }
            return ret;
        }

        public static IEnumerable<DbInfo> GetDbInfoFromDirectory(MobileDistributor distributor, string directory)
        {
            // The iterator is lazy: each file's connection opens when the caller asks for the next
            // item and is disposed when the caller moves past it, so returned DbInfo objects hold
            // no open connection.
            foreach (var path in Directory.GetFiles(directory, "*.*").Where(x => x.EndsWith(".db", StringComparison.OrdinalIgnoreCase) || x.EndsWith(".db3", StringComparison.OrdinalIgnoreCase)))
            {
                using (var connection = new SQLiteConnection(path, false))
                {
                    yield return GetDbInfo(connection, path, distributor);
                }
            }
        }

        public static void VerifyDb(MobileDistributor distributor, string path)
        {
            var ext = Path.GetExtension(path);
            if (ext != ".db")
                if (ext != ".db3")
                    throw new IOException("Not a valid file.");

            var decrypt = new FileDecrypt(1000000, path, path);
            if (!decrypt.IsFileReadable() || decrypt.MetadataType != MetadataType.Json)
                new IOException("Not a valid file.").Throw();

            // The metadata must be a flat JSON object of string values, and Extension must be
            // exactly ".db" even for a .db3 file.
            var metadata = JsonConvert.DeserializeObject<Dictionary<string, string>>(decrypt.ReadMetadataAsString());
            if (!metadata.ContainsKey("ProductName")
                || !metadata.ContainsKey("ProductCode")
                || !metadata.ContainsKey("BNVersion")
                || !metadata.ContainsKey("ProductVersion")
                || !metadata.ContainsKey("Extension")
                || metadata["Extension"] != ".db")
            {
                throw new IOException("Not a valid file.");
            }

            if (distributor.ProductCode != metadata["ProductCode"] || distributor.BNVersion != metadata["BNVersion"])
                throw new IOException($"'{metadata["ProductName"]}' is not compatible.");

            // Only the distributor's newest version passes, so an older but supported version is
            // rejected here, whereas GetDbInfo reports IsSupport and IsNewest separately.
            if (!distributor.IsNewest(distributor.GetVersion(metadata["ProductVersion"])))
                throw new IOException($"'v{metadata["ProductVersion"]}' is no longer supported.");
        }

        public static Dictionary<string, object> PrepareMetadata(IDbConnection connection)
        {
            // The aliases match the keys VerifyDb requires, and Extension is fixed to '.db'; First
            // throws when no live database-info row exists.
            return connection.ExecuteQuery(@"SELECT PRODUCT_NAME AS ProductName, PRODUCT_CODE AS ProductCode, BN_VERSION AS BNVersion, DB_VERSION AS ProductVersion, '.db' AS Extension FROM TELNORO_DBS_DATABASEINFO WHERE REC_DELETED = 0 LIMIT 1").First();
        }
    }
}
