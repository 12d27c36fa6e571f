/*
 * Maps a settings row to a plain entity with one property per column, with SYSTEM_DBID as its
 * SQLite-net primary key. Of its properties, only SYSTEM_DBID and REC_DELETED appear in the
 * Configuration queries; the rest are carried as read.
 */
using SQLite;
using System;

using TELNORO.Framework.Entity;

namespace TELNORO.Mobile.Infrastructure.Models
{
    /// <summary>
    /// Settings row read by Configuration.GetSystemInfo, which expects exactly one non-deleted row.
    /// Its SYSTEM_DBID selects the current TELNORO_DBS_DATABASEINFO row in the GetDbInfo queries.
    /// </summary>
    public class ST_SYSTEM : IBASSEntity
    {
        /// <summary>
        /// Primary key for SQLite-net mapping. It is also the value matched against
        /// TELNORO_DBS_DATABASEINFO.DB_ID.
        /// </summary>
        [PrimaryKey]
        public string SYSTEM_DBID { get; set; }
        public string SYSTEM_LICENCENO { get; set; }
        public string SYSTEM_CUSTOMER { get; set; }
        public string SYSTEM_VENDOR { get; set; }
        public decimal? SYSTEM_PASSWMINLEN { get; set; }
        public decimal? SYSTEM_PASSWMAXLEN { get; set; }
        public decimal? SYSTEM_PASSWCHGINT { get; set; }
        public decimal? SYSTEM_PASSWCHGWARN { get; set; }
        public string SYSTEM_DBVERSION { get; set; }
        public decimal? SYSTEM_DBMS { get; set; }
        public decimal? SYSTEM_OBJECT_SEQ { get; set; }
        public DateTime? SYSTEM_CRASHDATE { get; set; }
        public decimal? SYSTEM_CHECKSUM { get; set; }
        public decimal? SYSTEM_TIMEOUT { get; set; }
        /// <summary>
        /// SYSTEM_SITEMODE is the only non-nullable decimal here, so a new instance holds 0 rather
        /// than null.
        /// </summary>
        public decimal SYSTEM_SITEMODE { get; set; }
        public string SYSTEM_EMAIL { get; set; }
        public decimal? RECOVERMODE { get; set; }
        public decimal? READMAILMODE { get; set; }
        public decimal? ACKMISS { get; set; }
        public decimal? ACKCORRUPT { get; set; }
        public decimal? SPLITFILEMODE { get; set; }
        public DateTime? EXETIME { get; set; }
        public decimal? EXEINTRHR { get; set; }
        public DateTime? EXEMISSTIME { get; set; }
        public decimal? EXEMISSINTRHR { get; set; }
        public decimal? SYSTEM_PASSWCHGLOCKPERIOD { get; set; }
        public decimal? ISOFFLINE { get; set; }
        /// <summary>
        /// Queries select rows where REC_DELETED = 0. Any other value, or NULL since NULL = 0 is
        /// not true in SQL, hides the row from GetSystemInfo and from the SYSTEM_DBID subquery in
        /// GetDbInfo.
        /// </summary>
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
