/*
 * Holds one sqlite-net row keyed by the string REC_ID, with many nullable DateTime columns and a
 * few string and decimal ones. The class has no logic or validation: dates are stored as given,
 * nothing keeps a FROM date before its TO date, and null marks a date not yet set. No member
 * carries a foreign-key attribute, so any link held in strings such as RPT_REC is kept only by the
 * code that fills them.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_AUDIT_INSPECT : IBASSEntity
    {

         /// <summary>
         /// Primary key: a second Insert with the same REC_ID fails on the unique constraint, while
         /// InsertOrReplace overwrites the stored row.
         /// </summary>
         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_REC {get;set;}
        public decimal? AUDITINSPECT_CODE {get;set;}
        public string DESCRIPTION {get;set;}
        /// <summary>
        /// DateTime? rather than DateTime, so an unset date stays null instead of defaulting to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? PLN_PROPOSED_AUIS_DATETOVSL {get;set;}
        public string PLN_PROPOSED_AUIS_PORTTOVSL {get;set;}
        public DateTime? PLN_AUIS_REQUEST_TOVSL {get;set;}
        public DateTime? PLN_AUIS_CONFIRM_FROMVSL {get;set;}
        public DateTime? PLN_AUIS_REQUEST_TO_AUTH {get;set;}
        public DateTime? PLN_AUIS_CONFIRM_FROM_AUTH {get;set;}
        public DateTime? PLN_INITIAL_AUIS_DATE {get;set;}
        public string PLN_INITIAL_AUIS_PORT {get;set;}
        public DateTime? PLN_PRE_AUIS_MEETING {get;set;}
        public DateTime? PLN_SELF_ASS_DATE_FROM {get;set;}
        public DateTime? PLN_SELF_ASS_DATE_TO {get;set;}
        public DateTime? PLN_SELF_ASS_DATE_COMPLETED {get;set;}
        public DateTime? PLN_SELF_ASS_FROM_VSL {get;set;}
        public DateTime? PLN_LIST_RECEIVED_FROM_VSL {get;set;}
        public DateTime? PLN_SUPPLIED_STORES_TO_VSL {get;set;}
        public DateTime? PLN_AUIS_RESCHEDULE_DATE {get;set;}
        public DateTime? PLN_RESCHEDULE_DATE_TO_ALL {get;set;}
        public DateTime? PLN_FINAL_AUIS_DATE {get;set;}
        public string PLN_FINAL_AUIS_PORT {get;set;}
        public string INSPECTOR {get;set;}
        public string PLN_AUDITINSPECT_RESULT {get;set;}
        public DateTime? SASS_INFORM_VSL_AUIS_DATE {get;set;}
        public DateTime? SASS_CHECKLIST_COMPLETED {get;set;}
        public DateTime? SASS_PRE_AUIS_ALL_DEPT {get;set;}
        public DateTime? SASS_DATE_TO_SHORE {get;set;}
        public DateTime? SASS_FEEDBACK_FROM_OFFICE {get;set;}
        public DateTime? AUDITINSPECT_DATE_FROM {get;set;}
        public DateTime? AUDITINSPECT_DATE_TO {get;set;}
        public string AUDITINSPECT_STATUS {get;set;}
        public DateTime? VALIDITY_DATE_FROM {get;set;}
        public DateTime? VALIDITY_DATE_TO {get;set;}
        public DateTime? RESULT_VALIDDATE {get;set;}
        public string AUIS_PORT {get;set;}
        public string AUIS_INSPECTOR {get;set;}
        /// <summary>
        /// Nullable decimal: null and 0 are different stored values, so readers should handle both.
        /// </summary>
        public decimal? DETENTION {get;set;}
        public string PORT_AGENT {get;set;}
        public string ACTION_CODE {get;set;}
        public string SECOND_AUDITOR {get;set;}
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
