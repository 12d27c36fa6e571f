/*
 * Keeps a description and a LOC_ID, each with an INPUT_ copy, plus a DOCUMENT_MANAGER. Revert
 * loads the inputs and resets the documents, Commit copies the inputs back, and HasChanges
 * normalises in place before comparing.
 */
using System;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_FINDING_DETAIL : IInputManager
    {
        public string RPT_REC { get; set; }
        public string CATEGORY_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public string INPUT_DESCRIPTION { get; set; }
        public string LOC_ID { get; set; }
        public string INPUT_LOC_ID { get; set; }
        public DocumentManager DOCUMENT_MANAGER { get; set; } = new DocumentManager();

        #region INTERFACE IMPLEMENT
        public void Commit()
        {
            DESCRIPTION = INPUT_DESCRIPTION;
            LOC_ID = INPUT_LOC_ID;
        }

        public void Revert()
        {
            // Line endings become "\n" on both copies, so "a\r\nb" loaded and "a\nb" typed compare
            // equal.
            var formatDescription = DESCRIPTION?.Replace("\r\n", "\n");
            DESCRIPTION = formatDescription;
            INPUT_DESCRIPTION = formatDescription;
            INPUT_LOC_ID = LOC_ID;
            DOCUMENT_MANAGER.Revert();
        }

        public bool HasChanges()
        {
            if (DESCRIPTION.IsNullOrWhiteSpace())
                DESCRIPTION = null;
            if (INPUT_DESCRIPTION.IsNullOrWhiteSpace())
                INPUT_DESCRIPTION = null;

            // The input description passes through Truncate(2000) after blank-to-null; LOC_ID is
            // compared as it stands, so "" against null differs.
            INPUT_DESCRIPTION = INPUT_DESCRIPTION.Truncate(2000);
            return (DESCRIPTION != INPUT_DESCRIPTION) ||
                   (LOC_ID != INPUT_LOC_ID) ||
                   (DOCUMENT_MANAGER.HasChanges);
        }
        #endregion
    }
}
