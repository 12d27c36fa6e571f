/*
 * Holds one sqlite-net row keyed by the string REC_ID, with a string CAUSE_REC and a nullable
 * decimal CAUSE_CODE; no attribute makes CAUSE_REC a foreign key, so it is a plain column.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_CAUSEITEM : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string CAUSE_REC {get;set;}
        public decimal? CAUSE_CODE {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
