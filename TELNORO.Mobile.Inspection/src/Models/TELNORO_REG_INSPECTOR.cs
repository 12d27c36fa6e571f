/*
 * Declares one inspector register row keyed by INSPECTOR_ID, holding names, address lines, contact
 * and personal details and two inspection settings, all as nullable columns.
 */
using TELNORO.Framework.Entity;
using SQLite;
using System;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_REG_INSPECTOR : IBASSEntity
    {
        [PrimaryKey]
        public string INSPECTOR_ID { get; set; } = null;

        public string LAST_NAME { get; set; } = null;

        public string FIRST_NAME { get; set; } = null;

        public string OTHER_NAME { get; set; } = null;

        /// <summary>
        /// The four address lines, city and country are free strings with no structure or
        /// validation here.
        /// </summary>
        public string ADDRESS1 { get; set; } = null;

        public string ADDRESS2 { get; set; } = null;

        public string ADDRESS3 { get; set; } = null;

        public string ADDRESS4 { get; set; } = null;

        public string ADDR_CITY { get; set; } = null;

        public string ADDR_COUNTRY { get; set; } = null;

        public string TELEPHONE { get; set; } = null;

        public string HANDPHONE { get; set; } = null;

        /// <summary>
        /// EMAIL, TELEPHONE, HANDPHONE and FAX are unchecked strings, so any text, including an
        /// empty string, is stored as given.
        /// </summary>
        public string EMAIL { get; set; } = null;

        public string FAX { get; set; } = null;

        public DateTime? DOB { get; set; } = null;

        public string SEX { get; set; } = null;

        public string NATIONALITY { get; set; } = null;

        public string MARITAL_STATUS { get; set; } = null;

        public string COMMENTS { get; set; } = null;

        /// <summary>
        /// EXTERNAL_INSPECTION and INTERNAL_INSPECTION are independent nullable decimals, so both,
        /// one or neither can be set, and nothing here makes them exclusive.
        /// </summary>
        public decimal? EXTERNAL_INSPECTION { get; set; } = null;

        public decimal? INTERNAL_INSPECTION { get; set; } = null;

        public decimal? REC_DELETED { get; set; } = null;

        public string REC_CREATOR { get; set; } = null;

        public DateTime? REC_CREDATE { get; set; } = null;

        public string REC_REVISOR { get; set; } = null;

        public string REC_REVDBID { get; set; } = null;

        public DateTime? REC_REVDATE { get; set; } = null;

        public DateTime? REC_REPLDATE { get; set; } = null;

    }
}
