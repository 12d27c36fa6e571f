/*
 * Keeps each report field as a stored value plus an INPUT_ copy, along with a cause array, a
 * corrective-action list and a DOCUMENT_MANAGER. Revert fills the inputs from the stored values
 * and resets the documents, and Commit copies the inputs back. HasChanges first normalises both
 * sides in place, then checks the pairs, the causes as a set, the actions by REC_ID, and the
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_AI_NA_DETAIL : IInputManager
    {
        public string RPT_REC { get; set; }
        public string CATEGORY_ID { get; set; }
        public string TITLE { get; set; }
        public string INPUT_TITLE { get; set; }
        public string DESCRIPTION { get; set; }
        public string INPUT_DESCRIPTION { get; set; }
        public DateTime? EVENT_DATE { get; set; }
        public DateTime? INPUT_EVENT_DATE { get; set; }
        public string LOCAL_TIME { get; set; }
        public string INPUT_LOCAL_TIME { get; set; }
        public decimal? EVENT_CODE { get; set; }
        public decimal? INPUT_EVENT_CODE { get; set; }
        public decimal? LOC_ONBOARD { get; set; }
        public decimal? INPUT_LOC_ONBOARD { get; set; }
        public decimal[] IMMEDIATE_CAUSE { get; set; }
        public decimal[] INPUT_IMMEDIATE_CAUSE { get; set; }
        public string RESPONSIBLE { get; set; }
        public string INPUT_RESPONSIBLE { get; set; }
        public List<CORRECTIVE_ACTION_DETAIL> CORRECTIVE_ACTION { get; set; }
        public List<CORRECTIVE_ACTION_DETAIL> INPUT_CORRECTIVE_ACTION { get; set; }
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();

        #region INTERFACE IMPLEMENTATION
        public void Commit()
        {
            TITLE = INPUT_TITLE;
            DESCRIPTION = INPUT_DESCRIPTION;
            EVENT_DATE = INPUT_EVENT_DATE;
            LOCAL_TIME = INPUT_LOCAL_TIME;
            EVENT_CODE = INPUT_EVENT_CODE;
            LOC_ONBOARD = INPUT_LOC_ONBOARD;
            // Enumerable.ToArray makes a new array, so later edits to the input causes do not
            // reach the stored array.
            IMMEDIATE_CAUSE = INPUT_IMMEDIATE_CAUSE?.ToArray();
            RESPONSIBLE = INPUT_RESPONSIBLE;
            // Each action is passed through Clone into a new list.
            CORRECTIVE_ACTION = INPUT_CORRECTIVE_ACTION?.ToList(x => x.Clone());
        }

        public void Revert()
        {
            INPUT_TITLE = TITLE;
            // Line endings become "\n" on both copies, so "a\r\nb" loaded from storage matches
            // "a\nb" typed back.
            var formatDescription = DESCRIPTION?.Replace("\r\n", "\n");
            DESCRIPTION = formatDescription;
            INPUT_DESCRIPTION = formatDescription;
            // The stored date goes through TruncateTime and the result is written to both copies,
            // which matches what HasChanges does to the input date.
            INPUT_EVENT_DATE = EVENT_DATE = EVENT_DATE.TruncateTime();
            INPUT_LOCAL_TIME = LOCAL_TIME;
            INPUT_EVENT_CODE = EVENT_CODE;
            INPUT_LOC_ONBOARD = LOC_ONBOARD;
            INPUT_IMMEDIATE_CAUSE = IMMEDIATE_CAUSE?.ToArray();
            INPUT_RESPONSIBLE = RESPONSIBLE;
            INPUT_CORRECTIVE_ACTION = CORRECTIVE_ACTION?.ToList(x => x.Clone());
            DOCUMENT_MANAGER.Revert();
        }

        public bool HasChanges()
        {
            // A value that IsNullOrWhiteSpace reports as blank becomes null, so blank and null
            // compare equal; these writes stay on the object.
            if (TITLE.IsNullOrWhiteSpace())
                TITLE = null;
            if (INPUT_TITLE.IsNullOrWhiteSpace())
                INPUT_TITLE = null;
            if (DESCRIPTION.IsNullOrWhiteSpace())
                DESCRIPTION = null;
            if (INPUT_DESCRIPTION.IsNullOrWhiteSpace())
                INPUT_DESCRIPTION = null;

            INPUT_TITLE = INPUT_TITLE.Truncate(200);
            INPUT_EVENT_DATE = INPUT_EVENT_DATE.TruncateTime();
            // Null arrays and lists become empty, on the stored side as well, so the Count and
            // Length calls below never meet null.
            IMMEDIATE_CAUSE = IMMEDIATE_CAUSE ?? new decimal[0];
            INPUT_IMMEDIATE_CAUSE = INPUT_IMMEDIATE_CAUSE ?? new decimal[0];
            CORRECTIVE_ACTION = CORRECTIVE_ACTION ?? new List<CORRECTIVE_ACTION_DETAIL>();
            INPUT_CORRECTIVE_ACTION = INPUT_CORRECTIVE_ACTION ?? new List<CORRECTIVE_ACTION_DETAIL>();

            // Causes compare as sets, ignoring order. Stored {1,2} against input {2,1} finds 2
            // matches each way against lengths 2 and 2, so there is no change; input {1} matches
            // only 1 of the 2 stored, so there is a change. Actions count as changed when an input
            // entry has no REC_ID, when an input entry with a REC_ID reports HasChanges, or when a
            // stored REC_ID is missing from the input: stored A,B against input A gives 1 against
            // 2.
            return (TITLE != INPUT_TITLE) ||
                   (DESCRIPTION != INPUT_DESCRIPTION) ||
                   (EVENT_DATE != INPUT_EVENT_DATE) ||
                   (LOCAL_TIME != INPUT_LOCAL_TIME) ||
                   (EVENT_CODE != INPUT_EVENT_CODE) ||
                   (LOC_ONBOARD != INPUT_LOC_ONBOARD) ||
                   (RESPONSIBLE != INPUT_RESPONSIBLE) ||
                   (DOCUMENT_MANAGER.HasChanges) ||
                   (IMMEDIATE_CAUSE.Count(x => INPUT_IMMEDIATE_CAUSE.Any(v => x == v)) != INPUT_IMMEDIATE_CAUSE.Length) ||
                   (INPUT_IMMEDIATE_CAUSE.Count(x => IMMEDIATE_CAUSE.Any(v => x == v)) != IMMEDIATE_CAUSE.Length) ||
                   (INPUT_CORRECTIVE_ACTION.Count(x => x.REC_ID == null) != 0) ||
                   (INPUT_CORRECTIVE_ACTION.Count(x => x.REC_ID != null && x.HasChanges()) != 0) ||
                   (CORRECTIVE_ACTION.Count(x => x.REC_ID != null && INPUT_CORRECTIVE_ACTION.Any(v => x.REC_ID == v.REC_ID)) != CORRECTIVE_ACTION.Count(x => x.REC_ID != null));
        }
        #endregion
    }
}
