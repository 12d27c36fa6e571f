/*
 * SQLite-mapped entity keyed by REC_ID that carries per-device sync state: the sync sequence and
 * dates, workstation, vessel identifiers and time zones, alongside the nullable REC_ audit columns
 * that the other entities share.
 */
using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    /// <summary>
    /// Same fields as TELNORO_DBS_DATABASEINFO, minus the product and database descriptors, plus a
    /// pending-sync flag.
    /// </summary>
    public class TELNORO_DBS_DATABASEINFO_SYNC : IBASSEntity
    {
        [PrimaryKey]
        public string REC_ID { get; set; }
        public string DEVICE_ID { get; set; }
        public string APPPROFILE_ID { get; set; }
        public string USERID { get; set; }
        public decimal? START_SCAN_PAGE { get; set; }
        public string DB_ID { get; set; }
        public decimal? DB_SYNCSEQ { get; set; }
        public DateTime? DB_SYNCDATE_INBOUND { get; set; }
        public DateTime? DB_SYNCDATE { get; set; }
        public string IP_ADDRESS { get; set; }
        public string DBS_WORKSTATION { get; set; }
        public string VESSEL_ID { get; set; }
        public string VESSELTRX_ID { get; set; }
        public string DEVICE_TIMEZONE { get; set; }
        public string SERVER_TIMEZONE { get; set; }
        /// <summary>
        /// Unlike the other numeric columns this one is a non-nullable decimal, so a newly
        /// constructed instance starts at 0 and the property can never be null.
        /// </summary>
        public decimal PENDING_SYNC_FLAG { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
