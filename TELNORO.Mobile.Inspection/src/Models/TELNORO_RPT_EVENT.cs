/*
 * Holds one sqlite-net row keyed by the string REC_ID, with a string RPT_REC and a nullable
 * decimal EVENT_CODE. Since only REC_ID is unique, several rows may share the same RPT_REC and
 * EVENT_CODE.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_EVENT : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        public decimal? EVENT_CODE {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
