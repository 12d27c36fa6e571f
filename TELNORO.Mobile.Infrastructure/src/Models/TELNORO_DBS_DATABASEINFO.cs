/*
 * SQLite-mapped row keyed by REC_ID that ties a device, user, product and database identity to
 * sync bookkeeping: a sync sequence, inbound and outbound sync dates, workstation, address, vessel
 * ids and both device and server time zone names. Numeric settings such as AUTO_SYNC_DATA,
 * START_SCAN_PAGE and DB_SYNCSEQ are nullable decimals rather than bool or int, which matches the
 * SQLite command wrapper, as it reads every integer and float column back as decimal.
 */
using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    public class TELNORO_DBS_DATABASEINFO : IBASSEntity
    {
        [PrimaryKey]
        public string REC_ID { get; set; }
        public string DEVICE_ID { get; set; }
        public string APPPROFILE_ID { get; set; }
        public string PRODUCT_NAME { get; set; }
        public string PRODUCT_CODE { get; set; }
        public string BN_VERSION { get; set; }
        public string USERID { get; set; }
        public decimal? AUTO_SYNC_DATA { get; set; }
        public decimal? START_SCAN_PAGE { get; set; }
        public string DB_ID { get; set; }
        public string DB_DESCRIPTION { get; set; }
        public string DB_PATH { get; set; }
        public string DB_NAME { get; set; }
        public string DB_VERSION { get; set; }
        public decimal? DB_SYNCSEQ { get; set; }
        public DateTime? DB_SYNCDATE_INBOUND { get; set; }
        public DateTime? DB_SYNCDATE { get; set; }
        public string IP_ADDRESS { get; set; }
        public string DBS_WORKSTATION { get; set; }
        public string VESSEL_ID { get; set; }
        public string VESSELTRX_ID { get; set; }
        public string DEVICE_TIMEZONE { get; set; }
        public string SERVER_TIMEZONE { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
