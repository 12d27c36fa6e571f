/*
 * Maps a report transaction row for sqlite-net, keyed on REC_ID, with the report, category and
 * location ids held as strings.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_TRX : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string    REC_ID          { get; set; }
    public string    RPT_REC         { get; set; }
    public string    RPT_CATEGORY_ID { get; set; }
    public string    CATEGORY_ID     { get; set; }
    public string    LOC_ID          { get; set; }
    /// <summary>
    /// TRANSFERRED is a non-nullable decimal, so a new object holds 0 until it is set, unlike the
    /// nullable TRANSFER_DATE beside it.
    /// </summary>
    public decimal    TRANSFERRED     { get; set; }
    public DateTime? TRANSFER_DATE   { get; set; }
    public decimal?  REC_DELETED     { get; set; }
    public string    REC_CREATOR     { get; set; }
    public DateTime? REC_CREDATE     { get; set; }
    public string    REC_REVISOR     { get; set; }
    public string    REC_REVDBID     { get; set; }
    public DateTime? REC_REVDATE     { get; set; }
    public DateTime? REC_REPLDATE    { get; set; }
  }
}
