/*
 * Maps a comment row for sqlite-net, keyed on REC_ID. Unlike the other remark table, it points
 * through SUGGEST_REC rather than RPT_REC, and no foreign key is declared for it.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_SUGGESTION_REMARK : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string   REC_ID         { get; set; }
    public string   SUGGEST_REC    { get; set; }
    public string   COMMENTS       { get; set; }
    public decimal? REC_DELETED    { get; set; }
    public string   REC_CREATOR    { get; set; }
    public DateTime? REC_CREDATE    { get; set; }
    public string   REC_REVISOR    { get; set; }
    public string   REC_REVDBID    { get; set; }
    public DateTime? REC_REVDATE    { get; set; }
    public DateTime? REC_REPLDATE   { get; set; }
  }
}
