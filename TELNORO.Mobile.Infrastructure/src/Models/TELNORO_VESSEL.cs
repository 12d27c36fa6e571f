/*
 * SQLite-mapped vessel row keyed by VESSEL_ID, with a separate VESSELTRX_ID, group and template
 * ids, the owning DB_ID and descriptive text such as name, type, class and IMO number.
 */
using System;

using TELNORO.Framework.Entity;

using SQLite;

namespace TELNORO.Mobile.Infrastructure.Models
{
    public class TELNORO_VESSEL : IBASSEntity
    {
        [PrimaryKey]
        public string VESSEL_ID { get; set; }
        public string VESSELTRX_ID { get; set; }
        public string COMPGRP_ID { get; set; }
        public string DISTGRP_ID { get; set; }
        public string DB_ID { get; set; }
        public string TEMPLATE_ID { get; set; }
        public string VESSEL_IMONO { get; set; }
        public string VESSEL_NAME { get; set; }
        public string VESSEL_TYPE { get; set; }
        public string VESSEL_CLASS { get; set; }
        public string VESSEL_SOCIETYCLASS { get; set; }
        public string VESSEL_FREETEXT { get; set; }
        public string OTHER_VESSEL_NAME { get; set; }
        /// <summary>
        /// Nullable decimal rather than bool, so it can be null as well as any stored number.
        /// </summary>
        public decimal? ISVESSEL { get; set; }
        public string REFERENCE { get; set; }
        public decimal? REC_DELETED { get; set; }
        public string REC_CREATOR { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public string REC_REVISOR { get; set; }
        public string REC_REVDBID { get; set; }
        public DateTime? REC_REVDATE { get; set; }
        public DateTime? REC_REPLDATE { get; set; }
    }
}
