/*
 * Keeps a non-conformity report as pairs of fields: the stored value and an INPUT_ copy that is
 * edited. Revert copies the stored values into the inputs and normalises some stored values on the
 * way, so it should run before editing starts. Commit copies the inputs back. HasChanges rewrites
 * fields on both sides and then compares each pair, returning at the first difference. The
 * attached documents are tracked by DOCUMENT_MANAGER, which Revert and HasChanges reach but Commit
 * does not.
 */
using System;
using System.Linq;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_NC_DETAIL : IInputManager
    {
        public String RPT_REC { get; set; }
        public String CATEGORY_ID { get; set; }
        public String TITLE { get; set; }
        public String INPUT_TITLE { get; set; }
        public String DESCRIPTION { get; set; }
        public String INPUT_DESCRIPTION { get; set; }
        public DateTime? EVENT_DATE { get; set; }
        public DateTime? INPUT_EVENT_DATE { get; set; }
        public String LOCAL_TIME { get; set; }
        public String INPUT_LOCAL_TIME { get; set; }
        public Decimal? NONCONFORMITY_CODE { get; set; }
        public Decimal? INPUT_NONCONFORMITY_CODE { get; set; }
        public Decimal? LOC_ID { get; set; }
        public Decimal? INPUT_LOC_ID { get; set; }
        public Decimal? VSL_OFF_SPECIFIC { get; set; }
        public Decimal? INPUT_VSL_OFF_SPECIFIC { get; set; }
        public String CATEGORY { get; set; }
        public String INPUT_CATEGORY { get; set; }
        public Decimal? EVENT_CODE { get; set; }
        public Decimal? INPUT_EVENT_CODE { get; set; }
        public String RESOURCES { get; set; }
        public String INPUT_RESOURCES { get; set; }
        public DateTime? ISSUED_DATE { get; set; }
        public DateTime? INPUT_ISSUED_DATE { get; set; }
        public DateTime? DUE_DATE { get; set; }
        public DateTime? INPUT_DUE_DATE { get; set; }
        /// <summary>
        /// HasChanges compares the immediate cause arrays by membership, so the order of codes does
        /// not count as a change.
        /// </summary>
        public Decimal[] IMMEDIATE_CAUSE { get; set; }
        public Decimal[] INPUT_IMMEDIATE_CAUSE { get; set; }
        public String ACTION_TAKEN { get; set; }
        public String INPUT_ACTION_TAKEN { get; set; }
        public String RESPONSIBLE { get; set; }
        public String INPUT_RESPONSIBLE { get; set; }
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();
        public REPORT_EVENT_INFO INFO { get; set; }




        /// <summary>
        /// Copies every INPUT_ field onto its stored field. INFO, RPT_REC, CATEGORY_ID and the
        /// documents are left untouched.
        /// </summary>
        public void Commit()
        {
            TITLE = INPUT_TITLE;
            DESCRIPTION = INPUT_DESCRIPTION;

            EVENT_DATE = INPUT_EVENT_DATE;
            LOCAL_TIME = INPUT_LOCAL_TIME;
            NONCONFORMITY_CODE = INPUT_NONCONFORMITY_CODE;
            LOC_ID = INPUT_LOC_ID;
            VSL_OFF_SPECIFIC = INPUT_VSL_OFF_SPECIFIC;

            EVENT_CODE = INPUT_EVENT_CODE;
            CATEGORY = INPUT_CATEGORY;
            RESOURCES = INPUT_RESOURCES;
            ISSUED_DATE = INPUT_ISSUED_DATE;
            DUE_DATE = INPUT_DUE_DATE;
            // ToArray gives the stored side its own array, so later edits to the input array do
            // not alter the committed one.
            IMMEDIATE_CAUSE = INPUT_IMMEDIATE_CAUSE?.ToArray();
            ACTION_TAKEN = INPUT_ACTION_TAKEN;
            RESPONSIBLE = INPUT_RESPONSIBLE;
        }
        public void Revert()
        {
            INPUT_TITLE = TITLE;
            // Both the stored and input descriptions get the "\n" line-ending form, so the stored
            // text itself is rewritten and the two start out equal.
            DESCRIPTION = INPUT_DESCRIPTION = DESCRIPTION?.Replace("\r\n", "\n");

            // The stored date is passed through TruncateTime as well, so the stored and input
            // dates hold the same value right after Revert.
            INPUT_EVENT_DATE = (EVENT_DATE = EVENT_DATE.TruncateTime());
            INPUT_LOCAL_TIME = LOCAL_TIME;
            INPUT_NONCONFORMITY_CODE = NONCONFORMITY_CODE;
            INPUT_LOC_ID = LOC_ID;
            INPUT_VSL_OFF_SPECIFIC = VSL_OFF_SPECIFIC;

            INPUT_EVENT_CODE = EVENT_CODE;
            INPUT_CATEGORY = CATEGORY;
            INPUT_RESOURCES = RESOURCES;
            INPUT_ISSUED_DATE = (ISSUED_DATE = ISSUED_DATE.TruncateTime());
            INPUT_DUE_DATE = (DUE_DATE = DUE_DATE.TruncateTime());
            INPUT_IMMEDIATE_CAUSE = IMMEDIATE_CAUSE?.ToArray();
            ACTION_TAKEN = INPUT_ACTION_TAKEN = ACTION_TAKEN?.Replace("\r\n", "\n");
            INPUT_RESPONSIBLE = RESPONSIBLE;

            // Reverting the documents here keeps them in step with the field values. Without it,
            // HasChanges could still report document changes after a revert.
            DOCUMENT_MANAGER.Revert();
        }






        /// <summary>
        /// This is not a pure query. It first rewrites null or whitespace text on both sides to
        /// null and applies the length and date limits to the inputs. It also replaces null cause
        /// arrays with empty ones. Only then does it compare each pair, then the documents.
        /// </summary>
        public bool HasChanges()
        {
            // Null and whitespace-only titles both become null, so "  " against null is not a
            // change.
            if (TITLE.IsNullOrWhiteSpace()) TITLE = null;
            if (INPUT_TITLE.IsNullOrWhiteSpace()) INPUT_TITLE = null;

            if (DESCRIPTION.IsNullOrWhiteSpace()) DESCRIPTION = null;
            if (INPUT_DESCRIPTION.IsNullOrWhiteSpace()) INPUT_DESCRIPTION = null;


            if (ACTION_TAKEN.IsNullOrWhiteSpace()) ACTION_TAKEN = null;
            if (INPUT_ACTION_TAKEN.IsNullOrWhiteSpace()) INPUT_ACTION_TAKEN = null;

            // The input title is limited with Truncate(200) and the action taken with
            // Truncate(4000) before comparing. The stored values are not limited.
            INPUT_TITLE =  INPUT_TITLE.Truncate(200);
            INPUT_EVENT_DATE = INPUT_EVENT_DATE.TruncateTime();

            INPUT_ACTION_TAKEN = INPUT_ACTION_TAKEN.Truncate(4000);
            INPUT_ISSUED_DATE = INPUT_ISSUED_DATE.TruncateTime();
            INPUT_DUE_DATE = INPUT_DUE_DATE.TruncateTime();

            // Empty arrays let the membership counts below run without null checks.
            IMMEDIATE_CAUSE ??= new Decimal[] { };
            INPUT_IMMEDIATE_CAUSE ??= new Decimal[] { };

            if (TITLE != INPUT_TITLE)
                return true;

            if (DESCRIPTION != INPUT_DESCRIPTION)
                return true;

            if (EVENT_DATE != INPUT_EVENT_DATE)
                return true;

            if (LOCAL_TIME != INPUT_LOCAL_TIME)
                return true;

            if (NONCONFORMITY_CODE != INPUT_NONCONFORMITY_CODE)
                return true;

            if (LOC_ID != INPUT_LOC_ID)
                return true;

            if (VSL_OFF_SPECIFIC != INPUT_VSL_OFF_SPECIFIC)
                return true;

            if (EVENT_CODE != INPUT_EVENT_CODE)
                return true;

            if (CATEGORY != INPUT_CATEGORY)
                return true;

            if (RESOURCES != INPUT_RESOURCES)
                return true;

            if (ISSUED_DATE != INPUT_ISSUED_DATE)
                return true;

            if (DUE_DATE != INPUT_DUE_DATE)
                return true;

            if (ACTION_TAKEN != INPUT_ACTION_TAKEN)
                return true;

            if (RESPONSIBLE != INPUT_RESPONSIBLE)
                return true;


            // Catches input codes missing from the stored set. For example, stored {1,2} against
            // input {2,3} counts 1, not 2, so it reports a change.
            if (IMMEDIATE_CAUSE.Count(x => INPUT_IMMEDIATE_CAUSE.Any(v => x == v)) != INPUT_IMMEDIATE_CAUSE.Length)
                return true;


            // Catches removals that the previous check misses. For example, stored {5} against
            // input {} passes the previous check with 0 = 0, but here 0 ≠ 1.
            if (INPUT_IMMEDIATE_CAUSE.Count(x => IMMEDIATE_CAUSE.Any(v => x == v)) != IMMEDIATE_CAUSE.Length)
                return true;


            if (DOCUMENT_MANAGER.HasChanges)
                return true;

            return false;
        }
    }
}
