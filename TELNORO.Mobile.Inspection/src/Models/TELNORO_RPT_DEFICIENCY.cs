/*
 * Holds one sqlite-net row keyed by the string REC_ID, storing text, nullable dates and nullable
 * decimals as given with no checks, so COMPLETION_DUE_DATE may be null or earlier than
 * FINISH_DATE.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_DEFICIENCY : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        public decimal? SEQ_NUMBER {get;set;}
        /// <summary>
        /// DEF_ISSUED_TO is typed DateTime?, so it holds a date or null, not text.
        /// </summary>
        public DateTime? DEF_ISSUED_TO {get;set;}
        public DateTime? COMPLETION_DUE_DATE {get;set;}
        public string STATUS_CODE {get;set;}
        public string FINISH_BY {get;set;}
        public DateTime? FINISH_DATE {get;set;}
        public string DEF_DESCRIPTION {get;set;}
        public decimal? ISACTION_REQUIRE {get;set;}
        public string ACTION_CODE {get;set;}
        public string RESOURCES {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
