/*
 * SQLite-mapped parameter row keyed by the single string SEQ_KEY, grouping a PARAMETER_CODE under
 * a MODULE_CODE with primary and secondary text values and two descriptions. As in the other
 * entities, every REC_ column is nullable, so REC_DELETED can be absent as well as holding a
 * number.
 */
using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    public class TELNORO_CONFIG_SYSTEM : IBASSEntity
    {
        [PrimaryKey]
        public string SEQ_KEY { get; set; }
        public string MODULE_CODE { get; set; }
        public string PARAMETER_CODE { get; set; }
        public string PRIMARY_VALUE { get; set; }
        public string SECONDARY_VALUE { get; set; }
        public string DESCRIPTION { get; set; }
        public string DESCRIPTION_ABBR { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
