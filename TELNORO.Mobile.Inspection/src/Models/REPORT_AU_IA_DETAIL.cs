/*
 * Keeps ten report fields, each as a stored value plus an INPUT_ copy, with no collections or
 * documents. Revert fills the inputs from the stored values, and Commit copies the inputs back.
 * HasChanges normalises both sides in place, then returns true as soon as any of the ten pairs
 * differs.
 */
using System;
using TELNORO.Common.Utilities.Extension;

namespace TELNORO.Mobile.Inspection.Models
{
    public class REPORT_AU_IA_DETAIL : IInputManager
    {
        /// <summary>
        /// RPT_REC and CATEGORY_ID have no input copy, and Commit, Revert and HasChanges never
        /// touch them.
        /// </summary>
        public string RPT_REC { get; set; }
        public string CATEGORY_ID { get; set; }
        public decimal? INVOLVE_INTERNAL { get; set; }
        public decimal? INPUT_INVOLVE_INTERNAL { get; set; }
        public string TITLE { get; set; }
        public string INPUT_TITLE { get; set; }
        public decimal? AUDITINSPECT_CODE { get; set; }
        public decimal? INPUT_AUDITINSPECT_CODE { get; set; }
        public DateTime? AUDITINSPECT_DATE_FROM { get; set; }
        public DateTime? INPUT_AUDITINSPECT_DATE_FROM { get; set; }
        public DateTime? AUDITINSPECT_DATE_TO { get; set; }
        public DateTime? INPUT_AUDITINSPECT_DATE_TO { get; set; }
        public string CHECKLISTTMPL_RECID { get; set; }
        public string INPUT_CHECKLISTTMPL_RECID { get; set; }
        public string AUIS_PORT { get; set; }
        public string INPUT_AUIS_PORT { get; set; }
        public string AUIS_INSPECTOR { get; set; }
        public string INPUT_AUIS_INSPECTOR { get; set; }
        public string DESCRIPTION { get; set; }
        public string INPUT_DESCRIPTION { get; set; }
        public string RESPONSIBLE { get; set; }
        public string INPUT_RESPONSIBLE { get; set; }

        #region INTERFACE IMPLEMENTATION
        /// <summary>
        /// Copies each input as it stands; blank-to-null and line-ending rewriting happen only in
        /// HasChanges and Revert.
        /// </summary>
        public void Commit()
        {
            INVOLVE_INTERNAL = INPUT_INVOLVE_INTERNAL;
            TITLE = INPUT_TITLE;
            AUDITINSPECT_CODE = INPUT_AUDITINSPECT_CODE;
            AUDITINSPECT_DATE_FROM = INPUT_AUDITINSPECT_DATE_FROM;
            AUDITINSPECT_DATE_TO = INPUT_AUDITINSPECT_DATE_TO;
            CHECKLISTTMPL_RECID = INPUT_CHECKLISTTMPL_RECID;
            AUIS_PORT = INPUT_AUIS_PORT;
            AUIS_INSPECTOR = INPUT_AUIS_INSPECTOR;
            DESCRIPTION = INPUT_DESCRIPTION;
            RESPONSIBLE = INPUT_RESPONSIBLE;
        }

        public void Revert()
        {
            INPUT_INVOLVE_INTERNAL = INVOLVE_INTERNAL;
            INPUT_TITLE = TITLE;
            INPUT_AUDITINSPECT_CODE = AUDITINSPECT_CODE;
            // Both ends of the date range go through TruncateTime on both copies, matching what
            // HasChanges applies to the two input dates, so FROM and TO compare on equal terms.
            INPUT_AUDITINSPECT_DATE_FROM = AUDITINSPECT_DATE_FROM = AUDITINSPECT_DATE_FROM.TruncateTime();
            INPUT_AUDITINSPECT_DATE_TO = AUDITINSPECT_DATE_TO = AUDITINSPECT_DATE_TO.TruncateTime();
            INPUT_CHECKLISTTMPL_RECID = CHECKLISTTMPL_RECID;
            INPUT_AUIS_PORT = AUIS_PORT;
            INPUT_AUIS_INSPECTOR = AUIS_INSPECTOR;
            // "\r\n" becomes "\n" on both copies, so reloaded text with "\r\n" endings does not
            // register as an edit.
            var formatDescription = DESCRIPTION?.Replace("\r\n", "\n");
            DESCRIPTION = formatDescription;
            INPUT_DESCRIPTION = formatDescription;
            INPUT_RESPONSIBLE = RESPONSIBLE;
        }

        /// <summary>
        /// Writes its normalised values back, so calling it changes the object: a title or
        /// description that IsNullOrWhiteSpace reports as blank becomes null on both sides.
        /// </summary>
        public bool HasChanges()
        {
            if (TITLE.IsNullOrWhiteSpace())
                TITLE = null;
            if (INPUT_TITLE.IsNullOrWhiteSpace())
                INPUT_TITLE = null;
            if (DESCRIPTION.IsNullOrWhiteSpace())
                DESCRIPTION = null;
            if (INPUT_DESCRIPTION.IsNullOrWhiteSpace())
                INPUT_DESCRIPTION = null;

            // Truncate(200) on the input title and TruncateTime on both input dates run before the
            // comparison, so the dates are checked in the same form Revert gives the stored ones.
            INPUT_TITLE = INPUT_TITLE.Truncate(200);
            INPUT_AUDITINSPECT_DATE_FROM = INPUT_AUDITINSPECT_DATE_FROM.TruncateTime();
            INPUT_AUDITINSPECT_DATE_TO = INPUT_AUDITINSPECT_DATE_TO.TruncateTime();

            // The decimal? and DateTime? comparisons are lifted, so two nulls are equal and null
            // against a value differs; strings compare by content and case, so "Port" against
            // "port" counts as a change.
            return (INVOLVE_INTERNAL != INPUT_INVOLVE_INTERNAL) ||
                   (TITLE != INPUT_TITLE) ||
                   (AUDITINSPECT_CODE != INPUT_AUDITINSPECT_CODE) ||
                   (AUDITINSPECT_DATE_FROM != INPUT_AUDITINSPECT_DATE_FROM) ||
                   (AUDITINSPECT_DATE_TO != INPUT_AUDITINSPECT_DATE_TO) ||
                   (CHECKLISTTMPL_RECID != INPUT_CHECKLISTTMPL_RECID) ||
                   (AUIS_PORT != INPUT_AUIS_PORT) ||
                   (AUIS_INSPECTOR != INPUT_AUIS_INSPECTOR) ||
                   (DESCRIPTION != INPUT_DESCRIPTION) ||
                   (RESPONSIBLE != INPUT_RESPONSIBLE);
        }
        #endregion
    }
}
