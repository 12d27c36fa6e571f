/*
 * Maps a suggestion row for sqlite-net, keyed on REC_ID and tied to a report by RPT_REC. Its
 * numeric and date columns are nullable, so both a new object and a NULL column read as null
 * rather than 0 or DateTime.MinValue.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_SUGGESTION : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string    REC_ID         { get; set; }
    public string    RPT_REC        { get; set; }
    public decimal? SEQ_NUMBER     { get; set; }
    public decimal? SUGGEST_CODE   { get; set; }
    public decimal? INVOLVE_NC     { get; set; }
    public DateTime? SUGGEST_DATE   { get; set; }
    public decimal? REC_DELETED    { get; set; }
    public string    REC_CREATOR    { get; set; }
    public DateTime? REC_CREDATE    { get; set; }
    public string    REC_REVISOR    { get; set; }
    public string    REC_REVDBID    { get; set; }
    public DateTime? REC_REVDATE    { get; set; }
    public DateTime? REC_REPLDATE   { get; set; }
  }
}
