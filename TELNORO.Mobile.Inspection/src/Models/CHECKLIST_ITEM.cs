/*
 * Holds one checklist answer as pairs of committed values and INPUT_ edit buffers. Revert fills
 * the buffers from the committed values, the user edits the INPUT_ side, HasChanges normalizes the
 * buffers and compares the two sides, and Commit copies the buffers back. The chosen category is
 * stored twice: as an index, and as six decimal flags where -1 marks the selected category and 0
 * marks the rest. GetCategoryIndex turns the flags back into an index. Attached documents are
 * handled by a DocumentManager, and its change state joins this item's.
 */
using System;
using System.Linq;

using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class CHECKLIST_ITEM : CHECKLIST, IInputManager
    {
        public string TRX_RECID { get; set; }

        public string CATEGORY_ID { get; set; }

        public string TMPL_RECID { get; set; }

        public string GRP_RECID { get; set; }

        public string CHECKLISTITEM_RECID { get; set; }

        public string CHECKLISTITEM_CODE { get; set; }

        public string HASHTAG { get; set; }

        public string PRIORITY_STATUS { get; set; }

        public decimal COMPLIANCE { get; set; }

        public decimal NOT_APPLICABLE { get; set; }

        public decimal NC { get; set; }

        public decimal OBS { get; set; }

        public decimal DEF { get; set; }

        public decimal NOT_SEEN { get; set; }

        public bool IS_LOOSE_ITEM { get; set; }

        public decimal IS_TRANSFER { get; set; }

        public string CATEGORY_DESCRIPTION { get; set; }

        public string INPUT_CATEGORY_DESCRIPTION { get; set; }

        public string COMMENTS { get; set; }

        public string INPUT_COMMENTS { get; set; }

        public DateTime? ISSUED_DATE { get; set; }

        public DateTime? INPUT_ISSUED_DATE { get; set; }

        public DateTime? DUE_DATE { get; set; }

        public DateTime? INPUT_DUE_DATE { get; set; }

        public string LOC_ID { get; set; }

        public string INPUT_LOC_ID { get; set; }

        public string ACTION_TAKEN { get; set; }

        public string INPUT_ACTION_TAKEN { get; set; }

        public string RESOURCES { get; set; }

        public string INPUT_RESOURCES { get; set; }

        public string INSPCOND_CODE { get; set; }

        public string INPUT_INSPCOND_CODE { get; set; }

        public string INSPCOND_DESCRIPTION { get; set; }

        public string INPUT_INSPCOND_DESCRIPTION { get; set; }

        /// <summary>
        /// -1 means no category is chosen, which is also what GetCategoryIndex returns when no flag
        /// is set.
        /// </summary>
        public int CATEGORY_INDEX { get; set; } = -1;
        public int INPUT_CATEGORY_INDEX { get; set; } = -1;

        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();

        /// <summary>
        /// Copies the buffers as they stand, so the blanking, clearing and trimming that HasChanges
        /// applies is not repeated here.
        /// </summary>
        public void Commit()
        {
            // The flag whose category equals the index becomes -1 and the others become 0. For
            // example, an index equal to Observation sets OBS to -1 and the other five to 0, while
            // an index matching none of the six clears all of them.
            COMPLIANCE = INPUT_CATEGORY_INDEX == (int)enumReportChecklist.Compliance ? -1 : 0;
            NOT_APPLICABLE = INPUT_CATEGORY_INDEX == (int)enumReportChecklist.NotApplicable ? -1 : 0;
            NC = INPUT_CATEGORY_INDEX == (int)enumReportChecklist.NonConformity ? -1 : 0;
            OBS = INPUT_CATEGORY_INDEX == (int)enumReportChecklist.Observation ? -1 : 0;
            DEF = INPUT_CATEGORY_INDEX == (int)enumReportChecklist.Deficiency ? -1 : 0;
            NOT_SEEN = INPUT_CATEGORY_INDEX == (int)enumReportChecklist.NotSeen ? -1 : 0;

            CATEGORY_INDEX = INPUT_CATEGORY_INDEX;

            CATEGORY_DESCRIPTION = INPUT_CATEGORY_DESCRIPTION;
            COMMENTS = INPUT_COMMENTS;
            ISSUED_DATE = INPUT_ISSUED_DATE;
            DUE_DATE = INPUT_DUE_DATE;
            LOC_ID = INPUT_LOC_ID;
            ACTION_TAKEN = INPUT_ACTION_TAKEN;
            RESOURCES = INPUT_RESOURCES;
            INSPCOND_CODE = INPUT_INSPCOND_CODE;
            INSPCOND_DESCRIPTION = INPUT_INSPCOND_DESCRIPTION;

            // For loose items DESCRIPTION mirrors the comment, both here and in Revert.
            if (IS_LOOSE_ITEM)
                DESCRIPTION = INPUT_COMMENTS;
        }

        public void Revert()
        {
            // The index is rebuilt from the six flags rather than taken from the stored index, so
            // loaded data only needs the flags set.
            INPUT_CATEGORY_INDEX = CATEGORY_INDEX = GetCategoryIndex();

            // Null when no category is chosen or the index lies beyond CategoryList.
            INPUT_CATEGORY_DESCRIPTION = CATEGORY_DESCRIPTION = CATEGORY_INDEX == -1 ? null : ReportChecklist.CategoryList.ElementAtOrDefault(CATEGORY_INDEX);

            // CRLF becomes LF on the committed side before copying, so a stored CRLF does not
            // compare unequal to the same text holding LF.
            COMMENTS = COMMENTS?.Replace("\r\n", "\n");

            INPUT_COMMENTS = COMMENTS;

            // Committed and buffered dates are both passed through TruncateTime, so HasChanges
            // compares values treated the same way.
            INPUT_ISSUED_DATE = ISSUED_DATE = ISSUED_DATE.TruncateTime();

            INPUT_DUE_DATE = DUE_DATE = DUE_DATE.TruncateTime();

            INPUT_LOC_ID = LOC_ID;

            ACTION_TAKEN = ACTION_TAKEN?.Replace("\r\n", "\n");

            INPUT_ACTION_TAKEN = ACTION_TAKEN;

            INPUT_RESOURCES = RESOURCES;

            INPUT_INSPCOND_CODE = INSPCOND_CODE;

            INPUT_INSPCOND_DESCRIPTION = INSPCOND_DESCRIPTION;

            if (IS_LOOSE_ITEM)
                DESCRIPTION = COMMENTS;

            DOCUMENT_MANAGER.Revert();
        }

        /// <summary>
        /// Mutates the buffers and blank committed strings before comparing, so the result and a
        /// later Commit see the same cleaned values.
        /// </summary>
        public bool HasChanges()
        {
            // Issue and due dates, location, action taken and resources are kept only for
            // NonConformity, Observation and Deficiency. For any other category, or none, those
            // buffers are cleared.
            if (INPUT_CATEGORY_INDEX != (int)enumReportChecklist.NonConformity &&
                INPUT_CATEGORY_INDEX != (int)enumReportChecklist.Observation &&
                INPUT_CATEGORY_INDEX != (int)enumReportChecklist.Deficiency)
            {
                INPUT_ISSUED_DATE = null;
                INPUT_DUE_DATE = null;
                INPUT_LOC_ID = null;
                INPUT_ACTION_TAKEN = null;
                INPUT_RESOURCES = null;
            }

            // Whitespace-only text is turned into null, so a blank entry equals a null one.
            if (string.IsNullOrWhiteSpace(COMMENTS))
                COMMENTS = null;

            if (string.IsNullOrWhiteSpace(INPUT_COMMENTS))
                INPUT_COMMENTS = null;

            if (string.IsNullOrWhiteSpace(ACTION_TAKEN))
                ACTION_TAKEN = null;

            if (string.IsNullOrWhiteSpace(INPUT_ACTION_TAKEN))
                INPUT_ACTION_TAKEN = null;

            // The buffers are passed to Truncate with limits of 1000 and 4000 before the
            // comparison.
            INPUT_COMMENTS = INPUT_COMMENTS.Truncate(1000);
            INPUT_ACTION_TAKEN = INPUT_ACTION_TAKEN.Truncate(4000);

            INPUT_ISSUED_DATE = INPUT_ISSUED_DATE.TruncateTime();
            INPUT_DUE_DATE = INPUT_DUE_DATE.TruncateTime();

            // INSPCOND_DESCRIPTION is not part of this comparison. When every compared field
            // matches, the answer falls to the document manager.
            if (CATEGORY_INDEX == INPUT_CATEGORY_INDEX &&
                COMMENTS == INPUT_COMMENTS &&
                ISSUED_DATE == INPUT_ISSUED_DATE &&
                DUE_DATE == INPUT_DUE_DATE &&
                LOC_ID == INPUT_LOC_ID &&
                ACTION_TAKEN == INPUT_ACTION_TAKEN &&
                RESOURCES == INPUT_RESOURCES &&
                INSPCOND_CODE == INPUT_INSPCOND_CODE)
                return DOCUMENT_MANAGER.HasChanges;

            return true;
        }

        public int GetCategoryIndex()
        {
            // Flags are checked in a fixed order and the first one at -1 wins. If several were -1,
            // Compliance beats NotApplicable, and so on down to NotSeen.
            if (COMPLIANCE == -1)
                return (int)enumReportChecklist.Compliance;

            if (NOT_APPLICABLE == -1)
                return (int)enumReportChecklist.NotApplicable;

            if (NC == -1)
                return (int)enumReportChecklist.NonConformity;

            if (OBS == -1)
                return (int)enumReportChecklist.Observation;

            if (DEF == -1)
                return (int)enumReportChecklist.Deficiency;

            if (NOT_SEEN == -1)
                return (int)enumReportChecklist.NotSeen;

            return -1;
        }
    }
}
