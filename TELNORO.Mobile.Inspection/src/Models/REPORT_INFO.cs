/*
 * Holds the header fields of one report and derives its answer tallies from checklist items.
 * SetItemCount reads each item's INPUT_CATEGORY_INDEX and fills the per-category totals, the
 * findings total, the completed and uncompleted counts, and a whole-number completion percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_INFO : IREPORT_INFO
    {
        public String RPT_REC { get; set; }
        public String CATEGORY_ID { get; set; }
        public String VETTCHECKLISTGRP_RECID { get; set; }
        public String TITLE { get; set; }
        public String INSPECT_DESCRIPTION { get; set; }
        public DateTime? INSPECT_DATE_FROM { get; set; }
        public String PORT_DESCRIPTION { get; set; }
        public String AUDITOR_NAME { get; set; }
        public String TMPL_DESCRIPTION { get; set; }

        public Decimal? INCL_NC { get; set; }
        public Decimal? INCL_OBS { get; set; }
        public Decimal? INCL_DEF { get; set; }

        public Int32 COMP_TOTAL { get; set; }
        public Int32 NA_TOTAL { get; set; }
        public Int32 NC_TOTAL { get; set; }
        public Int32 OBS_TOTAL { get; set; }
        public Int32 DEF_TOTAL { get; set; }
        public Int32 NS_TOTAL { get; set; }

        public Int32 FINDINGS_TOTAL { get; set; }
        public Int32 ITEM_TOTAL { get; set; }
        public Int32 ITEM_COMPLETED_TOTAL { get; set; }
        public Int32 ITEM_INCOMPLETED_TOTAL { get; set; }
        public Int32 PERCENTAGE { get; set; }



        public DateTime? REC_CREDATE { get; set; }
        public Decimal IS_TRANSFER { get; set; }


        /// <summary>
        /// Enumerates the collection once per Count call, nine times in all, so a deferred query is
        /// re-run each time.
        /// </summary>
        public void SetItemCount(IEnumerable<CHECKLIST_ITEM> collection)
        {
            ITEM_TOTAL = collection.Count();
            // Returning here avoids dividing by zero at the percentage step. The category totals
            // and PERCENTAGE keep whatever values they already had.
            if (ITEM_TOTAL == 0)
                return;

            COMP_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 0);
            NA_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 1);
            NC_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 2);
            OBS_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 3);
            DEF_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 4);
            NS_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 5);

            // Findings are the sum of indexes 2, 3 and 4, the same items counted in NC_TOTAL,
            // OBS_TOTAL and DEF_TOTAL.
            FINDINGS_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX == 2 || x.INPUT_CATEGORY_INDEX == 3 || x.INPUT_CATEGORY_INDEX == 4);
            // Any index other than -1 counts as completed, including values outside 0 to 5 that no
            // category total counts.
            ITEM_COMPLETED_TOTAL = collection.Count(x => x.INPUT_CATEGORY_INDEX != -1);

            ITEM_INCOMPLETED_TOTAL = ITEM_TOTAL - ITEM_COMPLETED_TOTAL;
            // Integer division truncates: 2 completed out of 3 gives 200 / 3 = 66.
            PERCENTAGE = ITEM_COMPLETED_TOTAL * 100 / ITEM_TOTAL;
        }
    }
}
