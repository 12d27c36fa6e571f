/*
 * Holds one sqlite-net row keyed by the string REC_ID; the class only stores values and runs no
 * logic. Its CHECKLIST columns are plain strings, so nothing here ensures they name an existing
 * row.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_CARNC : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        /// <summary>
        /// SEQ_NUMBER is a nullable decimal, so rows where it is null come first in an ascending
        /// SQLite sort.
        /// </summary>
        public decimal? SEQ_NUMBER {get;set;}
        public string CAR_NO {get;set;}
        public decimal? AREA_REVIEW {get;set;}
        public string ITEMREGL_CODE {get;set;}
        public string DESCRIPTION {get;set;}
        public string DOC_REF {get;set;}
        public string CATEGORY {get;set;}
        public string STATUS_CODE {get;set;}
        public DateTime? ISSUED_DATE {get;set;}
        public DateTime? ACCEPTED_DATE {get;set;}
        public DateTime? COMPLETION_DUE_DATE {get;set;}
        /// <summary>
        /// Stored as decimal? rather than bool, so any value other than null is kept as given; no
        /// range is enforced.
        /// </summary>
        public decimal? SET_COMPLETE {get;set;}
        public string CHECKLISTSECTION_CODE {get;set;}
        public string CHECKLISTGROUP_CODE {get;set;}
        public string CHECKLISTITEM_RECID {get;set;}
        public decimal? VSL_OFF_SPECIFIC {get;set;}
        public string CHECKLISTTMPL_RECID {get;set;}
        public string VESSEL_COMMENT {get;set;}
        public decimal? ISACTION_REQUIRE {get;set;}
        public string ACTION_CODE {get;set;}
        public string ROOTCAUSE_COMMENT {get;set;}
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
