/*
 * Carries a report's summary fields and four linked record objects through IREPORT_INFO; it has no
 * input copies, so nothing here tracks edits.
 */
using System;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_EVENT_INFO : IREPORT_INFO
    {
        /// <summary>
        /// Created with the object, so it is not null unless the setter replaces it.
        /// </summary>
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();
        public string RPT_REC { get; set; }
        public string RPT_CATEGORY_ID { get; set; }
        public string CATEGORY_ID { get; set; }
        public string REPORT_TYPE { get; set; }
        public string TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        public string REC_CREATOR_NAME { get; set; }
        public DateTime? REC_CREDATE { get; set; }
        public decimal IS_TRANSFER { get; set; }
        public TELNORO_RPT_MAIN TELNORO_RPT_MAIN { get; set; }
        public TELNORO_RPT_EVENTDETAIL TELNORO_RPT_EVENTDETAIL { get; set; }
        public TELNORO_RPT_EVENT TELNORO_RPT_EVENT { get; set; }
        public TELNORO_RPT_TRX TELNORO_RPT_TRX { get; set; }
    }
}
