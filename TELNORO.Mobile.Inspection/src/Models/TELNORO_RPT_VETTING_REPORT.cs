/*
 * Maps the vetting report row for sqlite-net as one wide data class with no methods, keyed on
 * REC_ID, with RPT_REC as a plain string link. Its columns fall into prefixed groups.
 * RESPONSE_REQ_ and RESPONSE_VOY_ numbers are each closed by a string RESULT column. PLN_ and
 * SASS_ planning dates come next, with ports as text, followed by the vetting and validity ranges
 * and the shared REC_ columns. Every date and number is nullable, so an unset step reads back as
 * null.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_VETTING_REPORT : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string    REC_ID                                { get; set; }
    public string    RPT_REC                               { get; set; }
    /// <summary>
    /// VETTING_TYPE and VETTING_CODE are nullable decimals, not enums, so any stored number reads
    /// back unchanged.
    /// </summary>
    public decimal?  VETTING_TYPE                          { get; set; }
    public decimal?  VETTING_CODE                          { get; set; }
    public decimal?  RESPONSE_REQ_AGE                      { get; set; }
    public decimal?  RESPONSE_REQ_CAP                      { get; set; }
    public decimal?  RESPONSE_REQ_CAS                      { get; set; }
    public decimal?  RESPONSE_REQ_CREW_MATRIX              { get; set; }
    public decimal?  RESPONSE_REQ_FLAG                     { get; set; }
    public decimal?  RESPONSE_REQ_PNI                      { get; set; }
    public decimal?  RESPONSE_REQ_LOCATION                 { get; set; }
    /// <summary>
    /// The RESULT columns are strings, while the answers before them are numbers. No code here
    /// derives one from the others.
    /// </summary>
    public string    RESPONSE_REQ_RESULT                   { get; set; }
    public decimal?  RESPONSE_VOY_CARGO                    { get; set; }
    public decimal?  RESPONSE_VOY_FLASH                    { get; set; }
    public decimal?  RESPONSE_VOY_HULL                     { get; set; }
    public decimal?  RESPONSE_VOY_OTHERS                   { get; set; }
    public string    RESPONSE_VOY_RESULT                   { get; set; }
    /// <summary>
    /// The PLN_ dates are separate nullable columns with no order imposed, so a later step may be
    /// filled while an earlier one stays null. Whether DateTime is stored as ticks or as text
    /// follows the SQLiteConnection settings, not this class.
    /// </summary>
    public DateTime?  PLN_PROPOSED_VETT_DATETOVSL          { get; set; }
    public string    PLN_PROPOSED_VETT_PORTTOVSL           { get; set; }
    public DateTime?  PLN_VETT_REQUEST_TOVSL               { get; set; }
    public DateTime?  PLN_VETT_CONFIRM_FROMVSL             { get; set; }
    public DateTime?  PLN_VETT_REQUEST_TO_OILMAJOR         { get; set; }
    public DateTime?  PLN_VETT_CONFIRM_FROM_OILMAJOR       { get; set; }
    public DateTime?  PLN_INITIAL_VETT_DATE                { get; set; }
    public string    PLN_INITIAL_VETT_PORT                 { get; set; }
    public DateTime?  PLN_PRE_VETT_MEETING                 { get; set; }
    public DateTime?  PLN_SELF_ASS_DATE_FROM               { get; set; }
    public DateTime?  PLN_SELF_ASS_DATE_TO                 { get; set; }
    public DateTime?  PLN_SELF_ASS_DATE_COMPLETED          { get; set; }
    public DateTime?  PLN_SELF_ASS_FROM_VSL                { get; set; }
    public DateTime?  PLN_LIST_RECEIVED_FROM_VSL           { get; set; }
    public DateTime?  PLN_SUPPLIED_STORES_TO_VSL           { get; set; }
    /// <summary>
    /// The reschedule dates sit beside the initial and final vetting dates rather than replacing
    /// them.
    /// </summary>
    public DateTime?  PLN_VETT_RESCHEDULE_DATE             { get; set; }
    public DateTime?  PLN_RESCHEDULE_DATE_TO_ALL           { get; set; }
    public DateTime?  PLN_FINAL_VETT_DATE                  { get; set; }
    public string    PLN_FINAL_VETT_PORT                   { get; set; }
    public string    INSPECTOR                             { get; set; }
    public string    PLN_VETTING_RESULT                    { get; set; }
    public DateTime?  SASS_INFORM_VSL_VETT_DATE            { get; set; }
    public DateTime?  SASS_CHECKLIST_COMPLETED             { get; set; }
    public DateTime?  SASS_PRE_VETT_ALL_DEPT               { get; set; }
    public DateTime?  SASS_DATE_TO_SHORE                   { get; set; }
    public DateTime?  SASS_FEEDBACK_FROM_OFFICE            { get; set; }
    /// <summary>
    /// VETTING_DATE_FROM/TO and VALIDITY_DATE_FROM/TO are range pairs, and nothing here requires
    /// FROM to precede TO.
    /// </summary>
    public DateTime?  VETTING_DATE_FROM                    { get; set; }
    public DateTime?  VETTING_DATE_TO                      { get; set; }
    public string    DESCRIPTION                           { get; set; }
    public string    VETTING_STATUS                        { get; set; }
    public DateTime?  VALIDITY_DATE_FROM                   { get; set; }
    public DateTime?  VALIDITY_DATE_TO                     { get; set; }
    public string    VETT_PORT                             { get; set; }
    /// <summary>
    /// VETT_INSPECTOR is a separate column from INSPECTOR above, so setting one leaves the other
    /// untouched.
    /// </summary>
    public string    VETT_INSPECTOR                        { get; set; }
    public string    PORT_AGENT                            { get; set; }
    public decimal?  REC_DELETED                           { get; set; }
    public string    REC_CREATOR                           { get; set; }
    public DateTime?  REC_CREDATE                           { get; set; }
    public string    REC_REVISOR                           { get; set; }
    public string    REC_REVDBID                           { get; set; }
    public DateTime?  REC_REVDATE                           { get; set; }
    public DateTime?  REC_REPLDATE                          { get; set; }
  }
}
