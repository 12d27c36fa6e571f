/*
 * Pairs each of four stored fields with an INPUT_ copy and adds a DOCUMENT_MANAGER. Revert loads
 * the inputs from the stored fields and resets the documents, and Commit copies the inputs back.
 * HasChanges normalises, then compares the pairs and the document manager's own flag.
 */
using System;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_CLAIM_DETAIL : IInputManager
    {
        public string RPT_REC { get; set; }
        public string CATEGORY_ID { get; set; }
        public string CLAIM_FREETEXT { get; set; }
        public string INPUT_CLAIM_FREETEXT { get; set; }
        public DateTime? DATE_OCCUR { get; set; }
        public DateTime? INPUT_DATE_OCCUR { get; set; }
        public string TYPE_CODE { get; set; }
        public string INPUT_TYPE_CODE { get; set; }
        public string PLACE { get; set; }
        public string INPUT_PLACE { get; set; }
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();

        #region INTERFACE IMPLEMENTATION
        public void Commit()
        {
            CLAIM_FREETEXT = INPUT_CLAIM_FREETEXT;
            DATE_OCCUR = INPUT_DATE_OCCUR;
            TYPE_CODE = INPUT_TYPE_CODE;
            PLACE = INPUT_PLACE;
        }

        public void Revert()
        {
            // Free text is kept with "\n" endings only, so "x\r\ny" and "x\ny" do not read as
            // different.
            var formatClaimFreeText = CLAIM_FREETEXT?.Replace("\r\n", "\n");
            CLAIM_FREETEXT = formatClaimFreeText;
            INPUT_CLAIM_FREETEXT = formatClaimFreeText;
            INPUT_DATE_OCCUR = DATE_OCCUR = DATE_OCCUR.TruncateTime();
            INPUT_TYPE_CODE = TYPE_CODE;
            INPUT_PLACE = PLACE;
            DOCUMENT_MANAGER.Revert();
        }

        public bool HasChanges()
        {
            // Free text and place that IsNullOrWhiteSpace reports as blank become null on both
            // sides, in place, before the comparison.
            if (CLAIM_FREETEXT.IsNullOrWhiteSpace())
                CLAIM_FREETEXT = null;
            if (INPUT_CLAIM_FREETEXT.IsNullOrWhiteSpace())
                INPUT_CLAIM_FREETEXT = null;
            if (PLACE.IsNullOrWhiteSpace())
                PLACE = null;
            if (INPUT_PLACE.IsNullOrWhiteSpace())
                INPUT_PLACE = null;

            INPUT_DATE_OCCUR = INPUT_DATE_OCCUR.TruncateTime();
            // The input place is cut with Truncate(255) after blank-to-null, and the input date
            // goes through TruncateTime, as the stored one does in Revert.
            INPUT_PLACE = INPUT_PLACE.Truncate(255);

            return (CLAIM_FREETEXT != INPUT_CLAIM_FREETEXT) ||
                   (DATE_OCCUR != INPUT_DATE_OCCUR) ||
                   (TYPE_CODE != INPUT_TYPE_CODE) ||
                   (PLACE != INPUT_PLACE) ||
                   (DOCUMENT_MANAGER.HasChanges);
        }
        #endregion
    }
}
