/*
 * Maps a checklist transaction row for sqlite-net, keyed on REC_ID. It holds RPT_REC and ROOT_REC
 * as string ids, along with issue and due dates and action text.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_VETTING_CHECKLIST_TRX : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string    REC_ID            { get; set; }
    public string    RPT_REC           { get; set; }
    public string    ROOT_REC          { get; set; }
    public string    CATEGORY_ID       { get; set; }
    /// <summary>
    /// ISSUED_DATE and DUE_DATE are both nullable and are not checked against each other, so either
    /// one may be missing.
    /// </summary>
    public DateTime? ISSUED_DATE       { get; set; }
    public DateTime? DUE_DATE          { get; set; }
    public string    LOC_ID            { get; set; }
    public string    ACTION_TAKEN      { get; set; }
    public string    RESOURCES         { get; set; }
    public string    INSPCOND_CODE     { get; set; }
    /// <summary>
    /// Non-nullable like the same column on TELNORO_RPT_TRX, so it reads 0 on a new object.
    /// </summary>
    public decimal    TRANSFERRED       { get; set; }
    public DateTime? TRANSFER_DATE     { get; set; }
    public decimal?  REC_DELETED       { get; set; }
    public string    REC_CREATOR       { get; set; }
    public DateTime? REC_CREDATE       { get; set; }
    public string    REC_REVISOR       { get; set; }
    public string    REC_REVDBID       { get; set; }
    public DateTime? REC_REVDATE       { get; set; }
    public DateTime? REC_REPLDATE      { get; set; }
  }
}
