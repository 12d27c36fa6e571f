/*
 * Holds one sqlite-net row keyed by the string REC_ID, with string checklist references and
 * comments. Nothing here makes those references foreign keys or unique.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_EVENT_CHECKLIST : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        /// <summary>
        /// Nullable decimal, so two rows may hold the same SEQ_NUMBER, and null sorts first in an
        /// ascending SQLite query.
        /// </summary>
        public decimal? SEQ_NUMBER {get;set;}
        public string COMMENTS {get;set;}
        public string CHECKLISTGROUP_CODE {get;set;}
        public string CHECKLISTSECTION_CODE {get;set;}
        public string CHECKLISTITEM_RECID {get;set;}
        public string CHECKLISTTMPL_RECID {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
