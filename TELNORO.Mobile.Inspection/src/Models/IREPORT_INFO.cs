/*
 * Declares four report record properties; REPORT_INFO in this document implements them.
 */
using System;


namespace TELNORO.Mobile.Inspection.Models
{
    public interface IREPORT_INFO
    {
        String RPT_REC { get; set; }
        String CATEGORY_ID { get; set; }
        DateTime? REC_CREDATE { get; set; }
        Decimal IS_TRANSFER { get; set; }
    }
}
