/*
 * Holds one sqlite-net row keyed by the string REC_ID, with dates, people and comments stored as
 * given. START_DATE and END_DATE are neither ordered nor checked, and either may be null.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_MAINACTION : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        public decimal? INVOLVE_CAR {get;set;}
        public string DESCRIPTION {get;set;}
        public string USER_ID {get;set;}
        public DateTime? START_DATE {get;set;}
        public DateTime? END_DATE {get;set;}
        public string FINISH_BY {get;set;}
        public DateTime? FINISH_DATE {get;set;}
        /// <summary>
        /// Unlike the string ACTION_CODE columns of the CARNC, DEFICIENCY and AUDIT_INSPECT rows,
        /// this one is a nullable decimal, so values can't be matched across them without
        /// converting.
        /// </summary>
        public decimal? ACTION_CODE {get;set;}
        public string COMMENTS {get;set;}
        public string VERIFIED_BY {get;set;}
        public string JOBORDER_REFID {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
