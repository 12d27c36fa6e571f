/*
 * Holds one sqlite-net row keyed by the string REC_ID, with more than ninety further columns. Its
 * members are strings, nullable DateTimes and nullable decimals set directly by callers. None is
 * computed from another, so related values stay in step only if the code that writes them keeps
 * them so.
 */
using System;
using TELNORO.Framework.Entity;
using SQLite;

namespace TELNORO.Mobile.Inspection.Models
{
    public class TELNORO_RPT_MAIN : IBASSEntity
    {

         /// <summary>
         /// The key is a string with no AutoIncrement, so each insert must carry a new REC_ID;
         /// RPT_NO and USER_RPTNO below are ordinary columns, not unique.
         /// </summary>
         [PrimaryKey]
        public string REC_ID {get;set;}
        public string RPT_NO {get;set;}
        public string RPT_LINKREC {get;set;}
        public decimal? ITEM_CODE {get;set;}
        public string USER_RPTNO {get;set;}
        public string DESCRIPTION {get;set;}
        public string STATUS_CODE {get;set;}
        public string VESSEL_ID {get;set;}
        /// <summary>
        /// ORIGINAL and CONFIDENTIAL are nullable decimals, so a reader must treat null as a
        /// separate case from any number.
        /// </summary>
        public decimal? ORIGINAL {get;set;}
        public decimal? CONFIDENTIAL {get;set;}
        public decimal? ETM {get;set;}
        public string RESPONSIBLE {get;set;}
        public decimal? INVOLVE_CREW {get;set;}
        public decimal? INVOLVE_PERSONNEL {get;set;}
        public decimal? INVOLVE_PASSENGER {get;set;}
        public decimal? INVOLVE_VSLDAMAGE {get;set;}
        public decimal? INVOLVE_CARGODAMAGE {get;set;}
        public decimal? INVOLVE_THIRDPARTY {get;set;}
        public decimal? INVOLVE_ENVDAMAGE {get;set;}
        public decimal? INVOLVE_COMMERCIAL {get;set;}
        public string SENT_BY {get;set;}
        public DateTime? SENT_DATE {get;set;}
        public string CLOSE_BY {get;set;}
        public DateTime? CLOSE_DATE {get;set;}
        public decimal? EARNING_CAPACITY {get;set;}
        public DateTime? RPT_EVENTDATE {get;set;}
        public DateTime? RPT_REPLDATE {get;set;}
        /// <summary>
        /// OVERDUE_PERIOD is typed DateTime?, while REASSESSMENT_PERIOD is a nullable decimal, so
        /// the two period columns hold different kinds of value.
        /// </summary>
        public DateTime? OVERDUE_PERIOD {get;set;}
        public DateTime? LAST_CLOSE_DATE {get;set;}
        public decimal? READY_CLOSE {get;set;}
        public decimal? REASSESSMENT_PERIOD {get;set;}
        public string INITIATOR_NAME {get;set;}
        public string LAST_CLOSE_BY {get;set;}
        /// <summary>
        /// These four counters are independent columns: NO_OF_NONCONFORMITY could read 3 while
        /// NONCONFORMITY_OPEN reads 5, because nothing here compares them.
        /// </summary>
        public decimal? NO_OF_NONCONFORMITY {get;set;}
        public decimal? NO_OF_OBSERVATION {get;set;}
        public decimal? NONCONFORMITY_OPEN {get;set;}
        public decimal? OBSERVATION_OPEN {get;set;}
        public decimal? INVOLVE_EXTENSION {get;set;}
        /// <summary>
        /// EXTENSION_DATE and EXTENSION_REASON are stored separately from INVOLVE_EXTENSION, so
        /// either can be set while that decimal is null or 0.
        /// </summary>
        public DateTime? EXTENSION_DATE {get;set;}
        public string EXTENSION_REASON {get;set;}
        public decimal? INVOLVE_INTERNAL {get;set;}
        public decimal? INVOLVE_EXTERNAL {get;set;}
        public decimal? SFI_TRANSFER {get;set;}
        public decimal? NONCONFORMITY_CODE {get;set;}
        public string COMPANY_CODE {get;set;}
        public DateTime? EXTERNAL_DATE {get;set;}
        public string COMMERCIAL_LINE {get;set;}
        public string OWNER_AGENT {get;set;}
        public string INCHARGE_AGENT {get;set;}
        public decimal? INVOLVE_PNI {get;set;}
        public string PNI_CODE {get;set;}
        public string VOYAGE_NO {get;set;}
        public string CHARTERER {get;set;}
        public string SHIP_MASTER {get;set;}
        public string SUPERINTENDENT {get;set;}
        public string OPERATION_MANAGER {get;set;}
        public string ROOTCAUSE_ANALYSIS {get;set;}
        public decimal? INVOLVE_MASTER {get;set;}
        /// <summary>
        /// No MaxLength attribute is set on these names, and SQLite does not enforce text length,
        /// so they accept text of any length.
        /// </summary>
        public string INV_FIRST_NAME {get;set;}
        public string INV_LAST_NAME {get;set;}
        public string INV_CONTACT {get;set;}
        public string INV_RANK {get;set;}
        public string INV_NATIONALITY {get;set;}
        public string INVOLVE_PNI_NUMBER {get;set;}
        public string COC_AUDIT_INS_TYPE {get;set;}
        public string COC_TYPE_RPTNO_ID {get;set;}
        public DateTime? COC_START_DATE {get;set;}
        public DateTime? COC_TO_DATE {get;set;}
        public DateTime? COC_ISSUE_DATE {get;set;}
        public DateTime? COC_OVERDUE_DATE {get;set;}
        public string COC_INSPECTION_PORT {get;set;}
        public string COC_AUDITOR_INSPECTOR_ID {get;set;}
        public string COC_SOCIETY_ID {get;set;}
        public string COC_CLASS_ID_NUMBER {get;set;}
        public string COC_CLASS_JOB_ID {get;set;}
        public string PROJECT_CODE {get;set;}
        public string OA_SEQ_KEY {get;set;}
        public string OA_STATUS_ID {get;set;}
        public string OA_APPROVAL_CODE {get;set;}
        public string OA_REQUESTOR_LEVEL {get;set;}
        public string AUTHORITY {get;set;}
        /// <summary>
        /// Overdue counters, like the open ones above, are stored as given and are not derived from
        /// any date here.
        /// </summary>
        public decimal? NONCONFORMITY_OVERDUE {get;set;}
        public decimal? OBSERVATION_OVERDUE {get;set;}
        public string AUDIT_EVENT_LINKREC {get;set;}
        public string REVIEW_STATUS {get;set;}
        public DateTime? REVIEW_DATE {get;set;}
        public string REVIEW_BY {get;set;}
        public decimal? VSL_FOLLOWUP {get;set;}
        public decimal? OFF_FOLLOWUP {get;set;}
        /// <summary>
        /// REC_DELETED is a nullable decimal, so null and 0 are distinct stored values, and a
        /// filter on one misses the other.
        /// </summary>
        public decimal? REC_DELETED {get;set;}
        public string REC_CREATOR {get;set;}
        public DateTime? REC_CREDATE {get;set;}
        public string REC_REVISOR {get;set;}
        public string REC_REVDBID {get;set;}
        public DateTime? REC_REVDATE {get;set;}
        public DateTime? REC_REPLDATE {get;set;}
    }
}
