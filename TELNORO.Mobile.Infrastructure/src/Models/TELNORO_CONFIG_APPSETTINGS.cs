/*
 * SQLite-mapped setting row implementing IBASSEntity, where three properties carry [PrimaryKey]
 * (DB_ID, APPKEY_ID and PRODUCT_CODE) and KEY_VALUE holds the setting's value as text. All the
 * REC_ audit columns are nullable, so a row that leaves them empty still maps.
 */
using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    public class TELNORO_CONFIG_APPSETTINGS : IBASSEntity
    {
        [PrimaryKey]
        public string DB_ID { get; set; }
        [PrimaryKey]
        public string APPKEY_ID { get; set; }
        [PrimaryKey]
        public string PRODUCT_CODE { get; set; }
        public string KEY_VALUE { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
