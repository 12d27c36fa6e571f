/*
 * SQLite-mapped license row where both DB_ID and PRODUCT_CODE carry [PrimaryKey], storing a
 * customer id, license key and license element as text, plus the nullable REC_ audit columns.
 */
using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    public class TELNORO_LICENSE : IBASSEntity
    {
        [PrimaryKey]
        public string DB_ID { get; set; }
        [PrimaryKey]
        public string PRODUCT_CODE { get; set; }
        public string CUSTOMER_ID { get; set; }
        public string LICENSE_KEY { get; set; }
        public string LICENSE_ELEMENT { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
