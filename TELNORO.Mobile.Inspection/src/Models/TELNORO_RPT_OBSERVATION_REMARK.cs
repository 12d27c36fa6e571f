/*
 * Maps a remark row to a SQLite table through sqlite-net, with one column per property and REC_ID
 * as the key. It carries RPT_REC, free DESCRIPTION text and the shared REC_ columns, and holds no
 * logic.
 */
#region usings

using System;
using SQLite;

#endregion

namespace TELNORO.Mobile.Inspection.Models
{
  public class TELNORO_RPT_OBSERVATION_REMARK : TELNORO.Framework.Entity.IBASSEntity
  {
    [PrimaryKey]
    public string   REC_ID                { get; set; }
    public string   RPT_REC               { get; set; }
    public string   DESCRIPTION           { get; set; }
    public decimal? REC_DELETED           { get; set; }
    public string   REC_CREATOR           { get; set; }
    public DateTime? REC_CREDATE          { get; set; }
    public string   REC_REVISOR           { get; set; }
    public string   REC_REVDBID           { get; set; }
    public DateTime? REC_REVDATE          { get; set; }
    public DateTime? REC_REPLDATE         { get; set; }
  }
}
