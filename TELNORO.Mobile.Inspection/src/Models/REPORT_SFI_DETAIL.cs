/*
 * Keeps a suggestion-for-improvement report as stored fields paired with edited INPUT_ copies, in
 * the same Revert, Commit and HasChanges pattern as the NC report. Improvement actions are
 * deep-copied item by item, so edits to input actions do not reach the stored list. HasChanges
 * detects added, edited and removed actions through REC_ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_SFI_DETAIL : IInputManager
    {
        public String RPT_REC { get; set; }
        public String CATEGORY_ID { get; set; }
        public String TITLE { get; set; }
        public String INPUT_TITLE { get; set; }
        public String COMMENTS { get; set; }
        public String INPUT_COMMENTS { get; set; }
        public Decimal? INVOLVE_INTERNAL { get; set; }
        public Decimal? INPUT_INVOLVE_INTERNAL { get; set; }
        public Decimal? SUGGEST_CODE { get; set; }
        public Decimal? INPUT_SUGGEST_CODE { get; set; }
        public String RESPONSIBLE { get; set; }
        public String INPUT_RESPONSIBLE { get; set; }
        public List<IMPROVEMENT_ACTION_DETAIL> IMPROVEMENT_ACTION { get; set; }
        public List<IMPROVEMENT_ACTION_DETAIL> INPUT_IMPROVEMENT_ACTION { get; set; }
        /// <summary>
        /// Starts empty, as on the NC report: GetSFIReportAsync reverts a loaded report and
        /// appends its documents before anything assigns it.
        /// </summary>
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();




        public void Commit()
        {
            TITLE = INPUT_TITLE;
            COMMENTS = INPUT_COMMENTS;
            INVOLVE_INTERNAL = INPUT_INVOLVE_INTERNAL;
            SUGGEST_CODE = INPUT_SUGGEST_CODE;
            RESPONSIBLE = INPUT_RESPONSIBLE;
            // Each action is cloned, so the stored list and its items are separate from the input
            // list that goes on being edited.
            IMPROVEMENT_ACTION = INPUT_IMPROVEMENT_ACTION?.ToList(x => x.Clone());
        }
        public void Revert()
        {
            INPUT_TITLE = TITLE;

            // Both stored and input comments take the "\n" form, so they compare equal right after
            // Revert.
            COMMENTS = INPUT_COMMENTS = COMMENTS?.Replace("\r\n", "\n");
            INPUT_INVOLVE_INTERNAL = INVOLVE_INTERNAL;
            INPUT_SUGGEST_CODE = SUGGEST_CODE;
            INPUT_RESPONSIBLE = RESPONSIBLE;
            INPUT_IMPROVEMENT_ACTION = IMPROVEMENT_ACTION?.ToList(x => x.Clone());

            DOCUMENT_MANAGER.Revert();
        }






        /// <summary>
        /// Like the NC version, it rewrites fields before comparing. Whitespace comments become
        /// null, the input title passes through Truncate(200), and null action lists become empty.
        /// The title has no whitespace-to-null step.
        /// </summary>
        public bool HasChanges()
        {
            if (COMMENTS.IsNullOrWhiteSpace()) COMMENTS = null;
            if (INPUT_COMMENTS.IsNullOrWhiteSpace()) INPUT_COMMENTS = null;

            INPUT_TITLE = INPUT_TITLE.Truncate(200);

            IMPROVEMENT_ACTION ??= new List<IMPROVEMENT_ACTION_DETAIL>();
            INPUT_IMPROVEMENT_ACTION ??= new List<IMPROVEMENT_ACTION_DETAIL>();

            if (INPUT_TITLE != TITLE)
                return true;

            if (COMMENTS != INPUT_COMMENTS)
                return true;

            if (INVOLVE_INTERNAL != INPUT_INVOLVE_INTERNAL)
                return true;

            if (SUGGEST_CODE != INPUT_SUGGEST_CODE)
                return true;

            if (RESPONSIBLE != INPUT_RESPONSIBLE)
                return true;

            // An input action without a REC_ID counts as added, so any such action is a change.
            if (INPUT_IMPROVEMENT_ACTION.Count(x => x.REC_ID == null) != 0)
                return true;

            // Existing actions decide for themselves through their own HasChanges.
            if (INPUT_IMPROVEMENT_ACTION.Count(x => x.REC_ID != null && x.HasChanges()) != 0)
                return true;

            // Detects removals by comparing stored actions whose REC_ID still appears in the input
            // with all stored actions that have a REC_ID. For example, stored A, B against input A
            // gives 1 ≠ 2.
            if (IMPROVEMENT_ACTION.Count(x => x.REC_ID != null && INPUT_IMPROVEMENT_ACTION.Any(v => x.REC_ID == v.REC_ID)) != IMPROVEMENT_ACTION.Count(x => x.REC_ID != null))
                return true;

            if (DOCUMENT_MANAGER.HasChanges)
                return true;

            return false;
        }
    }
}
