/*
 * Keeps six stored fields, each with an INPUT_ copy, plus a DOCUMENT_MANAGER. Revert fills the
 * inputs from the stored values and resets the documents, and Commit copies the inputs back.
 * HasChanges normalises both sides in place, then returns true if any pair or the document manager
 * differs.
 */
using System;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_DEFECT_DETAIL : IInputManager
    {
        public string RPT_REC { get; set; }
        public string CATEGORY_ID { get; set; }
        public string DEFECT_FREETEXT { get; set; }
        public string INPUT_DEFECT_FREETEXT { get; set; }
        public DateTime? DATE_OCCUR { get; set; }
        public DateTime? INPUT_DATE_OCCUR { get; set; }
        public DateTime? DUE_DATE { get; set; }
        public DateTime? INPUT_DUE_DATE { get; set; }
        public string TYPE_CODE { get; set; }
        public string INPUT_TYPE_CODE { get; set; }
        public string PLACE { get; set; }
        public string INPUT_PLACE { get; set; }
        public string PRIORITY_CODE { get; set; }
        public string INPUT_PRIORITY_CODE { get; set; }
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();

        #region INTERFACE IMPLEMENTATION
        /// <summary>
        /// Each input replaces its stored field as it is, so a Commit right after HasChanges stores
        /// the inputs in the form HasChanges normalised them to.
        /// </summary>
        public void Commit()
        {
            DEFECT_FREETEXT = INPUT_DEFECT_FREETEXT;
            DATE_OCCUR = INPUT_DATE_OCCUR;
            DUE_DATE = INPUT_DUE_DATE;
            TYPE_CODE = INPUT_TYPE_CODE;
            PLACE = INPUT_PLACE;
            PRIORITY_CODE = INPUT_PRIORITY_CODE;
        }

        public void Revert()
        {
            var formatDefectFreeText = DEFECT_FREETEXT?.Replace("\r\n", "\n");
            DEFECT_FREETEXT = formatDefectFreeText;
            INPUT_DEFECT_FREETEXT = formatDefectFreeText;
            // Both dates are passed through TruncateTime and written to the stored and input
            // copies alike, matching what HasChanges applies to the two input dates.
            INPUT_DATE_OCCUR = DATE_OCCUR = DATE_OCCUR.TruncateTime();
            INPUT_DUE_DATE = DUE_DATE = DUE_DATE.TruncateTime();
            INPUT_TYPE_CODE = TYPE_CODE;
            INPUT_PLACE = PLACE;
            INPUT_PRIORITY_CODE = PRIORITY_CODE;
            DOCUMENT_MANAGER.Revert();
        }

        /// <summary>
        /// Runs in place: blank free text and place become null, then the input dates and place are
        /// normalised, so a caller reading the fields afterwards sees the rewritten values.
        /// </summary>
        public bool HasChanges()
        {
            if (DEFECT_FREETEXT.IsNullOrWhiteSpace())
                DEFECT_FREETEXT = null;
            if (INPUT_DEFECT_FREETEXT.IsNullOrWhiteSpace())
                INPUT_DEFECT_FREETEXT = null;
            if (PLACE.IsNullOrWhiteSpace())
                PLACE = null;
            if (INPUT_PLACE.IsNullOrWhiteSpace())
                INPUT_PLACE = null;

            INPUT_DATE_OCCUR = INPUT_DATE_OCCUR.TruncateTime();
            INPUT_DUE_DATE = INPUT_DUE_DATE.TruncateTime();
            INPUT_PLACE = INPUT_PLACE.Truncate(255);

            // TYPE_CODE and PRIORITY_CODE are compared as they stand, without blank-to-null, so ""
            // against null counts as a change.
            return (DEFECT_FREETEXT != INPUT_DEFECT_FREETEXT) ||
                   (DATE_OCCUR != INPUT_DATE_OCCUR) ||
                   (DUE_DATE != INPUT_DUE_DATE) ||
                   (TYPE_CODE != INPUT_TYPE_CODE) ||
                   (PLACE != INPUT_PLACE) ||
                   (PRIORITY_CODE != INPUT_PRIORITY_CODE) ||
                   (DOCUMENT_MANAGER.HasChanges);
        }
        #endregion
    }
}
