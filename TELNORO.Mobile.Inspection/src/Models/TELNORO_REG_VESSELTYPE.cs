/*
 * Maps one sqlite-net row keyed by the string VESSELTYPE_CODE; its decimal fields are nullable, so
 * a missing value reads back as null, not 0.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_REG_VESSELTYPE : IBASSEntity
    {

         /// <summary>
         /// No AutoIncrement is set, so callers must supply this key before inserting.
         /// </summary>
         [PrimaryKey]
        public string VESSELTYPE_CODE {get;set;}
        public string VESSELTYPE_DESCRIPTION {get;set;}
        public string VESSELTYPE_GROUP_CODE {get;set;}
        public decimal? FOR_RECRUITMENT {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
