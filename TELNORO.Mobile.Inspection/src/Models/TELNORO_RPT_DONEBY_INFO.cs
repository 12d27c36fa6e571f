/*
 * Holds one sqlite-net row keyed by the string REC_ID, pairing string BY columns with nullable
 * DATE columns for sending and closing. No code here keeps a BY column and its DATE column set
 * together.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_DONEBY_INFO : IBASSEntity
    {

         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        public decimal? SEQ_NUMBER {get;set;}
        public string ACTIVITY {get;set;}
        public string SENT_BY {get;set;}
        public DateTime? SENT_DATE {get;set;}
        public string CLOSE_BY {get;set;}
        public DateTime? CLOSE_DATE {get;set;}
        /// <summary>
        /// LAST_CLOSE_DATE is separate from CLOSE_DATE, so setting one leaves the other unchanged.
        /// </summary>
        public DateTime? LAST_CLOSE_DATE {get;set;}
        public string LAST_CLOSE_BY {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
